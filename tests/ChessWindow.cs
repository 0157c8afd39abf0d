using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using MediaPortal.Configuration;
using MediaPortal.GUI.Library;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Chess.Tests
{
  // A test's own copy of the laid-out folder (skin, strings, engines), Config pointed at it, and the
  // Chess window driven by the host's messages. The engine "recorder" is the engine stand-in behind a
  // tee that writes what the window sends into sent.log, and "ended" when the engine has ended.
  public class ChessWindow : IDisposable
  {
    /// <summary>
    /// A new folder per instance, so tests never share files; Dispose deletes it.
    /// </summary>
    public readonly string Folder = Path.Combine(Path.GetTempPath(), "chess-" + Guid.NewGuid());
    public readonly StringWriter Output = new StringWriter();
    public Chess Window;

    public ChessWindow(string engine = "recorder", string protocol = "V2")
    {
      string layout = typeof(ChessWindow).Assembly.GetCustomAttribute<AssemblyMetadataAttribute>().Value;
      foreach (string dir in new[] { "skin", "language", "config/chess" })
      {
        foreach (string file in Directory.GetFiles(Path.Combine(layout, dir), "*", SearchOption.AllDirectories))
        {
          // The layout path must end with a separator: for layout "/l/" and file "/l/skin/a.xml"
          // this gives Folder + "/skin/a.xml".
          string copy = Folder + file.Substring(layout.Length - 1);
          Directory.CreateDirectory(Path.GetDirectoryName(copy));
          File.Copy(file, copy);
        }
      }
      // Written after the copies, since only copying config/chess created the config folder.
      File.WriteAllText(Path.Combine(Folder, "config", "MediaPortal.xml"), "<profile><section name=\"skin\"><entry name=\"name\">Default</entry></section>" +
        "<section name=\"Chess\"><entry name=\"Engine\">" + engine + "</entry><entry name=\"Protocol\">" + protocol + "</entry></section></profile>");
      // Both paths are relative, and Sent reads sent.log from the recorder's own folder, so the
      // engine must start there. "ended" is appended only once the engine has exited.
      Engine("recorder", "mono '../ufim weak/ufim.exe' < <(tee -a sent.log)\necho ended >> sent.log");
      Config.SetFolders(Folder);
      GUIGraphicsContext.Skin = Path.Combine(Folder, "skin", "Default");
      Console.SetOut(Output);
    }

    public void Engine(string name, string script)
    {
      string file = Path.Combine(Folder, "config", "chess", name, name + ".exe");
      Directory.CreateDirectory(Path.GetDirectoryName(file));
      File.WriteAllText(file, "#!/bin/bash\n" + script + "\n");
      // WriteAllText sets no execute bit. Waiting makes the script runnable before the test goes
      // on.
      Process.Start("chmod", "+x " + file).WaitForExit();
    }

    // on the host's GUI thread, whose WinForms context the window hands the engine's output to
    public void Open()
    {
      // Set before the window exists, so the engine output it hands on runs when WaitFor pumps the
      // message loop.
      SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
      Window = new Chess();
      GUIWindowManager.Add(Window);
      Assert.True(Window.Init());
      Message(GUIMessage.MessageType.GUI_MSG_WINDOW_INIT, 0);
    }

    public void Message(GUIMessage.MessageType type, int controlId)
    {
      Window.OnMessage(new GUIMessage(type, controlId, (int)MediaPortal.GUI.Library.Action.ActionType.ACTION_SELECT_ITEM));
    }

    public void Click(params string[] squares)
    {
      foreach (string square in squares) Message(GUIMessage.MessageType.GUI_MSG_CLICKED, Id(square));
    }

    public void Click(int controlId, int times = 1)
    {
      for (int i = 0; i < times; i++) Message(GUIMessage.MessageType.GUI_MSG_CLICKED, controlId);
    }

    public static int Id(string square)
    {
      // Example: e2 is 500 + 4 + 6 * 8 = 552; a8 is 500 and h1 is 563.
      return 500 + square[0] - 'a' + ('8' - square[1]) * 8;
    }

    // the picture on a square: wh_p, bk_k ..., nofocus for an empty one
    public string Piece(string square)
    {
      return Path.GetFileNameWithoutExtension(GUIPropertyManager.Parse(Window.GetControl(Id(square)).Texture)).Replace("_nofoc", "");
    }

    public string Sent
    {
      get { string log = Path.Combine(Folder, "config", "chess", "recorder", "sent.log"); return File.Exists(log) ? File.ReadAllText(log) : ""; }
    }

    public string SaveFile
    {
      get { return Path.Combine(Folder, "config", "chess.sav"); }
    }

    // loads a position in the edit commands that Save writes: white pieces, "c", black pieces
    public void Load(string pieces)
    {
      File.WriteAllText(SaveFile, "new\nedit\n#\n" + pieces.Replace(' ', '\n') + "\n.\n");
      // 15 is the Load button.
      Click(15);
    }

    // runs the message loop (the window's timer) until the condition holds, 20 s at the most
    public void WaitFor(Func<bool> condition)
    {
      // 400 rounds of 50 ms. The condition is checked once more after the loop, so a failure shows
      // the dialogs and the lines sent.
      for (int i = 0; i < 400 && !condition(); i++)
      {
        Application.DoEvents();
        Thread.Sleep(50);
      }
      Assert.True(condition(), "dialogs:\n" + Output + "\nsent:\n" + Sent);
    }

    public void Dispose()
    {
      // Closes the window's engine; skipped when a test has already left the window and cleared
      // Window.
      if (Window != null) Message(GUIMessage.MessageType.GUI_MSG_WINDOW_DEINIT, 0);
      // The constructor redirected the console; this puts a flushing writer on standard output
      // back.
      Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
      try
      {
        Directory.Delete(Folder, true);
      }
      catch { }
    }
  }
}
