using System;
using System.IO;
using System.Linq;
using System.Security.AccessControl;

namespace DormeTix
{
    internal static class FileUtil
    {
        public static string MakeExeFileName(string name)
        {
            return name + ".exe";
        }

        public static string MakeConfigFileName(string name)
        {
            return name + ".exe.config";
        }

        public static string MakeResourcesDllName(string name)
        {
            return name + ".resources.dll";
        }

        public static string MakeLogFileName(string name)
        {
            return name + ".log";
        }

        // The unescaped last segment of the url, or an empty string when the url is not valid.
        public static string GetDownloadFileNameFromUrl(string url)
        {
            try
            {
                return Uri.UnescapeDataString(new Uri(url).Segments.Last());
            }
            catch
            {
                return string.Empty;
            }
        }

        // Compares dotted versions part by part: -1 when installed is older than latest, 0 when
        // equal, 1 when newer. A missing or non-numeric part counts as 0, so an empty installed
        // version is older than any real one.
        public static int CompareFullVersion(string installed, string latest)
        {
            string[] a = (installed ?? string.Empty).Split('.');
            string[] b = (latest ?? string.Empty).Split('.');
            for (int i = 0; i < Math.Max(a.Length, b.Length); i++)
            {
                long x = 0, y = 0;
                if (i < a.Length)
                {
                    long.TryParse(a[i].Trim(), out x);
                }
                if (i < b.Length)
                {
                    long.TryParse(b[i].Trim(), out y);
                }
                if (x != y)
                {
                    return x < y ? -1 : 1;
                }
            }
            return 0;
        }

        public static void AddFileSecurity(string fileName, string account, FileSystemRights rights, AccessControlType controlType)
        {
            FileSecurity fileSecurity = File.GetAccessControl(fileName);
            fileSecurity.AddAccessRule(new FileSystemAccessRule(account, rights, controlType));
            File.SetAccessControl(fileName, fileSecurity);
        }
    }
}
