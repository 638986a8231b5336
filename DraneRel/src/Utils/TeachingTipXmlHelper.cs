/*
 * Keeps a local copy of a teaching-tip XML file in a DIPUS folder under common application data,
 * downloads it over HTTPS when it is missing or stale, and parses it into a
 * TeachingTipLoadOperation. DIPUS.xml in the install folder is read again by each step and decides
 * both the folder name and where the tip file comes from: with an appPath, an app config file is
 * fetched first and its teachingtippath names the tip file, and without a config a fixed default
 * URL is used. StartLoadTeachingTipXmlFromServer is the entry point: it refreshes the file on a
 * worker thread, then loads it and raises TeachingTipPrepared. A process-wide folder-error flag,
 * once set, makes each step return early.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using DraneRel.Data;

namespace DraneRel.Utils
{
    public static class TeachingTipXmlHelper
    {
        /// <summary>
        /// Message and wParam posted to the host's root window when the DIPUS folder cannot be
        /// used; see HandleCriticalDirectoryErrorAndExit.
        /// </summary>
        private const uint CriticalDirectoryErrorWindowMessage = 1365;
        private const int CriticalDirectoryErrorCode = 1;
        private const uint GetAncestorRoot = 2;

        /// <summary>
        /// Holds 0 or 1 and is read and set only through Interlocked; once it is 1 it never goes
        /// back to 0, so later calls in the process skip their work.
        /// </summary>
        private static int _isCriticalDirectoryErrorRaised;

        public const string DipusXmlName = "DIPUS.xml";
        public const string DipusText = "DIPUS";

        public const string HttpsFormat = "https://{0}";

        /// <summary>
        /// Default source used when DIPUS.xml yields no config; its last segment is also the local
        /// file name.
        /// </summary>
        public const string PuTeachingTipXmlUrlForUWP =
            @"https://update.example/static/dipus/app/product/76/64/teachingtip.xml";

        /// <summary>
        /// Maximum age in whole days before the local file is fetched again; LoadTeachingTipXml
        /// overwrites it with the file's expiration attribute, and the new value stays for the rest
        /// of the process.
        /// </summary>
        private static int TeachingTipXmlDownloadInterval = 30;

        /// <summary>
        /// Set by the worker task in StartLoadTeachingTipXmlFromServer and read after the await;
        /// true means a parsable, not-stale file is on disk.
        /// </summary>
        public static bool TeachingTipXmlAvailable = false;

        public delegate void TeachingTipPreparedEventHandler(object sender,
            TeachingTipLoadOperation teachingTipLoadOperation);

        /// <summary>
        /// Raised with a null sender, and only when the loaded operation has at least one item.
        /// </summary>
        public static event TeachingTipPreparedEventHandler TeachingTipPrepared;

        /// <summary>
        /// The file check and any download run on a thread-pool task; the local load and the event
        /// run after the await, on the caller's synchronization context if there is one.
        /// </summary>
        public static async Task StartLoadTeachingTipXmlFromServer()
        {
            if (IsCriticalDirectoryErrorRaised())
            {
                return;
            }

            await Task.Run(() =>
            {
                // Checked again because the flag can be set between the first check and the moment
                // the task starts.
                if (IsCriticalDirectoryErrorRaised())
                {
                    return;
                }

                if (IsTeachingTipXmlNeedDownload())
                {
                    // After a download the staleness test runs again, so the file must exist and
                    // now count as fresh and parsable; a failed download returns null, and
                    // File.Exists(null) is false.
                    if (File.Exists(DownloadTeachingTipXml()) && !IsTeachingTipXmlNeedDownload())
                    {
                        TeachingTipXmlAvailable = true;
                    }
                    else
                    {
                        TeachingTipXmlAvailable = false;
                    }
                }
                else
                {
                    TeachingTipXmlAvailable = true;
                }

                return;
            });

            if (TeachingTipXmlAvailable)
            {
                // The file is parsed again here, so an expiration attribute in it also sets the
                // interval for the next staleness check.
                TeachingTipLoadOperation teachingTipLoadOperation = LoadTeachingTipXmlFromLocal();
                if (teachingTipLoadOperation != null && teachingTipLoadOperation.Items.Count > 0)
                {
                    TeachingTipPrepared?.Invoke(null, teachingTipLoadOperation);
                }
            }
        }

        /// <summary>
        /// Returns the local path of the freshly downloaded tip file, or null on any failure along
        /// the way.
        /// </summary>
        private static string DownloadTeachingTipXml()
        {
            if (IsCriticalDirectoryErrorRaised())
            {
                return null;
            }

            string dipusFolder = GetDipusFolder();

            if (string.IsNullOrEmpty(dipusFolder))
            {
                return null;
            }

            var dipusConfig = LoadDipusXml();
            string downloadUrl = String.Empty;
            string downloadFilePath = String.Empty;
            string downloadFileName = String.Empty;
            // Without DIPUS.xml the default file is fetched straight into the folder.
            if (dipusConfig == null)
            {
                downloadFileName = GetDownloadFileNameFromUrl(PuTeachingTipXmlUrlForUWP);
                downloadFilePath = Path.Combine(dipusFolder, downloadFileName);
                downloadUrl = PuTeachingTipXmlUrlForUWP;
            }
            else
            {
                if (!string.IsNullOrEmpty(dipusConfig.appPath))
                {
                    var quavotorConfigUrl = string.Format(HttpsFormat, dipusConfig.appPath);
                    var quavotorConfigFileName = GetDownloadFileNameFromUrl(quavotorConfigUrl);
                    if (!string.IsNullOrEmpty(quavotorConfigFileName))
                    {
                        var quavotorConfigPath = Path.Combine(dipusFolder, quavotorConfigFileName);
                        if (DownloadFile(quavotorConfigUrl, quavotorConfigPath))
                        {
                            if (File.Exists(quavotorConfigPath))
                            {
                                var teachingTipUrlPath = GetTeachingTipUrlPathFromXml(quavotorConfigPath);
                                if (!string.IsNullOrEmpty(teachingTipUrlPath))
                                {
                                    downloadUrl = string.Format(HttpsFormat, teachingTipUrlPath);
                                    downloadFileName = GetDownloadFileNameFromUrl(downloadUrl);
                                    if (!string.IsNullOrEmpty(downloadFileName))
                                    {
                                        downloadFilePath = Path.Combine(dipusFolder, downloadFileName);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A failed config download ends the attempt here.
                            return null;
                        }
                    }
                }
            }

            if (!string.IsNullOrEmpty(downloadFilePath))
            {
                // Requests a language-specific variant but saves it under the plain name: for
                // tips.xml and a short name such as de, the stem "tips" becomes "tips.de", the URL
                // then ends in tips.de.xml, and the body is written to dipusFolder\tips.xml, the
                // path the load and staleness code look for.
                var lang = RegeditOperation.LangIDToShortName(RegeditOperation.GetQuavoTorInstalledUILangID(), false)
                    .ToLower();
                var targetFileName =
                    $"{Path.GetFileNameWithoutExtension(downloadFileName)}.{lang}";
                downloadUrl = downloadUrl.Replace(Path.GetFileNameWithoutExtension(downloadFileName), targetFileName);
                if (!DownloadFile(downloadUrl, downloadFilePath))
                {
                    return null;
                }

                if (File.Exists(downloadFilePath))
                {
                    return downloadFilePath;
                }
            }

            return null;
        }

        /// <summary>
        /// Parses the tip file already on disk without network access, choosing it as
        /// DownloadTeachingTipXml does; when DIPUS.xml has an appPath but the app config or tip
        /// file is missing it returns null and does not fall back to the default file.
        /// </summary>
        public static TeachingTipLoadOperation LoadTeachingTipXmlFromLocal()
        {
            if (IsCriticalDirectoryErrorRaised())
            {
                return null;
            }

            string dipusFolder = GetDipusFolder();

            if (string.IsNullOrEmpty(dipusFolder))
            {
                return null;
            }

            if (Directory.Exists(dipusFolder))
            {
                var dipusConfig = LoadDipusXml();
                if (dipusConfig != null && !string.IsNullOrEmpty(dipusConfig.appPath))
                {
                    // Only the file name of the app config URL is used; the file must have been
                    // saved by an earlier download.
                    var quavotorConfigFileName =
                        GetDownloadFileNameFromUrl(string.Format(HttpsFormat, dipusConfig.appPath));
                    var quavotorConfigFilePath = Path.Combine(dipusFolder, quavotorConfigFileName);
                    if (File.Exists(quavotorConfigFilePath))
                    {
                        var teachingTipUrlPath = GetTeachingTipUrlPathFromXml(quavotorConfigFilePath);
                        if (!string.IsNullOrEmpty(teachingTipUrlPath))
                        {
                            var teachingTipXmlFileName =
                                GetDownloadFileNameFromUrl(string.Format(HttpsFormat, teachingTipUrlPath));
                            var teachingTipXmlFilePath = Path.Combine(dipusFolder, teachingTipXmlFileName);
                            if (File.Exists(teachingTipXmlFilePath))
                            {
                                return LoadTeachingTipXml(teachingTipXmlFilePath);
                            }
                        }
                    }
                }
                else
                {
                    var FileName = GetDownloadFileNameFromUrl(PuTeachingTipXmlUrlForUWP);
                    var FilePath = Path.Combine(dipusFolder, FileName);

                    if (File.Exists(FilePath))
                    {
                        return LoadTeachingTipXml(FilePath);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// True when the local tip file is missing, cannot be parsed into an operation, or is at
        /// least TeachingTipXmlDownloadInterval whole days old; with the default 30, a file 29 days
        /// and some hours old is fresh (Days is 29) and one 30 days old is stale. False once the
        /// folder error is raised.
        /// </summary>
        private static bool IsTeachingTipXmlNeedDownload()
        {
            if (IsCriticalDirectoryErrorRaised())
            {
                return false;
            }

            string teachingTipXmlPath = TryGetTeachingTipXmlPath();
            // TryGetTeachingTipXmlPath may return an empty string, which File.Exists reports as
            // missing.
            if (!File.Exists(teachingTipXmlPath))
            {
                return true;
            }

            // The age is taken before LoadTeachingTipXmlFromLocal runs, but the interval is
            // compared after it, so an expiration attribute in this file decides its own
            // staleness.
            var fileLastWriteTime = File.GetLastWriteTime(teachingTipXmlPath);
            int diffDays = (DateTime.Now - fileLastWriteTime).Days;

            var loadResult = LoadTeachingTipXmlFromLocal();
            return loadResult == null || !(diffDays < TeachingTipXmlDownloadInterval);
        }

        private static bool DownloadFile(string url, string filePath)
        {
            // This sets TLS 1.2 for the whole process, not only for this request.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            // With no network interface up, nothing is attempted.
            if (!NetworkInterface.GetIsNetworkAvailable())
            {
                return false;
            }

            try
            {
                // A probe request whose response is discarded, so an error status (which throws
                // WebException) or an unreachable host returns false before anything is written to
                // filePath.
                using (var response = (HttpWebResponse)WebRequest.Create(new Uri(url)).GetResponse())
                {
                }
            }
            catch (Exception)
            {
                return false;
            }

            try
            {
                using (var myWebClient = new WebClient())
                {
                    // The URL is requested a second time here, and the body replaces any existing
                    // file at filePath.
                    myWebClient.DownloadFile(url, filePath);
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Needs exactly one teachingTips element; zero or several give null, as does any load or
        /// parse exception.
        /// </summary>
        private static TeachingTipLoadOperation LoadTeachingTipXml(string TeachingTipXmlPath)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(TeachingTipXmlPath);

                XmlNodeList teachingTipList = doc.GetElementsByTagName("teachingTips");
                if (teachingTipList.Count != 1)
                {
                    return null;
                }

                XmlNode teachingTip = teachingTipList[0];

                var teachingTipLoadOperation = new TeachingTipLoadOperation();

                var expiNode = teachingTip.Attributes.GetNamedItem("expiration");
                var expiration = 0;
                // An absent or non-integer expiration leaves the interval unchanged.
                if ((expiNode != null) && int.TryParse(expiNode.Value, out expiration))
                {
                    TeachingTipXmlDownloadInterval = expiration;
                }

                // Each child node is wrapped in a TeachingTipItem and kept only if ShouldShowUp is
                // true, so an operation with no items can be returned;
                // StartLoadTeachingTipXmlFromServer checks the count.
                foreach (var node in teachingTip.ChildNodes)
                {
                    var teachingTipItem = new TeachingTipItem((XmlNode) node, teachingTipLoadOperation);
                    if (teachingTipItem.ShouldShowUp())
                    {
                        teachingTipLoadOperation.Items.Add(teachingTipItem);
                    }
                }

                return teachingTipLoadOperation;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns CommonApplicationData\&lt;parent or "quavotor"&gt;\DIPUS and creates it if
        /// needed. Any exception here raises the folder error and returns an empty string.
        /// </summary>
        private static string GetDipusFolder()
        {
            if (IsCriticalDirectoryErrorRaised())
            {
                return string.Empty;
            }

            try
            {
                var dipusConfig = LoadDipusXml();
                // A DIPUS.xml without a non-empty parent leaves parent null, which makes
                // Path.Combine throw, so that case also raises the folder error.
                string PathWZApp =
                    Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                            dipusConfig == null ? "quavotor" : dipusConfig.parent),
                        DipusText);

                if (!Directory.Exists(PathWZApp))
                {
                    Directory.CreateDirectory(PathWZApp);
                }

                return PathWZApp;
            }
            catch (Exception)
            {
                // The error is raised once, and callers then see an empty string and stop.
                HandleCriticalDirectoryErrorAndExit();
                return string.Empty;
            }
        }

        private static void HandleCriticalDirectoryErrorAndExit()
        {
            // Interlocked.Exchange lets only the first caller continue and post the message; the
            // flag stays set for the process.
            if (Interlocked.Exchange(ref _isCriticalDirectoryErrorRaised, 1) == 1)
            {
                return;
            }

            // The message goes to the ancestor of RibbonManager.Parent chosen by GetAncestorRoot;
            // with no parent handle or no ancestor nothing is posted, but the flag still blocks
            // further work.
            IntPtr hostHandle = RibbonManager.Parent;
            if (hostHandle != IntPtr.Zero)
            {
                hostHandle = NativeMethods.GetAncestor(hostHandle, GetAncestorRoot);
            }

            if (hostHandle != IntPtr.Zero)
            {
                NativeMethods.PostMessage(hostHandle, CriticalDirectoryErrorWindowMessage,
                    new IntPtr(CriticalDirectoryErrorCode), IntPtr.Zero);
            }
        }

        private static bool IsCriticalDirectoryErrorRaised()
        {
            // CompareExchange with equal values is an atomic read that never changes the field.
            return Interlocked.CompareExchange(ref _isCriticalDirectoryErrorRaised, 0, 0) == 1;
        }

        private static string GetDownloadFileNameFromUrl(string url)
        {
            try
            {
                var uri = new Uri(url);
                return uri.Segments.Last();
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// DIPUS.xml is read again from the install folder on every call. An install folder that
        /// cannot be read, a missing file, a parse error, or anything but one dipus element gives
        /// null. A version that is not a number
        /// becomes 1.
        /// </summary>
        private static DipusConfig LoadDipusXml()
        {
            var dipusConfig = new DipusConfig();

            try
            {
                string DipusXmlPath = Path.Combine(RegeditOperation.GetInstallFolder(), DipusXmlName);
                XmlDocument doc = new XmlDocument();
                doc.Load(DipusXmlPath);

                XmlNodeList dipusList = doc.GetElementsByTagName("dipus");
                if (dipusList.Count != 1)
                {
                    return null;
                }

                XmlNode dipus = dipusList[0];

                // A dipus element with no version attribute, or an empty one, keeps version at 0.
                var version = dipus.Attributes.GetNamedItem("version")?.InnerText;
                if (!string.IsNullOrEmpty(version))
                {
                    int parsedVersion;
                    if (int.TryParse(version, out parsedVersion))
                    {
                        dipusConfig.version = parsedVersion;
                    }
                    else
                    {
                        dipusConfig.version = 1;
                    }
                }

                var enumerator = dipus.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    var node = (XmlNode) enumerator.Current;
                    // Child names match in any case; unknown children are skipped, and for a
                    // repeated child the last non-empty text wins.
                    switch (node.Name.ToLower())
                    {
                        case "apppath":
                            if (string.IsNullOrEmpty(node.InnerText))
                            {
                                // This continue resumes the while loop, so an empty element leaves
                                // its field null.
                                continue;
                            }

                            dipusConfig.appPath = node.InnerText;
                            break;
                        case "parent":
                            if (string.IsNullOrEmpty(node.InnerText))
                            {
                                continue;
                            }

                            dipusConfig.parent = node.InnerText;
                            break;
                        case "compbasepath":
                            if (string.IsNullOrEmpty(node.InnerText))
                            {
                                continue;
                            }

                            dipusConfig.compBasePath = node.InnerText;
                            break;
                        case "pkgbasepath":
                            if (string.IsNullOrEmpty(node.InnerText))
                            {
                                continue;
                            }

                            dipusConfig.pkgBasePath = node.InnerText;
                            break;
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }

            return dipusConfig;
        }

        /// <summary>
        /// Returns the text of the first child named teachingtippath (in any case) of the single
        /// dipus_app_ctrl element; null when that element is not unique, the child is missing, or
        /// the file cannot be read.
        /// </summary>
        private static string GetTeachingTipUrlPathFromXml(string path)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(path);

                XmlNodeList dipusList = doc.GetElementsByTagName("dipus_app_ctrl");
                if (dipusList.Count != 1)
                {
                    return null;
                }

                XmlNode teachingtip = dipusList[0];
                var enumerator = teachingtip.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    var node = (XmlNode) enumerator.Current;
                    if (node.Name.ToLower().Equals("teachingtippath"))
                    {
                        return node.InnerText;
                    }
                }

                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Local path of the app config named by DIPUS.xml's appPath, or empty without a config or
        /// appPath; if GetDipusFolder has just raised the folder error, dipusFolder is empty and
        /// the bare file name comes back.
        /// </summary>
        private static string TryGetQuavoTorConfigPath()
        {
            var dipusFolder = GetDipusFolder();
            var dipusConfig = LoadDipusXml();
            if (dipusConfig != null && !string.IsNullOrEmpty(dipusConfig.appPath))
            {
                var quavotorConfigFileName = GetDownloadFileNameFromUrl(string.Format(HttpsFormat, dipusConfig.appPath));
                var quavotorConfigFilePath = Path.Combine(dipusFolder, quavotorConfigFileName);
                return quavotorConfigFilePath;
            }

            return string.Empty;
        }

        /// <summary>
        /// Resolves the tip file path for the staleness check: from the local app config's
        /// teachingtippath when that config file exists, otherwise from the default URL's file
        /// name, even when DIPUS.xml names an appPath.
        /// </summary>
        private static string TryGetTeachingTipXmlPath()
        {
            var quavotorConfigFilePath = TryGetQuavoTorConfigPath();
            var dipusFolder = GetDipusFolder();
            if (File.Exists(quavotorConfigFilePath))
            {
                var teachingTipUrlPath = GetTeachingTipUrlPathFromXml(quavotorConfigFilePath);
                if (!string.IsNullOrEmpty(teachingTipUrlPath))
                {
                    var teachingTipXmlFileName = GetDownloadFileNameFromUrl(string.Format(HttpsFormat, teachingTipUrlPath));
                    return Path.Combine(dipusFolder, teachingTipXmlFileName);
                }
            }
            else
            {
                var FileName = GetDownloadFileNameFromUrl(PuTeachingTipXmlUrlForUWP);
                var teachingTipXmlPath = Path.Combine(dipusFolder, FileName);
                return teachingTipXmlPath;
            }

            // Reached when the app config exists but yields no teachingtippath.
            return string.Empty;
        }
    }
}
