// Stand-in for MediaPortal's GUIControl and GUIButtonControl (the host program's skin controls), written
// from the Chess plugin's calls only. No renderer is rebuilt: a control holds what the host shows as text.
namespace MediaPortal.GUI.Library
{
  public class GUIControl
  {
    public GUIControl(int controlId, int posX, int posY, int width, int height)
    {
      GetID = controlId;
      XPosition = posX;
      YPosition = posY;
      Width = width;
      Height = height;
    }

    public int GetID { get; private set; }
    public int XPosition { get; private set; }
    public int YPosition { get; private set; }
    public int Width { get; private set; }
    public int Height { get; private set; }

    // the skin's type (button, label, image), text and picture; both may name #properties
    public string Type { get; set; }
    public string Label { get; set; }
    public string Texture { get; set; }

    // the controls that the remote's up, down, left and right keys go to: the host has no remote
    public void SetNavigation(int up, int down, int left, int right)
    {
    }

    // the renderer would load the textures here
    public virtual void AllocResources()
    {
    }

    public static void ClearControl(int windowId, int controlId)
    {
      GUIWindow window = GUIWindowManager.GetWindow(windowId);
      GUIControl control = window == null ? null : window.GetControl(controlId);
      if (control != null) control.Label = "";
    }
  }

  public class GUIButtonControl : GUIControl
  {
    // in the window parentId; textureFocus would show while the button has the focus, textureNoFocus
    // (shown here) otherwise; the last three are style values of the renderer
    public GUIButtonControl(int parentId, int controlId, int posX, int posY, int width, int height,
      string textureFocus, string textureNoFocus, int style1, int style2, int style3)
      : base(controlId, posX, posY, width, height)
    {
      Type = "button";
      Texture = textureNoFocus;
    }
  }
}
