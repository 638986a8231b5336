using System;
using System.Globalization;
using System.IO;
using System.Threading;
using MiraTia.Utils;

namespace Examples
{
    /// <summary>
    /// `examples miratia [CULTURE]`: runs inside a UILanguage for CULTURE (fr-FR when none is
    /// given) and prints the thread's UI culture inside and after it; then fills a plain and a
    /// secure TempDirectory with two files each, disposes them and prints whether the folders remain.
    /// The secure one has the wipe tool beside this program overwrite its files first.
    /// </summary>
    internal static class MiraTiaExample
    {
        public static int Run(string[] args)
        {
            UILanguage.Culture = new CultureInfo(args.Length > 0 ? args[0] : "fr-FR");
            using (new UILanguage())
                Console.WriteLine("UI culture inside UILanguage: " + Thread.CurrentThread.CurrentUICulture.DisplayName);
            Console.WriteLine("UI culture after: " + Thread.CurrentThread.CurrentUICulture.DisplayName);

            foreach (bool secure in new[] { false, true })
            {
                string folder;
                using (TempDirectory temp = new TempDirectory(secure))
                {
                    folder = temp.Folder;
                    File.WriteAllText(Path.Combine(folder, "one.txt"), "first file");
                    File.WriteAllText(Path.Combine(folder, "two.txt"), "second file");
                    Console.WriteLine((secure ? "secure" : "plain") + " temp folder " + folder + " holds " + Directory.GetFiles(folder).Length + " files");
                }
                Console.WriteLine("after dispose the folder exists: " + Directory.Exists(folder));
            }
            return 0;
        }
    }
}
