using System;
using System.Net.Sockets;
using System.IO;
using System.Text;

namespace Tasks
{
    /// <summary>
    /// Extends Logger so every string command it sends can be logged into BackLogg.
    /// </summary>
    public class Communicator : Logger
    {
        public TcpClient Client = new TcpClient();

        //TCP
        public StreamReader Reader = null;

        public Stream Writer = null;

        /// <summary>
        /// Closes the socket connection
        /// </summary>
        public void Close()
        {
            Console.WriteLine("Closing connectiong...");
            Client.Close();
        }

        /// <summary>
        /// Connect to a TCP server
        /// </summary>
        /// <param name="host">hostname/IP to connect to</param>
        /// <param name="port">the port on the server to connect to</param>
        public void Connect(string name, string host = "localhost", int port = 31337)
        {
            Console.Write("Connecting to server: ");
            try
            {
                Client.Connect(host, port);
                // Connected is checked after a short pause. If it is false, Writer and Reader stay
                // null and the name is not sent.
                System.Threading.Thread.Sleep(100);
                if (Client.Connected)
                {
                    Writer = Client.GetStream();
                    Reader = new StreamReader(Client.GetStream(), Encoding.UTF8);
                    Console.WriteLine("Connected!");
                    // The name goes out without a line end, because only the int overload appends
                    // "\n". The receiving side must read it as raw bytes.
                    SendCommand(name, true);
                }
            }
            catch (Exception)
            {
                // Every connect failure lands here. Reader then stays null, so the first
                // ReadResponse fails and ends the process.
                Console.WriteLine("Unable to connect to " + host + ":" + port);
            }
        }

        /// <summary>
        /// Reads a response from the TCP server sent wth a new line
        /// </summary>
        /// <returns>the respons data sent from the server</returns>
        public string ReadResponse()
        {
            try
            {
                // ReadLine gives null once the peer closes. Turning that into an exception sends
                // it down the same exit path as a read error.
                return Reader.ReadLine() ?? throw new IOException("Server closed the connection");
            }
            catch (Exception)
            {
                Console.WriteLine("Connection to server lost! Did I win?!");
                // Any read failure, including a normal close or a null Reader, ends the whole
                // process with exit code 0. The return below only satisfies the compiler.
                System.Environment.Exit(0);
                return "";
            }
        }

        /// <summary>
        /// Send a command to the server
        /// </summary>
        /// <param name="command">the command being sent</param>
        public void SendCommand(string command, Boolean verbose = true)
        {
            // A null or empty command is dropped and nothing is written.
            if (string.IsNullOrEmpty(command)) return;
            ASCIIEncoding encoder = new System.Text.ASCIIEncoding();
            byte[] buffer = encoder.GetBytes(command);
            Writer.Write(buffer, 0, buffer.Length);
            if (verbose) Log(LogType.INFO,"Sending string command", command);
        }

        /// <summary>
        /// Sends the number as decimal text plus a line end, so 5 goes out as "5\n". Unlike the
        /// string overload, it does not log by default.
        /// </summary>
        public void SendCommand(int command, Boolean verbose = false)
        {
            SendCommand(command + "\n", verbose);
        }
    }
}
