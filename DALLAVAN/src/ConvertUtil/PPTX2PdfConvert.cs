/*
 * Converts a presentation loaded with Aspose.Slides to PDF, using PdfOptions fixed in the
 * constructor. Output sets compliance on each call, then saves either straight to the target or,
 * when read-only, into the temp PDF guarded by tempPDFMutex and on through ConvertTOImageLikePDF.
 * If the source was zone 3, it then marks the output as Internet.
 */
#region

using System;
using Aspose.Slides;
using Aspose.Slides.Export;
using DALLAVAN.Util;

#endregion

namespace DALLAVAN.ConvertUtil
{
    internal class PPTX2PdfConvert : AbstractConvert, IConvert
    {
        private Presentation pptxPres = null;

        private PdfOptions options = null;

        private bool hasMotw;

        public PPTX2PdfConvert(string srcPath)
        {
            try
            {
                hasMotw = DALLAVAN.ConvertUtil.MotwHelper.HasMotwZoneId3(srcPath);
                pptxPres = new Presentation(srcPath);
                options = new PdfOptions();
                // These stay the same for every save: JPEG quality 40, metafiles as PNG and Flate
                // text compression.
                options.JpegQuality = 40;
                options.SaveMetafilesAsPng = true;
                options.TextCompression = PdfTextCompression.Flate;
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
                // Compliance is written into options here, so it reflects the current call's mode.
                InitComplianceMode(param.PDFComplianceMode);
                if (param.IsReadonly)
                {
                    tempPDFMutex.WaitOne();
                    pptxPres.Save(GetSystemTempDir() + TEMP_PDF, SaveFormat.Pdf, options);
                    ConvertTOImageLikePDF(new Aspose.Pdf.Document(GetSystemTempDir() + TEMP_PDF), param.OutputFile);
                    tempPDFMutex.ReleaseMutex();
                }
                else
                {
                    pptxPres.Save(param.OutputFile, SaveFormat.Pdf, options);
                }

                // The mark needs the saved file, since WriteMotw returns early for a missing path.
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
        /// The mode is first passed through RegeditOperation. PDF_UA1 becomes PdfUa, and everything
        /// else, PDF_17 included, becomes Pdf17.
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
