/*
 * Decides whether, after a move given as a four-character square pair, any Stone.bk* piece on the
 * board can reach the square holding whKing. The constructor turns the move into column and row
 * indices and their differences. isChecked copies the board and applies the move to the copy. It
 * then tries every piece against every square, reusing the same fields as the current from/to
 * pair. The private piece methods read those fields and return 1 when their walk from the source
 * reaches whKing. Because isChecked overwrites the fields, the parsed move is only applied on the
 * first call.
 */
using System;
using MediaPortal.Profile;
using System.Drawing;

namespace Chess
{
    public class Check
    {

        /// <summary>
        /// Scratch point written by GetXY; the constructor copies its X and Y out right after each
        /// call.
        /// </summary>
        Point pt;
        /// <summary>
        /// Current source (x1,y1) and target (x2,y2) as column 0–7 for a–h and row 0–7, where row 0
        /// is rank 8. The constructor sets them, then isChecked overwrites them pair by pair.
        /// </summary>
        int x1 = 0; int y1 = 0; int x2 = 0; int y2 = 0;
        /// <summary>
        /// Signed target-minus-source differences; the piece methods test their signs to pick a
        /// direction.
        /// </summary>
        int dif_x = 0; int dif_y = 0;
        int dx = 0; int dy = 0;
        /// <summary>
        /// Unit steps of -1, 0 or 1 along each axis, used by queen to walk toward the target.
        /// </summary>
        int of_x = 0; int of_y = 0;
        /// <summary>
        /// The larger of dx and dy, which is the number of squares queen walks.
        /// </summary>
        int dist = 0;

        /// <summary>
        /// Column letters indexed 0–7; GetXY returns the index of the matching letter.
        /// </summary>
        string[] posX = new string[8] { "a", "b", "c", "d", "e", "f", "g", "h" };
        /// <summary>
        /// Row digits reversed, so index 0 is rank 8 and index 7 is rank 1.
        /// </summary>
        string[] posY = new string[8] { "8", "7", "6", "5", "4", "3", "2", "1" };


        public bool isChecked(Board brd)
        {
            bool retvalue = false;
            // Copies all 64 squares into a fresh board, so the move is applied here without
            // writing to brd.
            Board brCopy = new Board();
            int i;
            int j;
            for (i = 0; i < 8; i++)
            {
                for (j = 0; j < 8; j++)
                {
                    brCopy.setSquare(brd.getSquare(i, j), i, j);
                }
            }

            // Applies the parsed move on the copy: the source is cleared and its piece replaces
            // whatever stood on the target. This must run before the scan below, which overwrites
            // x1..y2.
            int picture = brCopy.getSquare(x1, y1);
            brCopy.setSquare(0, x1, y1);
            brCopy.setSquare(picture, x2, y2);
            // Tries each of the 64 source squares against each of the 64 targets, 4096 pairs. Only
            // the helper matching the piece on the source runs, and the scan does not stop once a
            // hit is found.
            for (int k = 0; k < 8; k++)
            {
                for (int l = 0; l < 8; l++)
                {
                    {
                        int pic = brCopy.getSquare(k, l);

                        for (int x = 0; x < 8; x++)
                        {
                            for (int y = 0; y < 8; y++)
                            {
                                x1 = k;
                                y1 = l;
                                x2 = x;
                                y2 = y;

                                // Recomputes the derived fields for this pair. Unlike the
                                // constructor, of_x and of_y are reset to 0 explicitly, because
                                // they still hold the previous pair's values.
                                dif_x = x2 - x1;
                                dif_y = y2 - y1;
                                dx = Math.Abs(dif_x);
                                dy = Math.Abs(dif_y);

                                if (dx != 0) of_x = dif_x / dx; else of_x = 0;
                                if (dy != 0) of_y = dif_y / dy; else of_y = 0;

                                dist = dx;
                                if (dy > dx) dist = dy;
                                /*
                                 * 21   BP        Pawns     
                                 * 22   BR        Rooks     
                                 * 23   BN        Knights   
                                 * 24   BB        Bishops   
                                 * 25   BQ        Queens    
                                 * 26   BK        Kings   
                                 */

                                if (pic == (int)Chess.Stone.bkPawn && pawn(brCopy) != 0)
                                {
                                    retvalue = true;
                                }
                                if (pic == (int)Chess.Stone.bkRook && rook(brCopy) != 0)
                                {
                                    retvalue = true;
                                }
                                if (pic == (int)Chess.Stone.bkKnight && knight(brCopy) != 0)
                                {
                                    retvalue = true;
                                }
                                if (pic == (int)Chess.Stone.bkBishop && bishop(brCopy) != 0)
                                {
                                    retvalue = true;
                                }
                                if (pic == (int)Chess.Stone.bkQueen && queen(brCopy) != 0)
                                {
                                    retvalue = true;
                                }
                                if (pic == (int)Chess.Stone.bkKing && king(brCopy) != 0)
                                {
                                    retvalue = true;
                                }
                            }
                        }
                    }
                }
            }
            return retvalue;
        }


        /// <summary>
        /// Parses a move such as "e2e4": the first two characters are the source and the next two
        /// the target, so move needs at least four characters or Substring throws. Example: e2e4
        /// gives x1=4, y1=6, x2=4, y2=4, dif_y=-2, dy=2, of_y=-1 and dist=2, with of_x left at 0.
        /// </summary>
        public Check(string move)
        {
            pt = new Point();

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

            // When an axis difference is zero, the step keeps its field's initial value of 0.
            if (dx != 0) of_x = dif_x / dx;
            if (dy != 0) of_y = dif_y / dy;

            dist = dx;
            if (dy > dx) dist = dy;
        }


