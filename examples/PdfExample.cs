using System;
using DALLAVAN;

namespace Examples
{
    /// <summary>
    /// `examples pdf <source> <output.pdf> [--readonly]`: converts a document to PDF through the
    /// COM class, the way the product drives it.
    /// </summary>
    internal static class PdfExample
    {
        public static int Run(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: examples pdf <source> <output.pdf> [--readonly]");
                return 2;
            }
            DALLAVANInterface converter = new DALLAVANClass();
            bool licensed = converter.InitLicense();
            Console.WriteLine("InitLicense: " + licensed + (licensed ? "" : " (" + converter.GetErrorDescription() + ")"));
            bool converted = converter.SetSourceFile(args[0]) && converter.Transform(args[1], args.Length > 2 && args[2] == "--readonly");
            Console.WriteLine("Transform: " + converted);
            Console.WriteLine("GetErrorCode: " + converter.GetErrorCode());
            Console.WriteLine("GetErrorDescription: " + converter.GetErrorDescription());
            return converted ? 0 : 1;
        }
    }
}
