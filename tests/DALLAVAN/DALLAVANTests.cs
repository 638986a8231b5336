/*
 * Drives the DALLAVAN converter end to end: each test writes small inputs into its own folder,
 * converts them to PDF and checks the file that comes out. Word and presentation inputs are built
 * by zipping XML parts held as strings. The PDF is checked by counting its page objects and by
 * inflating its Flate content streams to read the strings they show. xUnit makes a new instance
 * for each test, so the constructor creates a fresh folder and Dispose deletes it afterwards.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using DALLAVAN;
using DALLAVAN.ConvertUtil;
using Microsoft.Win32;
using Xunit;

namespace Tests.DALLAVAN
{
    /// <summary>
    /// Drives the COM class as the product does: InitLicense, SetSourceFile or SetMultiSourceFile,
    /// Transform, then GetErrorCode.
    /// </summary>
    public class DALLAVANTests : IDisposable
    {
        /// <summary>
        /// Spliced into the root element of each Word part so the w: prefixes in the fixture XML
        /// resolve.
        /// </summary>
        private const string W = "xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\"";
        private const string P = "xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\" xmlns:p=\"http://schemas.openxmlformats.org/presentationml/2006/main\"";

        /// <summary>
        /// The "N" form gives 32 hex digits with no hyphens, making the folder unique to this test
        /// instance so no two tests share files.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "dallavan-" + Guid.NewGuid().ToString("N"));

        public DALLAVANTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        [Fact]
        public void Docx_AcceptsRevisionsAndRemovesComments()
        {
            string pdf = Path.Combine(dir, "out.pdf");
            DALLAVANInterface converter = NewConverter(Docx("a.docx"));

            Assert.True(converter.Transform(pdf, false, true));

            Assert.Equal(0, converter.GetErrorCode());
            string text = PdfText(pdf);
            Assert.Contains("Body text", text);
            // The plain run "Kept " (its trailing space kept by xml:space) and the inserted run
            // are concatenated into one paragraph, so accepted revisions read "Kept inserted".
            Assert.Contains("Kept inserted", text);
            // "deleted" appears only inside w:delText; had the deletion survived, the stub
            // Document would print it as "[-deleted-]" after "Kept inserted".
            Assert.DoesNotContain("deleted", text);
            // "Remark" is the only text in comments.xml, so its absence shows the comments were
            // cleared before saving.
            Assert.DoesNotContain("Remark", text);
        }

        [Fact]
        public void Docx_KeepsRevisionsAndCommentsWhenAsked()
        {
            string pdf = Path.Combine(dir, "out.pdf");
            DALLAVANInterface converter = NewConverter(Docx("a.docx"));
            converter.SetAcceptAllRevisions(false);

            Assert.True(converter.Transform(pdf));

            string text = PdfText(pdf);
            Assert.Contains("deleted", text);
            Assert.Contains("Remark", text);
        }

        [Fact]
        public void Pptx_GivesOnePageASlide()
        {
            string pdf = Path.Combine(dir, "out.pdf");
            DALLAVANInterface converter = NewConverter(Pptx("b.pptx"));

            Assert.True(converter.Transform(pdf));

            // One page for each of the two slide parts.
            Assert.Equal(2, PageCount(pdf));
            Assert.Contains("Slide 2", PdfText(pdf));
        }

        [Fact]
        public void Html_GivesItsText()
        {
            string html = Path.Combine(dir, "c.html");
            // The markup holds the entity &amp;, so finding "Fish & chips" shows that entities are
            // decoded rather than copied.
            File.WriteAllText(html, "<html><head><title>x</title></head><body><h1>Heading</h1><p>Fish &amp; chips</p></body></html>");
            string pdf = Path.Combine(dir, "out.pdf");

            Assert.True(NewConverter(html).Transform(pdf));

            Assert.Contains("Fish & chips", PdfText(pdf));
        }

        [Fact]
        public void ReadOnly_GivesImageOnlyPagesAtTheResolutionSet()
        {
            string pdf = Path.Combine(dir, "out.pdf");
            DALLAVANInterface converter = NewConverter(Docx("a.docx"));
            converter.SetPDFResolution(36);

            Assert.True(converter.Transform(pdf, true));

            Assert.Equal(0, converter.GetErrorCode());
            // PdfText reads only Flate streams with Tj operators, so an empty result means no page
            // shows any text.
            Assert.Equal("", PdfText(pdf));
            // An A4 page (595 x 842 points) at 36 dpi.
            string raw = Encoding.GetEncoding("ISO-8859-1").GetString(File.ReadAllBytes(pdf));
            // The fixture's page is 11906 x 16838 twentieths of a point, which is 595.3 x 841.9
            // points. At 36/72 that gives 297.65 x 420.95 pixels, which round to 298 x 421.
            // DCTDecode is the PDF filter for JPEG data.
            Assert.Contains("/Width 298 /Height 421", raw);
            Assert.Contains("/DCTDecode", raw);
        }

        [Fact]
        public void MultiSource_JoinsThePagesInOrder()
        {
            string pdf = Path.Combine(dir, "out.pdf");
            DALLAVANInterface converter = new DALLAVANClass();

            Assert.True(converter.SetMultiSourceFile(Docx("a.docx") + ", " + Pptx("b.pptx")));
            Assert.True(converter.Transform(pdf));

            Assert.Equal(3, PageCount(pdf));
            string text = PdfText(pdf);
            // "Body text" comes from the first source and "Slide 1" from the second, so this
            // checks that the listed order is kept.
            Assert.True(text.IndexOf("Body text", StringComparison.Ordinal) < text.IndexOf("Slide 1", StringComparison.Ordinal));
        }

        [Fact]
        public void Errors_GiveTheirCodes()
        {
            DALLAVANInterface converter = new DALLAVANClass();
            string pdf = Path.Combine(dir, "out.pdf");

            // A missing file fails at once with code 2.
            Assert.False(converter.SetSourceFile(Path.Combine(dir, "missing.docx")));
            Assert.Equal(2, converter.GetErrorCode());
            Assert.False(converter.Transform(pdf));
            Assert.Equal(2, converter.GetErrorCode());

            string text = Path.Combine(dir, "notes.xyz");
            File.WriteAllText(text, "notes");
            Assert.False(converter.SetSourceFile(text));
            // The file exists, but its extension names no supported format, which gives code 4.
            Assert.Equal(4, converter.GetErrorCode());

            // One bad source spoils the whole set.
            Assert.False(converter.SetMultiSourceFile(Docx("a.docx") + "," + text));
            Assert.False(converter.Transform(pdf));

            string broken = Path.Combine(dir, "broken.pptx");
            File.WriteAllText(broken, "not a presentation");
            Assert.True(converter.SetSourceFile(broken));
            // SetSourceFile accepted the .pptx name. The stub Presentation then finds neither a
            // zip header nor a compound-file header in "not a presentation" and throws
            // InvalidDataException, which the converter is expected to report as code 3.
            Assert.False(converter.Transform(pdf));
            Assert.Equal(3, converter.GetErrorCode());
            // No Transform in this test has succeeded, so any PDF here would have come from the
            // failed conversion.
            Assert.False(File.Exists(pdf));
        }

        [Fact]
        public void InitLicense_IsRefusedAndConversionRunsUnlicensed()
        {
            DALLAVANInterface converter = new DALLAVANClass();

            // Both stub License classes throw for every name, so InitLicense fails with code 1 and
            // a description.
            Assert.False(converter.InitLicense());
            Assert.Equal(1, converter.GetErrorCode());
            Assert.NotEqual("", converter.GetErrorDescription());

            Assert.True(converter.SetSourceFile(Docx("a.docx")));
            Assert.True(converter.Transform(Path.Combine(dir, "out.pdf")));
            // The code returns to 0 after the later calls succeed, and the refused licence does
            // not block conversion.
            Assert.Equal(0, converter.GetErrorCode());
        }

        [Fact]
        public void ComplianceMode_NeedsTheLicenceAndTheAdminPolicyOverridesIt()
        {
            // Writing under HKEY_LOCAL_MACHINE needs administrator rights on Windows, so this test
            // fails without elevation.
            const string policyKey = @"Software\QuavoTor Computing\QuavoTor\Policies";
            string pdf = Path.Combine(dir, "out.pdf");
            DALLAVANInterface converter = NewConverter(Docx("a.docx"));

            // Unlicensed, the requested PDF/UA mode is ignored.
            converter.SetComplianceMode(2);
            Assert.True(converter.Transform(pdf));
            // pdfuaid:part is the PDF/UA identification entry of the XMP metadata, so its absence
            // means plain PDF was written.
            Assert.DoesNotContain("pdfuaid:part", File.ReadAllText(pdf));

            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(policyKey))
            {
                try
                {
                    key.SetValue("PdfComplianceMode", "2");
                    Assert.True(converter.Transform(pdf));
                    // With the policy in place, PDF/UA-1 is written even though the licence was
                    // refused, so the policy also overrides the licence check.
                    Assert.Contains("<pdfuaid:part>1</pdfuaid:part>", File.ReadAllText(pdf));

                    // A value that names no mode leaves the requested one.
                    key.SetValue("PdfComplianceMode", "7");
                    Assert.True(converter.Transform(pdf));
                    // The request for mode 2 still stands and, without a licence, it is ignored as
                    // before, so no PDF/UA entry appears.
                    Assert.DoesNotContain("pdfuaid:part", File.ReadAllText(pdf));
                }
                finally
                {
                    // With false, a missing value does not throw, so cleanup cannot replace a
                    // failed assertion with its own exception; the key itself stays.
                    key.DeleteValue("PdfComplianceMode", false);
                }
            }
        }

        [Fact]
        public void TeX_RemovesOnlyTheIntermediateFilesItMade()
        {
            string tex = Path.Combine(dir, "paper.tex");
            File.WriteAllText(tex, "\\documentclass{article}\n\\begin{document}\n\\section{Intro}\nTyped text.\n\\end{document}\n");
            string aux = Path.Combine(dir, "paper.aux");
            File.WriteAllText(aux, "kept");
            string pdf = Path.Combine(dir, "paper.pdf");

            Assert.True(NewConverter(tex).Transform(pdf));

            Assert.Contains("Typed text.", PdfText(pdf));
            // Exactly these three files remain: anything else the run wrote beside the source is
            // gone, while paper.aux, which existed before the run, is kept.
            Assert.Equal(new[] { "paper.aux", "paper.pdf", "paper.tex" }, Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(f => f));
        }

        [Fact]
        public void TeX_CleanupKeepsASameNamedFileInAnotherOutputFolder()
        {
            string tex = Path.Combine(dir, "paper.tex");
            File.WriteAllText(tex, "\\begin{document}\nTyped text.\n\\end{document}\n");
            string output = Directory.CreateDirectory(Path.Combine(dir, "out")).FullName;
            string log = Path.Combine(output, "paper.log");
            File.WriteAllText(log, "kept");

            // The TeX converter is internal; it is driven as the COM class drives it, with an output folder.
            object converter = Activator.CreateInstance(typeof(DALLAVANClass).Assembly.GetType("DALLAVAN.ConvertUtil.OtherFormat2PdfConvert"), tex);
            // GetMethod(string) finds public methods only, so RemoveIntermediateFiles must stay
            // public; it is passed the source and the output folder.
            converter.GetType().GetMethod("RemoveIntermediateFiles").Invoke(converter, new object[] { tex, output });

            // The log was written by the test, not by a TeX run, so cleanup aimed at another
            // folder must leave it.
            Assert.True(File.Exists(log));
        }

        [Fact]
        public void Motw_UnmarkedWhereNoZoneCanBeRead()
        {
            string file = Path.Combine(dir, "plain.txt");
            File.WriteAllText(file, "content");

            // A null path and a missing file both read as unmarked instead of throwing.
            Assert.False(MotwHelper.HasMotwZoneId3(null));
            Assert.False(MotwHelper.HasMotwZoneId3(Path.Combine(dir, "missing.txt")));
            // This volume keeps no alternate streams: the mark is not written and reads as absent.
            MotwHelper.WriteMotw(file, MotwHelper.UrlZone.Internet);
            Assert.False(MotwHelper.HasMotwZoneId3(file));
            Assert.Equal("content", File.ReadAllText(file));
        }

        private static DALLAVANInterface NewConverter(string source)
        {
            DALLAVANInterface converter = new DALLAVANClass();
            // The result is not checked: InitLicense is refused in this setup, yet conversion
            // still runs.
            converter.InitLicense();
            Assert.True(converter.SetSourceFile(source));
            return converter;
        }

        private string Docx(string name)
        {
            return Package(name,
                "word/document.xml", "<w:document " + W + "><w:body>"
                + "<w:p><w:r><w:t>Body text</w:t></w:r></w:p>"
                + "<w:p><w:r><w:t xml:space=\"preserve\">Kept </w:t></w:r><w:ins><w:r><w:t>inserted</w:t></w:r></w:ins>"
                + "<w:del><w:r><w:delText>deleted</w:delText></w:r></w:del></w:p>"
                + "<w:sectPr><w:pgSz w:w=\"11906\" w:h=\"16838\"/></w:sectPr></w:body></w:document>",
                "word/comments.xml", "<w:comments " + W + "><w:comment w:author=\"Ann\"><w:p><w:r><w:t>Remark</w:t></w:r></w:p></w:comment></w:comments>");
        }

        /// <summary>
        /// The slide size is 9144000 x 6858000 English Metric Units, which is 720 x 540 points at
        /// 12700 to the point.
        /// </summary>
        private string Pptx(string name)
        {
            return Package(name,
                "ppt/presentation.xml", "<p:presentation " + P + "><p:sldSz cx=\"9144000\" cy=\"6858000\"/></p:presentation>",
                "ppt/slides/slide1.xml", "<p:sld " + P + "><a:p><a:r><a:t>Slide 1</a:t></a:r></a:p></p:sld>",
                "ppt/slides/slide2.xml", "<p:sld " + P + "><a:p><a:r><a:t>Slide 2</a:t></a:r></a:p></p:sld>");
        }

        /// <summary>Zips name/content pairs into a package file in the test folder.</summary>
        private string Package(string name, params string[] parts)
        {
            // Parts are written under a sibling folder named after the package plus ".parts" and
            // zipped so each entry keeps its relative path. The folder is then deleted so only the
            // package stays.
            string content = Path.Combine(dir, name + ".parts");
            // parts alternates entry name and content; an odd count throws at parts[i + 1].
            for (int i = 0; i < parts.Length; i += 2)
            {
                string part = Path.Combine(content, parts[i]);
                Directory.CreateDirectory(Path.GetDirectoryName(part));
                File.WriteAllText(part, parts[i + 1]);
            }
            string package = Path.Combine(dir, name);
            ZipFile.CreateFromDirectory(content, package);
            Directory.Delete(content, true);
            return package;
        }

        private static int PageCount(string pdf)
        {
            // The word boundary stops a match at "/Type /Pages", the page tree node, so only page
            // objects are counted.
            return Regex.Matches(File.ReadAllText(pdf), @"/Type /Page\b").Count;
        }

        /// <summary>The strings shown by the PDF's content streams, in order, one line each.</summary>
        private static string PdfText(string pdf)
        {
            byte[] data = File.ReadAllBytes(pdf);
            string raw = Encoding.GetEncoding("ISO-8859-1").GetString(data);
            var text = new StringBuilder();
            foreach (Match m in Regex.Matches(raw, @"/FlateDecode /Length (\d+) >>\nstream\n"))
            {
                // The string index equals the byte offset because ISO-8859-1 is one byte per
                // character. The first two bytes, the zlib header, are skipped because
                // DeflateStream reads raw deflate data, and the length shrinks by the same two.
                using (var inflate = new DeflateStream(new MemoryStream(data, m.Index + m.Length + 2, int.Parse(m.Groups[1].Value) - 2), CompressionMode.Decompress))
                using (var reader = new StreamReader(inflate, Encoding.GetEncoding("ISO-8859-1")))
                {
                    // A shown string is the text between parentheses before Tj, where a backslash
                    // escapes the next character, so \( becomes ( once the backslash is dropped.
                    foreach (Match shown in Regex.Matches(reader.ReadToEnd(), @"\(((?:\\.|[^\\)])*)\) Tj"))
                        text.Append(Regex.Replace(shown.Groups[1].Value, @"\\(.)", "$1")).Append('\n');
                }
            }
            return text.ToString();
        }
    }
}
