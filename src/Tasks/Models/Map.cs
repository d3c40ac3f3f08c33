using System;
using System.Collections.Generic;
using System.Linq;

namespace Tasks.Models
{
    /// <summary>
    /// The tile grid plus the road built from the checkpoint list assigned to Path.
    /// </summary>
    public class Map
    {
        /// <summary>
        /// Shortest path to target
        /// </summary>
        private int currentPathNode;

        /// <summary>
        /// Bonus spots
        /// </summary>
        private List<Modifier> modifiers;

        /// <summary>
        /// The shortest path to all nodes from un targeted target
        /// </summary>
        private List<Path> nodes;

        /// <summary>
        /// The shortest path to our target
        /// </summary>
        private List<Path> road;

        /// <summary>
        /// open and closed start non-null; nodes and road stay null until Path is set.
        /// </summary>
        private List<Path> open = new List<Path>();

        private List<Path> closed = new List<Path>();

        /// <summary>
        /// Tiles is a 3-dimensional array of the game-map.
        /// The first index is the Y-axis (so use it first when you want to access a tile ([y][x]), where as
        /// the second index indentifies the X-axis. The sceond dimension is actually a 2-dimensional array of
        /// strings, representing a tiles. The most important signs are:
        /// "/" = Track running from bottom-left to top-right,
        /// "\" = Track running from top-left to bottom-right,
        /// "-" = Track running horizontally,
        /// "|" = Track running vertically,
        /// "`" = Curve from bottom center to center right
        /// "," = Curve from left center to bottom center
        /// "+" = Intersection
        /// </summary>
        private int tile_Height;

        private int tile_Width;
        private string[][] tiles;

        public int CurrentPathNode
        {
            get { return currentPathNode; }
            set { currentPathNode = value; }
        }

        public List<Modifier> Modifiers
        {
            get { return modifiers; }
            set { modifiers = value; }
        }

        public List<Path> Nodes
        {
            get { return nodes; }
            set { nodes = value; }
        }

        public List<Path> Road
        {
            get { return road; }
            set { road = value; }
        }

        /// <summary>
        /// Shortest Distance Line
        /// </summary>
        public List<Path> Open
        {
            get { return open; }
            set { open = value; }
        }

        /// <summary>
        /// List of forbidden lines
        /// </summary>
        public List<Path> Closed
        {
            get { return closed; }
            set { closed = value; }
        }

