/*
 * Runs a chess game in a MediaPortal window: the user plays White by clicking a grid of generated
 * square buttons, and an external engine found under the configuration folder plays Black over the
 * xboard text protocol on its standard input and output. Page load reads settings, builds the
 * square buttons, starts the engine and starts a 100 ms timer. Each accepted pair of clicks is
 * checked, snapshot onto MoveField, applied to MyField and sent to the engine. The engine's "move"
 * replies arrive through OutputHandler on the GUI thread and are applied the same way. Every
 * square picture is published through "#F"/"#NF" properties keyed by control id, and undo, save
 * and load keep the engine in step by sending "remove" or replaying an edit-mode position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using MediaPortal.Profile;
using MediaPortal.Configuration;
using MediaPortal.Dialogs;
using MediaPortal.GUI.Library;
using MediaPortal.Util;
using System.Threading;

namespace Chess
{
  [PluginIcons("Chess.Images.chess_enabled.png", "Chess.Images.chess_disabled.png")]
  public class Chess : GUIWindow, ISetupForm
  {

    /// <summary>
    /// Each attribute binds the field to the skin control with that id; board squares are not bound
    /// here but are created at runtime with ids 500 to 563 and overlay ids 800 to 863.
    /// </summary>
    [SkinControlAttribute(2)] protected GUIButtonControl btnStart = null;
    [SkinControlAttribute(3)] protected GUIButtonControl btnUndo = null;
    [SkinControlAttribute(4)] protected GUIButtonControl btnLevelUp = null;
    [SkinControlAttribute(6)] protected GUIButtonControl btnLevelDown = null;
    [SkinControlAttribute(8)] protected GUIButtonControl btnWhatsThis = null;
    [SkinControlAttribute(15)] protected GUIButtonControl btnLoad = null;
    [SkinControlAttribute(16)] protected GUIButtonControl btnSave = null;

    /// <summary>
    /// Whose turn the window is in; board clicks are only acted on in Player, and GameOver stops
    /// the timer's clock.
    /// </summary>
    public enum Player
    {
      GameOver,
      Player,
      Computer
    }
    /// <summary>
    /// Square codes stored in the board: the tens digit is 1 for White and 2 for Black, and the
    /// units 1 to 6 follow pawn, rook, knight, bishop, queen, king, the same order as the letters
    /// "prnbqk" used for promotion in Set_Move; 0 is an empty square.
    /// </summary>
    public enum Stone
    {
      whPawn = 11,
      whRook = 12,
      whKnight = 13,
      whBishop = 14,
      whQueen = 15,
      whKing = 16,
      bkPawn = 21,
      bkRook = 22,
      bkKnight = 23,
      bkBishop = 24,
      bkQueen = 25,
      bkKing = 26
    }

    // configuration parameters
    private String Engine;
    /// <summary>
    /// Expected to be "V1" or "V2"; it selects how user moves are sent in OnFieldClick, and any
    /// other value sends no move at all.
    /// </summary>
    private string Protocol;
    /// <summary>
    /// Theme and skin are combined into mediaPath by LoadSettings, and every board image is taken
    /// from that folder.
    /// </summary>
    private string Theme;
    private string skin;
    private string mediaPath;

    /// <summary>
    /// Current position; MoveField stacks 8x8 copies, one pushed before each applied move, so undo
    /// can step back two half-moves.
    /// </summary>
    Board MyField;
    Stack MoveField;
    /// <summary>
    /// Move texts by move number starting at index 1, because add increments MoveNr before storing;
    /// used to rebuild the visible history after undo.
    /// </summary>
    string[] MoveList;
    int MoveNr;
    /// <summary>
    /// Count of 100 ms timer ticks since the last start or load; dividing by 10 gives seconds.
    /// </summary>
    double t_cnt;

    /// <summary>
    /// Engine input pipe, or StreamWriter.Null when no executable was found, so every WriteLine
    /// call works in both cases.
    /// </summary>
    static StreamWriter MyStreamWriter;
    static Process MyProcess;
    /// <summary>
    /// Arms the one-time engine-missing dialog in _Game_Tick; set on page load and cleared once
    /// that dialog has been shown.
    /// </summary>
    private bool EngineIsOn;

    /// <summary>
    /// Text of the xboard edit sequence written by save and read back by load.
    /// </summary>
    private string board = "";
    private Chess.Player actualPlayer = Chess.Player.Player;
    /// <summary>
    /// Search depth sent with "sd", kept between 1 and 32 by the level buttons.
    /// </summary>
    private int level = 1;
    /// <summary>
    /// Set after a load so that "go" follows the user's next move.
    /// </summary>
    bool SendGo;

    /// <summary>
    /// Index-to-algebraic tables; row 0 is rank 8, so "e2" is column 4, row 6.
    /// </summary>
    string[] posX = { "a", "b", "c", "d", "e", "f", "g", "h" };
    string[] posY = { "8", "7", "6", "5", "4", "3", "2", "1" }; 
    /// <summary>
    /// Squares clicked so far: empty, two characters after the source click, four once the target
    /// is added.
    /// </summary>
    string move = "";
    /// <summary>
    /// Scratch point written by GetXY and overwritten by every move helper.
    /// </summary>
    Point pt;
    /// <summary>
    /// History lines published as #m1 to #m4; only the first four of the ten entries are displayed.
    /// </summary>
    string[] mem = { "..", "..", "..", "..", "..", "..", "..", "..", "..", ".." };
    System.Windows.Forms.Timer _Game = new System.Windows.Forms.Timer();


    public string PluginName()
    {
      return "Chess";
    }

    public string Description()
    {
      return GUILocalizeStrings.Get(32);
    }


    public string Author()
    {
      return "Jane Doe 2008 (jdoe)";
    }


    public void ShowPlugin()
    {
      ChessSetupForm setup = new ChessSetupForm();
      // Opens the plugin's configuration dialog modally.
      setup.ShowDialog();
    }

    public bool CanEnable()
    {
      return true;
    }

    public int GetWindowId()
    {
      // Same id as GetID below, so the plugin entry and the window refer to one window.
      return 36453969;
    }

    public bool DefaultEnabled()
    {
      return true;
    }

    public bool HasSetup()
    {
      return true;
    }

    /// <summary>
    /// Supplies the home-menu entry: localized text 0 as the label and a hover picture, with no
    /// button images.
    /// </summary>
    public bool GetHome(out string strButtonText, out string strButtonImage, out string strButtonImageFocus, out string strPictureImage)
    {
      strButtonText = GUILocalizeStrings.Get(0);
      strButtonImage = String.Empty;
      strButtonImageFocus = String.Empty;
      strPictureImage = "hover_my_chess.png";
      return true;
    }
    #region SetupFom

    #endregion

    #region Base Overrides

    public override int GetID
    {
      get { return 36453969; }
      set { base.GetID = value; }
    }

    public override bool Init()
    {
      // Builds the window from MyChess.xml in the current skin folder.
      return Load(GUIGraphicsContext.Skin + @"\MyChess.xml");
    }

    public override bool OnMessage(GUIMessage message)
    {
      return base.OnMessage(message);
    }

    protected override void OnPageLoad()
    {
      base.OnPageLoad();
      GUIPropertyManager.SetProperty("#currentmodule", GUILocalizeStrings.Get(0));
      GUIPropertyManager.SetProperty("#header_label", GUILocalizeStrings.Get(0));
      // Settings must be loaded before init and draw, which build image paths from mediaPath.
      LoadSettings();

      // A fresh board, stack, history and move count are created before init and draw read them.
      MyField = new Board();
      MoveField = new Stack();
      MoveList = new string[300];
      MoveNr = 0;

      init();
      draw();
      pt = new Point();

      actualPlayer = Player.Player;

      MyProcess = new Process();
      String Path = Config.GetFolder(Config.Dir.Config) + "\\chess\\";
      String FilePath = Path + Engine;
      // Takes the first .exe in Config\chess\<Engine>; a missing folder yields an empty list
      // instead of an exception.
      string[] files = Directory.Exists(FilePath) ? Directory.GetFiles(FilePath, "*.exe") : new string[0];
      if (files.Length > 0) {
        MyProcess.StartInfo.FileName = files[0];
        MyProcess.StartInfo.WorkingDirectory = FilePath;
        // Publishes a picture path next to the executable by replacing "exe" with "png"; Replace
        // changes every occurrence in the full path, not only the extension.
        String picture = files[0].Replace(@"exe", @"png");
        GUIPropertyManager.SetProperty("#engine", picture);
        MyProcess.StartInfo.CreateNoWindow = true;
        MyProcess.StartInfo.UseShellExecute = false;
        MyProcess.StartInfo.RedirectStandardInput = true;
        MyProcess.StartInfo.RedirectStandardOutput = true;
        // Output lines are raised on a pool thread; posting them to the context captured here runs
        // OutputHandler on the GUI thread, where it changes the board and opens dialogs.
        SynchronizationContext gui = SynchronizationContext.Current;
        MyProcess.OutputDataReceived += (sender, outLine) => gui.Post(state => OutputHandler(sender, outLine), null);
        MyProcess.ErrorDataReceived += new DataReceivedEventHandler(ErrorHandler);
        MyProcess.Start();
        MyStreamWriter = MyProcess.StandardInput;
        // AutoFlush makes each command reach the engine as soon as it is written.
        MyStreamWriter.AutoFlush = true;
        MyProcess.BeginOutputReadLine();
      }
      else MyStreamWriter = StreamWriter.Null;
      EngineIsOn = true;
      // Puts the engine into xboard mode and sets its depth; without an engine these writes go to
      // the null writer, and the timer reports the missing engine on its next tick.
      MyStreamWriter.WriteLine("xboard");
      MyStreamWriter.WriteLine("sd " + level.ToString());  
      GUIPropertyManager.SetProperty("#level", GUILocalizeStrings.Get(24) + level.ToString());

      btnStart.Label = GUILocalizeStrings.Get(25);
      btnUndo.Label = GUILocalizeStrings.Get(26);
      btnSave.Label = GUILocalizeStrings.Get(27);
      btnLoad.Label = GUILocalizeStrings.Get(28);
      btnWhatsThis.Label = GUILocalizeStrings.Get(29);

      // One tick every 100 ms drives the clock display and the engine check.
      _Game.Interval = 100;
      _Game.Tick += new EventHandler(_Game_Tick);
      _Game.Start();

    }

    protected override void OnPageDestroy(int new_windowId)
    {
      base.OnPageDestroy(new_windowId);
      _Game.Stop();
      // Removing with a new delegate works because delegates with the same target and method
      // compare equal; without this, every page load would add another tick handler to the same
      // timer.
      _Game.Tick -= new EventHandler(_Game_Tick);
      // "quit" ends the engine; any exception from the write, such as one from an already closed
      // pipe, is ignored.
      try
      {
        MyStreamWriter.WriteLine("quit");
      }
      catch { }
    }

    protected override void OnClicked(int controlId, GUIControl control, MediaPortal.GUI.Library.Action.ActionType actionType)
    {
      // Any control id of 500 or above is routed to OnFieldClick, and only on the user's turn, so
      // clicks during the engine's turn or after game over are dropped.
      if (controlId >= 500 && actualPlayer == Player.Player) OnFieldClick(controlId);
      if (control == btnStart) OnBtnStart();
      if (control == btnUndo) OnBtnUndo();
      if (control == btnLevelUp) OnBtnLevelUp();
      if (control == btnLevelDown) OnBtnLevelDown();
      if (control == btnWhatsThis) OnBtnWhatsThis();
      if (control == btnLoad) OnBtnLoad();
      if (control == btnSave) OnBtnSave();
    }

    protected override void OnShowContextMenu()
    {
      base.OnShowContextMenu();
    }

    #endregion

    #region Menu Clicks


    private void OnBtnStart()
    {
      // "new" resets the engine's game and makes it play Black, and it also drops any depth limit,
      // which is why "sd" is sent again right after.
      MyStreamWriter.WriteLine("new");
      MyStreamWriter.WriteLine("sd " + level.ToString());

      // Clears the history, board, move count and clock, gives the turn to the user, then rebuilds
      // and redraws the squares.
      init_move();
      MyField = new Board();
      MoveNr = 0;
      t_cnt = 0;
      actualPlayer = Player.Player;
      init();
      draw();
    }

    private void OnFieldClick(int pos)
    {
      // Example: id 552 gives row 6 and column 4, that is "e2"; a later click on 536 adds "e4",
      // forming "e2e4".
      int row = (pos - 500) / 8;
      int column = pos - 500 - row * 8;
      // The first click is accepted only on squares for which get_fcolor returns 1; once a source
      // is held, any square is accepted as the target.
      if (MyField.get_fcolor(column, row) == 1 || move.Length == 2)
      {
        move = move + posX[column] + posY[row];
        // Clearing first removes the previous highlight; after a source click, SetFocus marks the
        // source and its possible targets.
        ClearFocus();
        if (move.Length == 2) SetFocus(column, row);
        if (move.Length == 4)
        {
          // Check_Move enforces piece rules and colours, then Check tests the resulting position,
          // and only a move that passes both is played.
          if (Check_Move(move))
          {
            Check check = new Check(move);
            if (check.isChecked(MyField) == false)
            {
              // The cells are copied into a fresh array so the snapshot does not share storage
              // with the array getBoard returns.
              int[,] boardtx = new int[8, 8];
              boardtx = MyField.getBoard();

              int[,] board = new int[8, 8];
              for (int c1 = 0; c1 < 8; c1++)
              {
                for (int c2 = 0; c2 < 8; c2++)
                {
                  board[c1, c2] = boardtx[c1, c2];
                }
              }
              // The snapshot is pushed before the move is applied, so undo restores the position
              // the user moved from.
              MoveField.Push(board);
              // A white pawn reaching the last rank becomes a queen here, and the move gains a "q"
              // suffix as the promotion letter for the engine.
              if (ChkQueen(move)) move += "q";
              // add records the move and hands the turn to Computer before Set_Move redraws, so
              // the redraw already shows the new turn label.
              add(move, 1);
              Set_Move(move);
              if (Protocol == "V2") MyStreamWriter.WriteLine("usermove " + move);
              if (Protocol == "V1") MyStreamWriter.WriteLine(move + "\n");
              // After a loaded position the engine is told to "go" once, after a one-second pause
              // on the GUI thread, and the flag is then cleared.
              if (SendGo) { Thread.Sleep(1000); MyStreamWriter.WriteLine("go"); SendGo = false; }
            }
            else
            {
              // A move that fails the Check test is refused with a message dialog, and the move
              // text is discarded.
              GUIDialogOK dlg = (GUIDialogOK)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_OK);
              dlg.SetHeading(GUILocalizeStrings.Get(1)); /*message*/
              dlg.SetLine(1, string.Empty);
              dlg.SetLine(2, string.Empty);
              dlg.SetLine(3, string.Empty);
              dlg.DoModal(GUIWindowManager.ActiveWindow);
            }
          }
          // Reached after every four-character attempt, valid or not, so the next click starts a
          // new move.
          move = "";
        }
        if (move.Length > 4)
        {
          move = posX[column] + posY[row];
        }
      }
    }

    private void OnBtnUndo()
    {
      ClearFocus();
      move = "";
      // Takes back one user move and the engine's reply together, which is why at least two
      // recorded moves are needed.
      if (MoveNr >= 2)
      {
        // "remove" makes an xboard engine take back its last two half-moves, matching the two
        // snapshots popped here.
        MyStreamWriter.WriteLine("remove");
        // The top snapshot was taken before the engine's move and is dropped; the one below it,
        // taken before the user's move, becomes the board.
        MoveField.Pop();
        int[,] board = new int[8, 8];
        board = (int[,])MoveField.Pop();
        MyField.setBoard(board);
        MoveNr -= 2;
        // The visible lines are rebuilt from MoveList, whose entries start at index 1: with MoveNr
        // 4 they become MoveList[1] to MoveList[4]; with MoveNr 2 the first two lines are blank.
        if (MoveNr == 0)
        {
          mem[0] = "..";
          mem[1] = "..";
          mem[2] = "..";
          mem[3] = "..";
        }
        if (MoveNr == 2)
        {
          mem[0] = "..";
          mem[1] = "..";
          mem[2] = MoveList[1];
          mem[3] = MoveList[2];
        }
        if (MoveNr > 2)
        {
          mem[0] = MoveList[MoveNr - 3];
          mem[1] = MoveList[MoveNr - 2];
          mem[2] = MoveList[MoveNr - 1];
          mem[3] = MoveList[MoveNr];
        }
        draw();
      }
    }

    private void OnBtnLevelUp()
    {
      // Depth goes no higher than 32; each change is sent to the engine and published at once.
      if (level < 32)
      {
        level++;
        MyStreamWriter.WriteLine("sd " + level.ToString());
        GUIPropertyManager.SetProperty("#level", GUILocalizeStrings.Get(24) + level.ToString());
      }
    }

    private void OnBtnLevelDown()
    {
      // Depth goes no lower than 1.
      if (level > 1)
      {
        level--;
        MyStreamWriter.WriteLine("sd " + level.ToString());
        GUIPropertyManager.SetProperty("#level", GUILocalizeStrings.Get(24) + level.ToString());
      }
    }

    private void OnBtnWhatsThis()
    {
      GUIDialogText pDlgText = (GUIDialogText)GUIWindowManager.GetWindow(7900);
      pDlgText.SetHeading(GUILocalizeStrings.Get(31));
      pDlgText.SetText(GUILocalizeStrings.Get(33));
      pDlgText.DoModal(GetID);
    }

    private void OnBtnLoad()
    {
      // Restores a position from chess.sav in the config folder: the whole file is sent to the
      // engine, and the same lines are parsed to rebuild MyField.
      if (File.Exists(Config.GetFolder(Config.Dir.Config) + "\\chess.sav"))
      {
        actualPlayer = Player.Player;
        StreamReader sreader = new StreamReader(Config.GetFolder(Config.Dir.Config) + "\\chess.sav", false);


        board = sreader.ReadToEnd();
        sreader.Close();

        // The saved text is an xboard edit sequence, so sending it unchanged sets up the engine's
        // position; "sd" follows to keep the chosen depth.
        MyStreamWriter.WriteLine(board);
        MyStreamWriter.WriteLine("sd " + level.ToString());

        // Every square is emptied first, because only occupied squares are listed in the file.
        for (int cnt3 = 0; cnt3 < 8; cnt3++)
        {
          for (int cnt4 = 0; cnt4 < 8; cnt4++)
          {
            MyField.setSquare(0, cnt3, cnt4);
          }
        }

        string[] ps;
        ps = board.Split('\n');

        // Tens base for the colour being read: 10 for White until the "c" line switches it to 20
        // for Black.
        int stone = 10;
        for (int cnt1 = 0; cnt1 < ps.Length; cnt1++)
        {
          // Piece lines are exactly three characters, a letter then a square; "edit", "#", "c" and
          // "." fail this test. Example: "Qd8" after "c" gives 20 + 5 = 25, the black queen, at
          // column 3, row 0. An unmatched letter leaves only the base value.
          if (ps[cnt1].Length == 3 && ps[cnt1] != "new")
          {
            char schar = ps[cnt1][0];
            char xchar = ps[cnt1][1];
            char ychar = ps[cnt1][2];
            int sstone = stone;
            switch (schar)
            {
              case 'P': sstone += 1;
                break;
              case 'R': sstone += 2;
                break;
              case 'N': sstone += 3;
                break;
              case 'B': sstone += 4;
                break;
              case 'Q': sstone += 5;
                break;
              case 'K': sstone += 6;
                break;
            }
            int xint = 0;
            int yint = 0;
            switch (xchar)
            {
              case 'a': xint = 0;
                break;
              case 'b': xint = 1;
                break;
              case 'c': xint = 2;
                break;
              case 'd': xint = 3;
                break;
              case 'e': xint = 4;
                break;
              case 'f': xint = 5;
                break;
              case 'g': xint = 6;
                break;
              case 'h': xint = 7;
                break;
            }
            switch (ychar)
            {
              case '1': yint = 7;
                break;
              case '2': yint = 6;
                break;
              case '3': yint = 5;
                break;
              case '4': yint = 4;
                break;
              case '5': yint = 3;
                break;
              case '6': yint = 2;
                break;
              case '7': yint = 1;
                break;
              case '8': yint = 0;
                break;
            }
            MyField.setSquare(sstone, xint, yint);
          }
          if (ps[cnt1].Length == 1 && ps[cnt1] == "c")
          {
            stone = 20;
          }
        }

        // History, move count and clock restart from this position; the stack of undo snapshots is
        // left as it was.
        for (int cnt2 = 0; cnt2 < mem.Length; cnt2++)
        {
          mem[cnt2] = "..";
        }
        MoveList = new string[300];
        MoveNr = 0;
        t_cnt = 0;
        draw();
        SendGo = true;
      }
      else
      {
        GUIDialogOK dlg = (GUIDialogOK)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_OK);
        dlg.SetHeading(GUILocalizeStrings.Get(2));/*error*/
        dlg.SetLine(1, GUILocalizeStrings.Get(3));/*no saved game*/
        dlg.SetLine(2, string.Empty);
        dlg.SetLine(3, string.Empty);
        dlg.DoModal(GUIWindowManager.ActiveWindow);
      }
    }

    private void OnBtnSave()
    {
      // Writes the position as an xboard edit sequence: new, edit, "#" to clear the board, one
      // line per white piece, "c" to switch to Black, one line per black piece, then "." to leave
      // edit mode. Example: a white pawn on e2 becomes "Pe2".
      board = "new\nedit\n#\n";
      for (int b1 = 0; b1 < 8; b1++)
      {
        for (int b2 = 0; b2 < 8; b2++)
        {
          int stone1 = MyField.getSquare(b1, b2);
          // Only codes 11 to 19 are white; inside the switch, continue moves to the next square
          // just as break would.
          if (stone1 > 10 && stone1 < 20)
          {
            switch (stone1)
            {
              case (int)Stone.whPawn: board = board + "P" + posX[b1] + posY[b2] + "\n";
                continue;
              case (int)Stone.whRook: board = board + "R" + posX[b1] + posY[b2] + "\n";
                continue;
              case (int)Stone.whKnight: board = board + "N" + posX[b1] + posY[b2] + "\n";
                continue;
              case (int)Stone.whBishop: board = board + "B" + posX[b1] + posY[b2] + "\n";
                continue;
              case (int)Stone.whQueen: board = board + "Q" + posX[b1] + posY[b2] + "\n";
                continue;
              case (int)Stone.whKing: board = board + "K" + posX[b1] + posY[b2] + "\n";
                continue;
            }
          }
        }
      }
      // Black pieces use the same capital letters; the preceding "c" is what makes them black,
      // both in the engine and in OnBtnLoad.
      board = board + "c\n";
      for (int b1 = 0; b1 < 8; b1++)
      {
        for (int b2 = 0; b2 < 8; b2++)
        {
          int stone1 = MyField.getSquare(b1, b2);
          if (stone1 > 20 && stone1 < 30)
          {
            switch (stone1)
            {
              case (int)Stone.bkPawn: board = board + "P" + posX[b1] + posY[b2] + "\n";
                continue;
              case (int)Stone.bkRook: board = board + "R" + posX[b1] + posY[b2] + "\n";
                continue;
              case (int)Stone.bkKnight: board = board + "N" + posX[b1] + posY[b2] + "\n";
                continue;
              case (int)Stone.bkBishop: board = board + "B" + posX[b1] + posY[b2] + "\n";
                continue;
              case (int)Stone.bkQueen: board = board + "Q" + posX[b1] + posY[b2] + "\n";
                continue;
              case (int)Stone.bkKing: board = board + "K" + posX[b1] + posY[b2] + "\n";
                continue;
            }
          }
        }
      }
      board = board + ".\n";

      // Any failure to write the file is swallowed, and the confirmation dialog is then not shown.
      try
      {
        StreamWriter swriter = new StreamWriter(Config.GetFolder(Config.Dir.Config) + "\\chess.sav", false);
        swriter.WriteLine(board);
        swriter.Close();

        GUIDialogOK dlg = (GUIDialogOK)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_OK);
        dlg.SetHeading(GUILocalizeStrings.Get(4));
        dlg.SetLine(1, GUILocalizeStrings.Get(5));
        dlg.SetLine(2, string.Empty);
        dlg.SetLine(3, string.Empty);
        dlg.DoModal(GUIWindowManager.ActiveWindow);

      }
      catch
      {
      }
    }
    #endregion

    #region helpers

    /// <summary>
    /// Reads the skin name and the Chess section of MediaPortal.xml, with defaults for a missing
    /// theme, engine or protocol, then builds mediaPath as the skin's Media\chess\&lt;Theme&gt;\
    /// folder.
    /// </summary>
    private void LoadSettings()
    {
      using (MediaPortal.Profile.Settings xmlreader = new MediaPortal.Profile.Settings(Config.GetFile(Config.Dir.Config, "MediaPortal.xml")))
      {
        skin = xmlreader.GetValue("skin", "name");
        Theme = xmlreader.GetValueAsString("Chess", "Theme", "Standard");
        Engine = xmlreader.GetValueAsString("Chess", "Engine", "ufim weak");
        Protocol = xmlreader.GetValueAsString("Chess", "Protocol", "V1");
      }


      mediaPath = MediaPortal.Configuration.Config.GetFolder(Config.Dir.Skin);
      mediaPath = mediaPath + @"\" + skin + @"\Media\chess\" + Theme + @"\";
    }
    /// <summary>
    /// Returns whether a four-character move is acceptable for White, before the king-safety test.
    /// The Stones check for the piece on the source square runs first. The move is then rejected if
    /// source and target match, if the source code is below 10 or above 20 (empty squares and black
    /// pieces), or if the target holds a white piece.
    /// </summary>
    private bool Check_Move(string move)
    {
      bool valid = true;
      string field1 = move.Substring(0, 2);
      string field2 = move.Substring(2, 2);
      pt = GetXY(field1);
      int x1 = pt.X;
      int y1 = pt.Y;
      pt = GetXY(field2);
      int x2 = pt.X;
      int y2 = pt.Y;

      if (MyField.getSquare(x1, y1) == (int)Stone.whPawn)
      {
        Stones chkmove = new Stones(move);
        if (chkmove.pawn(MyField) == 0) valid = false;
      }
      if (MyField.getSquare(x1, y1) == (int)Stone.whRook)
      {
        Stones chkmove = new Stones(move);
        if (chkmove.rook(MyField) == 0) valid = false;
      }
      if (MyField.getSquare(x1, y1) == (int)Stone.whKnight)
      {
        Stones chkmove = new Stones(move);
        if (chkmove.knight(MyField) == 0) valid = false;
      }
      if (MyField.getSquare(x1, y1) == (int)Stone.whBishop)
      {
        Stones chkmove = new Stones(move);
        if (chkmove.bishop(MyField) == 0) valid = false;
      }
      if (MyField.getSquare(x1, y1) == (int)Stone.whQueen)
      {
        Stones chkmove = new Stones(move);
        if (chkmove.queen(MyField) == 0) valid = false;
      }
      if (MyField.getSquare(x1, y1) == (int)Stone.whKing)
      {
        Stones chkmove = new Stones(move);
        if (chkmove.king(MyField) == 0) valid = false;
      }
      if (x1 == x2 && y1 == y2)
      {
        valid = false;
      }
      if (MyField.getSquare(x1, y1) > 20 || MyField.getSquare(x1, y1) < 10) valid = false;
      if (MyField.getSquare(x2, y2) > 10 && MyField.getSquare(x2, y2) < 20) valid = false;
      return valid;
    }

    /// <summary>
    /// Maps a square such as "e2" to column 4, row 6 by searching posX and posY; a character that
    /// matches nothing leaves that coordinate at 0. The result is also stored in the field pt.
    /// </summary>
    private Point GetXY(string move)
    {
      string fcolumn = move.Substring(0, 1);
      string frow = move.Substring(1, 1);
      int column = 0;
      int row = 0;
      for (int c = 0; c < 8; c++)
      {
        if (fcolumn == posX[c]) column = c;
        if (frow == posY[c]) row = c;
      }
      pt.X = column;
      pt.Y = row;
      return pt;
    }

    /// <summary>
    /// Applies a move to MyField without any validity check: it copies the source code to the
    /// target and empties the source, then handles castling and promotion and redraws.
    /// </summary>
    private void Set_Move(string move)
    {
      string field1 = move.Substring(0, 2);
      string field2 = move.Substring(2, 2);
      pt = GetXY(field1);
      int x1 = pt.X;
      int y1 = pt.Y;
      pt = GetXY(field2);
      int x2 = pt.X;
      int y2 = pt.Y;

      MyField.setSquare(MyField.getSquare(x1, y1), x2, y2);
      MyField.setSquare(0, x1, y1);

      // When a king has just landed two files away on its home rank, the rook is moved too by a
      // recursive call; for example e1g1 also plays h1f1. Testing for the king on the target keeps
      // other pieces using the same squares from moving the rook.
      if (move == "e1c1" && MyField.getSquare(2, 7) == (int)Stone.whKing)
      {
        move = "a1d1";
        Set_Move(move);
      }
      if (move == "e1g1" && MyField.getSquare(6, 7) == (int)Stone.whKing)
      {
        move = "h1f1";
        Set_Move(move);
      }
      if (move == "e8c8" && MyField.getSquare(2, 0) == (int)Stone.bkKing)
      {
        move = "a8d8";
        Set_Move(move);
      }
      if (move == "e8g8" && MyField.getSquare(6, 0) == (int)Stone.bkKing)
      {
        move = "h8f8";
        Set_Move(move);
      }
      // A fifth character keeps the colour and sets the piece. Example: "e2e1q" with a black pawn
      // gives 21 / 10 * 10 = 20, plus index 4 plus 1, which is 25, the black queen.
      if (move.Length == 5) MyField.setSquare(MyField.getSquare(x2, y2) / 10 * 10 + "prnbqk".IndexOf(move[4]) + 1, x2, y2);
      draw();
    }

    /// <summary>
    /// For a white pawn moving from row 1 to row 0, or from row 6 to row 7, the source square is
    /// turned into a white queen and true tells the caller to append "q". Set_Move then moves the
    /// queen, and its promotion step computes 10 + 4 + 1 = 15, the same queen.
    /// </summary>
    private bool ChkQueen(string move)
    {
      string field1 = move.Substring(0, 2);
      string field2 = move.Substring(2, 2);
      pt = GetXY(field1);
      int x1 = pt.X;
      int y1 = pt.Y;
      pt = GetXY(field2);
      int x2 = pt.X;
      int y2 = pt.Y;
      if ((y1 == 1 && y2 == 0) || (y1 == 6 && y2 == 7))
      {
        if (MyField.getSquare(x1, y1) == (int)Stone.whPawn)
        {
          MyField.setSquare((int)Stone.whQueen, x1, y1);
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Empties every overlay image (ids 800 to 863) and sets again the images of squares holding
    /// white pieces; other squares keep their current images.
    /// </summary>
    private void ClearFocus()
    {
      for (int hy = 0; hy < 8; hy++)
      {
        for (int hx = 0; hx < 8; hx++)
        {
          int showid = 800 + hx + hy * 8;
          GUIPropertyManager.SetProperty("#F" + showid, "");
          GUIPropertyManager.SetProperty("#NF" + showid, "");
          int buttonid = 500 + hx + hy * 8;
          int stone = MyField.getSquare(hx, hy);
          switch (stone)
          {
            case (int)Stone.whPawn:
              GUIPropertyManager.SetProperty("#F" + buttonid, mediaPath + @"wh_p_foc.png");
              GUIPropertyManager.SetProperty("#NF" + buttonid, mediaPath + @"wh_p_nofoc.png");
              break;
            case (int)Stone.whRook:
              GUIPropertyManager.SetProperty("#F" + buttonid, mediaPath + @"wh_r_foc.png");
              GUIPropertyManager.SetProperty("#NF" + buttonid, mediaPath + @"wh_r_nofoc.png");
              break;
            case (int)Stone.whKnight:
              GUIPropertyManager.SetProperty("#F" + buttonid, mediaPath + @"wh_kn_foc.png");
              GUIPropertyManager.SetProperty("#NF" + buttonid, mediaPath + @"wh_kn_nofoc.png");
              break;
            case (int)Stone.whBishop:
              GUIPropertyManager.SetProperty("#F" + buttonid, mediaPath + @"wh_b_foc.png");
              GUIPropertyManager.SetProperty("#NF" + buttonid, mediaPath + @"wh_b_nofoc.png");
              break;
            case (int)Stone.whQueen:
              GUIPropertyManager.SetProperty("#F" + buttonid, mediaPath + @"wh_q_foc.png");
              GUIPropertyManager.SetProperty("#NF" + buttonid, mediaPath + @"wh_q_nofoc.png");
              break;
            case (int)Stone.whKing:
              GUIPropertyManager.SetProperty("#F" + buttonid, mediaPath + @"wh_k_foc.png");
              GUIPropertyManager.SetProperty("#NF" + buttonid, mediaPath + @"wh_k_nofoc.png");
              break;
          }
        }
      } 
    }


    /// <summary>
    /// Probes all 64 targets with Check_Move, marks each that passes, then marks the source square.
    /// The Check test is not part of this, so a highlighted target can still be refused after the
    /// click.
    /// </summary>
    private void SetFocus(int x, int y)
    {
      for (int wy = 0; wy < 8; wy++)
      {
        for (int wx = 0; wx < 8; wx++)
        {
          if (Check_Move(posX[x] + posY[y] + posX[wx] + posY[wy]))
          {
            int showid =  800 + wx + wy * 8;
            GUIPropertyManager.SetProperty("#F" + showid, mediaPath + @"showfocus.png");
            GUIPropertyManager.SetProperty("#NF" + showid, mediaPath + @"showfocus.png");
          }
        }
      }      
      int id = 800 + x + y * 8;
      GUIPropertyManager.SetProperty("#F" + id, mediaPath + @"showfield.png");
      GUIPropertyManager.SetProperty("#NF" + id, mediaPath + @"showfield.png");
    }

    public void init()
    {
      // Lays the squares out inside skin control 1200: its width and height are split into tenths,
      // and the squares fill cells 1 to 8, leaving a one-cell border. Example: a 400-pixel-wide
      // control at x 100 puts column 0 at x 140, with each square 40 wide.
      double xvalue = GetControl(1200).XPosition;
      double yvalue = GetControl(1200).YPosition;
      double xSize = GetControl(1200).Width;
      double ySize = GetControl(1200).Height;
      double xGrid = xSize / 10;
      double yGrid = ySize / 10;

      // Buttons created by an earlier page load are removed first; any exception while removing is
      // ignored.
      try
      {
        for (int cy = 0; cy < 8; cy++)
        {
          for (int cx = 0; cx < 8; cx++)
          {
            int id = 500 + cx + cy * 8;    // move
            int showid = 800 + cx + cy * 8;   // show move
            Remove(id);
            Remove(showid);
          }
        }
      }
      catch { }
      for (int cy = 0; cy < 8; cy++)
      {
        for (int cx = 0; cx < 8; cx++)
        {
          int id = 500 + cx + cy * 8;    // move
          int showid = 800 + cx + cy * 8;   // show move
          MediaPortal.GUI.Library.GUIControl.ClearControl(GetID, id);
          int posx = System.Convert.ToInt16(xvalue + (xGrid * (cx + 1)));
          int posy = System.Convert.ToInt16(yvalue + (yGrid * (cy + 1)));
          int width = System.Convert.ToInt16(xGrid);
          int height = System.Convert.ToInt16(yGrid);
          // The overlay button is added before the square button at the same position, and both
          // take their images from their own #F/#NF properties.
          CreateButton( showid,posx, posy, height, width, "#F" + showid, "#NF" + showid);
          int navByte_up = id - 8;
          int navByte_down = id + 8;
          int navByte_left = id - 1;
          int navByte_right = id + 1;

          // Navigation steps one square at a time; left from column 0 goes to control 2, the start
          // button, and the other outer edges point back at the same square so focus stays on the
          // board.
          if (cx == 0)
          {
            navByte_left = 2;
          }
          if (cx == 7)
          {
            navByte_right = id;
          }
          if (cy == 0)
          {
            navByte_up = id;
          }
          if (cy == 7)
          {
            navByte_down = id;
          }                    
          CreateButton(id, posx, posy, height, width, "#F" + id, "#NF" + id);
          GetControl(id).SetNavigation(navByte_up, navByte_down, navByte_left, navByte_right);
        }
      }
    }

    public void draw()
    {
      // Publishes the whole position: here x is the row and y the column, so the id is 500 +
      // column + row * 8, matching init. Empty and unrecognised codes get the plain square images.
      for (int x = 0; x < 8; x++)
      {
        for (int y = 0; y < 8; y++)
        {
          int id = 500 + y + x * 8;
          GUIPropertyManager.SetProperty("#board", mediaPath + @"background.png");
          int stone = MyField.getSquare(y, x);
          switch (stone)
          {
            case 0:
              GUIPropertyManager.SetProperty("#F" + id, mediaPath + @"focus.png");
              GUIPropertyManager.SetProperty("#NF" + id, mediaPath + @"nofocus.png");
              break;
            case (int)Stone.whPawn:
              GUIPropertyManager.SetProperty("#F" + id, mediaPath + @"wh_p_foc.png");
              GUIPropertyManager.SetProperty("#NF" + id, mediaPath + @"wh_p_nofoc.png");
              break;
            case (int)Stone.whRook:
              GUIPropertyManager.SetProperty("#F" + id, mediaPath + @"wh_r_foc.png");
              GUIPropertyManager.SetProperty("#NF" + id, mediaPath + @"wh_r_nofoc.png");
              break;
            case (int)Stone.whKnight:
              GUIPropertyManager.SetProperty("#F" + id, mediaPath + @"wh_kn_foc.png");
              GUIPropertyManager.SetProperty("#NF" + id, mediaPath + @"wh_kn_nofoc.png");
              break;
            case (int)Stone.whBishop:
              GUIPropertyManager.SetProperty("#F" + id, mediaPath + @"wh_b_foc.png");
              GUIPropertyManager.SetProperty("#NF" + id, mediaPath + @"wh_b_nofoc.png");
              break;
            case (int)Stone.whQueen:
              GUIPropertyManager.SetProperty("#F" + id, mediaPath + @"wh_q_foc.png");
              GUIPropertyManager.SetProperty("#NF" + id, mediaPath + @"wh_q_nofoc.png");
              break;
            case (int)Stone.whKing:
              GUIPropertyManager.SetProperty("#F" + id, mediaPath + @"wh_k_foc.png");
              GUIPropertyManager.SetProperty("#NF" + id, mediaPath + @"wh_k_nofoc.png");
              break;
            case (int)Stone.bkPawn:
              GUIPropertyManager.SetProperty("#F" + id, mediaPath + @"bk_p_foc.png");
              GUIPropertyManager.SetProperty("#NF" + id, mediaPath + @"bk_p_nofoc.png");
              break;
            case (int)Stone.bkRook:
              GUIPropertyManager.SetProperty("#F" + id, mediaPath + @"bk_r_foc.png");
              GUIPropertyManager.SetProperty("#NF" + id, mediaPath + @"bk_r_nofoc.png");
              break;
            case (int)Stone.bkKnight:
              GUIPropertyManager.SetProperty("#F" + id, mediaPath + @"bk_kn_foc.png");
              GUIPropertyManager.SetProperty("#NF" + id, mediaPath + @"bk_kn_nofoc.png");
              break;
            case (int)Stone.bkBishop:
              GUIPropertyManager.SetProperty("#F" + id, mediaPath + @"bk_b_foc.png");
              GUIPropertyManager.SetProperty("#NF" + id, mediaPath + @"bk_b_nofoc.png");
              break;
            case (int)Stone.bkQueen:
              GUIPropertyManager.SetProperty("#F" + id, mediaPath + @"bk_q_foc.png");
              GUIPropertyManager.SetProperty("#NF" + id, mediaPath + @"bk_q_nofoc.png");
              break;
            case (int)Stone.bkKing:
              GUIPropertyManager.SetProperty("#F" + id, mediaPath + @"bk_k_foc.png");
              GUIPropertyManager.SetProperty("#NF" + id, mediaPath + @"bk_k_nofoc.png");
              break;
            default:
              GUIPropertyManager.SetProperty("#F" + id, mediaPath + @"focus.png");
              GUIPropertyManager.SetProperty("#NF" + id, mediaPath + @"nofocus.png");
              break;
          }
        }
      }
      // Then the four newest history lines and the turn label are published.
      GUIPropertyManager.SetProperty("#m1", mem[0]);
      GUIPropertyManager.SetProperty("#m2", mem[1]);
      GUIPropertyManager.SetProperty("#m3", mem[2]);
      GUIPropertyManager.SetProperty("#m4", mem[3]);
      switch (actualPlayer)
      {
        case Player.GameOver: GUIPropertyManager.SetProperty("#Player", GUILocalizeStrings.Get(6));
          break;
        case Player.Player: GUIPropertyManager.SetProperty("#Player", GUILocalizeStrings.Get(7));
          break;
        case Player.Computer: GUIPropertyManager.SetProperty("#Player", GUILocalizeStrings.Get(8));
          break;
      }
    }


    public void init_move()
    {
      // Blanks the first eight history entries; mem holds ten.
      for (int mi = 0; mi < 8; mi++)
        mem[mi] = "..";
    }

    /// <summary>
    /// Shifts the four visible history lines up, appends the move labelled with the side that
    /// played it (1 for the user, 2 for the engine) and gives the turn to the other side. MoveNr is
    /// increased before storing, so the first move goes to MoveList[1]; with 300 slots, 299 is the
    /// last usable index.
    /// </summary>
    public void add(string move, int player)
    {
      mem[0] = mem[1];
      mem[1] = mem[2];
      mem[2] = mem[3];
      if (player == 1)
      {
        mem[3] = GUILocalizeStrings.Get(7) + ": " + move;
        actualPlayer = Player.Computer;
      }
      if (player == 2)
      {
        mem[3] = GUILocalizeStrings.Get(8) + ": " + move;
        actualPlayer = Player.Player;
      }
      MoveNr++;
      MoveList[MoveNr] = mem[3];
    }

    private void CreateButton(int ID, int posx, int posy, int height, int width, String focusimg, String nofocusimg)
    {
      // The parameters take height before width, and they are passed to the control constructor as
      // width then height; the named properties supply the focused and unfocused images.
      GUIControl MyButton = new GUIButtonControl(GetID, ID, posx, posy, width, height, focusimg, nofocusimg, 0, 0, 0);
      MyButton.AllocResources();
      Add(ref MyButton);
    }

    #endregion

    #region Engine
    /// <summary>
    /// Handles one engine output line on the GUI thread. A line longer than eight characters that
    /// starts with "move" is the engine's move. The text after the fifth character is trimmed, so
    /// "move e7e5" gives "e7e5", and is snapshot, recorded and applied like a user move.
    /// </summary>
    private void OutputHandler(object sendingProcess, DataReceivedEventArgs outLine)
    {
      if (!String.IsNullOrEmpty(outLine.Data))
      {
        String data = outLine.Data;
        if (data.Length > 8)
        {
          if (data.Substring(0,4) == "move") 
          {
            string move = data.Substring(5).Trim();
            int[,] boardtx = new int[8, 8];
            boardtx = MyField.getBoard();

            int[,] board = new int[8, 8];
            for (int c1 = 0; c1 < 8; c1++)
            {
              for (int c2 = 0; c2 < 8; c2++)
              {
                board[c1, c2] = boardtx[c1, c2];
              }
            }
            MoveField.Push(board);
            add(move, 2);
            Set_Move(move);
            actualPlayer = Player.Player;
          }
        }
        // Other lines are matched by prefix: "tellus" covers telluser and tellusererror and shows
        // the text after the first space, and "Illega" reports an illegal-move message. "0-1",
        // "1-0", "1/2" and "resign" end the game and redraw with the game-over label.
        if (data.Length > 5)
        {
          //tellus
          if (data.Substring(0, 6) == "tellus")
          {
            string text = data.Substring(data.IndexOf(" ") + 1, (data.Length - data.IndexOf(" ")) - 1);
            GUIDialogOK dlg = (GUIDialogOK)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_OK);
            dlg.SetHeading(GUILocalizeStrings.Get(9));
            dlg.SetLine(1, GUILocalizeStrings.Get(10));
            dlg.SetLine(2, text);
            dlg.SetLine(3, string.Empty);
            dlg.DoModal(GUIWindowManager.ActiveWindow);
          }
          //Illegal Move
          if (data.Substring(0, 6) == "Illega")
          {
            GUIDialogOK dlg = (GUIDialogOK)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_OK);
            dlg.SetHeading(GUILocalizeStrings.Get(11));
            dlg.SetLine(1, GUILocalizeStrings.Get(12));
            dlg.SetLine(2, string.Empty);
            dlg.SetLine(3, string.Empty);
            dlg.DoModal(GUIWindowManager.ActiveWindow);
          }
          //0-1
          if (data.Substring(0, 3) == "0-1")
          {
            GUIDialogOK dlg = (GUIDialogOK)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_OK);
            dlg.SetHeading(GUILocalizeStrings.Get(13));/*Game over*/
            dlg.SetLine(1, GUILocalizeStrings.Get(14));/*Black wins*/
            dlg.SetLine(2, string.Empty);
            dlg.SetLine(3, string.Empty);
            dlg.DoModal(GUIWindowManager.ActiveWindow);
            actualPlayer = Player.GameOver;
            draw();
          }
          //1-0
          if (data.Substring(0, 3) == "1-0")
          {
            GUIDialogOK dlg = (GUIDialogOK)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_OK);
            dlg.SetHeading(GUILocalizeStrings.Get(13));/*Game over*/
            dlg.SetLine(1, GUILocalizeStrings.Get(15));/*White wins*/
            dlg.SetLine(2, string.Empty);
            dlg.SetLine(3, string.Empty);
            dlg.DoModal(GUIWindowManager.ActiveWindow);
            actualPlayer = Player.GameOver;
            draw();
          }
          //1/2
          if (data.Substring(0, 3) == "1/2")
          {
            GUIDialogOK dlg = (GUIDialogOK)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_OK);
            dlg.SetHeading(GUILocalizeStrings.Get(13));/*Game over*/
            dlg.SetLine(1, GUILocalizeStrings.Get(16));/*Remis*/
            dlg.SetLine(2, string.Empty);
            dlg.SetLine(3, string.Empty);
            dlg.DoModal(GUIWindowManager.ActiveWindow);
            actualPlayer = Player.GameOver;
            draw();
          }
          //resign
          if (data.Substring(0, 6) == "resign")
          {
            GUIDialogOK dlg = (GUIDialogOK)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_OK);
            dlg.SetHeading(GUILocalizeStrings.Get(13));/*Game over*/
            dlg.SetLine(1, GUILocalizeStrings.Get(17));/*Engine resigns*/
            dlg.SetLine(2, string.Empty);
            dlg.SetLine(3, string.Empty);
            dlg.DoModal(GUIWindowManager.ActiveWindow);
            actualPlayer = Player.GameOver;
            draw();
          }
        }
      }
    }

    private void ErrorHandler(object sendingProcess, DataReceivedEventArgs outLine) 
    {
      if (!String.IsNullOrEmpty(outLine.Data))
      {

      }
    }


    /// <summary>
    /// Runs every 100 ms. While the game is live it advances the clock and publishes the time and
    /// move count; it also watches for a missing engine. Example: t_cnt 750 gives 75 seconds and 1
    /// minute, shown as 1m15s.
    /// </summary>
    private void _Game_Tick(object sender, EventArgs e)
    {
      if (actualPlayer != Player.GameOver)
      {
        t_cnt = t_cnt + 1;
        int sec = (int)(t_cnt / 10);
        int min = (int)(t_cnt / 10 / 60);
        string time = sec.ToString() + "s";

        if (min > 0)
        {
          sec = sec - min * 60;
          time = min.ToString() + "m" + sec.ToString() + "s";
        }
        GUIPropertyManager.SetProperty("#chess_time", GUILocalizeStrings.Get(18) + time);
        GUIPropertyManager.SetProperty("#chess_move", GUILocalizeStrings.Get(19) + MoveNr.ToString());
      }
      // Null is tested first, so HasExited is never queried on a Process that was never started;
      // EngineIsOn makes the dialog appear only once per page load.
      if ((MyStreamWriter == StreamWriter.Null || MyProcess.HasExited) && EngineIsOn)
      {
        EngineIsOn = false;
        GUIDialogOK dlg = (GUIDialogOK)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_OK);
        dlg.SetHeading(GUILocalizeStrings.Get(20));/*Error*/
        dlg.SetLine(1, GUILocalizeStrings.Get(21));/*Engine not available*/
        dlg.SetLine(2, GUILocalizeStrings.Get(22));/*Please check the path in the MP configurator*/
        dlg.SetLine(3, GUILocalizeStrings.Get(23));/*or re-install Chess*/
        dlg.DoModal(GUIWindowManager.ActiveWindow);
      }
    }

    #endregion
  }
}
