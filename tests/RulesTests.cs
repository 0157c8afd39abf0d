/*
 * Tests the move rules through three paths: Stones scores single white moves on a board as 1
 * (allowed) or 0 (refused), Check reports whether a move leaves the white king attacked, and
 * ChessWindow is driven by clicks to check castling and promotion on screen. Boards come either
 * from new Board(), used as the start position, or from Position, which builds a sparse board from
 * a short piece list.
 */
using Xunit;

namespace Chess.Tests
{
  // the rules that the moves rest on: the white pieces' moves (Stones), the king's safety (Check),
  // and the window's castling and promotion
  public class RulesTests
  {
    // a board with just these pieces: "Ke1 Pe2" white, "ke8 pd3" (lower case) black
    static Board Position(string pieces)
    {
      // A new Board holds the start pieces, so every square is first set to 0 to leave only the
      // listed pieces.
      Board board = new Board();
      for (int x = 0; x < 8; x++)
        for (int y = 0; y < 8; y++)
          board.setSquare(0, x, y);
      foreach (string piece in pieces.Split(' '))
        board.setSquare("PRNBQK".IndexOf(char.ToUpper(piece[0])) + (char.IsUpper(piece[0]) ? 11 : 21), piece[1] - 'a', '8' - piece[2]);
      return board;
    }

    [Fact]
    public void Pawn()
    {
      Board start = new Board();
      Assert.Equal(1, new Stones("e2e3").pawn(start));
      Assert.Equal(1, new Stones("e2e4").pawn(start));
      Assert.Equal(0, new Stones("e2e5").pawn(start));
      // The two-square step is refused from e3, so it holds only from the pawn's starting rank.
      Assert.Equal(0, new Stones("e3e5").pawn(Position("Pe3")));
      Board blocked = Position("Pe2 pe3");
      Assert.Equal(0, new Stones("e2e3").pawn(blocked));
      Assert.Equal(0, new Stones("e2e4").pawn(blocked));
      // A diagonal step is allowed only onto an enemy piece, as the next line shows with an empty
      // d3.
      Assert.Equal(1, new Stones("e2d3").pawn(Position("Pe2 pd3")));
      Assert.Equal(0, new Stones("e2d3").pawn(Position("Pe2")));
      Assert.Equal(0, new Stones("e2e1").pawn(Position("Pe2")));
    }

    [Fact]
    public void LinesStoppedByAPieceInTheWay()
    {
      Board start = new Board();
      Assert.Equal(0, new Stones("a1a3").rook(start));
      Assert.Equal(1, new Stones("a1a7").rook(Position("Ra1")));
      Assert.Equal(1, new Stones("a1h1").rook(Position("Ra1")));
      // The knight on d1 stands between a1 and h1, so the rook cannot pass it.
      Assert.Equal(0, new Stones("a1h1").rook(Position("Ra1 nd1")));
      Assert.Equal(0, new Stones("a1b2").rook(Position("Ra1")));
      Assert.Equal(0, new Stones("c1e3").bishop(start));
      Assert.Equal(1, new Stones("c1h6").bishop(Position("Bc1")));
      Assert.Equal(1, new Stones("c1a3").bishop(Position("Bc1")));
      Assert.Equal(0, new Stones("c1c3").bishop(Position("Bc1")));
      Assert.Equal(0, new Stones("d1d3").queen(start));
      Assert.Equal(1, new Stones("d1d8").queen(Position("Qd1")));
      Assert.Equal(1, new Stones("d1h5").queen(Position("Qd1")));
      // The black pawn on g4 lies on the d1-h5 diagonal and blocks it.
      Assert.Equal(0, new Stones("d1h5").queen(Position("Qd1 pg4")));
      Assert.Equal(0, new Stones("d1e3").queen(Position("Qd1")));
    }

    [Fact]
    public void KnightAndKing()
    {
      Board start = new Board();
      Assert.Equal(1, new Stones("g1f3").knight(start));
      Assert.Equal(1, new Stones("g1e2").knight(start));
      Assert.Equal(0, new Stones("g1g3").knight(start));
      Assert.Equal(1, new Stones("e1f2").king(start));
      Assert.Equal(0, new Stones("e1e3").king(start));
      Assert.Equal(1, new Stones("e1g1").king(Position("Ke1 Rh1")));
      Assert.Equal(0, new Stones("e1g1").king(Position("Ke1 Bf1 Rh1")));
      Assert.Equal(1, new Stones("e1c1").king(Position("Ke1 Ra1")));
      Assert.Equal(0, new Stones("e1c1").king(Position("Ke1 Nb1 Ra1")));
      Assert.Equal(0, new Stones("e8g8").king(Position("Ke8")));
    }

    [Theory]
    [InlineData("pd3")]
    [InlineData("re8")]
    [InlineData("nc3")]
    [InlineData("bh5")]
    [InlineData("qa6")]
    [InlineData("ke3")]
    public void EachBlackPieceChecksTheKing(string attacker)
    {
      // Each attacker covers e2, the square the king steps onto, so every move is reported as
      // check.
      Assert.True(new Check("e1e2").isChecked(Position("Ke1 " + attacker)));
    }

    [Fact]
    public void APieceShieldsItsKing()
    {
      Board pinned = Position("Ke1 Be2 Pa2 re8");
      // The bishop is pinned on the e-file by the rook on e8, so moving it exposes the king, while
      // the pawn move on the next line does not.
      Assert.True(new Check("e2d3").isChecked(pinned));
      Assert.False(new Check("a2a3").isChecked(pinned));
      // Pe3 shields the e-file from the queen, and the pawn on h3 does not reach f1.
      Assert.False(new Check("e1f1").isChecked(Position("Ke1 Pe3 qe8 ph3")));
    }

    [Theory]
    [InlineData("g1", "f1", "h1")]
    [InlineData("c1", "d1", "a1")]
    public void CastlingMovesTheRook(string king, string rook, string corner)
    {
      using (ChessWindow chess = new ChessWindow())
      {
        chess.Open();
        chess.Load("Ra1 Ke1 Rh1 c Ke8");
        chess.Click("e1", king);
        // An empty square reads as "nofocus", so the king and rook must have moved and both e1 and
        // the rook's corner must be empty.
        Assert.Equal("wh_k wh_r nofocus nofocus", chess.Piece(king) + " " + chess.Piece(rook) + " " + chess.Piece(corner) + " " + chess.Piece("e1"));
      }
    }

    [Fact]
    public void PawnBecomesQueen()
    {
      using (ChessWindow chess = new ChessWindow())
      {
        chess.Open();
        chess.Load("Ke1 Pb7 c Kh7");
        chess.Click("b7", "b8");
        Assert.Equal("wh_q nofocus", chess.Piece("b8") + " " + chess.Piece("b7"));
        // The promotion reaches the Sent text as a coordinate move with a trailing q, framed by
        // newlines.
        chess.WaitFor(() => chess.Sent.Contains("\nusermove b7b8q\n"));
      }
    }
  }
}
