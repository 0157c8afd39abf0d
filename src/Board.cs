namespace Chess
{
    // The 8x8 field: [x, y], x = column a..h = 0..7, y = row, 0 = rank 8 ... 7 = rank 1.
    // The squares hold the numbers of Chess.Stone, 0 for an empty square.
    public class Board
    {
        /// <summary>
        /// Indexed [x, y] as in the header; getSquare and setSquare throw IndexOutOfRangeException
        /// outside 0..7.
        /// </summary>
        int[,] field = new int[8, 8];

        int[] home = new int[8] { 2, 3, 4, 5, 6, 4, 3, 2 };

        public Board()
        {
            for (int x = 0; x < 8; x++)
            {
                // Black's back rank gets 20 plus the home value and white's gets 10 plus it: a8 is
                // 20 + 2 = 22, e1 is 10 + 6 = 16.
                field[x, 0] = 20 + home[x];
                field[x, 1] = (int)Chess.Stone.bkPawn;
                field[x, 6] = (int)Chess.Stone.whPawn;
                field[x, 7] = 10 + home[x];
            }
        }

        public int getSquare(int x, int y)
        {
            return field[x, y];
        }

        public void setSquare(int value, int x, int y)
        {
            field[x, y] = value;
        }

        // 1 = white piece, 2 = black piece, 0 = empty square
        public int get_fcolor(int x, int y)
        {
            // Tens digit: 22 gives 2, 16 gives 1, 0 gives 0.
            return field[x, y] / 10;
        }

        public int[,] getBoard()
        {
            // The array itself, not a copy: writes through it change this board.
            return field;
        }

        public void setBoard(int[,] board)
        {
            // Kept without a copy; an array smaller than 8x8 makes the accessors throw.
            field = board;
        }
    }
}
