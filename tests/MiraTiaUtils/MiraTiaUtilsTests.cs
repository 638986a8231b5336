/*
 * Exercises TempDirectory and UILanguage. The TempDirectory tests create a folder, write into it
 * and check what Dispose does: plain disposal removes it, CancelDelete keeps it, and the secure
 * variant overwrites file content before removing it. The UILanguage tests set the static Culture,
 * open a UILanguage in a using block and check the thread's UI culture inside and after the block,
 * restoring the original culture in finally.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using MiraTia.Utils;
using Xunit;

namespace Tests.MiraTiaUtils
{
    public class TempDirectoryTests
    {
        [Fact]
        public void DisposeDeletesTheFolderWithItsFiles()
        {
            TempDirectory temp = new TempDirectory(false);
            string folder = temp.Folder;
            // The folder is created under the temp path. The file written into it shows that
            // Dispose removes a folder that is not empty.
            Assert.StartsWith(Path.GetTempPath(), folder);
            File.WriteAllText(Path.Combine(folder, "a.txt"), "a");

            temp.Dispose();

            Assert.False(Directory.Exists(folder));
        }

        [Fact]
        public void CancelDeleteKeepsTheFolder()
        {
            TempDirectory temp = new TempDirectory(false);
            string folder = temp.Folder;
            try
            {
                temp.CancelDelete();
                temp.Dispose();

                Assert.True(Directory.Exists(folder));
            }
            finally
            {
                // After CancelDelete the folder is the caller's to remove, so the test deletes it
                // itself.
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void SecureDisposeWipesTheFilesBeforeDeleting()
        {
            TempDirectory temp = new TempDirectory(true);
            string file = Path.Combine(temp.Folder, "secret.txt");
            File.WriteAllText(file, "secret");
            // A second name for the same file outside the folder shows what happened to its content.
            string link = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            using (Process ln = Process.Start("ln", "\"" + file + "\" \"" + link + "\""))
                ln.WaitForExit();
            try
            {
                string folder = temp.Folder;
                temp.Dispose();

                Assert.False(Directory.Exists(folder));
                // The hard link outlives the folder. Six zero bytes, the length of "secret", show
                // the content was overwritten in place with zeros before the name was removed.
                Assert.Equal(new byte[6], File.ReadAllBytes(link));
            }
            finally
            {
                File.Delete(link);
            }
        }
    }

    public class UILanguageTests
    {
        [Fact]
        public void SwitchesAndRestoresTheThreadUICulture()
        {
            CultureInfo before = Thread.CurrentThread.CurrentUICulture;
            UILanguage.Culture = new CultureInfo("fr-FR");
            try
            {
                using (new UILanguage())
                {
                    Assert.Equal("fr-FR", Thread.CurrentThread.CurrentUICulture.Name);
                    Assert.Equal("fr-FR", UILanguage.LanguageName);
                }
                Assert.Equal(before, Thread.CurrentThread.CurrentUICulture);
            }
            finally
            {
                UILanguage.Culture = null;
                Thread.CurrentThread.CurrentUICulture = before;
            }
        }

        [Fact]
        public void WithoutASelectedCultureTheThreadKeepsItsOwn()
        {
            CultureInfo before = Thread.CurrentThread.CurrentUICulture;
            UILanguage.Culture = null;
            try
            {
                // With Culture null, the block sets nothing and disposal restores nothing, so the
                // culture chosen inside the block is still in effect afterwards.
                using (new UILanguage())
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-DE");

                Assert.Equal("de-DE", Thread.CurrentThread.CurrentUICulture.Name);
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = before;
            }
        }
    }
}
