#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using DALLAVAN.ConvertUtil;

#endregion

namespace DALLAVAN
{
    /// <summary>
    /// The class the product creates and drives through DALLAVANInterface: it keeps the sources,
    /// picks a converter by extension, and keeps the last error for GetErrorCode and
    /// GetErrorDescription.
    /// </summary>
    [ComVisible(true)]
    [Guid("BE186913-0759-4C39-9A41-7CC7F5F51947")]
    [ClassInterface(ClassInterfaceType.None)]
    public class DALLAVANClass : DALLAVANInterface
    {
        /// <summary>
        /// The product's licence file, looked up by name as the libraries look up a licence.
        /// </summary>
        private const string LicenseFile = "Aspose.Total.lic";

        /// <summary>
        /// These are matched against the lower-cased extension, so entries must be lower case and
        /// include the dot. Every one goes to Word2PdfConvert.
        /// </summary>
        private static readonly string[] WordExtensions = { ".doc", ".docx", ".docm", ".dot", ".dotx", ".dotm", ".rtf" };

        /// <summary>
        /// This must list the same extensions OtherFormat2PdfConvert loads. Otherwise a file passes
        /// IsSupported and then fails in that constructor.
        /// </summary>
        private static readonly string[] OtherExtensions = { ".htm", ".html", ".tex", ".xps" };

        /// <summary>
        /// Full paths in the order given. The list is emptied whenever a source is rejected.
        /// </summary>
        private readonly List<string> sourceFiles = new List<string>();

        private ErrorNum errorCode = ErrorNum.NONE;

        private string errorDescription = "";

        private bool isLicensed;

        private int pdfResolution = 100;

        private int jpegQuality = 90;

        private bool acceptAllRevisions = true;

        private PDFComplianceMode complianceMode = PDFComplianceMode.PDF_17;

        /// <summary>
        /// Volatile because Abort may set it from another thread while Transform reads it between
        /// sources.
        /// </summary>
        private volatile bool aborted;

        public bool InitLicense()
        {
            SetError(ErrorNum.NONE, "");
            // An earlier Abort is cleared as well as the last error.
            aborted = false;
            try
            {
                new Aspose.Words.License().SetLicense(LicenseFile);
                new Aspose.Slides.License().SetLicense(LicenseFile);
                new Aspose.Pdf.License().SetLicense(LicenseFile);
                isLicensed = true;
            }
            catch (Exception e)
            {
                // Unlicensed, the libraries still convert; the failure is only reported.
                isLicensed = false;
                SetError(ErrorNum.INITERROR, "The licence could not be set: " + e.Message);
            }
            // False leaves SetComplianceMode without effect.
            return isLicensed;
        }

        public bool SetSourceFile(string sourceFile)
        {
            return SetSources(new[] { sourceFile });
        }

        public bool SetMultiSourceFile(string sourceFile)
        {
            // Commas separate the names, names are trimmed and blank ones dropped, so "a.doc,
            // ,b.docx" gives two sources.
            return SetSources((sourceFile ?? "").Split(','));
        }

