#region

using System.IO;
using System.Threading;
using Aspose.Pdf;
using Aspose.Pdf.Devices;

#endregion

namespace DALLAVAN.ConvertUtil
{
    /// <summary>
    /// What the converters share: the resolution and JPEG quality of read-only output, and the one
    /// temp PDF that read-only output passes through, guarded by tempPDFMutex.
    /// </summary>
    internal abstract class AbstractConvert
    {
        protected const string TEMP_PDF = "DALLAVAN_TEMP.pdf";

        protected static readonly Mutex tempPDFMutex = new Mutex(false, "DALLAVAN_TEMP_PDF");

        private int pdfResolution = 100;

        private int jpgQuality = 90;

        public abstract bool Output(TransParam param);

        public void SetPDFResolution(int value)
        {
            pdfResolution = value;
        }

        public void SetJPGQuality(int level)
        {
            jpgQuality = level;
        }

        /// <summary>
        /// The system temp folder, ending with a separator so that TEMP_PDF can be appended.
        /// </summary>
        protected static string GetSystemTempDir()
        {
            string dir = Path.GetTempPath();
            return dir.EndsWith(Path.DirectorySeparatorChar.ToString()) ? dir : dir + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// Writes a read-only copy of the PDF: each page becomes one JPEG image of the page at the
        /// resolution and quality set, so no text is left to edit or copy.
        /// </summary>
        protected void ConvertTOImageLikePDF(Document pdf, string outFile)
        {
            using (pdf)
            using (Document imagePdf = new Document())
            {
                JpegDevice device = new JpegDevice(new Resolution(pdfResolution), jpgQuality);
                foreach (Page page in pdf.Pages)
                {
                    using (MemoryStream image = new MemoryStream())
                    {
                        device.Process(page, image);
                        Page imagePage = imagePdf.Pages.Add();
                        imagePage.SetPageSize(page.Rect.Width, page.Rect.Height);
                        imagePage.AddImage(image, new Rectangle(0, 0, page.Rect.Width, page.Rect.Height));
                    }
                }
                imagePdf.Save(outFile);
            }
        }
    }
}
