using System;
using System.IO;

namespace Daltedor.SecurityToken.Helpers
{
    /// <summary>
    /// Appends one timestamped line a call to the log file beside the program.
    /// </summary>
    public static class EventLogHelper
    {
        private static readonly object fileLock = new object();

        public static void WriteLog(string message)
        {
            lock (fileLock)
            {
                File.AppendAllText(AppDomain.CurrentDomain.BaseDirectory + "Daltedor.SecurityToken.log",
                    string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}{2}", DateTime.Now, message, Environment.NewLine));
            }
        }
    }
}
