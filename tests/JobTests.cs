/*
 * Exercises the Chess plugin one job per test. Each test builds a ChessWindow fixture with its own
 * folder and settings, opens the window through the host's messages and clicks squares or button
 * ids. It then checks square pictures, #properties, dialog text captured in Output and the lines
 * the recorder engine logged. Anything that depends on the engine's answer goes through WaitFor,
 * which pumps the WinForms loop those answers are posted to, while the window's own reaction to a
 * click is checked at once.
 */
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MediaPortal.Configuration;
using MediaPortal.GUI.Library;
using MediaPortal.Profile;
using Xunit;

namespace Chess.Tests
{
  // one test a job of the plugin, through its own code as the host joins it
  public class JobTests
  {
    [Fact]
    public void Registration()
    {
      // Only the fixture's folder and Config setup are used here; Window stays null, so Dispose
      // sends no deinit message.
      using (new ChessWindow())
      {
        string entry = MediaPortal.Host.Entry(new Chess());
        Assert.Contains("plugin Chess: Play chess against a WinBoard chess engine", entry);
        Assert.Contains("window id: 36453969, can enable: True, enabled by default: True, has setup: True", entry);
        Assert.Contains("home button: True \"Chess\", picture hover_my_chess.png", entry);
        Assert.Contains("icon Chess.Images.chess_enabled.png: found", entry);
        Assert.Contains("icon Chess.Images.chess_disabled.png: found", entry);
      }
    }

    static T Find<T>(Form form, string name) where T : Control
    {
      return (T)form.Controls.Find(name, true)[0];
    }

    /// <summary>
    /// Opens a new Settings on every call, so it reads what the setup form's save wrote to
    /// MediaPortal.xml on disk.
    /// </summary>
    static string Saved(string entry)
    {
      using (Settings xmlreader = new Settings(Config.GetFile(Config.Dir.Config, "MediaPortal.xml")))
        return xmlreader.GetValue("Chess", entry);
    }

    static ChessSetupForm Setup()
    {
      ChessSetupForm setup = new ChessSetupForm();
      setup.Show();
      return setup;
    }

    [Fact]
    public void SetupDialog()
    {
      using (ChessWindow chess = new ChessWindow())
      {
        ChessSetupForm setup = Setup();
        // the first picture: Mono loads the previews in the background, and when a load is still
        // running the next picture's setter fails (SetPreview's catch leaves the rest as they were)
        PictureBox preview = Find<PictureBox>(setup, "picBoard");
        Assert.True(preview.Visible);
        Assert.EndsWith(@"Standard\background.png", preview.ImageLocation);
        // Picking the engine and protocol V1, then saving, stores the style as well, although it
        // was left at Standard.
        Find<ComboBox>(setup, "cmbEngine").SelectedItem = "recorder";
        Find<RadioButton>(setup, "selProt1").Checked = true;
        Find<Button>(setup, "btnSave").PerformClick();
        Assert.False(setup.Visible);
        Assert.Equal("recorder Standard V1", Saved("Engine") + " " + Saved("Theme") + " " + Saved("Protocol"));

        // A new form shows the saved engine, style and protocol; the changes made below are
        // cancelled, so the stored entries keep their values.
        setup = Setup();
        Assert.Equal("recorder", Find<ComboBox>(setup, "cmbEngine").SelectedItem);
        Assert.Equal("Standard", Find<ComboBox>(setup, "cmbStyles").SelectedItem);
        Assert.True(Find<RadioButton>(setup, "selProt1").Checked);
        Find<ComboBox>(setup, "cmbEngine").SelectedIndex = 0;
        Find<RadioButton>(setup, "selProt2").Checked = true;
        Find<Button>(setup, "btnCancel").PerformClick();
        Assert.Equal("recorder V1", Saved("Engine") + " " + Saved("Protocol"));

        setup = Setup();
        Find<ComboBox>(setup, "cmbEngine").SelectedIndex = 0;
        Find<ComboBox>(setup, "cmbStyles").SelectedIndex = 0;
        Find<RadioButton>(setup, "selProt2").Checked = true;
        Find<Button>(setup, "btnSave").PerformClick();
        Assert.Equal("ufim weak Standard V2", Saved("Engine") + " " + Saved("Theme") + " " + Saved("Protocol"));

        // With the skin's media folder removed, the style list holds only the placeholder entry.
        Directory.Delete(Path.Combine(chess.Folder, "skin", "Default", "media"), true);
        setup = Setup();
        Assert.Equal("no Style selected", string.Join(" ", Find<ComboBox>(setup, "cmbStyles").Items.Cast<string>()));
      }
    }

