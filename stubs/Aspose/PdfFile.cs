// Stand-in for the paid Aspose libraries (Words, Slides, PDF), which are not used here. It holds
// only the members DALLAVAN calls. Loading reads the source for real (its text where it can be
// read, else its name and size); saving lays that text out on pages and writes a small valid PDF
// (Helvetica text, JPEG images) shaped by the options set. This file is the shared PDF writer,
// reader and text layout.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using Aspose.Pdf;

namespace Aspose
{
    /// <summary>What a save call asks of the written file.</summary>
    internal sealed class PdfSettings
    {
        public string Title;
        public bool Accessible;
    }

    internal static class PdfFile
    {
        private const double FontSize = 11, Leading = 14, Margin = 56;
        private static readonly Encoding Latin1 = Encoding.GetEncoding("ISO-8859-1");

        /// <summary>Lays paragraphs out as wrapped Helvetica lines on pages of the given size.</summary>
        public static List<Page> Layout(IEnumerable<string> paragraphs, double width, double height)
        {
            var pages = new List<Page>();
            Page page = null;
            double y = 0;
            int maxChars = Math.Max(10, (int)((width - 2 * Margin) / (FontSize * 0.5)));
            foreach (string paragraph in paragraphs)
            {
                foreach (string line in Wrap(paragraph ?? "", maxChars))
                {
                    if (page == null || y < Margin)
                    {
                        page = new Page(width, height);
                        pages.Add(page);
                        y = height - Margin - FontSize;
                    }
                    if (line.Length > 0) page.Texts.Add(new TextItem { X = Margin, Y = y, Size = FontSize, Text = line });
                    y -= Leading;
                }
            }
            if (pages.Count == 0) pages.Add(new Page(width, height));
            return pages;
        }

        private static IEnumerable<string> Wrap(string paragraph, int maxChars)
        {
            string rest = Regex.Replace(paragraph, @"\s+", " ").Trim();
            if (rest.Length == 0) yield return "";
            while (rest.Length > 0)
            {
                if (rest.Length <= maxChars) { yield return rest; break; }
                int cut = rest.LastIndexOf(' ', maxChars);
                if (cut <= 0) cut = maxChars;
                yield return rest.Substring(0, cut).TrimEnd();
                rest = rest.Substring(cut).TrimStart();
            }
        }

        /// <summary>What a source that can't be read as text shows: its name and size.</summary>
        public static string[] NameAndSize(string fileName, long length)
        {
            return new[] { Path.GetFileName(fileName), length.ToString(CultureInfo.InvariantCulture) + " bytes" };
        }

        public static bool IsZip(byte[] data) => data.Length > 3 && data[0] == 'P' && data[1] == 'K';

        /// <summary>Plain text when the bytes hold no NUL, else null.</summary>
        public static string AsText(byte[] data)
        {
            return Array.IndexOf(data, (byte)0) >= 0 ? null : new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF');
        }

        public static string ZipEntryText(ZipArchive zip, string name)
        {
            ZipArchiveEntry entry = zip.GetEntry(name);
            if (entry == null) return null;
            using (var reader = new StreamReader(entry.Open())) return reader.ReadToEnd();
        }

