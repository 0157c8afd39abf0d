// Stand-in for MediaPortal, the host program that loads this plugin (no renderer, no remote): it lists
// the window plugins in plugins\windows, then reads commands from standard input on its WinForms message
// loop: setup (the plugin's setup dialog), open (its window), click <control id>, show, close, quit.
// It shows the open window as text: the board from the field buttons, the marked squares, the buttons
// and the labels with their #properties filled in.
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using MediaPortal.Configuration;
using MediaPortal.GUI.Library;
using MediaPortal.Profile;
using MediaPortal.Util;

namespace MediaPortal
{
  public static class Host
  {
    static GUIWindow plugin;
    static bool open;

    [STAThread]
    static void Main()
    {
      Config.SetFolders(AppDomain.CurrentDomain.BaseDirectory);
      using (Settings xmlreader = new Settings(Config.GetFile(Config.Dir.Config, "MediaPortal.xml")))
        GUIGraphicsContext.Skin = Path.Combine(Config.GetFolder(Config.Dir.Skin), xmlreader.GetValue("skin", "name"));
      foreach (string dll in Directory.GetFiles(Path.Combine(Config.GetFolder(Config.Dir.Plugins), "windows"), "*.dll"))
      {
        foreach (Type type in Assembly.LoadFrom(dll).GetExportedTypes())
        {
          if (!typeof(GUIWindow).IsAssignableFrom(type) || !typeof(ISetupForm).IsAssignableFrom(type)) continue;
          plugin = (GUIWindow)Activator.CreateInstance(type);
          GUIWindowManager.Add(plugin);
          Console.WriteLine(Entry((ISetupForm)plugin));
        }
      }
      WindowsFormsSynchronizationContext loop = new WindowsFormsSynchronizationContext();
      Thread input = new Thread(() =>
      {
        string line;
        while ((line = Console.ReadLine()) != null && line != "quit") loop.Send(state => Command(line), null);
        loop.Send(state => { if (open) Command("close"); Application.ExitThread(); }, null);
      });
      input.IsBackground = true;
      input.Start();
      Application.Run();
    }

    static void Command(string line)
    {
      string[] words = line.Split(' ');
      try
      {
        if (words[0] == "setup") ((ISetupForm)plugin).ShowPlugin();
        else if (words[0] == "open")
        {
          // Init runs here at every open command, whereas MediaPortal calls a window plugin's Init
          // once, when it loads the plugin at start.
          plugin.Init();
          GUIWindowManager.ActiveWindow = plugin.GetID;
          plugin.OnMessage(new GUIMessage(GUIMessage.MessageType.GUI_MSG_WINDOW_INIT, 0, 0));
          open = true;
        }
        else if (!open) Console.WriteLine("commands: setup, open, then click <control id>, show, close; quit");
        else if (words[0] == "click") plugin.OnMessage(new GUIMessage(GUIMessage.MessageType.GUI_MSG_CLICKED, int.Parse(words[1]), (int)GUI.Library.Action.ActionType.ACTION_SELECT_ITEM));
        else if (words[0] == "close")
        {
          plugin.OnMessage(new GUIMessage(GUIMessage.MessageType.GUI_MSG_WINDOW_DEINIT, 0, 0));
          open = false;
        }
        if (open && words[0] != "setup") Console.WriteLine(Show(plugin));
      }
      catch (Exception e)
      {
        Console.WriteLine(e);
      }
    }

    // the plugin's entry in the host's plugin list
    public static string Entry(ISetupForm setup)
    {
      string text, image, imageFocus, picture;
      bool home = setup.GetHome(out text, out image, out imageFocus, out picture);
      string entry = string.Format("plugin {0}: {1}\n  author: {2}\n  window id: {3}, can enable: {4}, enabled by default: {5}, has setup: {6}\n  home button: {7} \"{8}\", picture {9}",
        setup.PluginName(), setup.Description(), setup.Author(), setup.GetWindowId(), setup.CanEnable(), setup.DefaultEnabled(), setup.HasSetup(), home, text, picture);
      foreach (PluginIconsAttribute icons in setup.GetType().GetCustomAttributes(typeof(PluginIconsAttribute), false))
      {
        foreach (string icon in new[] { icons.EnabledResourceName, icons.DisabledResourceName })
          entry += "\n  icon " + icon + (setup.GetType().Assembly.GetManifestResourceStream(icon) == null ? ": not found" : ": found");
      }
      return entry;
    }

    // the window as text
    public static string Show(GUIWindow window)
    {
      StringBuilder text = new StringBuilder("  a     b     c     d     e     f     g     h\n");
      string marked = "";
      for (int y = 0; y < 8; y++)
      {
        text.Append(8 - y);
        for (int x = 0; x < 8; x++)
        {
          string image = Path.GetFileNameWithoutExtension(GUIPropertyManager.Parse(window.GetControl(500 + x + y * 8).Texture)).Replace("_nofoc", "");
          text.Append(" " + (image == "nofocus" ? "." : image).PadRight(5));
          if (GUIPropertyManager.Parse(window.GetControl(800 + x + y * 8).Texture) != "") marked += " " + "abcdefgh"[x] + (8 - y);
        }
        text.Append("\n");
      }
      text.Append("marked:" + marked + "\n");
      foreach (GUIControl control in window.controlList)
      {
        if (control.GetID >= 500 && control.GetID < 1000) continue;
        if (control.Type == "button") text.Append("[" + control.GetID + "] " + GUIPropertyManager.Parse(control.Label) + "\n");
        if (control.Type == "label") text.Append(GUIPropertyManager.Parse(control.Label) + "\n");
        if (control.Type == "image") text.Append("image: " + GUIPropertyManager.Parse(control.Texture) + "\n");
      }
      return text.ToString();
    }
  }
}