    [Fact]
    public void OpenWindow()
    {
      using (ChessWindow chess = new ChessWindow())
      {
        chess.Open();
        // Ids 2, 3, 8, 15 and 16 are the Start, Undo, What's this, Load and Save buttons that the
        // other tests click.
        Assert.Equal("Start Undo What's this Load Save", string.Join(" ", new[] { 2, 3, 8, 15, 16 }.Select(id => chess.Window.GetControl(id).Label)));
        // All 64 square buttons, ids 500 to 563, must lie strictly inside the rectangle of control
        // 1200.
        GUIControl board = chess.Window.GetControl(1200);
        Assert.Equal(64, chess.Window.controlList.Count(control => control.GetID >= 500 && control.GetID < 564
          && control.XPosition > board.XPosition && control.XPosition + control.Width < board.XPosition + board.Width
          && control.YPosition > board.YPosition && control.YPosition + control.Height < board.YPosition + board.Height));
        Assert.Equal("bk_r bk_q bk_k bk_p nofocus wh_p wh_q wh_k wh_r", string.Join(" ", new[] { "a8", "d8", "e8", "e7", "e4", "e2", "d1", "e1", "h1" }.Select(chess.Piece)));
        Assert.Equal("Player", GUIPropertyManager.GetProperty("#Player"));
        // Opening starts the engine and sends xboard, then sd 1, so the level begins at 1.
        chess.WaitFor(() => chess.Sent.StartsWith("xboard\nsd 1\n"));
      }
    }

    [Fact]
    public void Move()
    {
      using (ChessWindow chess = new ChessWindow())
      {
        chess.Open();
        // e2 to e5 is no pawn move, and a2 holds a white pawn, so neither pair of clicks moves
        // anything.
        chess.Click("e2", "e5", "a1", "a2");
        Assert.Equal("wh_p nofocus wh_r", chess.Piece("e2") + " " + chess.Piece("e5") + " " + chess.Piece("a1"));

        // Marks use id 800 + x + 8y: e2 (x 4, y 6) is 852 and gets showfield, while e3 (4 + 40 =
        // 844) and e4 (836), the squares it can reach, get showfocus.
        chess.Click("e2");
        Assert.Equal("showfield.png showfocus.png showfocus.png", string.Join(" ", new[] { 800 + 52, 800 + 44, 800 + 36 }.Select(id => Path.GetFileName(GUIPropertyManager.GetProperty("#NF" + id)))));
        chess.Click("e4");
        Assert.Equal("nofocus wh_p", chess.Piece("e2") + " " + chess.Piece("e4"));
        // No message loop runs during the sleep, so the engine's reply, posted to the WinForms
        // context, is not applied yet, and #m4 still holds the player's move.
        Thread.Sleep(2000);
        Assert.Equal("Player: e2e4", GUIPropertyManager.GetProperty("#m4"));
        chess.WaitFor(() => GUIPropertyManager.GetProperty("#m4").StartsWith("Computer: "));
        string reply = GUIPropertyManager.GetProperty("#m4").Substring(10);
        Assert.Equal("nofocus", chess.Piece(reply.Substring(0, 2)));
        Assert.StartsWith("bk_", chess.Piece(reply.Substring(2, 2)));
        Assert.Equal("Player: e2e4", GUIPropertyManager.GetProperty("#m3"));
        // Under V2 the move goes out as usermove, and the refused e2e5 never reaches the engine.
        Assert.Contains("\nusermove e2e4\n", chess.Sent);
        Assert.DoesNotContain("e2e5", chess.Sent);

        // White Kh8 and Ph2 against black Ke6 and Pb2: after h2h3, the reply must promote on b1 to
        // a queen.
        chess.Load("Kh8 Ph2 c Ke6 Pb2");
        chess.Click("h2", "h3");
        chess.WaitFor(() => GUIPropertyManager.GetProperty("#m4") == "Computer: b2b1q");
        Assert.Equal("bk_q", chess.Piece("b1"));
      }
    }

