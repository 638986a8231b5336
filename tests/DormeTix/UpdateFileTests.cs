/*
 * Downloads from the fixture's HTTP server through HttpUtil and checks the helpers the update
 * decision depends on: version comparison and XML loading. Files written into the fixture's
 * ServedFolder are served under the server's root URL. The collection attribute shares that one
 * fixture with ProcessCommandTests and keeps the tests of both classes from running at the same
 * time.
 */
using System.IO;
using DormeTix;
using Xunit;

namespace Tests.DormeTix
{
    // Downloads from the update server stand-in and the rules the checks rest on.
    [Collection("DormeTix")]
    public class UpdateFileTests
    {
        private readonly UpdateFixture _fixture;

        public UpdateFileTests(UpdateFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public void DownloadFile_WritesTheServedFile()
        {
            byte[] package = new byte[200000];
            // A fixed seed gives the same content on every run; byte equality below shows nothing
            // was lost or altered.
            new System.Random(5).NextBytes(package);
            File.WriteAllBytes(Path.Combine(_fixture.ServedFolder, "packages", UpdateFixture.PackageName), package);
            string target = Path.Combine(_fixture.ServedFolder, "downloaded.msi");
            int lastPercent = 0;

            // An empty string means success; the progress callback receives percentages and its
            // last one is 100.
            Assert.Equal(string.Empty, HttpUtil.DownloadFile("http://" + _fixture.Server.HostAndPort + "/packages/" + UpdateFixture.PackageName, target, p => lastPercent = p));
            Assert.Equal(package, File.ReadAllBytes(target));
            Assert.Equal(100, lastPercent);
        }

        [Fact]
        public void DownloadFile_MissingFile_GivesItsErrorTextAndWritesNothing()
        {
            string url = "http://" + _fixture.Server.HostAndPort + "/missing.xml";
            string target = Path.Combine(_fixture.ServedFolder, "missing.xml.part");

            string error = HttpUtil.DownloadFile(url, target);

            // The error text names the URL and the HTTP status, and the target is not created, so
            // a failed download leaves no partial file.
            Assert.Contains(url, error);
            Assert.Contains("404", error);
            Assert.False(File.Exists(target));
        }

        [Theory]
        [InlineData("8.0.1.0", "8.1.0.0", -1)]
        [InlineData("8.10.0.0", "8.9.0.0", 1)]
        [InlineData("8.1", "8.1.0.0", 0)]
        [InlineData("", "8.1.0.0", -1)]
        [InlineData(null, "", 0)]
        [InlineData("8.1.0.0", "", 1)]
        public void CompareFullVersion_ComparesPartsAsNumbers(string installed, string latest, int expected)
        {
            Assert.Equal(expected, FileUtil.CompareFullVersion(installed, latest));
        }

        [Fact]
        public void LoadXml_CorruptOrMissingFile_FailsAndKeepsTheData()
        {
            string corrupt = Path.Combine(_fixture.ServedFolder, "corrupt.xml");
            // Cut off inside an element, so it cannot be parsed.
            File.WriteAllText(corrupt, "<dipus_app_ctrl><appVersion>8.1");
            string otherRoot = Path.Combine(_fixture.ServedFolder, "other.xml");
            // Well-formed, but with a component file's root: LoadAppXml rejects it, LoadXml
            // accepts it.
            File.WriteAllText(otherRoot, "<dipus_component><componentVersion>8.1</componentVersion></dipus_component>");
            AppInfo app = new AppInfo { appVersion = "kept" };
            ComponentInfo component = new ComponentInfo { componentVersion = "kept" };

            // Each failure leaves the ref argument untouched, shown by the "kept" values.
            Assert.False(XmlUtil.LoadAppXml(corrupt, ref app));
            Assert.False(XmlUtil.LoadAppXml(otherRoot, ref app));
            Assert.False(XmlUtil.LoadAppXml(Path.Combine(_fixture.ServedFolder, "none.xml"), ref app));
            Assert.False(XmlUtil.LoadXml(corrupt, ref component));
            Assert.Equal("kept", app.appVersion);
            Assert.Equal("kept", component.componentVersion);

            // With no packages element, packages comes back as an empty list, not null.
            Assert.True(XmlUtil.LoadXml(otherRoot, ref component));
            Assert.Equal("8.1", component.componentVersion);
            Assert.Empty(component.packages);
        }
    }
}