        public static void Write(IList<Page> pages, string path, PdfSettings settings)
        {
            var objects = new SortedDictionary<int, byte[]>();
            int next = 5;
            var kids = new List<int>();
            foreach (Page page in pages)
            {
                var content = new StringBuilder();
                var xobjects = new StringBuilder();
                foreach (TextItem text in page.Texts)
                    content.Append("BT /F1 ").Append(N(text.Size)).Append(" Tf ").Append(N(text.X)).Append(' ').Append(N(text.Y))
                           .Append(" Td (").Append(Escape(text.Text)).Append(") Tj ET\n");
                for (int i = 0; i < page.Images.Count; i++)
                {
                    ImageItem image = page.Images[i];
                    int imageNo = next++;
                    objects[imageNo] = Stream("/Type /XObject /Subtype /Image /Width " + image.PixelWidth + " /Height " + image.PixelHeight
                                              + " /ColorSpace /DeviceRGB /BitsPerComponent 8 /Filter /DCTDecode", image.Jpeg);
                    xobjects.Append("/Im").Append(i + 1).Append(' ').Append(imageNo).Append(" 0 R ");
                    content.Append("q ").Append(N(image.Rect.Width)).Append(" 0 0 ").Append(N(image.Rect.Height)).Append(' ')
                           .Append(N(image.Rect.LLX)).Append(' ').Append(N(image.Rect.LLY)).Append(" cm /Im").Append(i + 1).Append(" Do Q\n");
                }
                byte[] raw = Latin1.GetBytes(content.ToString());
                int contentNo = next++;
                objects[contentNo] = Stream("/Filter /FlateDecode", Deflate(raw));
                int pageNo = next++;
                objects[pageNo] = Latin1.GetBytes("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 " + N(page.Rect.Width) + " " + N(page.Rect.Height)
                    + "] /Resources << /Font << /F1 3 0 R >> /XObject << " + xobjects + ">> >> /Contents " + contentNo + " 0 R >>");
                kids.Add(pageNo);
            }
            string title = settings.Title ?? "";
            string catalog = "<< /Type /Catalog /Pages 2 0 R";
            if (settings.Accessible)
            {
                // PDF/UA: marked content, a language, the title shown, and the pdfuaid part in XMP.
                int metadataNo = next++;
                string xmp = "<?xpacket begin=\"\" id=\"W5M0MpCehiHzreSzNTczkc9d\"?><x:xmpmeta xmlns:x=\"adobe:ns:meta/\">"
                    + "<rdf:RDF xmlns:rdf=\"http://www.w3.org/1999/02/22-rdf-syntax-ns#\"><rdf:Description rdf:about=\"\""
                    + " xmlns:pdfuaid=\"http://www.aiim.org/pdfua/ns/id/\" xmlns:dc=\"http://purl.org/dc/elements/1.1/\">"
                    + "<pdfuaid:part>1</pdfuaid:part><dc:title><rdf:Alt><rdf:li xml:lang=\"x-default\">" + SecurityElement.Escape(title)
                    + "</rdf:li></rdf:Alt></dc:title></rdf:Description></rdf:RDF></x:xmpmeta><?xpacket end=\"w\"?>";
                objects[metadataNo] = Stream("/Type /Metadata /Subtype /XML", Encoding.UTF8.GetBytes(xmp));
                catalog += " /MarkInfo << /Marked true >> /Lang (en-US) /ViewerPreferences << /DisplayDocTitle true >> /Metadata " + metadataNo + " 0 R";
            }
            objects[1] = Latin1.GetBytes(catalog + " >>");
            objects[2] = Latin1.GetBytes("<< /Type /Pages /Kids [" + string.Join(" ", kids.Select(k => k + " 0 R")) + "] /Count " + kids.Count + " >>");
            objects[3] = Latin1.GetBytes("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>");
            objects[4] = Latin1.GetBytes("<< /Title (" + Escape(title) + ") /Producer (Aspose stand-in) >>");

            using (var output = new MemoryStream())
            {
                var offsets = new List<long>();
                WriteText(output, "%PDF-1.7\n%\xE2\xE3\xCF\xD3\n");
                foreach (var pair in objects)
                {
                    offsets.Add(output.Position);
                    WriteText(output, pair.Key + " 0 obj\n");
                    output.Write(pair.Value, 0, pair.Value.Length);
                    WriteText(output, "\nendobj\n");
                }
                long xref = output.Position;
                var table = new StringBuilder("xref\n0 " + next + "\n0000000000 65535 f \n");
                foreach (long offset in offsets) table.Append(offset.ToString("D10")).Append(" 00000 n \n");
                table.Append("trailer\n<< /Size " + next + " /Root 1 0 R /Info 4 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
                WriteText(output, table.ToString());
                File.WriteAllBytes(path, output.ToArray());
            }
        }

        /// <summary>Reads the pages of a PDF whose objects stand in the file as plain objects.</summary>
        public static List<Page> Read(byte[] data)
        {
            string text = Latin1.GetString(data);
            if (!text.StartsWith("%PDF-", StringComparison.Ordinal)) throw new InvalidDataException("The file is not a PDF document.");
            var bodies = new Dictionary<int, string>();
            var streams = new Dictionary<int, byte[]>();
            var header = new Regex(@"(\d+)\s+\d+\s+obj\b");
            int pos = 0;
            for (Match m = header.Match(text, pos); m.Success; m = header.Match(text, pos))
            {
                int number = int.Parse(m.Groups[1].Value);
                int start = m.Index + m.Length;
                int end = text.IndexOf("endobj", start, StringComparison.Ordinal);
                if (end < 0) break;
                int streamAt = text.IndexOf("stream", start, StringComparison.Ordinal);
                Match length = Regex.Match(text.Substring(start, Math.Max(0, (streamAt < 0 ? end : streamAt) - start)), @"/Length\s+(\d+)");
                if (streamAt >= 0 && streamAt < end && length.Success)
                {
                    int dataAt = streamAt + 6 + (text[streamAt + 6] == '\r' ? 2 : 1);
                    byte[] bytes = new byte[int.Parse(length.Groups[1].Value)];
                    Array.Copy(data, dataAt, bytes, 0, bytes.Length);
                    streams[number] = bytes;
                    end = text.IndexOf("endobj", dataAt + bytes.Length, StringComparison.Ordinal);
                    if (end < 0) break;
                }
                bodies[number] = text.Substring(start, (streamAt >= 0 && streamAt < end ? streamAt : end) - start);
                pos = end + 6;
            }
            int root = bodies.Where(b => Regex.IsMatch(b.Value, @"/Type\s*/Pages\b") && !b.Value.Contains("/Parent"))
                             .Select(b => b.Key).DefaultIfEmpty(-1).First();
            if (root < 0) throw new InvalidDataException("The PDF document has no page tree.");
            var pages = new List<Page>();
            AddPages(root, bodies, streams, pages);
            return pages;
        }

        private static void AddPages(int number, Dictionary<int, string> bodies, Dictionary<int, byte[]> streams, List<Page> pages)
        {
            string body;
            if (!bodies.TryGetValue(number, out body)) return;
            Match kids = Regex.Match(body, @"/Kids\s*\[([^\]]*)\]");
            if (kids.Success)
            {
                foreach (Match kid in Regex.Matches(kids.Groups[1].Value, @"(\d+)\s+\d+\s+R")) AddPages(int.Parse(kid.Groups[1].Value), bodies, streams, pages);
                return;
            }
            Match box = Regex.Match(body, @"/MediaBox\s*\[\s*(\S+)\s+(\S+)\s+(\S+)\s+(\S+)\s*\]");
            var page = box.Success ? new Page(D(box.Groups[3].Value) - D(box.Groups[1].Value), D(box.Groups[4].Value) - D(box.Groups[2].Value)) : new Page(612, 792);
            var images = new Dictionary<string, int>();
            foreach (Match x in Regex.Matches(body, @"/(Im\d+)\s+(\d+)\s+\d+\s+R")) images[x.Groups[1].Value] = int.Parse(x.Groups[2].Value);
            Match contents = Regex.Match(body, @"/Contents\s*(\[[^\]]*\]|\d+\s+\d+\s+R)");
            var content = new StringBuilder();
            if (contents.Success)
                foreach (Match r in Regex.Matches(contents.Groups[1].Value, @"(\d+)\s+\d+\s+R"))
                {
                    int no = int.Parse(r.Groups[1].Value);
                    if (!streams.ContainsKey(no)) continue;
                    content.Append(Latin1.GetString(bodies[no].Contains("/FlateDecode") ? Inflate(streams[no]) : streams[no])).Append('\n');
                }
            foreach (Match t in Regex.Matches(content.ToString(), @"BT\s*/\w+\s+(\S+)\s+Tf\s+(\S+)\s+(\S+)\s+Td\s*\(((?:\\.|[^\\)])*)\)\s*Tj\s*ET", RegexOptions.Singleline))
                page.Texts.Add(new TextItem { Size = D(t.Groups[1].Value), X = D(t.Groups[2].Value), Y = D(t.Groups[3].Value), Text = Unescape(t.Groups[4].Value) });
            foreach (Match d in Regex.Matches(content.ToString(), @"q\s+(\S+)\s+0\s+0\s+(\S+)\s+(\S+)\s+(\S+)\s+cm\s*/(\w+)\s+Do\s+Q"))
            {
                int no;
                if (!images.TryGetValue(d.Groups[5].Value, out no) || !streams.ContainsKey(no) || !bodies[no].Contains("/DCTDecode")) continue;
                double x = D(d.Groups[3].Value), y = D(d.Groups[4].Value);
                page.Images.Add(new ImageItem
                {
                    Jpeg = streams[no],
                    PixelWidth = int.Parse(Regex.Match(bodies[no], @"/Width\s+(\d+)").Groups[1].Value),
                    PixelHeight = int.Parse(Regex.Match(bodies[no], @"/Height\s+(\d+)").Groups[1].Value),
                    Rect = new Rectangle(x, y, x + D(d.Groups[1].Value), y + D(d.Groups[2].Value))
                });
            }
            pages.Add(page);
        }

        private static byte[] Stream(string dictionary, byte[] data)
        {
            byte[] head = Latin1.GetBytes("<< " + dictionary + " /Length " + data.Length + " >>\nstream\n");
            byte[] tail = Latin1.GetBytes("\nendstream");
            return head.Concat(data).Concat(tail).ToArray();
        }

        /// <summary>zlib framing (header, raw deflate, Adler-32) as FlateDecode wants it.</summary>
        private static byte[] Deflate(byte[] raw)
        {
            using (var output = new MemoryStream())
            {
                output.WriteByte(0x78);
                output.WriteByte(0x9C);
                using (var deflate = new DeflateStream(output, CompressionLevel.Optimal, true)) deflate.Write(raw, 0, raw.Length);
                uint a = 1, b = 0;
                foreach (byte value in raw) { a = (a + value) % 65521; b = (b + a) % 65521; }
                uint adler = (b << 16) | a;
                output.Write(new[] { (byte)(adler >> 24), (byte)(adler >> 16), (byte)(adler >> 8), (byte)adler }, 0, 4);
                return output.ToArray();
            }
        }

        private static byte[] Inflate(byte[] data)
        {
            using (var input = new MemoryStream(data, 2, data.Length - 2))
            using (var inflate = new DeflateStream(input, CompressionMode.Decompress))
            using (var output = new MemoryStream())
            {
                inflate.CopyTo(output);
                return output.ToArray();
            }
        }

        private static void WriteText(Stream output, string text)
        {
            byte[] bytes = Latin1.GetBytes(text);
            output.Write(bytes, 0, bytes.Length);
        }

        private static string Escape(string text)
        {
            var sb = new StringBuilder();
            foreach (char c in text)
            {
                if (c == '\\' || c == '(' || c == ')') sb.Append('\\').Append(c);
                else if (c >= 32 && c < 127) sb.Append(c);
                else if (c >= 160 && c <= 255) sb.Append('\\').Append(Convert.ToString(c, 8).PadLeft(3, '0'));
                else sb.Append(c == '\t' ? ' ' : '?');
            }
            return sb.ToString();
        }

        private static string Unescape(string text)
        {
            return Regex.Replace(text, @"\\([0-7]{1,3}|.)", m =>
            {
                string v = m.Groups[1].Value;
                if (char.IsDigit(v[0])) return ((char)Convert.ToInt32(v, 8)).ToString();
                switch (v[0]) { case 'n': return "\n"; case 'r': return "\r"; case 't': return "\t"; default: return v; }
            });
        }

        private static string N(double value) => value.ToString("0.##", CultureInfo.InvariantCulture);

        private static double D(string value) => double.Parse(value, CultureInfo.InvariantCulture);
    }
}
