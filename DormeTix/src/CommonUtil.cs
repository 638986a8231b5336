using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System.Xml;
using DormeTix.Properties;
using DraneRel.Utils;
using SbkupStub.WPFUI;

namespace DormeTix
{
    /// <summary>
    /// Helpers of the updater: message boxes, process checks, unelevated start, and the URLs built
    /// from DIPUS.xml.
    /// </summary>
    internal static class CommonUtil
    {
        public const string DormeTixExeName = "WzUpdater";

        // The id of this product's component in the update server's app file.
        public const string CurrentComponent = "{43C7C729-B27F-45FC-BEFB-788448A81B3C}";

        private const string DipusXmlName = "DIPUS.xml";
        private const string DefaultAppName = "quavotor";
        private const string HttpsFormat = "https://{0}";

        // The running QuavoTor answers this registered message with 1 while its licence is valid.
        // A window that doesn't know it answers 0.
        private const string LicenseStatusMessageName = "QuavoTor.LicenseStatus";
        private const int LicenseValid = 1;
        /// <summary>
        /// The timeout is in milliseconds. A host that takes longer counts as unlicensed.
        /// </summary>
        private const uint LicenseQueryTimeout = 5000;

        // The QuavoTor window that started the updater (/h:), disabled while the updater runs.
        public static IntPtr QuavoTorHandle = IntPtr.Zero;

        // Asks the running QuavoTor for its licence state; false when it can't be asked or doesn't answer valid.
        public static bool DoQuavoTorLicense()
        {
            try
            {
                IntPtr host = QuavoTorHandle;
                if (host == IntPtr.Zero)
                {
                    // Without /h:, the first process of the host's name that has a main window is
                    // asked.
                    Process quavoTor = Process.GetProcessesByName(GetQuavoTorProcessName()).FirstOrDefault(p => p.MainWindowHandle != IntPtr.Zero);
                    host = quavoTor == null ? IntPtr.Zero : quavoTor.MainWindowHandle;
                }
                // The same name registered in both processes yields the same message number. 0
                // means registration failed.
                uint message = NativeMethods.RegisterWindowMessage(LicenseStatusMessageName);
                IntPtr result;
                // With SMTO_ABORTIFHUNG a hung host returns at once. A zero return means timeout
                // or failure, and both count as not licensed.
                if (host == IntPtr.Zero || message == 0
                    || NativeMethods.SendMessageTimeout(host, message, IntPtr.Zero, IntPtr.Zero, NativeMethods.SMTO_ABORTIFHUNG, LicenseQueryTimeout, out result) == IntPtr.Zero)
                {
                    return false;
                }
                // Only exactly 1 counts. A window that doesn't know the message answers 0 and
                // counts as unlicensed.
                return result.ToInt64() == LicenseValid;
            }
            catch
            {
                return false;
            }
        }

        public static void DisplayInformationMessage(IntPtr owner, string message)
        {
            ShowMessage(owner, message, SystemIcons.Information, null);
        }

        public static void DisplayWarningMessage(IntPtr owner, string message)
        {
            ShowMessage(owner, message, SystemIcons.Warning, null);
        }

        public static void DisplayErrorMessage(IntPtr owner, string message)
        {
            ShowMessage(owner, message, SystemIcons.Error, null);
        }

        private static bool ShowMessage(IntPtr owner, string message, Icon icon, string secondButton)
        {
            // WPF needs a BitmapSource, so the system icon is converted, and Int32Rect.Empty takes
            // the whole icon.
            BitmapSource image = Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            // Anything but true, including null, counts as not confirmed.
            return FlatMessageBox.ShowDialog(owner, message, image, Resources.BUTTON_OK, secondButton, false) == true;
        }

        // True when another process of that name runs; this process doesn't count.
        public static bool FindRunningProcess(string processName)
        {
            if (string.IsNullOrEmpty(processName))
            {
                return false;
            }
            int self = Process.GetCurrentProcess().Id;
            // Comparing by id excludes this process when it checks for its own name.
            return Process.GetProcessesByName(processName).Any(p => p.Id != self);
        }

        // Asks the user to close QuavoTor until it no longer runs; false when the user cancels.
        public static bool WaitRunningQuavoTorClose()
        {
            // The check repeats after each OK, so the prompt returns until the process is gone.
            while (FindRunningProcess(GetQuavoTorProcessName()))
            {
                if (!ShowMessage(QuavoTorHandle, Resources.CLOSE_QUAVOTOR_TO_UPDATE, SystemIcons.Information, Resources.BUTTON_CANCEL))
                {
                    return false;
                }
            }
            return true;
        }

        private static string GetQuavoTorProcessName()
        {
            // When the registry gives no path, the name is empty, and FindRunningProcess treats
            // that as nothing running.
            return Path.GetFileNameWithoutExtension(RegeditUtil.GetQuavoTorExecutePath() ?? string.Empty);
        }

        public static string CreateDirectory(string path)
        {
            Directory.CreateDirectory(path);
            return path;
        }

