// Stand-in for the game's race server, which cannot be had here. It takes one bot on
// localhost:31337, sends it the track read from a file, moves its car one tick for each
// command the bot sends, counts the checkpoints the car reaches in order, and ends the race
// after the laps asked for (or a tick limit).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Tasks;

namespace RaceServer
{
    class Program
    {
        /// <summary>
        /// Speeds in pixels per second, one tick is a tenth of a second, turns in radians per tick.
        /// </summary>
        const float Accel = 12, Brake = 25, Friction = 2, Tick = 0.1f, Turn = 20 * MathF.PI / 180;

        const int MaxTicks = 10000;

        static void Main(string[] args)
        {
            JObject track = JObject.Parse(File.ReadAllText(args[0]));
            int lapsWanted = args.Length > 1 ? int.Parse(args[1]) : 1;
            int width = (int)track["Tile_Width"], height = (int)track["Tile_Height"];
            string[][] tiles = track["Tiles"].ToObject<string[][]>();
            JArray path = (JArray)track["Path"];

            //The car starts in the middle of the last checkpoint, facing the first one
            JToken start = path[path.Count - 1];
            float x = ((int)start["Tile_X"] + 0.5f) * width, y = ((int)start["Tile_Y"] + 0.5f) * height;
            float dx = ((int)path[0]["Tile_X"] + 0.5f) * width - x, dy = ((int)path[0]["Tile_Y"] + 0.5f) * height - y;
            float length = MathF.Sqrt(dx * dx + dy * dy);
            dx /= length;
            dy /= length;
            float speed = 0;

            TcpListener listener = new TcpListener(IPAddress.Loopback, 31337);
            listener.Start();
            Console.WriteLine("Waiting for a bot on localhost:31337...");
            using TcpClient client = listener.AcceptTcpClient();
            NetworkStream stream = client.GetStream();

            //The bot sends its name without a line end
            byte[] buffer = new byte[256];
            string name = Encoding.ASCII.GetString(buffer, 0, stream.Read(buffer, 0, buffer.Length));
            Console.WriteLine("Bot: " + name);

            StreamReader reader = new StreamReader(stream, Encoding.ASCII);
            StreamWriter writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\n", AutoFlush = true };
            //Tiles go before Path: the bot's Map.Path setter reads them
            var map = new { Tile_Width = width, Tile_Height = height, Tiles = tiles, Path = path };
            writer.WriteLine(JsonConvert.SerializeObject(new { Id = 0, Map = map, Cars = new[] { Car(x, y, dx, dy, speed) } }));

            int ticks = 0, offRoad = 0, laps = 0, next = 0;
            string line;
            while (laps < lapsWanted && ticks < MaxTicks && (line = reader.ReadLine()) != null)
            {
                int command = int.Parse(line);
                ticks++;

                //Drift and Use do nothing here
                if ((command & Command.Up) != 0) speed += Accel;
                if ((command & Command.Down) != 0) speed -= Brake;
                speed = Math.Max(0, speed - Friction);
                float turn = (command & Command.Left) != 0 ? -Turn : (command & Command.Right) != 0 ? Turn : 0;
                (dx, dy) = (dx * MathF.Cos(turn) - dy * MathF.Sin(turn), dx * MathF.Sin(turn) + dy * MathF.Cos(turn));
                x += dx * speed * Tick;
                y += dy * speed * Tick;

                int tileX = (int)MathF.Floor(x / width), tileY = (int)MathF.Floor(y / height);
                if (tileY < 0 || tileY >= tiles.Length || tileX < 0 || tileX >= tiles[tileY].Length || !"/-|\\`,+".Contains(tiles[tileY][tileX])) offRoad++;
                if (tileX == (int)path[next]["Tile_X"] && tileY == (int)path[next]["Tile_Y"])
                {
                    next = (next + 1) % path.Count;
                    if (next == 0) laps++;
                }

                writer.WriteLine(JsonConvert.SerializeObject(new { Id = 0, Cars = new[] { Car(x, y, dx, dy, speed) } }));
            }

            Console.WriteLine("Race over: " + name + " drove " + laps + " of " + lapsWanted + " laps in " + ticks + " ticks, " + offRoad + " of them off the road");
        }

        static object Car(float x, float y, float dx, float dy, float speed)
        {
            return new { Pos = new { X = x, Y = y }, Velocity = new { X = dx * speed, Y = dy * speed }, Direction = new { X = dx, Y = dy } };
        }
    }
}
