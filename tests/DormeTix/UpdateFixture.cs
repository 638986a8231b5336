/*
 * Sets up, once for the DormeTix collection, everything the updater reads: an HTTP server over a
 * fresh temp folder, a DIPUS.xml beside the ProcessCommand assembly giving app, component and
 * package URLs on that server, and the cache folder under CommonApplicationData. Tests build file
 * contents with AppXml and ComponentXml and lay them down with Cache. Dispose stops the server and
 * removes the DIPUS.xml, the served folder, the whole Parent folder and the HKCU LastCheckVersion
 * value.
 */
using System;
using System.IO;
using DormeTix;
using Microsoft.Win32;
using UpdateServer;
using Xunit;

namespace Tests.DormeTix
{
    // The update server stand-in on a free port, DIPUS.xml beside WzUpdater.exe pointing at it,
    // and the DIPUS cache folder the updater uses. The installed version in HKLM is left as it
    // is (other parts' tests write it): the served versions are above any real one.
    public sealed class UpdateFixture : IDisposable
    {
        /// <summary>
        /// Used both as the parent in DIPUS.xml and as the folder under CommonApplicationData that
        /// holds the cache, so the two agree.
        /// </summary>
        public const string Parent = "WzUpdaterTests";
        public const string AppFileName = "AppInfo.xml";
        public const string PackageName = "QuavoTor.msi";

        private readonly string _dipusXml;

        public string ServedFolder { get; }
        public string CacheFolder { get; }
        public StaticHttpServer Server { get; }

        public UpdateFixture()
        {
            ServedFolder = Path.Combine(Path.GetTempPath(), "WzUpdaterServed-" + Guid.NewGuid().ToString("N"));
            // The packages subfolder must exist before package tests write into it.
            Directory.CreateDirectory(Path.Combine(ServedFolder, "packages"));
            Server = new StaticHttpServer(ServedFolder);
            string baseUrl = "http://" + Server.HostAndPort;
            _dipusXml = Path.Combine(Path.GetDirectoryName(typeof(ProcessCommand).Assembly.Location), "DIPUS.xml");
            // pkgBasePath has no trailing slash; the expected package URL is pkgBasePath + "/" +
            // name.
            File.WriteAllText(_dipusXml,
                "<dipus version=\"1\"><appPath>" + baseUrl + "/" + AppFileName + "</appPath><parent>" + Parent + "</parent>" +
                "<compBasePath>" + baseUrl + "</compBasePath><pkgBasePath>" + baseUrl + "/packages</pkgBasePath></dipus>");
            // CommonApplicationData\WzUpdaterTests\DIPUS; Dispose deletes its parent folder.
            CacheFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Parent, "DIPUS");
            Directory.CreateDirectory(CacheFolder);
        }

        public string ComponentFileName
        {
            // Named after CommonUtil.CurrentComponent, the id the tests list in AppXml for a
            // match.
            get { return "component" + CommonUtil.CurrentComponent + ".xml"; }
        }

        public static string AppXml(string version, int frequency, string componentId)
        {
            // Values are joined in unescaped, so arguments must not hold XML special characters.
            return "<dipus_app_ctrl><appVersion>" + version + "</appVersion><frequency>" + frequency + "</frequency>" +
                   "<components><component id=\"" + componentId + "\" /></components></dipus_app_ctrl>";
        }

        public static string ComponentXml(string version, string options)
        {
            // One package named PackageName; options is "uninstall" or empty in these tests.
            return "<dipus_component><componentVersion>" + version + "</componentVersion>" +
                   "<packages><package name=\"" + PackageName + "\" options=\"" + options + "\" /></packages></dipus_component>";
        }

        // Writes the cached app and component files as a check of today left them.
        public void Cache(string appXml, string componentXml)
        {
            // Deleting every file first leaves only the two written here, whatever an earlier test
            // or run left.
            foreach (string file in Directory.GetFiles(CacheFolder))
            {
                File.Delete(file);
            }
            // Empty strings still create the files, just empty, as the no-package test needs.
            File.WriteAllText(Path.Combine(CacheFolder, AppFileName), appXml);
            File.WriteAllText(Path.Combine(CacheFolder, ComponentFileName), componentXml);
        }

        public void Dispose()
        {
            Server.Dispose();
            // Opened writable; key?. skips the delete when the key is absent, and false makes a
            // missing value no error.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\QuavoTor Computing\QuavoTor\WzUpdater", true))
            {
                key?.DeleteValue("LastCheckVersion", false);
            }
            File.Delete(_dipusXml);
            Directory.Delete(ServedFolder, true);
            // Deletes the Parent folder one level above CacheFolder, taking the cache with it.
            Directory.Delete(Path.GetDirectoryName(CacheFolder), true);
        }
    }

    /// <summary>
    /// Binds the name used by [Collection("DormeTix")] to one UpdateFixture, created before the
    /// collection's first test and disposed after its last.
    /// </summary>
    [CollectionDefinition("DormeTix")]
    public class DormeTixCollection : ICollectionFixture<UpdateFixture>
    {
    }
}
