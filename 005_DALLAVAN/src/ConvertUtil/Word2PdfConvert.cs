#region

using System;
using Aspose.Words;
using Aspose.Words.Saving;
using DALLAVAN.Util;

#endregion

namespace DALLAVAN.ConvertUtil
{
    internal class Word2PdfConvert : AbstractConvert, IConvert
    {
        private Document wordFile = null;

        private PdfSaveOptions options = null;

        private bool hasMotw;

        public Word2PdfConvert(string srcPath)
        {
            try
            {
                // The mark is checked before loading, so a load failure does not skip the check.
                hasMotw = DALLAVAN.ConvertUtil.MotwHelper.HasMotwZoneId3(srcPath);
                wordFile = new Document(srcPath);
                options = new PdfSaveOptions();
                options.JpegQuality = 40;
                options.TextCompression = PdfTextCompression.Flate;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// The resolved mode may differ from the requested one. Unknown values become PDF 1.7.
        /// </summary>
        private void InitComplianceMode(PDFComplianceMode mode)
        {
            PDFComplianceMode _mode = RegeditOperation.GetAdminPdfCompalianceMode(mode);

            switch (_mode)
            {
                case PDFComplianceMode.PDF_17:
                    options.Compliance = PdfCompliance.Pdf17;
                    break;
                case PDFComplianceMode.PDF_UA1:
                    // Aspose.Words names this level PdfUa1, unlike the PdfUa member in Slides.
                    options.Compliance = PdfCompliance.PdfUa1;
                    break;
                default:
                    options.Compliance = PdfCompliance.Pdf17;
                    break;
            }
        }
    }
}
