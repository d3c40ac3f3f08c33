using Newtonsoft.Json;
using Tasks.Models;
using System;

namespace Tasks
{
    /// <summary>
    /// The Processor class will take updates sent by the server and process them.
    /// Basically it will do all of the thinking for our bot, so our other classes can
    /// stay busy with the mechanics. It also has methods to easily determine angles and
    /// distances.
    /// </summary>
    public class Processor : Logger
    {
        public int Id;
        public Map Map;
        public Game State;

        /// <summary>
        /// You receive Map once. Use it to load needed map informations into your
        /// bot.
        /// </summary>
        /// <param name="data">
        /// </param>
        public void LoadMap(string data)
        {
            Log(LogType.INFO, "Loading the map...", "Waiting...");
            State = JsonConvert.DeserializeObject<Game>(data);
            Log(LogType.INFO, "Map loaded!", "OK");
            Log(LogType.INFO, "Bot ID", State.Id+"");
        }

        public void ProcessUpdate(string data)
        {
            // Each update replaces State entirely, and the map state from LoadMap is overwritten
            // too.
            State = JsonConvert.DeserializeObject<Game>(data);
            #region Debug-Info
            Console.Clear();
            // State.Id indexes Cars, so the update must include an entry for our own car.
            Console.WriteLine("Position X: \t" + State.Cars[State.Id].Pos.X);
            Console.WriteLine("Position Y: \t" + State.Cars[State.Id].Pos.Y);
            Console.WriteLine("Velocity X: \t" + State.Cars[State.Id].Velocity.X);                
            Console.WriteLine("Velocity Y: \t" + State.Cars[State.Id].Velocity.Y);
            Console.WriteLine("Speed: \t\t" + Speed(State.Id));
            Console.WriteLine("Direction X: \t" + State.Cars[State.Id].Direction.X);
            Console.WriteLine("Direction Y: \t" + State.Cars[State.Id].Direction.Y);
            Console.WriteLine();
            Console.WriteLine(string.Format("| {0,-5} | {1,-30} | {2,-21} | {3,10} |", "Type", "Message", "Value", "Time"));
            this.Line();

            // c counts down from the newest entry to Count - 10, printing up to ten entries newest
            // first. With fewer entries c goes negative, and the catch skips those indexes.
            int c = this.BackLogg.Count - 1;
            while (c > this.BackLogg.Count - 11)
            {
                try {
                    Console.WriteLine(this.BackLogg[c]);
                } catch(Exception) { };
                c--;
            }
            
            #endregion
        }


        /// <summary>
        /// Calculates distance from us to a target coordinate.
        /// </summary>
        /// <param name="CarId"></param>
        /// <param name="target">Target point, to calculate the distance to</param>
        /// <returns></returns>
        public float Distance(int CarId, Coordinate target)
        {
            Coordinate current = State.Cars[CarId].Pos;
            // This is Manhattan distance, not straight-line: from (0,0) to (3,4) gives 7, not 5.
            return Math.Abs(current.X - target.X) + Math.Abs(current.Y - target.Y);
        }

        public float Speed(int id)
        {
            // Same sum of absolute components: a velocity of (3,-4) gives a speed of 7.
            return Math.Abs(State.Cars[id].Velocity.Y) + Math.Abs(State.Cars[id].Velocity.X);
        }

        /// <summary>
        /// Returns the angle (in degree) between the way our racecar is facing and a target point.
        /// </summary>
        /// <param name="CarId"></param>
        /// <param name="target"></param>
        /// <returns>Angle in degree between own position, own direction and target point</returns>
        public double AngleToTarget(int CarId, Coordinate target)
        {
            Coordinate current = State.Cars[CarId].Pos;
            Coordinate direction = State.Cars[CarId].Direction;

            float deltaX = target.X - current.X;
            float deltaY = target.Y - current.Y;
            
            // The arguments are (x, y), so angles are measured from the +Y axis toward +X: (0,1)
            // is 0 degrees and (1,0) is 90.
            double currentAngle = Math.Atan2(direction.X, direction.Y) * (180 / Math.PI);
            double targetAngle = Math.Atan2(deltaX, deltaY) * (180 / Math.PI);

            double angle = currentAngle - targetAngle;

            // Checks if we have to go left-Swipe
            if (Math.Abs(angle) > 180)
            {
                return targetAngle - currentAngle;
            }
            else
            {
                return angle;
            }
        }
    }
}
