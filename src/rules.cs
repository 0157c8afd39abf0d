/*
 * Checks whether a move written as two squares, such as "e2e4", fits the movement pattern of a
 * chess piece. The constructor parses both squares once into board indices and precomputes the
 * differences, absolute distances, unit step direction and longest axis distance. Each piece
 * method then reads these fields, asks the Board for square contents through getSquare, and
 * returns 1 for an allowed move or 0 otherwise. Because the fields are only set in the
 * constructor, each move needs its own instance.
 */
using System;
using MediaPortal.Profile;
using System.Drawing;
using MediaPortal.Configuration;
namespace Chess
{
    internal class Stones
    {
        /// <summary>
        /// Scratch point that GetXY fills and returns; the constructor copies its values into the
        /// coordinate fields after each call.
        /// </summary>
        Point pt;

        /// <summary>
        /// Start square (x1, y1) and end square (x2, y2) as column and row indices from 0 to 7.
        /// </summary>
        int x1 = 0; int y1 = 0; int x2 = 0; int y2 = 0;
        int dif_x = 0; int dif_y = 0;
        int dx = 0; int dy = 0;
        /// <summary>
        /// Unit step per axis, -1, 0 or 1, which stays 0 when that axis does not change; dist is
        /// the larger of dx and dy.
        /// </summary>
        int of_x = 0; int of_y = 0;
        int dist = 0;

        /// <summary>
        /// Files a to h map to columns 0 to 7, while rank 8 maps to row 0 and rank 1 to row 7.
        /// </summary>
        string[] posX = new string[8] { "a", "b", "c", "d", "e", "f", "g", "h" };
        string[] posY = new string[8] { "8", "7", "6", "5", "4", "3", "2", "1" };
        

        public Stones(string move)
        {
          pt = new Point();

          // Expects at least four characters, since Substring throws ArgumentOutOfRangeException
          // on shorter input.
          string m1 = move.Substring(0, 2);
          string m2 = move.Substring(2, 2);

          pt = GetXY(m1);
          x1 = pt.X; y1 = pt.Y;
          pt = GetXY(m2);
          x2 = pt.X; y2 = pt.Y;

          dif_x = x2 - x1;
          dif_y = y2 - y1;
          dx = Math.Abs(dif_x);
          dy = Math.Abs(dif_y);

          // Dividing by the absolute value gives the sign of the difference; the guard avoids
          // dividing by zero.
          if (dx != 0) of_x = dif_x / dx;
          if (dy != 0) of_y = dif_y / dy;

          dist = dx;
          if (dy > dx) dist = dy;
        }

        public int pawn(Board brd)
        {
            int valid = 0;
            // Row indices fall toward rank 8, so a forward step is dif_y -1. For e2e4, y1 is 6 and
            // y2 is 4, giving dif_y -2, which is allowed only from row 6 with both squares ahead
            // empty.
            if ((dif_y == -1)
                && (dif_x == 0)
                && (brd.getSquare(x2, y2) == 0))
              valid = 1;

            if ((dif_y == -2)
                && (dif_x == 0)
                && (y1 == 6)
                && (brd.getSquare(x1, y1 - 1) == 0)
                && (brd.getSquare(x1, y1 - 2) == 0))
              valid = 1;

            //Schlagen des Gegners
            if ((dif_x == -1) || (dif_x == 1))
            {
                // A diagonal step counts only onto a square whose value lies strictly between 20
                // and 30.
                if ((dif_y == -1) && (brd.getSquare(x2, y2) > 20) && (brd.getSquare(x2, y2) < 30))
                  valid = 1;
            }

            return valid;
        }

