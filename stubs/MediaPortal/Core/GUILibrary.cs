// Stand-in for the rest of MediaPortal's GUI library that the Chess plugin calls (the host program's
// plugin interface, messages, properties, strings and window list), written from the plugin's calls only.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml;
using MediaPortal.Configuration;
using MediaPortal.Dialogs;

namespace MediaPortal.GUI.Library
{
  // what the host's plugin list and setup read of a plugin
  public interface ISetupForm
  {
    string PluginName();
    string Description();
    string Author();
    void ShowPlugin();
    bool CanEnable();
    int GetWindowId();
    bool DefaultEnabled();
    bool HasSetup();
    bool GetHome(out string strButtonText, out string strButtonImage, out string strButtonImageFocus, out string strPictureImage);
  }

  // binds a window's field to the skin's control with that id (GUIWindow.Load)
  [AttributeUsage(AttributeTargets.Field)]
  public class SkinControlAttribute : Attribute
  {
    public SkinControlAttribute(int id)
    {
      ID = id;
    }

    public int ID { get; private set; }
  }

  public class Action
  {
    public enum ActionType
    {
      ACTION_SELECT_ITEM = 7
    }
  }

  public class GUIMessage
  {
    public enum MessageType
    {
      GUI_MSG_WINDOW_INIT,
      GUI_MSG_WINDOW_DEINIT,
      GUI_MSG_CLICKED
    }

    // param1: the action of a click, the next window of a deinit
    public GUIMessage(MessageType message, int senderControlId, int param1)
    {
      Message = message;
      SenderControlId = senderControlId;
      Param1 = param1;
    }

    public MessageType Message { get; private set; }
    public int SenderControlId { get; private set; }
    public int Param1 { get; private set; }
  }

  // set from the engine's output thread as well as the main thread
  public static class GUIPropertyManager
  {
    static Dictionary<string, string> properties = new Dictionary<string, string>();

    public static void SetProperty(string tag, string tagValue)
    {
      lock (properties) properties[tag] = tagValue;
    }

    public static string GetProperty(string tag)
    {
      string tagValue;
      lock (properties) return properties.TryGetValue(tag, out tagValue) ? tagValue : "";
    }

    // a skin's text with its #properties filled in
    public static string Parse(string text)
    {
      return Regex.Replace(text, @"#\w+", tag => GetProperty(tag.Value));
    }
  }

  // the texts of the plugin's strings file, language\strings_en.xml: <strings><string id="0">...
  public static class GUILocalizeStrings
  {
    static string fileName;
    static Dictionary<int, string> strings = new Dictionary<int, string>();

    public static string Get(int dwCode)
    {
      lock (strings)
      {
        string file = Config.GetFile(Config.Dir.Language, "strings_en.xml");
        if (file != fileName)
        {
          XmlDocument document = new XmlDocument();
          document.Load(file);
          strings.Clear();
          foreach (XmlNode node in document.SelectNodes("/strings/string"))
            strings[int.Parse(node.Attributes["id"].Value)] = node.InnerText;
          fileName = file;
        }
        string text;
        return strings.TryGetValue(dwCode, out text) ? text : "";
      }
    }
  }

  public static class GUIGraphicsContext
  {
    // the current skin's folder
    public static string Skin { get; set; }
  }

  // the host's windows by id; its own two dialogs are there for every caller
  public static class GUIWindowManager
  {
    static Dictionary<int, GUIWindow> windows = new Dictionary<int, GUIWindow>
    {
      { (int)GUIWindow.Window.WINDOW_DIALOG_OK, new GUIDialogOK() },
      { 7900, new GUIDialogText() }
    };

    public static int ActiveWindow { get; set; }

    public static void Add(GUIWindow window)
    {
      lock (windows) windows[window.GetID] = window;
    }

    public static GUIWindow GetWindow(int dwID)
    {
      GUIWindow window;
      lock (windows) return windows.TryGetValue(dwID, out window) ? window : null;
    }
  }
}
