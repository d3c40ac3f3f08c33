/*
 * Runs the built bot as a separate dotnet process and plays the race server against it over a
 * local socket. The test reads the bot's name, sends the first race line and then a fast-moving
 * update, and checks each command the bot answers with. It then closes the socket and expects a
 * clean exit with the bot's farewell message.
 */
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace Tasks.Tests
{
    public class RaceTests
    {
        /// <summary>
        /// Runs the built bot against a listener on localhost:31337 that plays a short race as the race server does:
        /// our car on the top straight, drifting left of its target at speed 190 with a corner three tiles ahead.
        /// </summary>
        [Fact]
        public void BotDrivesByItsRulesAndSaysSoWhenTheServerCloses()
        {
            // The listener starts before the bot, so the bot's connection to port 31337 has
            // something to accept.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 31337);
            listener.Start();
            ProcessStartInfo start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
            start.ArgumentList.Add(typeof(Processor).Assembly.Location);
            start.ArgumentList.Add("Speedy");
            using Process bot = Process.Start(start);
            // Standard output is drained from the start, so the bot never blocks on a full pipe;
            // the text is checked after it exits.
            Task<string> output = bot.StandardOutput.ReadToEndAsync();
            try
            {
                Task<TcpClient> accept = listener.AcceptTcpClientAsync();
                Assert.True(accept.Wait(30000), "the bot did not connect");
                using (TcpClient server = accept.Result)
                {
                    server.ReceiveTimeout = 30000;
                    NetworkStream stream = server.GetStream();
                    byte[] name = new byte[64];
                    Assert.Equal("Speedy", Encoding.ASCII.GetString(name, 0, stream.Read(name, 0, name.Length)));

                    StreamReader reader = new StreamReader(stream);
                    StreamWriter writer = new StreamWriter(stream) { NewLine = "\n", AutoFlush = true };
                    // The raw string spans several lines, but each server message is one line, so
                    // the line ends are removed.
                    writer.WriteLine(DrivingTests.Race.ReplaceLineEndings(""));
                    Assert.Equal(Command.Up.ToString(), reader.ReadLine());
                    writer.WriteLine("""{"Id":1,"Cars":[{"Pos":{"X":50,"Y":120},"Velocity":{"X":0,"Y":0},"Direction":{"X":0,"Y":-1}},"""
                        + """{"Pos":{"X":150,"Y":60},"Velocity":{"X":190,"Y":0},"Direction":{"X":1,"Y":0}}]}""");
                    Assert.Equal((Command.Down + Command.Left).ToString(), reader.ReadLine());
                }
                Assert.True(bot.WaitForExit(30000), "the bot did not exit");
                Assert.Contains("Connection to server lost! Did I win?!", output.Result);
                Assert.Equal(0, bot.ExitCode);
            }
            finally
            {
                // This runs even when an assertion fails, freeing port 31337 and ending a bot that
                // is still running.
                listener.Stop();
                if (!bot.HasExited) bot.Kill();
            }
        }
    }
}
