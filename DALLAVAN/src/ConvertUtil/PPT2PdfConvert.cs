/*
 * Loads a PowerPoint file with Aspose.Slides and writes it as PDF through PdfOptions built once in
 * the constructor. Each Output call first sets the compliance level. It then saves directly or,
 * for read-only output, through the shared temp PDF under tempPDFMutex before
 * ConvertTOImageLikePDF. Finally it copies the source's zone-3 mark to the output.
 */
#region

using System;
using Aspose.Slides;
using Aspose.Slides.Export;
using DALLAVAN.Util;

#endregion

namespace DALLAVAN.ConvertUtil
{
    internal class PPT2PdfConvert : AbstractConvert, IConvert
    {
        private Presentation pptPres = null;

        private PdfOptions options = null;

        private bool hasMotw;

        public PPT2PdfConvert(string srcPath)
        {
            try
            {
                hasMotw = DALLAVAN.ConvertUtil.MotwHelper.HasMotwZoneId3(srcPath);
                pptPres = new Presentation(srcPath);
                options = new PdfOptions();
                // These settings hold for every Output: JPEG quality 40, Flate-compressed text and
                // metafiles saved as PNG.
                options.JpegQuality = 40;
                options.TextCompression = PdfTextCompression.Flate;
                options.SaveMetafilesAsPng = true;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public override bool Output(TransParam param)
        {
            try
            {
                // This sets options.Compliance before either save path uses options.
                InitComplianceMode(param.PDFComplianceMode);
                if (param.IsReadonly)
                {
                    tempPDFMutex.WaitOne();
                    pptPres.Save(GetSystemTempDir() + TEMP_PDF, SaveFormat.Pdf, options);
                    ConvertTOImageLikePDF(new Aspose.Pdf.Document(GetSystemTempDir() + TEMP_PDF), param.OutputFile);
                    tempPDFMutex.ReleaseMutex();
                }
                else
                {
                    pptPres.Save(param.OutputFile, SaveFormat.Pdf, options);
                }

                // This runs after the save, because WriteMotw skips a file that does not exist.
                if (hasMotw)
                {
                    MotwHelper.WriteMotw(param.OutputFile, MotwHelper.UrlZone.Internet);
                }

                return true;
            }
            catch (Exception)
            {
                if (param.IsReadonly)
                {
                    tempPDFMutex.ReleaseMutex();
                }
                return false;
            }
        }

        /// <summary>
        /// The mode is first resolved through RegeditOperation. Only PDF_UA1 maps to PdfUa; PDF_17
        /// and any other value give Pdf17.
        /// </summary>
        private void InitComplianceMode(PDFComplianceMode mode)
        {
            switch (RegeditOperation.GetAdminPdfComplianceMode(mode))
            {
                case PDFComplianceMode.PDF_17:
                    options.Compliance = PdfCompliance.Pdf17;
                    break;
                case PDFComplianceMode.PDF_UA1:
                    options.Compliance = PdfCompliance.PdfUa;
                    break;
                default:
                    options.Compliance = PdfCompliance.Pdf17;
                    break;
            }
        }
    }
}
