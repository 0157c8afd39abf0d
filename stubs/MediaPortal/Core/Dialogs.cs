// Stand-in for MediaPortal's dialogs (the host program's OK and text dialogs), written from the Chess
// plugin's calls only. No renderer is rebuilt: DoModal shows the dialog as text on standard output.
using System;
using MediaPortal.GUI.Library;

namespace MediaPortal.Dialogs
{
  public class GUIDialogOK : GUIWindow
  {
    string heading = "";
    string[] lines = { "", "", "", "" };

    public void SetHeading(string strLine)
    {
      heading = strLine;
    }

    public void SetLine(int iLine, string strLine)
    {
      lines[iLine] = strLine;
    }

    public void DoModal(int dwParentId)
    {
      Console.WriteLine("[dialog] " + heading + string.Join("", Array.ConvertAll(lines, line => line == "" ? "" : "\n  " + line)));
    }
  }

  public class GUIDialogText : GUIWindow
  {
    string heading = "";
    string text = "";

    public void SetHeading(string strLine)
    {
      heading = strLine;
    }

    public void SetText(string strText)
    {
      text = strText;
    }

    public void DoModal(int dwParentId)
    {
      Console.WriteLine("[dialog] " + heading + "\n  " + text);
    }
  }
}
