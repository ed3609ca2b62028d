// Stand-in for the vendor's firmware flashing tool. It sends nothing to a device: it reads the
// -bin: file in chunks and prints the progress lines that the app parses, then "download done.".
using System;
using System.IO;

namespace BurnTool
{
    public static class Program
    {
        const int chunkSize = 4096;

        public static int Main(string[] args)
        {
            string path = "";
            foreach (string arg in args)
            {
                if (arg.StartsWith("-bin:"))
                {
                    path = arg.Substring(5).Trim('"');
                }
            }

            try
            {
                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    long total = fs.Length;
                    long done = 0;
                    byte[] buffer = new byte[chunkSize];
                    int read;
                    while ((read = fs.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        done += read;
                        Console.WriteLine("[Download] {0}% {1}/{2} bytes", done * 100 / total, done, total);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error during download: " + ex.Message);
                return 1;
            }

            Console.WriteLine("download done.");
            return 0;
        }
    }
}
