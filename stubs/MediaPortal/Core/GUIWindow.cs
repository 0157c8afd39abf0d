// Stand-in for MediaPortal's GUIWindow (the host program's window base class), written from the Chess
// plugin's calls only: the window's controls from its skin file, the [SkinControl] fields bound to them,
// and the host's messages handed on to the window's page load, page destroy and clicks.
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;

namespace MediaPortal.GUI.Library
{
  public class GUIWindow
  {
    public enum Window
    {
      WINDOW_DIALOG_OK = 2002
    }

    int windowId;
    public List<GUIControl> controlList = new List<GUIControl>();

    public virtual int GetID
    {
      get { return windowId; }
      set { windowId = value; }
    }

    public virtual bool Init()
    {
      return true;
    }

    // <window><controls><control> with type (button, label or image), id, posX, posY, width, height,
    // label and texture
    public bool Load(string skinFileName)
    {
      if (!File.Exists(skinFileName)) return false;
      XmlDocument skin = new XmlDocument();
      skin.Load(skinFileName);
      controlList.Clear();
      foreach (XmlNode node in skin.SelectNodes("/window/controls/control"))
      {
        int[] numbers = new int[5];
        string[] names = { "id", "posX", "posY", "width", "height" };
        for (int i = 0; i < 5; i++)
        {
          XmlNode number = node.SelectSingleNode(names[i]);
          if (number != null) numbers[i] = int.Parse(number.InnerText);
        }
        string texture = Text(node, "texture");
        // Every type except button becomes a plain GUIControl here, whereas MediaPortal builds its
        // own control class, such as label or image, for each skin type.
        GUIControl control = Text(node, "type") == "button"
          ? new GUIButtonControl(GetID, numbers[0], numbers[1], numbers[2], numbers[3], numbers[4], texture, texture, 0, 0, 0)
          : new GUIControl(numbers[0], numbers[1], numbers[2], numbers[3], numbers[4]);
        control.Type = Text(node, "type");
        control.Label = Text(node, "label");
        control.Texture = texture;
        Add(ref control);
      }
      foreach (FieldInfo field in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
      {
        foreach (SkinControlAttribute attribute in field.GetCustomAttributes(typeof(SkinControlAttribute), true))
          field.SetValue(this, GetControl(attribute.ID));
      }
      return true;
    }

    static string Text(XmlNode node, string name)
    {
      XmlNode child = node.SelectSingleNode(name);
      return child == null ? "" : child.InnerText;
    }

    public GUIControl GetControl(int controlId)
    {
      return controlList.Find(control => control.GetID == controlId);
    }

    public void Add(ref GUIControl control)
    {
      controlList.Add(control);
    }

    public void Remove(int controlId)
    {
      controlList.RemoveAll(control => control.GetID == controlId);
    }

    public virtual bool OnMessage(GUIMessage message)
    {
      // Only these three messages reach the window's handlers here, and the answer is true for any
      // message; MediaPortal's window also handles other message types, such as focus changes.
      switch (message.Message)
      {
        case GUIMessage.MessageType.GUI_MSG_WINDOW_INIT:
          OnPageLoad();
          break;
        case GUIMessage.MessageType.GUI_MSG_WINDOW_DEINIT:
          OnPageDestroy(message.Param1);
          break;
        case GUIMessage.MessageType.GUI_MSG_CLICKED:
          OnClicked(message.SenderControlId, GetControl(message.SenderControlId), (Action.ActionType)message.Param1);
          break;
      }
      return true;
    }

    protected virtual void OnPageLoad()
    {
    }

    protected virtual void OnPageDestroy(int new_windowId)
    {
    }

    protected virtual void OnClicked(int controlId, GUIControl control, Action.ActionType actionType)
    {
    }

    protected virtual void OnShowContextMenu()
    {
    }
  }
}
