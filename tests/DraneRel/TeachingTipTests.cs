/*
 * Checks when a teaching tip is shown and how tip files are loaded. Item builds a TeachingTipItem
 * from one XML element, and ShouldShowUp weighs its guid, maxCount and interval against the
 * per-guid shown count and last date RegeditOperation keeps, and against the machine policy.
 * TipFile holds two tips, _shown and _new, and WriteCachedFile saves it as the cached file with a
 * chosen write time, which the server load compares with the file's expiration in days. The
 * constructor turns the policy off through RegistryScope; Dispose removes it, both guids' keys and
 * the cached file.
 */
extern alias DraneRelAsm;

using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using DraneRelAsm::DraneRel.Data;
using DraneRelAsm::DraneRel.Utils;
using Microsoft.Win32;
using Xunit;

namespace Tests.DraneRel
{
    [Collection("DraneRel registry")]
    public class TeachingTipTests : IDisposable
    {
        private const string Policies = @"Software\QuavoTor Computing\QuavoTor\Policies";
        private const string TeachingTips = @"Software\QuavoTor Computing\QuavoTor\TeachingTips";

        // Without a readable install folder (no DIPUS.xml) the helper caches the file named after
        // its fixed URL in CommonApplicationData\quavotor\DIPUS.
        private static readonly string CachedFile = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "quavotor", "DIPUS", "teachingtip.xml");

        private readonly RegistryScope _registry = new RegistryScope();
        private readonly string _shown = Guid.NewGuid().ToString("B");
        /// <summary>
        /// Two fresh guids per test, so shown counts and dates from other runs never apply.
        /// </summary>
        private readonly string _new = Guid.NewGuid().ToString("B");

        public TeachingTipTests()
        {
            // "0" keeps a machine policy from hiding tips in these tests; the scope deletes it on
            // Dispose.
            _registry.Set(Registry.LocalMachine, Policies, "DisableTeachingTip", "0");
        }

        public void Dispose()
        {
            _registry.Dispose();
            Registry.CurrentUser.DeleteSubKeyTree(TeachingTips + @"\" + _shown, false);
            Registry.CurrentUser.DeleteSubKeyTree(TeachingTips + @"\" + _new, false);
            File.Delete(CachedFile);
        }

        private static TeachingTipItem Item(string attributes)
        {
            var doc = new XmlDocument();
            doc.LoadXml("<teachingTip " + attributes + "><title>Zip</title><content>Add files</content></teachingTip>");
            return new TeachingTipItem(doc.DocumentElement, new TeachingTipLoadOperation());
        }

        private string TipFile(int expiration)
        {
            return "<teachingTips expiration=\"" + expiration + "\">" +
                   "<teachingTip guid=\"" + _shown + "\" target=\"RIB_ZIP_FILES\"><title>Zip</title><content>Add files</content></teachingTip>" +
                   "<!-- a comment is no tip -->" +
                   "<teachingTip guid=\"" + _new + "\" target=\"RIB_QUICK_UNZIP\"><title>Unzip</title><content>One click</content></teachingTip>" +
                   "</teachingTips>";
        }

        private void WriteCachedFile(int expiration, DateTime written)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(CachedFile));
            File.WriteAllText(CachedFile, TipFile(expiration));
            // The write time sets the file's age, putting it inside or outside its expiration.
            File.SetLastWriteTime(CachedFile, written);
        }

        [Fact]
        public void TipShowsUntilItsCountIsReached()
        {
            // maxCount 2: shown at counts 0 and 1, hidden at 2.
            var item = Item("guid=\"" + _new + "\" target=\"RIB_ZIP_FILES\" maxCount=\"2\"");
            Assert.Equal("RIB_ZIP_FILES", item.Target);
            Assert.True(item.ShouldShowUp());

            RegeditOperation.SetTeachingTipShownCount(1, _new);
            Assert.True(item.ShouldShowUp());

            RegeditOperation.SetTeachingTipShownCount(2, _new);
            Assert.False(item.ShouldShowUp());

            // Without maxCount a tip shows once.
            Assert.False(Item("guid=\"" + _new + "\"").ShouldShowUp());
        }

        [Fact]
        public void TipWaitsItsIntervalAfterBeingShown()
        {
            // Marks _new as shown once, today.
            RegeditOperation.SetTeachingTipShownCount(1, _new);
            RegeditOperation.SetTeachingTipLastDate(_new);

            // interval 1 hides it since it was shown today; without interval the same tip, at
            // count 1 of 5, shows again.
            Assert.False(Item("guid=\"" + _new + "\" maxCount=\"5\" interval=\"1\"").ShouldShowUp());
            Assert.True(Item("guid=\"" + _new + "\" maxCount=\"5\"").ShouldShowUp());
        }

        [Fact]
        public void PolicyOrMissingGuidHidesTheTip()
        {
            // No guid: not shown, policy or not.
            Assert.False(Item("target=\"RIB_ZIP_FILES\"").ShouldShowUp());

            _registry.Set(Registry.LocalMachine, Policies, "DisableTeachingTip", "1");
            Assert.False(Item("guid=\"" + _new + "\"").ShouldShowUp());
        }

        [Fact]
        public void LocalLoadKeepsOnlyTheTipsToShow()
        {
            // _shown counts as shown once and has no maxCount, so only _new is kept by the load.
            RegeditOperation.SetTeachingTipShownCount(1, _shown);
            WriteCachedFile(30, DateTime.Now);

            // Reads the cached file directly; it was just written, so its age plays no part.
            var operation = TeachingTipXmlHelper.LoadTeachingTipXmlFromLocal();

            var item = Assert.Single(operation.Items);
            Assert.Equal(_new, item.Guid);
            Assert.Equal("Unzip", item.Title);
            Assert.Equal("One click", item.Content);
        }

        [Fact]
        public async Task FreshCachedFileIsPreparedAndAnExpiredOneIsNot()
        {
            TeachingTipLoadOperation prepared = null;
            // The event is static, so the handler is removed in finally to keep it out of other
            // tests.
            TeachingTipXmlHelper.TeachingTipPreparedEventHandler handler = (s, op) => prepared = op;
            TeachingTipXmlHelper.TeachingTipPrepared += handler;
            try
            {
                // 29 days old against an expiration of 30: still fresh, and both tips come back in
                // file order, since neither has been shown in this test.
                WriteCachedFile(30, DateTime.Now.AddDays(-29));
                await TeachingTipXmlHelper.StartLoadTeachingTipXmlFromServer();
                Assert.Equal(new[] { _shown, _new }, prepared.Items.Select(i => i.Guid));

                // Expired: the download is tried, fails here, and nothing is prepared.
                prepared = null;
                // 31 days old, past the 30-day expiration.
                WriteCachedFile(30, DateTime.Now.AddDays(-31));
                await TeachingTipXmlHelper.StartLoadTeachingTipXmlFromServer();
                Assert.Null(prepared);
                Assert.False(TeachingTipXmlHelper.TeachingTipXmlAvailable);
            }
            finally
            {
                TeachingTipXmlHelper.TeachingTipPrepared -= handler;
            }
        }
    }
}
