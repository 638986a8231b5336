/*
 * Loads a Word document with Aspose.Words and saves it as PDF using PdfSaveOptions set up in the
 * constructor. Output applies the compliance level, and when asked accepts revisions and strips
 * comments in the loaded document. It then saves directly, or for read-only output goes via the
 * shared temp PDF and ConvertTOImageLikePDF. When the source had zone 3, it marks the output with
 * the Internet zone.
 */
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
                hasMotw = DALLAVAN.ConvertUtil.MotwHelper.HasMotwZoneId3(srcPath);
                wordFile = new Document(srcPath);
                options = new PdfSaveOptions();
                // JPEG quality 40 and Flate text compression apply to every save.
                options.JpegQuality = 40;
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
                // The effective mode comes from RegeditOperation, so it is resolved on every call.
                InitComplianceMode(param.PDFComplianceMode);
                // Revisions are accepted in the in-memory document, so the change remains for any
                // later Output on this instance.
                if (param.AcceptAllRevisions)
                {
                    wordFile.AcceptAllRevisions();
                }
                if (param.RemoveWordComments)
                {
                    // The deep search collects comments at any nesting level; clearing the
                    // collection removes them from the document for later calls as well.
                    wordFile.GetChildNodes(NodeType.Comment, true).Clear();
                }
                if (param.IsReadonly)
                {
                    // The temp PDF path is shared by every converter, so the mutex is held until the
                    // image-only PDF has been written from it.
                    tempPDFMutex.WaitOne();
                    wordFile.Save(GetSystemTempDir() + TEMP_PDF, options);
                    ConvertTOImageLikePDF(new Aspose.Pdf.Document(GetSystemTempDir() + TEMP_PDF), param.OutputFile);
                    tempPDFMutex.ReleaseMutex();
                }
                else
                {
                    wordFile.Save(param.OutputFile, options);
                }

                // This runs after the save, because WriteMotw needs the output file to exist.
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

        private void InitComplianceMode(PDFComplianceMode mode)
        {
            // PDF_UA1 maps to PdfUa1; PDF_17 and any other value fall back to Pdf17.
            switch (RegeditOperation.GetAdminPdfComplianceMode(mode))
            {
                case PDFComplianceMode.PDF_17:
                    options.Compliance = PdfCompliance.Pdf17;
                    break;
                case PDFComplianceMode.PDF_UA1:
                    options.Compliance = PdfCompliance.PdfUa1;
                    break;
                default:
                    options.Compliance = PdfCompliance.Pdf17;
                    break;
            }
        }
    }
}