    [Fact]
    public void MoveIntoCheck()
    {
      using (ChessWindow chess = new ChessWindow())
      {
        chess.Open();
        // Each king is shielded on the e-file by its rook, so moving the white rook to a2 would
        // expose e1 to the rook on e7.
        chess.Load("Ke1 Re2 c Ke8 Re7");
        chess.Click("e2", "a2");
        Assert.Contains("[dialog] This move would leave your king in check", chess.Output.ToString());
        Assert.Equal("wh_r nofocus", chess.Piece("e2") + " " + chess.Piece("a2"));
        Assert.DoesNotContain("e2a2", chess.Sent);
      }
    }

    [Fact]
    public void EngineMessages()
    {
      using (ChessWindow chess = new ChessWindow())
      {
        chess.Open();
        // Without a rook on h1, e1g1 is an illegal castling, and here the refusal comes back from
        // the engine, not from the window.
        chess.Load("Ke1 Pa2 c Ke8 Ph7");
        chess.Click("e1", "g1");
        chess.WaitFor(() => chess.Output.ToString().Contains("[dialog] Illegal move\n  The engine does not accept this move"));

        // Ra8 mates the king on h8, whose escape squares are covered by the king on g6.
        chess.Load("Kg6 Ra1 c Kh8");
        chess.Click("a1", "a8");
        chess.WaitFor(() => chess.Output.ToString().Contains("[dialog] Game over\n  White wins"));
        Assert.Equal("Game over", GUIPropertyManager.GetProperty("#Player"));
        // A marker value: a running clock would overwrite it, and after game over the move g6g7
        // must be refused too.
        GUIPropertyManager.SetProperty("#chess_time", "stopped");
        chess.Click("g6", "g7");
        Thread.Sleep(300);
        Application.DoEvents();
        Assert.Equal("wh_k stopped", chess.Piece("g6") + " " + GUIPropertyManager.GetProperty("#chess_time"));
      }
    }

    [Fact]
    public void NewGame()
    {
      using (ChessWindow chess = new ChessWindow())
      {
        chess.Open();
        chess.Click("e2", "e4");
        chess.WaitFor(() => GUIPropertyManager.GetProperty("#chess_move") == "Moves: 2");
        // Raises the level to 2 before Start, which keeps it: the engine then gets new followed by
        // sd 2.
        chess.Click(4);
        chess.Click(2);
        Assert.Equal("wh_p nofocus ..", chess.Piece("e2") + " " + chess.Piece("e4") + " " + GUIPropertyManager.GetProperty("#m4"));
        chess.WaitFor(() => GUIPropertyManager.GetProperty("#chess_move") == "Moves: 0" && GUIPropertyManager.GetProperty("#chess_time") == "Time: 0s");
        chess.WaitFor(() => chess.Sent.EndsWith("\nnew\nsd 2\n"));
      }
    }

    [Fact]
    public void Undo()
    {
      using (ChessWindow chess = new ChessWindow())
      {
        chess.Open();
        chess.Click("e2", "e4");
        chess.WaitFor(() => GUIPropertyManager.GetProperty("#m4").StartsWith("Computer: "));
        chess.Click("d2", "d4");
        chess.WaitFor(() => GUIPropertyManager.GetProperty("#m4").StartsWith("Computer: ") && GUIPropertyManager.GetProperty("#m3") == "Player: d2d4");
        // One Undo takes back the last player move and its reply, so d4 empties, e4 stays, and #m3
        // falls back to e2e4; each Undo sends one remove.
        chess.Click(3);
        Assert.Equal("wh_p nofocus wh_p", chess.Piece("d2") + " " + chess.Piece("d4") + " " + chess.Piece("e4"));
        Assert.Equal("Player: e2e4", GUIPropertyManager.GetProperty("#m3"));
        chess.Click(3);
        Assert.Equal("wh_p nofocus", chess.Piece("e2") + " " + chess.Piece("e4"));
        Assert.Equal("..", GUIPropertyManager.GetProperty("#m3"));
        chess.WaitFor(() => chess.Sent.EndsWith("\nremove\nremove\n"));
      }
    }

