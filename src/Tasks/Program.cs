/*
 * Runs the bot. It connects under the name given as the first argument and reads the initial game
 * state. It then handles one update line per pass, steering the car along map.Road one node at a
 * time. Each pass checks the target tile centre, moves to the next node once the car is close
 * enough, and sums Command flags for throttle or brake, turning and Use into one command.
 */
using System;
using System.Linq;
using Tasks.Models;
using System.Threading;
namespace Tasks
{
    class Program
    {
        public static Coordinate GetCurrentCoordinate(Map map)
        {
            // Converts the current road node from tile indices to pixels and shifts it to the tile
            // centre. For example, node (3,2) with 40-pixel tiles gives (140,100).
            Coordinate result = new Coordinate
            {
                X = map.Road[map.CurrentPathNode].Tile_X * map.Tile_Width,
                Y = map.Road[map.CurrentPathNode].Tile_Y * map.Tile_Height
            };
            result.X += map.Tile_Width / 2f;
            result.Y += map.Tile_Height / 2f;
            return result;
        }

        /// <summary>
        /// Returns the Road index whose tile top-left corner is nearest the car by Manhattan
        /// distance. On a tie the earliest node wins, and an empty road gives 0.
        /// </summary>
        public static int GetMyCurrentTile(int CarId, Processor brain, Map map)
        {
            int i = 0;
            float min = 99999;
            
            //Find current tile
            int current = 0;
            foreach (Path pathNode in map.Road)
            {
                float dist = brain.Distance(CarId,new Coordinate
                {
                    X = pathNode.Tile_X * map.Tile_Width,
                    Y = pathNode.Tile_Y * map.Tile_Height
                });
                if (dist < min)
                {
                    min = dist;
                    current = i;
                }
                i++;
            }

            return current;
        }

        /// <summary>
        /// Diagonal, curve and intersection tiles count as turns, while straight tiles do not. An
        /// index outside Road or Tiles lands in the catch and returns false.
        /// </summary>
        public static Boolean IsTurn(Map map, int tileId)
        {
            try
            {
                Path path = map.Road[tileId];
                string tile = map.Tiles[path.Tile_Y][path.Tile_X];
                if (tile == "/" || tile == "\\" || tile == "`" || tile == "," || tile == "+") return true;
            }
            catch (Exception) { }
            return false;
        }


        static void Main(string[] args)
        {
            // Init vars
            if (args.Length == 0)
            {
                args = new string[] { "SoccerMom" };
            }
            bool needsPath = true;
            Communicator comm = new Communicator();
            Processor brain = new Processor();
            Map map = new Map();
            Coordinate Target = null;


            //Connect to Server
            comm.Connect(args[0]);

            //Load init data from server
            brain.LoadMap(comm.ReadResponse());
            int CarId = brain.State.Id;
            brain.Log(Logger.LogType.INFO, "Car ID", CarId.ToString());
            // The empty Map is kept when the initial state carries none.
            if (brain.State.Map != null) map = brain.State.Map;
            
            //Some sleeping and first level
            System.Threading.Thread.Sleep(100);
            comm.SendCommand(Command.Up, false);

            // ReadResponse exits the process when the stream ends, so the loop can also end there.
            while (comm.Client.Connected)
            {
                //Get infos
                string data = comm.ReadResponse();
                brain.ProcessUpdate(data);

                // Give us new target (fetch next road part) if neccessary
                if (needsPath)
                {
                    // Runs only on the first pass and starts from the road node nearest the car
                    // rather than from node 0.
                    map.CurrentPathNode = GetMyCurrentTile(CarId, brain, map);
                    Target = GetCurrentCoordinate(map);
                    brain.Log(Logger.LogType.INFO, "Set new target", Target.X + " " + Target.Y + "");
                    needsPath = false;
                }

                brain.Log(Logger.LogType.INFO, "Distance", brain.Distance(CarId, Target).ToString());

                //Select next node if current tile is reached
                float tileFactor = brain.Speed(brain.State.Id)/100;
                // The reach threshold is speed/100 capped at 1.2 tile heights. At speed 60 with
                // 40-pixel tiles the target switches within 24 pixels, and at speed 0 it never
                // switches.
                if (tileFactor > 1.2f) tileFactor = 1.2f;
                if (brain.Distance(CarId, Target) < map.Tile_Height*tileFactor)
                {
                    map.CurrentPathNode += 1;
                    // Wraps to the first node after the last one, so the route loops.
                    if (map.Road.Count <= map.CurrentPathNode)
                        map.CurrentPathNode = 0;
                    Target = GetCurrentCoordinate(map);
                    brain.Log(Logger.LogType.INFO, "Set new target", Target.X + " " + Target.Y + "");
                }
                
                //Deteremine Angle to next target
                double angleToTarget = brain.AngleToTarget(CarId, Target);
                int command = 0;

                brain.Log(Logger.LogType.INFO, "Angle to target", angleToTarget + "");
                //Gas if angle allows it
                if (Math.Abs(angleToTarget) < 180)
                {
                    int tile_id = GetMyCurrentTile(CarId, brain, map);
                    if (brain.Speed(CarId) < 180)
                    {
                        command = Command.Up;
                        brain.Log(Logger.LogType.INFO, "FULL", "FORCE!");
                    }
                    // Down replaces Up when speed is above 185 and a turn lies on this node or the
                    // next three. Between 180 and 185 no throttle flag is set.
                    if (brain.Speed(CarId) > 185 && (IsTurn(map,tile_id) || IsTurn(map,tile_id+1) || IsTurn(map,tile_id+2) || IsTurn(map,tile_id+3)))
                    {
                        command = Command.Down;
                        brain.Log(Logger.LogType.INFO, "BRAKE", "NOW!");
                    }
                }
                
                //Set direction command
                if (angleToTarget > 1) command += Command.Right;
                else if (angleToTarget < -1) command += Command.Left;

                //Use mod if straight
                if (angleToTarget < 45)
                {
                    // Use is added when none of the four nodes from the current one is a turn. Any
                    // negative angle also passes the check above.
                    try
                    {
                        int tile_id = GetMyCurrentTile(CarId, brain, map);
                        if (!IsTurn(map, tile_id) && !IsTurn(map, tile_id + 1) && !IsTurn(map, tile_id + 2) && !IsTurn(map, tile_id + 3)) command += Command.Use;
                    }
                    catch (Exception) { brain.Log(Logger.LogType.ERROR, "NOT STRAIGHT", angleToTarget.ToString()); }
                }

                // Sent as a decimal number followed by a newline, where 0 means no input.
                comm.SendCommand(command, true);
            }
        }
    }
}
