/*
 * Drives ProcessCommand through switch parsing, the lazy update check, package URL lookup and the
 * mapping of install result codes. The tests that read the cache first call the shared fixture's
 * Cache, which clears the DIPUS cache folder and writes one app file and one component file,
 * before any ProcessCommand call reads them. Two private members, TransferInstallError and
 * GetMsiPackageUninstall, are reached by reflection through their names, so renaming either breaks
 * these tests at run time, not at compile time.
 */
using System.IO;
using System.Reflection;
using DormeTix;
using Xunit;

namespace Tests.DormeTix
{
    // The updater's jobs behind the signature check: ProcessCommand as WorkThread drives it.
    [Collection("DormeTix")]
    public class ProcessCommandTests
    {
        /// <summary>
        /// The id listed in the app file's components for a match; a different id, as in the second
        /// lazy test, leaves HasUpdate false.
        /// </summary>
        private const string ComponentId = CommonUtil.CurrentComponent;
        private readonly UpdateFixture _fixture;

        /// <summary>
        /// xUnit passes the one UpdateFixture of the DormeTix collection, so the server, DIPUS.xml
        /// and cache folder are shared across all these tests.
        /// </summary>
        public ProcessCommandTests(UpdateFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public void ProcessCommandLine_SetsTheJobOfEachSwitch()
        {
            ProcessCommand check = new ProcessCommand();
            // /shownoupdate sets PromptUserIfNoUpdate only next to a check switch; alone it makes
            // parsing return false, as the last asserts show.
            Assert.True(check.ProcessCommandLine(new[] { "/onlycheck", "/shownoupdate" }));
            Assert.True(check.OnlyCheck && check.PromptUserIfNoUpdate && !check.OnlyCheckLazy);

            ProcessCommand lazy = new ProcessCommand();
            Assert.True(lazy.ProcessCommandLine(new[] { "/onlychecklazy" }));
            Assert.True(lazy.OnlyCheckLazy && !lazy.OnlyCheck && !lazy.PromptUserIfNoUpdate);

            ProcessCommand schedule = new ProcessCommand();
            // With /schedule first, the later /onlycheck leaves OnlyCheck false while ScheduleTask
            // is set.
            Assert.True(schedule.ProcessCommandLine(new[] { "/schedule", "/onlycheck" }));
            Assert.True(schedule.ScheduleTask && !schedule.OnlyCheck);

            ProcessCommand update = new ProcessCommand();
            Assert.True(update.ProcessCommandLine(new[] { "/update" }));
            Assert.True(update.Update);

            // A lone /shownoupdate and an empty array both give false, since neither names a job.
            Assert.False(new ProcessCommand().ProcessCommandLine(new[] { "/shownoupdate" }));
            Assert.False(new ProcessCommand().ProcessCommandLine(new string[0]));
        }

        [Fact]
        public void LazyCheck_FreshCachedFiles_FindsTheUpdate()
        {
            // The fixture never writes an AppInfo.xml into the served folder, so success here
            // shows the lazy check works from the cached files alone.
            _fixture.Cache(UpdateFixture.AppXml("99.1.0.0", 7, ComponentId), UpdateFixture.ComponentXml("99.1.0.0", ""));
            ProcessCommand command = new ProcessCommand();
            string error = string.Empty;

            // The error text is the assertion message, so a failing check says why.
            Assert.True(command.DoCheckForUpdateLazy(ref error), error);
            Assert.True(command.HasUpdate);
        }

        [Fact]
        public void LazyCheck_FreshCachedFiles_NoUpdateWhenComponentNotListed()
        {
            _fixture.Cache(UpdateFixture.AppXml("99.1.0.0", 7, "{00000000-0000-0000-0000-000000000000}"), UpdateFixture.ComponentXml("99.1.0.0", ""));
            ProcessCommand command = new ProcessCommand();
            string error = string.Empty;

            // The check still succeeds; an unlisted component only leaves HasUpdate false and is
            // not an error.
            Assert.True(command.DoCheckForUpdateLazy(ref error), error);
            Assert.False(command.HasUpdate);
        }

        [Fact]
        public void GetMsiPackageDownloadUrl_FromCachedFiles_WithUninstallOption()
        {
            // options="uninstall" on the package makes GetMsiPackageUninstall true; empty options
            // leave it false further down.
            _fixture.Cache(UpdateFixture.AppXml("99.1.0.0", 7, ComponentId), UpdateFixture.ComponentXml("99.1.0.0", "uninstall"));
            ProcessCommand command = new ProcessCommand();

            // The URL is pkgBasePath from DIPUS.xml, then "/", then the package name from the
            // cached component file.
            Assert.Equal("http://" + _fixture.Server.HostAndPort + "/packages/" + UpdateFixture.PackageName, command.GetMsiPackageDownloadUrl());
            Assert.True(GetMsiPackageUninstall(command));

            _fixture.Cache(UpdateFixture.AppXml("99.1.0.0", 7, ComponentId), UpdateFixture.ComponentXml("99.1.0.0", ""));
            ProcessCommand keep = new ProcessCommand();
            // Result discarded; as in the first half, the uninstall flag is read only after this
            // lookup.
            keep.GetMsiPackageDownloadUrl();
            Assert.False(GetMsiPackageUninstall(keep));
        }

        [Fact]
        public void GetMsiPackageDownloadUrl_NoCachedFiles_IsEmpty()
        {
            // Empty cached files give no package, and the lookup returns an empty string instead
            // of throwing.
            _fixture.Cache("", "");
            Assert.Equal(string.Empty, new ProcessCommand().GetMsiPackageDownloadUrl());
        }

        [Fact]
        public void TransferInstallError_MapsMsiResults()
        {
            // Private instance method taking the integer result code, so it is invoked by
            // reflection.
            MethodInfo transfer = typeof(ProcessCommand).GetMethod("TransferInstallError", BindingFlags.NonPublic | BindingFlags.Instance);
            ProcessCommand command = new ProcessCommand();
            InstallErrorHandle Map(int code) => (InstallErrorHandle)transfer.Invoke(command, new object[] { code });

            // 0 is NoError; 3010 and 1641 both give Reboot, 1618 and 1638 both give
            // OtherInstalling, and 1619 gives UnknowError.
            Assert.Equal(InstallErrorHandle.NoError, Map(0));
            Assert.Equal(InstallErrorHandle.Reboot, Map(3010));
            Assert.Equal(InstallErrorHandle.Reboot, Map(1641));
            Assert.Equal(InstallErrorHandle.Cancelled, Map(1602));
            Assert.Equal(InstallErrorHandle.OtherInstalling, Map(1618));
            Assert.Equal(InstallErrorHandle.Failure, Map(1603));
            Assert.Equal(InstallErrorHandle.OtherInstalling, Map(1638));
            Assert.Equal(InstallErrorHandle.UnknowError, Map(1619));
        }

        private static bool GetMsiPackageUninstall(ProcessCommand command)
        {
            // Invokes the private parameterless GetMsiPackageUninstall and unboxes its bool.
            return (bool)typeof(ProcessCommand).GetMethod("GetMsiPackageUninstall", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(command, null);
        }
    }
}