        public int rook(Board brd)
        {
          int valid = 1;

          if ((dif_x != 0) && (dif_y != 0)) valid = 0;

          // Scans only the squares strictly between start and end; the destination square itself
          // is never read.
          if ((dif_x != 0) && (dif_y == 0))
          {
            if (x1 > x2)
            {
              for (int i = x1 - 1; i > x2; i--)
              {
                if (brd.getSquare(i, y1) != 0) valid = 0;
              }
            }
            else
            {
              for (int i = x1 + 1; i < x2; i++)
              {
                if (brd.getSquare(i, y1) != 0) valid = 0;
              }
            }
          }

          if ((dif_y != 0) && (dif_x == 0))
          {
            if (y1 > y2)
            {
              for (int i = y1 - 1; i > y2; i--)
              {
                if (brd.getSquare(x1, i) != 0) valid = 0;
              }
            }
            else
            {
              for (int i = y1 + 1; i < y2; i++)
              {
                if (brd.getSquare(x1, i) != 0) valid = 0;
              }
            }
          }

          return valid;
        }

        public int bishop(Board brd)
        {
          int valid = 1;

          if (dx != dy) valid = 0;

          if (valid == 1)
          {
            // For c1f4, the start is (2,7) and the end is (5,4), so dif_x is 3 and dif_y is -3,
            // and the third branch checks (3,6) and (4,5).
            for (int i = 1; i < dx; i++)
            {
              if ((dif_x > 0) && (dif_y > 0))
              {
                if (brd.getSquare(x1 + i, y1 + i) != 0) valid = 0;
              }
              if ((dif_x < 0) && (dif_y < 0))
              {
                if (brd.getSquare(x1 - i, y1 - i) != 0) valid = 0;
              }
              if ((dif_x > 0) && (dif_y < 0))
              {
                if (brd.getSquare(x1 + i, y1 - i) != 0) valid = 0;
              }
              if ((dif_x < 0) && (dif_y > 0))
              {
                if (brd.getSquare(x1 - i, y1 + i) != 0) valid = 0;
              }
            }
          }

          return valid;
        }

        public int knight(Board brd)
        {
            int valid = 0;
            // Only the L shape is tested; the board is not read.
            if (( (dx == 2) && (dy == 1) ) || ( (dx == 1) && (dy == 2) )) valid = 1;
            return valid;
        }

        public int queen(Board brd)
        {
          int valid = 0;

          if ((dx == dy) || (dx == 0) || (dy == 0)) valid = 1;

          if (valid == 1)
          {
            // For d1h5, of_x is 1, of_y is -1 and dist is 4, so the loop checks (4,6), (5,5) and
            // (6,4).
            for (int i = 1; i < dist; i++)
            {
              if (brd.getSquare(x1 + i * of_x, y1 + i * of_y) != 0) valid = 0;
            }
          }

          return valid;
        }

        //Rochade
        public int king(Board brd)
        {
            int valid = 0;
            //Queenside (lange Rochade)
            if ((y1 == 7) && (y2 == 7)
               && (x1 == 4) && (x2 == 2)
               && (brd.getSquare(x1 - 1, y1) == 0)
               && (brd.getSquare(x1 - 2, y1) == 0)
               && (brd.getSquare(x1 - 3, y1) == 0))
              valid = 1;

            //Kingside (kurze Rochade)
            if ((y1 == 7) && (y2 == 7)
                && (x1 == 4) && (x2 == 6)
                && (brd.getSquare(x1 + 1, y1) == 0)
                && (brd.getSquare(x1 + 2, y1) == 0))
              valid = 1;

            //Normale Zuege
            if ((dx == 0) || (dx == 1))
            {
                // The three checks are independent, so a match in any one of them yields 1.
                if ((dy == 0) || (dy == 1)) valid = 1;
            }

            return valid;
        }


        /// <summary>
        /// A character missing from the tables leaves its index at 0, so an unknown letter maps
        /// like "a" and an unknown digit like "8".
        /// </summary>
        Point GetXY( string move )
        {
          string pos_1 = move.Substring(0, 1);
          string pos_2 = move.Substring(1, 1);

          int p1 = 0;
          int p2 = 0;
          for (int i = 0; i < 8; i++)
          {
            if (pos_1 == posX[i]) p1 = i;
            if (pos_2 == posY[i]) p2 = i; 
          }

          pt.X = p1;
          pt.Y = p2;

          return pt;
        }

    }
}
