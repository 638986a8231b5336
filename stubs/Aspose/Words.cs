// Stand-in for the paid Aspose Words library (see PdfFile.cs): a Word document read from its
// package (paragraphs, tracked insertions and deletions, comments), saved as PDF.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;
using Aspose.Words.Saving;

namespace Aspose.Words
{
    public enum NodeType
    {
        Comment
    }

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

    /// <summary>A live view of the document's nodes of one type: clearing it removes them from the document.</summary>
    public class NodeCollection
    {
        private readonly List<string> nodes;

        internal NodeCollection(List<string> nodes)
        {
            this.nodes = nodes;
        }

        public void Clear()
        {
            nodes.Clear();
        }
    }

    public class Document
    {
        private static readonly XNamespace W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

        private enum Revision { None, Inserted, Deleted }

        private sealed class Run
        {
            public string Text;
            public Revision Revision;
        }

        private readonly string fileName;
        private readonly List<List<Run>> paragraphs = new List<List<Run>>();
        private readonly List<string> comments = new List<string>();
        private readonly double pageWidth = 612, pageHeight = 792;

        public Document(string fileName)
        {
            this.fileName = fileName;
            byte[] data = File.ReadAllBytes(fileName);
            if (PdfFile.IsZip(data))
            {
                using (var zip = new ZipArchive(new MemoryStream(data)))
                {
                    string main = PdfFile.ZipEntryText(zip, "word/document.xml");
                    if (main == null) throw new InvalidDataException("The package holds no Word document.");
                    XElement body = XElement.Parse(main);
                    XElement size = body.Descendants(W + "pgSz").FirstOrDefault();
                    if (size != null)
                    {
                        // Twentieths of a point.
                        pageWidth = (double?)size.Attribute(W + "w") / 20 ?? pageWidth;
                        pageHeight = (double?)size.Attribute(W + "h") / 20 ?? pageHeight;
                    }
                    foreach (XElement p in body.Descendants(W + "p"))
                        paragraphs.Add(p.Descendants().Where(e => e.Name == W + "t" || e.Name == W + "delText" || e.Name == W + "tab")
                            .Select(e => new Run
                            {
                                Text = e.Name == W + "tab" ? " " : e.Value,
                                Revision = e.Name == W + "delText" ? Revision.Deleted
                                         : e.Ancestors(W + "ins").Any() ? Revision.Inserted : Revision.None
                            }).ToList());
                    string commentsXml = PdfFile.ZipEntryText(zip, "word/comments.xml");
                    if (commentsXml != null)
                        foreach (XElement c in XElement.Parse(commentsXml).Elements(W + "comment"))
                            comments.Add((string)c.Attribute(W + "author") + ": " + string.Concat(c.Descendants(W + "t").Select(t => t.Value)));
                }
            }
            else
            {
                // A file that is not a package is taken as lines of text, or as its name and size,
                // whereas the real Document parses binary Word and other formats.
                string text = PdfFile.AsText(data);
                IEnumerable<string> lines = text != null ? text.Split('\n') : PdfFile.NameAndSize(fileName, data.Length);
                paragraphs.AddRange(lines.Select(l => new List<Run> { new Run { Text = l.TrimEnd('\r') } }));
            }
        }

        /// <summary>Keeps inserted text and drops deleted text, so no revision is left.</summary>
        public void AcceptAllRevisions()
        {
            foreach (List<Run> paragraph in paragraphs)
            {
                paragraph.RemoveAll(r => r.Revision == Revision.Deleted);
                paragraph.ForEach(r => r.Revision = Revision.None);
            }
        }

        public NodeCollection GetChildNodes(NodeType nodeType, bool isDeep)
        {
            // Both arguments are ignored and the comment list always comes back, unlike the real
            // GetChildNodes, which returns the nodes of the type asked for.
            return new NodeCollection(comments);
        }

        /// <summary>
        /// Renders the text as laid out on the document's page size. Revisions not accepted show
        /// both texts, deleted runs struck through as "[-...-]"; comments follow the body.
        /// </summary>
        public void Save(string fileName, PdfSaveOptions saveOptions)
        {
            var lines = paragraphs.Select(p => string.Concat(p.Select(r => r.Revision == Revision.Deleted ? "[-" + r.Text + "-]" : r.Text))).ToList();
            lines.AddRange(comments.Select(c => "Comment " + c));
            // JPEG quality and text compression have no effect here, unlike the real Save.
            PdfFile.Write(PdfFile.Layout(lines, pageWidth, pageHeight), fileName, new PdfSettings
            {
                Title = Path.GetFileNameWithoutExtension(this.fileName),
                Accessible = saveOptions.Compliance == PdfCompliance.PdfUa1
            });
        }
    }
}

namespace Aspose.Words.Saving
{
    public enum PdfTextCompression
    {
        Flate
    }

    public enum PdfCompliance
    {
        Pdf17,
        PdfUa1
    }

    public class PdfSaveOptions
    {
        public int JpegQuality { get; set; } = 100;
        public PdfTextCompression TextCompression { get; set; }
        public PdfCompliance Compliance { get; set; } = PdfCompliance.Pdf17;
    }
}
