using System;
using System.IO;

namespace WelleTia.Common
{
    public static class LogHelper
    {
        private static readonly object locker = new object();

        /// <summary>
        /// Appends one time-stamped line to log.txt beside the exe.
        /// </summary>
        public static void logInfo(string message)
        {
            lock (locker)
            {
                File.AppendAllText(AppDomain.CurrentDomain.BaseDirectory + "log.txt", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff ") + message + Environment.NewLine);
            }
        }
    }
}