        /// <summary>
        /// Takes a list of shortest paths (towards all modifiers) and save the quickest one as our road.
        /// </summary>
        public List<Path> Path
        {
            get { return Nodes; }
            set
            {
                Nodes = value;

                //Prepare Lists
                Open = new List<Path>();
                Closed = new List<Path>();
                Road = new List<Path>();

                //Start with the last node of the list
                Path Current = null;
                int min = 9999;
                Current = Nodes.LastOrDefault();
                Current.Distance = 9999;

                Open.Add(Current);

                //Loop through all nodes before we continue
                foreach (Path node in Nodes)
                {
                    // This is a greedy search. It always expands the Open entry nearest the target
                    // by Manhattan distance; distance already travelled is never counted.
                    while (Open.Count != 0)
                    {
                        //Did we reach the future?
                        if (Distance(Current, node) == 0)
                        {
                            //Yes, add all previous to the road
                            ReverseAddToRoad(Current);

                            //Reset the search-path
                            Open = new List<Path>();
                            Closed = new List<Path>();
                            Open.Add(Current);
                            break;
                        }
                        //No, keep processing then
                        //Check each neighbour for road-connection
                        Path up = Current.Up();
                        Path down = Current.Down();
                        Path left = Current.Left();
                        Path right = Current.Right();

                        //Check for roads (not already elements in our closed list)
                        if (isRoad(up) && Closed.Count(x => x.Tile_X == up.Tile_X && x.Tile_Y == up.Tile_Y) == 0)
                        {
                            up.Distance = Distance(up, node);
                            up.Previous = Current;
                            Open.Add(up);
                        }
                        if (isRoad(down) && Closed.Count(x => x.Tile_X == down.Tile_X && x.Tile_Y == down.Tile_Y) == 0)
                        {
                            down.Distance = Distance(down, node);
                            down.Previous = Current;
                            Open.Add(down);
                        }
                        if (isRoad(left) && Closed.Count(x => x.Tile_X == left.Tile_X && x.Tile_Y == left.Tile_Y) == 0)
                        {
                            left.Distance = Distance(left, node);
                            left.Previous = Current;
                            Open.Add(left);
                        }
                        if (isRoad(right) && Closed.Count(x => x.Tile_X == right.Tile_X && x.Tile_Y == right.Tile_Y) == 0)
                        {
                            right.Distance = Distance(right, node);
                            right.Previous = Current;
                            Open.Add(right);
                        }

                        Closed.Add(Current);
                        //Prepare for next loop, retrieve shortest path until now
                        Path currentInOpen = Open.FirstOrDefault(x => x.Tile_X == Current.Tile_X && x.Tile_Y == Current.Tile_Y);

                        //Remove Line from Open
                        Open.Remove(currentInOpen);

                        // Fetch the minimum distance of all elements in Open
                        if (Open.Count != 0)
                        {
                            min = Open.Min(x => x.Distance);
                            // On equal distances, the earliest entry in Open wins.
                            Current = Open.FirstOrDefault(x => x.Distance == min);
                        }

                        //Add eventually found route to road
                        if (min == 0 || Open.Count == 0)
                        {
                            ReverseAddToRoad(Current);

                            //Reset the search-path
                            Open = new List<Path>();
                            Closed = new List<Path>();
                            Open.Add(Current);
                            // The next leg starts from the checkpoint object itself, whose
                            // Previous is null, so each leg ends the crawl there. Each checkpoint
                            // thus closes one leg and opens the next: 4 checkpoints on the test
                            // track give 14 road entries.
                            Current = node;
                            break;
                        }
                    }
                }
            }
        }

        public int Tile_Height
        {
            get { return tile_Height; }
            set { tile_Height = value; }
        }

        public int Tile_Width
        {
            get { return tile_Width; }
            set { tile_Width = value; }
        }

        public string[][] Tiles
        {
            get { return tiles; }
            set { tiles = value; }
        }

        /// <summary>
        /// Calculates the distance between 2 points
        /// </summary>
        /// <param name="from">from point</param>
        /// <param name="to">to point</param>
        /// <returns></returns>
        public int Distance(Path from, Path to)
        {
            // Manhattan distance in tiles, e.g. (0,2) to (3,0) is 5.
            return Math.Abs(from.Tile_X - to.Tile_X) + Math.Abs(from.Tile_Y - to.Tile_Y);
        }

        /// <summary>
        /// Reverse traverses a road, adding each previous element to the running road if a road was found.
        /// Or returns nothing if not.
        /// </summary>
        /// <param name="road"></param>
        public void ReverseAddToRoad(Path road)
        {
            //Build up an intermediate list
            List<Path> new_road = new List<Path> { road };

            // The loop stops only at a node whose Previous is null.
            while (road.Previous != null)
            {
                new_road.Add(road.Previous);
                road = road.Previous;
            }

            //Due to reverse-crawling, we need to reverse our just found stack
            new_road.Reverse();

            //Add the result to our game
            Road.AddRange(new_road);
        }

        /// <summary>
        /// Gets the coordinate of a path-node.
        /// </summary>
        /// <param name="path">path-node</param>
        /// <returns>Coordinate of the node's position</returns>
        public Coordinate GetPathCoordinate(Path path)
        {
            // Gives the tile's top-left pixel, not its centre: tile (3,2) with 100x80 tiles gives
            // (300,160).
            return new Coordinate { X = path.Tile_X * Tile_Width, Y=path.Tile_Y*Tile_Height };
        }

        public bool isRoad(Path path)
        {
            string tile = "";
            // A negative index, an index past a row's end, or null Tiles all throw here and count
            // as not road.
            try
            {
                tile = Tiles[path.Tile_Y][path.Tile_X];
            }
            catch (Exception)
            {
                return false;
            }

            if (tile == "/" || tile == "-" || tile == "|" || tile == "\\" || tile == "`" || tile == "," || tile == "+")
            {
                return true;
            }
            return false;
        }
    }
}