        // Starts a program unelevated, with the token of the desktop shell's user.
        public static void RunAsDesktopUser(string fileName, string arguments)
        {
            IntPtr process = IntPtr.Zero, shellToken = IntPtr.Zero, token = IntPtr.Zero;
            try
            {
                uint shellProcessId;
                IntPtr shellWindow = NativeMethods.GetShellWindow();
                // Every failure returns silently and starts nothing. Without a shell window there
                // is no user token to borrow.
                if (shellWindow == IntPtr.Zero || NativeMethods.GetWindowThreadProcessId(shellWindow, out shellProcessId) == 0)
                {
                    return;
                }
                // Query access is what OpenProcessToken needs on the shell process.
                process = NativeMethods.OpenProcess(NativeMethods.PROCESS_QUERY_INFORMATION, false, shellProcessId);
                if (process == IntPtr.Zero || !NativeMethods.OpenProcessToken(process, NativeMethods.TOKEN_DUPLICATE, out shellToken))
                {
                    return;
                }
                uint access = NativeMethods.TOKEN_QUERY | NativeMethods.TOKEN_ASSIGN_PRIMARY | NativeMethods.TOKEN_DUPLICATE | NativeMethods.TOKEN_ADJUST_DEFAULT | NativeMethods.TOKEN_ADJUST_SESSIONID;
                // Starting a process with the token needs a primary duplicate.
                if (!NativeMethods.DuplicateTokenEx(shellToken, access, IntPtr.Zero, NativeMethods.SecurityImpersonation, NativeMethods.TokenPrimary, out token))
                {
                    return;
                }
                NativeMethods.STARTUPINFO startupInfo = new NativeMethods.STARTUPINFO();
                startupInfo.cb = Marshal.SizeOf(typeof(NativeMethods.STARTUPINFO));
                NativeMethods.PROCESS_INFORMATION processInfo;
                // The program path is quoted so a path with spaces stays the first argument.
                string commandLine = "\"" + fileName + "\"" + (string.IsNullOrEmpty(arguments) ? string.Empty : " " + arguments);
                if (NativeMethods.CreateProcessWithTokenW(token, 0, fileName, commandLine, 0, IntPtr.Zero, Path.GetDirectoryName(fileName), ref startupInfo, out processInfo))
                {
                    // The new process is not waited on, so its handles are closed at once.
                    NativeMethods.CloseHandle(processInfo.hProcess);
                    NativeMethods.CloseHandle(processInfo.hThread);
                }
            }
            finally
            {
                // Handles are closed on every return path. A zero handle was never opened.
                foreach (IntPtr handle in new[] { token, shellToken, process })
                {
                    if (handle != IntPtr.Zero)
                    {
                        NativeMethods.CloseHandle(handle);
                    }
                }
            }
        }

        // The folder under CommonApplicationData that holds the DIPUS cache.
        public static string GetAppName()
        {
            DipusConfig config = LoadDipusConfig();
            // A missing file or an empty parent falls back to the default name.
            return config == null || string.IsNullOrEmpty(config.parent) ? DefaultAppName : config.parent;
        }

        public static string GetAppdownloadUrl()
        {
            DipusConfig config = LoadDipusConfig();
            return config == null ? string.Empty : MakeUrl(config.appPath);
        }

        public static string GetCheckComponentUpdateUrl(AppInfo appInfo, Component component)
        {
            DipusConfig config = LoadDipusConfig();
            return config == null || component == null ? string.Empty : MakeUrl(JoinPath(config.compBasePath, "component" + component.id + ".xml"));
        }

        // pkgBasePath comes from the component file; when it is empty, DIPUS.xml's pkgBasePath is used.
        public static string GetDownloadPackageUrl(string pkgBasePath, PackageInfo package)
        {
            if (string.IsNullOrEmpty(pkgBasePath))
            {
                DipusConfig config = LoadDipusConfig();
                pkgBasePath = config == null ? null : config.pkgBasePath;
            }
            // A null base path makes JoinPath return null, and MakeUrl then gives an empty string.
            return MakeUrl(JoinPath(pkgBasePath, package.name));
        }

        private static string JoinPath(string basePath, string name)
        {
            // Trailing slashes are trimmed so exactly one separates base and name: "a/b//" and "c"
            // give "a/b/c".
            return string.IsNullOrEmpty(basePath) ? null : basePath.TrimEnd('/') + "/" + name;
        }

        // DIPUS.xml paths are host and path, served over https; a path that names its own scheme is kept.
        private static string MakeUrl(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return string.Empty;
            }
            return path.Contains("://") ? path : string.Format(HttpsFormat, path);
        }

        // DIPUS.xml of the install folder, read as DraneRel reads it: one dipus element, children
        // matched without case. When the registry names no install folder, the updater's own
        // folder is it. Null when the file is missing or corrupt.
        private static DipusConfig LoadDipusConfig()
        {
            try
            {
                string installFolder = null;
                // A registry failure is treated the same as no install folder.
                try
                {
                    installFolder = RegeditUtil.GetInstallFolder();
                }
                catch
                {
                }
                if (string.IsNullOrEmpty(installFolder))
                {
                    installFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                }
                XmlDocument doc = new XmlDocument();
                doc.Load(Path.Combine(installFolder, DipusXmlName));
                XmlNodeList dipusList = doc.GetElementsByTagName("dipus");
                // No dipus element, or several, makes the file invalid.
                if (dipusList.Count != 1)
                {
                    return null;
                }
                DipusConfig config = new DipusConfig();
                foreach (XmlNode node in dipusList[0].ChildNodes)
                {
                    // Empty elements are skipped, so they don't clear a value set by an earlier
                    // element of the same name.
                    if (string.IsNullOrEmpty(node.InnerText))
                    {
                        continue;
                    }
                    // Names are compared lower-cased, so appPath, AppPath and APPPATH all match.
                    // Unknown elements are ignored.
                    switch (node.Name.ToLower())
                    {
                        case "apppath":
                            config.appPath = node.InnerText;
                            break;
                        case "parent":
                            config.parent = node.InnerText;
                            break;
                        case "compbasepath":
                            config.compBasePath = node.InnerText;
                            break;
                        case "pkgbasepath":
                            config.pkgBasePath = node.InnerText;
                            break;
                    }
                }
                return config;
            }
            catch
            {
                return null;
            }
        }
    }
}
