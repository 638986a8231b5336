/*
 * Reads and writes the Zone.Identifier alternate data stream that Windows uses as the mark of the
 * web. HasMotwZoneId3 first lists the file's streams through the Win32 stream-find calls, and only
 * if one is Zone.Identifier does it open path + ":Zone.Identifier" with CreateFileW and parse its
 * ZoneId. WriteMotw builds a [ZoneTransfer] block and writes it over that stream. The converters
 * use the two as a pair: they check the source when they are built, and after saving they mark the
 * output with UrlZone.Internet. Because 3 is the value HasMotwZoneId3 looks for, the mark carries
 * from source to output.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32.SafeHandles;

namespace DALLAVAN.ConvertUtil
{
    /// <summary>
    /// 修改文件的Mark of the web
    /// </summary>
    public static class MotwHelper
    {
        /// <summary>
        /// Only the standard level is used; it makes the stream-find calls fill one
        /// WIN32_FIND_STREAM_DATA per stream.
        /// </summary>
        private enum STREAM_INFO_LEVELS
        {
            FindStreamInfoStandard = 0,
        }

        /// <summary>
        /// FindFirstStreamW returns this value (-1), not zero, when it cannot start an enumeration.
        /// </summary>
        private static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);

        /// <summary>
        /// The struct must match the native layout field for field, with Unicode so the name
        /// marshals as UTF-16. Stream names arrive as ":name:$DATA", which is why the search below
        /// matches by prefix.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct WIN32_FIND_STREAM_DATA
        {
            public long StreamSize;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 296)]
            public string cStreamName;
        }

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr FindFirstStreamW(
            string lpFileName,
            STREAM_INFO_LEVELS InfoLevel,
            out WIN32_FIND_STREAM_DATA lpFindStreamData,
            uint dwFlags);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool FindNextStreamW(
            IntPtr hFindStream,
            out WIN32_FIND_STREAM_DATA lpFindStreamData);

        [DllImport("kernel32.dll")]
        private static extern bool FindClose(IntPtr hFindFile);

        // 核心文件操作API
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern SafeFileHandle CreateFileW(
            string lpFileName,
            uint dwDesiredAccess,
            uint dwShareMode,
            IntPtr lpSecurityAttributes,
            uint dwCreationDisposition,
            uint dwFlagsAndAttributes,
            IntPtr hTemplateFile);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool WriteFile(
            SafeFileHandle hFile,
            byte[] lpBuffer,
            int nNumberOfBytesToWrite,
            out int lpNumberOfBytesWritten,
            IntPtr lpOverlapped);

        // 文件访问模式常量
        private const uint GENERIC_READ = 0x80000000;
        private const uint GENERIC_WRITE = 0x40000000;
        private const uint FILE_SHARE_READ = 1;
        private const uint FILE_SHARE_WRITE = 2;
        private const uint FILE_SHARE_DELETE = 4;
        private const uint OPEN_EXISTING = 3;
        private const uint CREATE_ALWAYS = 2;
        private const uint FILE_ATTRIBUTE_NORMAL = 0x00000080;

        /// <summary>
        /// 检测文件是否带有 MOTW 的 Zone.Identifier ADS 阻止 (%zoneid%设置为3）
        /// </summary>
        /// <param name="filePath">被检测文件的完全限定路径</param>
        public static bool HasMotwZoneId3(string filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath)) return false;
            if (!File.Exists(filePath)) return false;

            // 1. 枚举所有 ADS 判断是否存在Zone.Identifier这一条目
            bool foundZone = false;
            // This call already returns the first stream, so the do-while tests it before asking
            // FindNextStreamW for more; a false from FindNextStreamW ends the loop.
            IntPtr h = FindFirstStreamW(
                filePath,
                STREAM_INFO_LEVELS.FindStreamInfoStandard,
                out WIN32_FIND_STREAM_DATA data,
                0);
            if (h != INVALID_HANDLE_VALUE)
            {
                // The finally closes the find handle on every exit, including the break on a
                // match.
                try
                {
                    do
                    {
                        if (data.cStreamName.StartsWith(
                            ":Zone.Identifier",
                            StringComparison.OrdinalIgnoreCase))
                        {
                            foundZone = true;
                            break;
                        }
                    } while (FindNextStreamW(h, out data));
                }
                finally { FindClose(h); }
            }
            // With no such stream the file counts as unmarked, and nothing is opened.
            if (!foundZone) return false;

            // 2. 读取并解析内容
            const string ads = ":Zone.Identifier";
            try
            {
                // The stream is opened by appending its name to the path, e.g.
                // report.docx:Zone.Identifier. OPEN_EXISTING makes this fail rather than create
                // the stream, and the wide sharing lets other holders keep the file open.
                using (SafeFileHandle hFile = CreateFileW(
                    filePath + ads,
                    GENERIC_READ,
                    FILE_SHARE_READ | FILE_SHARE_WRITE | FILE_SHARE_DELETE,
                    IntPtr.Zero,
                    OPEN_EXISTING,
                    FILE_ATTRIBUTE_NORMAL,
                    IntPtr.Zero))
                {
                    if (hFile.IsInvalid) return false;

                    using (FileStream fs = new FileStream(hFile, FileAccess.Read))
                    using (StreamReader sr = new StreamReader(fs))
                    {
                        var txt = sr.ReadToEnd();
                        // Only the first ZoneId match counts, with any letter case and spaces
                        // around '='. Example: "ZoneId = 3" gives true; "ZoneId=4", or text with
                        // no ZoneId, gives false.
                        var m = System.Text.RegularExpressions.Regex.Match(txt,
                                 @"ZoneId\s*=\s*(\d+)",
                                 System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                        if (!m.Success) return false;
                        // A digit run too long for int makes int.Parse throw OverflowException,
                        // which the catch below turns into false.
                        return int.Parse(m.Groups[1].Value) == 3;
                    }
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// These values are the numbers written as ZoneId; Internet (3) is the only one
        /// HasMotwZoneId3 accepts.
        /// </summary>
        public enum UrlZone
        {
            LocalMachine = 0,
            Intranet = 1,
            Trusted = 2,
            Internet = 3,
            Restricted = 4
        }

        /// <summary>
        /// 为指定文件写入 Zone.Identifier 流。
        /// </summary>
        /// <param name="filePath">被打标签的文件全路径（不含 :Zone.Identifier）</param>
        /// <param name="zone">Zone 值，Internet=3，Intranet=1</param>
        /// <param name="hostUrl">原始网址（可空）</param>
        public static void WriteMotw(string filePath, UrlZone zone, string hostUrl = null)
        {
            // Blank paths and missing files are skipped without a message, so the stream is only
            // attached to an existing file.
            if (string.IsNullOrWhiteSpace(filePath)) return;
            if (!File.Exists(filePath)) return;

            const string ads = ":Zone.Identifier";

            // 1. 构造标签内容
            var content = new StringBuilder();
            // For Internet with no URL the text is "[ZoneTransfer]" then "ZoneId=3", each line
            // ended by AppendLine.
            content.AppendLine("[ZoneTransfer]");
            content.AppendLine($"ZoneId={(int)zone}");
            if (!string.IsNullOrWhiteSpace(hostUrl))
                content.AppendLine("HostUrl=" + hostUrl);

            // The text is encoded as UTF-8 without a byte order mark. CREATE_ALWAYS below replaces
            // any existing Zone.Identifier stream rather than appending to it.
            byte[] buf = new UTF8Encoding(false).GetBytes(content.ToString());

            // 2. 用原生 API 写 ADS 文件
            using (SafeFileHandle hFile = CreateFileW(
                       filePath + ads,
                       GENERIC_WRITE,
                       FILE_SHARE_READ | FILE_SHARE_WRITE | FILE_SHARE_DELETE,
                       IntPtr.Zero,
                       CREATE_ALWAYS,
                       FILE_ATTRIBUTE_NORMAL,
                       IntPtr.Zero))
            {
                if (hFile.IsInvalid) return;          // 无权限等

                WriteFile(hFile, buf, buf.Length, out int _, IntPtr.Zero);
            }
        }
    }
}