        /// <summary>
        /// Matches only a one-column diagonal step with dif_y of +1, toward higher row indices
        /// (toward rank 1), that lands on whKing; straight steps are not checked.
        /// </summary>
        private int pawn(Board brd)
        {
            int valid = 0;
            //Schlagen des Gegners
            if ((dif_x == -1) || (dif_x == 1))
            {
                if ((dif_y == 1) && (brd.getSquare(x2, y2) == (int)Chess.Stone.whKing))
                    valid = 1;
            }

            return valid;
        }


        /// <summary>
        /// Walks along the row or column from the square after the source up to and including the
        /// target. It finds whKing only if that is the first occupied square on the path, because
        /// any non-zero square stops the walk. Diagonal or zero-length pairs return 0.
        /// </summary>
        private int rook(Board brd)
        {
            int valid = 0;
            if ((dif_x != 0) && (dif_y == 0))
            {
                if (x1 > x2)
                {
                    for (int i = x1 - 1; i >= x2; i--)
                    {
                        if (brd.getSquare(i, y1) == (int)Chess.Stone.whKing) valid = 1;
                        if (brd.getSquare(i, y1) != 0) break;
                    }
                }
                else
                {
                    for (int i = x1 + 1; i <= x2; i++)
                    {
                        if (brd.getSquare(i, y1) == (int)Chess.Stone.whKing) valid = 1;
                        if (brd.getSquare(i, y1) != 0) break;                       
                    }
                }
            }

            if ((dif_y != 0) && (dif_x == 0))
            {
                if (y1 > y2)
                {
                    for (int i = y1 - 1; i >= y2; i--)
                    {
                        if (brd.getSquare(x1, i) == (int)Chess.Stone.whKing) valid = 1;
                        if (brd.getSquare(x1, i) != 0) break;                        
                    }
                }
                else
                {
                    for (int i = y1 + 1; i <= y2; i++)
                    {
                        if (brd.getSquare(x1, i) == (int)Chess.Stone.whKing) valid = 1;
                        if (brd.getSquare(x1, i) != 0) break;
                    }
                }
            }

            return valid;
        }

        /// <summary>
        /// Needs equal column and row distances; with dx=dy=0 the loop does not run. Each step goes
        /// in one of four diagonal directions chosen by the signs and stops at the first occupied
        /// square. Example: from (2,5) to (5,2) it checks (3,4), (4,3) and (5,2).
        /// </summary>
        private int bishop(Board brd)
        {
            int valid = 0;

            if (dx == dy)
            {
                for (int i = 1; i <= dx; i++)
                {
                    if ((dif_x > 0) && (dif_y > 0))
                    {
                        if (brd.getSquare(x1 + i, y1 + i) == (int)Chess.Stone.whKing) valid = 1;
                        if (brd.getSquare(x1 + i, y1 + i) != 0) break;                        
                    }
                    if ((dif_x < 0) && (dif_y < 0))
                    {
                        if (brd.getSquare(x1 - i, y1 - i) == (int)Chess.Stone.whKing) valid = 1;
                        if (brd.getSquare(x1 - i, y1 - i) != 0) break;
                    }
                    if ((dif_x > 0) && (dif_y < 0))
                    {
                        if (brd.getSquare(x1 + i, y1 - i) == (int)Chess.Stone.whKing) valid = 1;
                        if (brd.getSquare(x1 + i, y1 - i) != 0) break;
                    }
                    if ((dif_x < 0) && (dif_y > 0))
                    {
                        if (brd.getSquare(x1 - i, y1 + i) == (int)Chess.Stone.whKing) valid = 1;
                        if (brd.getSquare(x1 - i, y1 + i) != 0) break;
                    }
                }
            }

            return valid;
        }

        /// <summary>
        /// Only the target square is tested; squares in between are ignored.
        /// </summary>
        private int knight(Board brd)
        {
            int valid = 0;
            if (((dx == 2) && (dy == 1)) || ((dx == 1) && (dy == 2)))
            {
                if (brd.getSquare(x2, y2) == (int)Chess.Stone.whKing)
                    valid = 1;
            }
            return valid;
        }

        /// <summary>
        /// Accepts straight or diagonal pairs and steps by (of_x, of_y) for dist squares, stopping
        /// at the first occupied one. Example: from (0,0) to (3,3), dist=3 and step (1,1) visit
        /// (1,1), (2,2) and (3,3). Other shapes, such as a (2,1) difference, return 0 without
        /// walking.
        /// </summary>
        private int queen(Board brd)
        {
            int valid = 0;

            if ((dx == dy) || (dx == 0) || (dy == 0))
            {
                for (int i = 1; i <= dist; i++)
                {
                    if (brd.getSquare(x1 + i * of_x, y1 + i * of_y) == (int)Chess.Stone.whKing) valid = 1;
                    if (brd.getSquare(x1 + i * of_x, y1 + i * of_y) != 0) break;                    
                }                
            }

            return valid;
        }

        /// <summary>
        /// Accepts any pair at most one square apart on each axis and tests only the target square.
        /// </summary>
        private int king(Board brd)
        {
            int valid = 0;

            //Normale Zuege
            if ((dx == 0) || (dx == 1))
            {
                if ((dy == 0) || (dy == 1))
                {
                    if (brd.getSquare(x2, y2) == (int)Chess.Stone.whKing)
                        valid = 1;
                }
            }

            return valid;
        }

        /// <summary>
        /// Converts a two-character square name to indices; for example, "h1" gives (7,7) and "a8"
        /// gives (0,0). A character matching no entry leaves that coordinate at 0. The result is
        /// also stored in pt.
        /// </summary>
        private Point GetXY(string move)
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
