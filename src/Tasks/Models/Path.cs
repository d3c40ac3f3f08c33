namespace Tasks.Models
{
    /// <summary>
    /// A grid tile plus the search state (Previous, Distance) that Map's Path setter fills in.
    /// Checkpoints and road entries are both of this type.
    /// </summary>
    public class Path
    {
        private int tile_X;

        private int tile_Y;
        private Path previous;

        /// <summary>
        /// During the search this holds the Manhattan distance to the current target, not the
        /// length travelled.
        /// </summary>
        private int distance;

        public int Tile_X
        {
            get { return tile_X; }
            set { tile_X = value; }
        }

        public int Tile_Y
        {
            get { return tile_Y; }
            set { tile_Y = value; }
        }

        public Path Previous
        {
            get { return previous; }
            set { previous = value; }
        }

        public int Distance
        {
            get { return distance; }
            set { distance = value; }
        }

        /// <summary>
        /// Returns a new path being above our own
        /// </summary>
        /// <returns></returns>
        public Path Up()
        {
            // Y grows downward, as in Tiles[y][x], so up is Y-1. The new Path has a null Previous
            // and Distance 0. No bounds are checked; isRoad rejects off-grid tiles.
            return new Path
            {
                Tile_X = Tile_X,
                Tile_Y = Tile_Y-1
            };
        }
        /// <summary>
        /// Returns a new path being below our own
        /// </summary>
        /// <returns></returns>
        public Path Down()
        {
            return new Path
            {
                Tile_X = Tile_X,
                Tile_Y = Tile_Y + 1
            };
        }
        /// <summary>
        /// Returns a new path being left to our own
        /// </summary>
        /// <returns></returns>
        public Path Left()
        {
            return new Path
            {
                Tile_X = Tile_X - 1,
                Tile_Y = Tile_Y
            };
        }
        /// <summary>
        /// Returns a new path being right to our own
        /// </summary>
        /// <returns></returns>
        public Path Right()
        {
            return new Path
            {
                Tile_X = Tile_X + 1,
                Tile_Y = Tile_Y
            };
        }
    }
}
