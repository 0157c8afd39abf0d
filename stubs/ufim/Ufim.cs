// Stand-in for the chess engine "ufim weak" (UFIM, a Windows WinBoard program that can't be had here):
// it starts Debian's hoichess, an xboard engine, and hands every line on, both ways, as it comes.
// hoichess lacks the edit block (edit, #, Pa2..., c, ..., .), which becomes force and setboard <FEN>.
// hoichess ends at an illegal move when its input is not a terminal: it runs under script(1), in a
// terminal of its own with echo off. It ends when hoichess ends, and at once when hoichess can't be started.
using System;
using System.Diagnostics;
using System.Text;
using System.Threading;

class Ufim
{
  static char[,] field = new char[8, 8];
  static bool editing;
  static bool black;

  static void Main()
  {
    Process engine = new Process();
    engine.StartInfo.FileName = "script";
    engine.StartInfo.Arguments = "-qfec \"stty -echo; exec /usr/games/hoichess\" /dev/null";
    engine.StartInfo.UseShellExecute = false;
    engine.StartInfo.RedirectStandardInput = true;
    engine.StartInfo.RedirectStandardOutput = true;
    ManualResetEvent started = new ManualResetEvent(false);
    engine.OutputDataReceived += (sender, line) => { if (line.Data != null) Console.WriteLine(line.Data); started.Set(); };
    try
    {
      engine.Start();
    }
    catch
    {
      return;
    }
    engine.StandardInput.AutoFlush = true;
    engine.BeginOutputReadLine();
    Thread input = new Thread(() =>
    {
      string line;
      started.WaitOne();
      while ((line = Console.ReadLine()) != null)
      {
        line = Edit(line.Trim());
        if (line != null) engine.StandardInput.WriteLine(line);
      }
      engine.StandardInput.Close();
    });
    input.IsBackground = true;
    input.Start();
    engine.WaitForExit();
  }

  // the line for hoichess, null inside the edit block
  static string Edit(string line)
  {
    if (line == "edit")
    {
      editing = true;
      black = false;
      return null;
    }
    if (!editing) return line;
    if (line == "#") field = new char[8, 8];
    if (line == "c") black = true;
    if (line == ".")
    {
      editing = false;
      return "force\nsetboard " + Fen();
    }
    if (line.Length == 3) field[line[1] - 'a', '8' - line[2]] = black ? char.ToLower(line[0]) : line[0];
    return null;
  }

  // white to move, castling where a king and its rook stand on their home squares, no en-passant square
  static string Fen()
  {
    StringBuilder fen = new StringBuilder();
    for (int y = 0; y < 8; y++)
    {
      int empty = 0;
      for (int x = 0; x < 8; x++)
      {
        if (field[x, y] == '\0') empty++;
        else
        {
          if (empty > 0) fen.Append(empty);
          empty = 0;
          fen.Append(field[x, y]);
        }
      }
      if (empty > 0) fen.Append(empty);
      if (y < 7) fen.Append('/');
    }
    string castling = Castling('K', 'R', 7, "KQ") + Castling('k', 'r', 0, "kq");
    return fen + " w " + (castling == "" ? "-" : castling) + " - 0 1";
  }

  static string Castling(char king, char rook, int y, string sides)
  {
    if (field[4, y] != king) return "";
    return (field[7, y] == rook ? sides.Substring(0, 1) : "") + (field[0, y] == rook ? sides.Substring(1) : "");
  }
}