        /// <summary>
        /// One source is converted straight to outputFile. Several are converted one by one and
        /// their pages joined, in order, into outputFile.
        /// </summary>
        public bool Transform(string outputFile, bool isReadonly = false, bool removeWordComments = false)
        {
            SetError(ErrorNum.NONE, "");
            // Each Transform starts un-aborted, so an Abort made between runs does not stop the
            // next one.
            aborted = false;
            if (sourceFiles.Count == 0 || string.IsNullOrWhiteSpace(outputFile))
            {
                SetError(ErrorNum.FILEERROR, "No source file or no output file is set.");
                return false;
            }
            // One parameter set per output, where only the output path differs between sources.
            Func<string, TransParam> param = output => new TransParam
            {
                OutputFile = output,
                IsReadonly = isReadonly,
                PDFComplianceMode = complianceMode,
                RemoveWordComments = removeWordComments,
                AcceptAllRevisions = acceptAllRevisions
            };
            // A single source skips the temp parts and the join.
            if (sourceFiles.Count == 1)
            {
                return Convert(sourceFiles[0], param(outputFile));
            }

            var parts = new List<string>();
            var documents = new List<Aspose.Pdf.Document>();
            try
            {
                foreach (string source in sourceFiles)
                {
                    // Each part gets a unique name in the temp folder, so parts never collide with
                    // each other or with the shared temp PDF.
                    parts.Add(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pdf"));
                    // The path is added before converting, so finally deletes a part even when its
                    // conversion fails halfway. The first failure stops the run and keeps
                    // Convert's error.
                    if (!Convert(source, param(parts.Last())))
                    {
                        return false;
                    }
                }
                using (var merged = new Aspose.Pdf.Document())
                {
                    foreach (string part in parts)
                    {
                        // The part documents stay open in documents until after the save and are
                        // disposed only in finally.
                        documents.Add(new Aspose.Pdf.Document(part));
                        merged.Pages.Add(documents.Last().Pages);
                    }
                    merged.Save(outputFile);
                }
                // The joined file is marked when any source carries the mark.
                if (sourceFiles.Any(MotwHelper.HasMotwZoneId3))
                {
                    MotwHelper.WriteMotw(outputFile, MotwHelper.UrlZone.Internet);
                }
                return true;
            }
            catch (Exception e)
            {
                SetError(ErrorNum.CONVERTFAILEDERROR, "The PDF files could not be joined: " + e.Message);
                return false;
            }
            finally
            {
                documents.ForEach(d => d.Dispose());
                // Parts are deleted on every path: success, failure or abort. A part that was
                // never written is skipped.
                parts.Where(File.Exists).ToList().ForEach(File.Delete);
            }
        }

        public int GetErrorCode()
        {
            return (int)errorCode;
        }

        public string GetErrorDescription()
        {
            return errorDescription;
        }

        public void SetPDFResolution(int value)
        {
            pdfResolution = value;
        }

        public void SetJPEGQuality(int value)
        {
            jpegQuality = value;
        }

        /// <summary>
        /// Stops a running Transform before its next source.
        /// </summary>
        public void Abort()
        {
            aborted = true;
        }

        public void SetAcceptAllRevisions(bool value)
        {
            acceptAllRevisions = value;
        }

        /// <summary>
        /// Takes effect only once InitLicense has set the licence.
        /// </summary>
        public void SetComplianceMode(int value)
        {
            // Before a licence, the request is ignored and the earlier mode stays. Any int is
            // stored, and a value that names no mode ends in the converters' default branch, PDF
            // 1.7, unless the policy overrides it.
            if (isLicensed)
            {
                complianceMode = (PDFComplianceMode)value;
            }
        }

        private bool SetSources(IEnumerable<string> files)
        {
            SetError(ErrorNum.NONE, "");
            sourceFiles.Clear();
            // Null and blank names are skipped, not rejected.
            foreach (string file in files.Select(f => (f ?? "").Trim()).Where(f => f.Length > 0))
            {
                if (!File.Exists(file))
                {
                    SetError(ErrorNum.FILEERROR, "The source file does not exist: " + file);
                }
                else if (!IsSupported(file))
                {
                    SetError(ErrorNum.FILEVERSIONERROR, "The source file's format is not supported: " + file);
                }
                else
                {
                    // Sources are stored as full paths, so later work does not depend on the
                    // current directory.
                    sourceFiles.Add(Path.GetFullPath(file));
                    continue;
                }
                // One bad name rejects the whole list and leaves no sources set.
                sourceFiles.Clear();
                return false;
            }
            if (sourceFiles.Count == 0)
            {
                SetError(ErrorNum.FILEERROR, "No source file is given.");
                return false;
            }
            return true;
        }

        private static bool IsSupported(string file)
        {
            string extension = Path.GetExtension(file).ToLowerInvariant();
            // .ppt and .pptx are matched directly here, as in CreateConverter.
            return WordExtensions.Contains(extension) || extension == ".ppt" || extension == ".pptx" || OtherExtensions.Contains(extension);
        }

        private static IConvert CreateConverter(string source)
        {
            string extension = Path.GetExtension(source).ToLowerInvariant();
            if (WordExtensions.Contains(extension))
            {
                return new Word2PdfConvert(source);
            }
            if (extension == ".ppt")
            {
                return new PPT2PdfConvert(source);
            }
            if (extension == ".pptx")
            {
                return new PPTX2PdfConvert(source);
            }
            // Only extensions IsSupported accepted reach here, so what remains is HTML, TeX or
            // XPS.
            return new OtherFormat2PdfConvert(source);
        }

        private bool Convert(string source, TransParam param)
        {
            // This is checked before each source, so Abort never interrupts a source
            // mid-conversion.
            if (aborted)
            {
                SetError(ErrorNum.CONVERTFAILEDERROR, "The conversion was aborted.");
                return false;
            }
            IConvert converter;
            try
            {
                // The constructors load the source, so an unreadable file fails here rather than
                // in Output.
                converter = CreateConverter(source);
            }
            catch (Exception e)
            {
                SetError(ErrorNum.CONVERTERROR, "The source file could not be loaded: " + source + ": " + e.Message);
                return false;
            }
            // These are set before Output, though they matter only for read-only output.
            converter.SetPDFResolution(pdfResolution);
            converter.SetJPGQuality(jpegQuality);
            // Output reports failure by returning false, not by throwing.
            bool converted = converter.Output(param);
            // Cleanup runs whether or not Output succeeded, because the TeX load happened in the
            // constructor.
            try
            {
                // A TeX load leaves intermediate files beside the source.
                (converter as OtherFormat2PdfConvert)?.RemoveIntermediateFiles(source, Path.GetDirectoryName(Path.GetFullPath(source)));
            }
            catch (Exception)
            {
                // Files left behind do not spoil the PDF.
            }
            if (!converted)
            {
                // The error is set after cleanup, whose own failure is ignored.
                SetError(ErrorNum.CONVERTFAILEDERROR, "The conversion to PDF failed: " + source);
            }
            return converted;
        }

        private void SetError(ErrorNum code, string description)
        {
            errorCode = code;
            errorDescription = description;
        }
    }
}
