using System;
using System.Collections.Generic;

namespace Examples
{
    /// <summary>
    /// Does the host's part for each library part: `examples <subcommand> [args]`.
    /// </summary>
    internal static class Program
    {
        private static readonly Dictionary<string, Func<string[], int>> Commands = new Dictionary<string, Func<string[], int>>
        {
            // one line a subcommand; each lives in its own file beside this one
            { "ribbon", RibbonExample.Run },
            { "pdf", PdfExample.Run },
            { "recipients", RecipientsExample.Run },
            { "zipsend", ZipSendExample.Run },
            { "miratia", MiraTiaExample.Run },
            { "homepage", HomePageExample.Run },
        };

        private static int Main(string[] args)
        {
            Func<string[], int> command;
            if (args.Length == 0 || !Commands.TryGetValue(args[0], out command))
            {
                Console.Error.WriteLine("usage: examples <" + string.Join("|", Commands.Keys) + "> [args]");
                return 2;
            }
            string[] rest = new string[args.Length - 1];
            Array.Copy(args, 1, rest, 0, rest.Length);
            return command(rest);
        }
    }
}