    [Fact]
    public void Level()
    {
      using (ChessWindow chess = new ChessWindow())
      {
        chess.Open();
        // Forty clicks on 4 raise the level from 1 and stop at 32, so the last 9 send nothing;
        // forty on 6 lower it to 1 in the same way, and the log ends with sd 31, sd 32, then 31
        // down to 1.
        chess.Click(4, 40);
        Assert.Equal("Level: 32", GUIPropertyManager.GetProperty("#level"));
        chess.Click(6, 40);
        Assert.Equal("Level: 1", GUIPropertyManager.GetProperty("#level"));
        chess.WaitFor(() => chess.Sent.EndsWith("\nsd 31\nsd 32\nsd 31\n" + string.Join("", Enumerable.Range(1, 30).Select(n => "sd " + (31 - n) + "\n"))));
      }
    }

    [Fact]
    public void WhatsThis()
    {
      using (ChessWindow chess = new ChessWindow())
      {
        chess.Open();
        chess.Click(8);
        Assert.Contains("[dialog] Chess\n  You play white against the chess engine.", chess.Output.ToString());
      }
    }

    [Fact]
    public void Save()
    {
      using (ChessWindow chess = new ChessWindow())
      {
        chess.Open();
        chess.Click("e2", "e4");
        chess.WaitFor(() => GUIPropertyManager.GetProperty("#m4").StartsWith("Computer: "));
        // The saved file is the edit block that Load reads: white pieces file by file, then c,
        // then black pieces, and a dot line followed by an empty line.
        chess.Click(16);
        string saved = File.ReadAllText(chess.SaveFile);
        Assert.StartsWith("new\nedit\n#\nPa2\nRa1\nPb2\n", saved);
        Assert.Contains("\nPe4\n", saved);
        Assert.DoesNotContain("Pe2", saved);
        Assert.Contains("\nc\nRa8\nPa7\n", saved);
        Assert.EndsWith("\n.\n\n", saved);
        Assert.Contains("[dialog] Game saved", chess.Output.ToString());
      }
    }

    [Fact]
    public void Load()
    {
      using (ChessWindow chess = new ChessWindow(protocol: "V1"))
      {
        chess.Open();
        chess.Click(15);
        Assert.Contains("[dialog] Error\n  No saved game", chess.Output.ToString());

        chess.Load("Ke1 Pa2 c Ke8 Ph7");
        Assert.Equal("wh_k wh_p bk_k bk_p nofocus nofocus", string.Join(" ", new[] { "e1", "a2", "e8", "h7", "d1", "e2" }.Select(chess.Piece)));
        chess.Click("a2", "a3");
        chess.WaitFor(() => GUIPropertyManager.GetProperty("#m4").StartsWith("Computer: "));
        // Under V1, the saved block, blank line included, reaches the engine as written, followed
        // by the current level.
        Assert.Contains("\nnew\nedit\n#\nKe1\nPa2\nc\nKe8\nPh7\n.\n\nsd 1\n", chess.Sent);
        // V1 sends the bare move, unlike usermove under V2, then an empty line and go.
        Assert.Contains("\na2a3\n\ngo\n", chess.Sent);
      }
    }

    [Fact]
    public void Clock()
    {
      using (ChessWindow chess = new ChessWindow())
      {
        chess.Open();
        chess.WaitFor(() => GUIPropertyManager.GetProperty("#chess_time") == "Time: 1s" && GUIPropertyManager.GetProperty("#chess_move") == "Moves: 0");
      }
      using (ChessWindow chess = new ChessWindow("gone"))
      {
        // This engine sleeps one second and ends without output, which must give the same error as
        // a missing engine file.
        chess.Engine("gone", "sleep 1");
        chess.Open();
        chess.WaitFor(() => chess.Output.ToString().Contains("[dialog] Error\n  Engine not available\n  Please check the path"));
      }
      using (ChessWindow chess = new ChessWindow("nowhere"))
      {
        chess.Open();
        chess.WaitFor(() => chess.Output.ToString().Contains("[dialog] Error\n  Engine not available\n  Please check the path"));
        chess.Click("e2", "e4");
        Assert.Equal("wh_p", chess.Piece("e4"));
      }
    }

    [Fact]
    public void LeaveWindow()
    {
      using (ChessWindow chess = new ChessWindow())
      {
        chess.Open();
        chess.Message(GUIMessage.MessageType.GUI_MSG_WINDOW_DEINIT, 0);
        chess.WaitFor(() => chess.Sent.EndsWith("\nquit\nended\n"));
        chess.Window = null;
      }
    }
  }
}
