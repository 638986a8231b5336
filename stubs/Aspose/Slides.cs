// Stand-in for the paid Aspose Slides library (see PdfFile.cs): a presentation read slide by slide
// from its package, saved as PDF with one page a slide.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Aspose.Slides.Export;

namespace Aspose.Slides
{
    public class License
    {
        /// <summary>No licence is held here: every call refuses.</summary>
        public void SetLicense(string licenseName)
        {
            // Every licence name is refused here, unlike the real Aspose License, which accepts a
            // valid licence file.
            throw new InvalidOperationException("The licence '" + licenseName + "' is refused: this stand-in holds no licence.");
        }
    }

    public class Presentation
    {
        private static readonly XNamespace A = "http://schemas.openxmlformats.org/drawingml/2006/main";
        private static readonly XNamespace P = "http://schemas.openxmlformats.org/presentationml/2006/main";

        private readonly string fileName;
        private readonly List<List<string>> slides = new List<List<string>>();
        private readonly double slideWidth = 720, slideHeight = 540;

        public Presentation(string file)
        {
            fileName = file;
            byte[] data = File.ReadAllBytes(file);
            if (PdfFile.IsZip(data))
            {
                using (var zip = new ZipArchive(new MemoryStream(data)))
                {
                    string presentation = PdfFile.ZipEntryText(zip, "ppt/presentation.xml");
                    if (presentation == null) throw new InvalidDataException("The package holds no presentation.");
                    XElement size = XElement.Parse(presentation).Element(P + "sldSz");
                    if (size != null)
                    {
                        // English Metric Units: 12700 to the point.
                        slideWidth = (double)size.Attribute("cx") / 12700;
                        slideHeight = (double)size.Attribute("cy") / 12700;
                    }
                    var entries = zip.Entries.Select(e => new { Entry = e, Match = Regex.Match(e.FullName, @"^ppt/slides/slide(\d+)\.xml$") })
                                     .Where(x => x.Match.Success).OrderBy(x => int.Parse(x.Match.Groups[1].Value));
                    foreach (var slide in entries)
                        using (Stream stream = slide.Entry.Open())
                            slides.Add(XElement.Load(stream).Descendants(A + "p")
                                .Select(p => string.Concat(p.Descendants(A + "t").Select(t => t.Value))).ToList());
                }
            }
            else if (data.Length >= 8 && BitConverter.ToUInt64(data, 0) == 0xE11AB1A1E011CFD0)
            {
                // A binary (compound file) presentation: its name and size stand for its slides.
                slides.Add(PdfFile.NameAndSize(file, data.Length).ToList());
            }
            else
            {
                throw new InvalidDataException("The file is not a presentation.");
            }
        }

        /// <summary>Each slide becomes a page of the slide size with its paragraphs laid out.</summary>
        public void Save(string fname, SaveFormat format, PdfOptions options)
        {
            // The format argument and every option except Compliance are ignored, so the output is
            // always PDF, whereas the real Save writes the format asked for with its options
            // applied.
            var pages = slides.SelectMany(s => PdfFile.Layout(s, slideWidth, slideHeight)).ToList();
            if (pages.Count == 0) pages = PdfFile.Layout(new string[0], slideWidth, slideHeight);
            PdfFile.Write(pages, fname, new PdfSettings
            {
                Title = Path.GetFileNameWithoutExtension(fileName),
                Accessible = options.Compliance == PdfCompliance.PdfUa
            });
        }
    }
}

namespace Aspose.Slides.Export
{
    public enum SaveFormat
    {
        Pdf
    }

    public enum PdfTextCompression
    {
        Flate
    }

    public enum PdfCompliance
    {
        Pdf17,
        PdfUa
    }

    public class PdfOptions
    {
        public byte JpegQuality { get; set; } = 100;
        public PdfTextCompression TextCompression { get; set; }
        public bool SaveMetafilesAsPng { get; set; }
        public PdfCompliance Compliance { get; set; } = PdfCompliance.Pdf17;
    }
}
