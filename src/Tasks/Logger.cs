/*
 * Base class that gives subclasses timed log rows. Each Log call formats one table row into
 * BackLogg, stamped with the milliseconds since the previous row, and then restarts the stopwatch.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Tasks
{
    /// <summary>
    /// Helper class which can save errors and infos that need to be shown later.
    /// </summary>
    public abstract class Logger
    {
        public enum LogType
        {
            /// <summary>
            /// Only the enum names are written into rows, so the colour values are not used by the
            /// shown code.
            /// </summary>
            ERROR = (int)ConsoleColor.Red,
            INFO = (int)ConsoleColor.White
        }

        private readonly Stopwatch clock = new Stopwatch();

        public List<string> BackLogg = new List<string> ();

        protected Logger()
        {
            clock.Start();
        }

        /// <summary>
        /// Draws a little line and returns nothing.
        /// </summary>
        public void Line()
        {
            Console.WriteLine("-------------------------------------------------------------------------------");
        }

        public void Log(LogType type, string msg, string val)
        {
            // Line breaks are flattened so that each entry stays on one table row.
            TableRow(type.ToString(), msg.Replace("\r", "").Replace("\n", " "), val, clock.ElapsedMilliseconds.ToString());
        }

        public void TableRow(string type, string msg, string val, string ms)
        {
            Console.WriteLine();
            // Messages longer than 30 characters are cut to 30, while values are only padded, so a
            // long value widens its row.
            BackLogg.Add(string.Format("| {0,-5} | {1,-30} | {2,-21} | {3,10} |", type, msg.Length > 30 ? msg.Substring(0, 30) : msg, val, ms + " ms"));
            // Reset followed by Start makes the next row's time the gap since this row.
            clock.Reset();
            clock.Start();
        }
    }
}
