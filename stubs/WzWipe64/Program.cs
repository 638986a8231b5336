// Stand-in for the secure wipe tool WzWipe64.exe, which can't be had here. Called as
// `WzWipe64.exe "@listfile"`, where the list file is UTF-16 text with one full path a line,
// it overwrites each listed file with zeros and then deletes it.
using System;
using System.IO;
using System.Text;

namespace WzWipe64
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 1 || !args[0].StartsWith("@"))
            {
                Console.Error.WriteLine("usage: WzWipe64 \"@listfile\"");
                return 2;
            }
            int failed = 0;
            foreach (string line in File.ReadAllLines(args[0].Substring(1), Encoding.Unicode))
            {
                string path = line.Trim();
                if (path.Length == 0)
                    continue;
                try
                {
                    File.SetAttributes(path, FileAttributes.Normal);
                    using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Write, FileShare.None))
                    {
                        byte[] zeros = new byte[64 * 1024];
                        for (long left = stream.Length; left > 0; left -= zeros.Length)
                            stream.Write(zeros, 0, (int)Math.Min(left, zeros.Length));
                        stream.Flush(true);
                    }
                    File.Delete(path);
                    Console.WriteLine("wiped " + path);
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                    Console.Error.WriteLine(path + ": " + ex.Message);
                    failed++;
                }
            }
            return failed == 0 ? 0 : 1;
        }
    }
}
