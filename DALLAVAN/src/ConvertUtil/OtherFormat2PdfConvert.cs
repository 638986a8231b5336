/*
 * Loads an HTML, TeX or XPS file into an Aspose.Pdf Document and saves it as PDF. The constructor
 * records whether the source carries a zone-3 mark; for TeX only, it also snapshots the full paths
 * of the files in the source's folder before loading. Output either saves directly or, for
 * read-only output, goes through the shared temp PDF and ConvertTOImageLikePDF under tempPDFMutex,
 * then marks the output. RemoveIntermediateFiles uses the snapshot afterwards, so it only deletes
 * anything after a TeX load.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using Aspose.Pdf;

#endregion

namespace DALLAVAN.ConvertUtil
{
    internal class OtherFormat2PdfConvert : AbstractConvert, IConvert
    {
        #region Fields

        private Document _document;

        /// <summary>
        /// This is set once in the constructor and read by each Output call to decide whether to
        /// mark the output.
        /// </summary>
        private bool hasMotw;

        #endregion

        private List<string> _fileListBeforeConvert = new List<string>();

        public OtherFormat2PdfConvert(string srcPath)
        {
            try
            {
                hasMotw = MotwHelper.HasMotwZoneId3(srcPath);
                // Matching ignores case and includes the dot, so ".HTML" or ".Tex" load as well; any
                // other extension reaches the default branch and throws NotSupportedException.
                switch (Path.GetExtension(srcPath).ToLowerInvariant())
                {
                    case ".htm":
                    case ".html":
                        _document = new Document(srcPath, new HtmlLoadOptions());
                        break;

                    case ".tex":
                        // The snapshot is taken before the Document is built, so files that appear
                        // during the load are not in it.
                        DirectoryInfo directoryInfo = new DirectoryInfo(Path.GetDirectoryName(srcPath));
                        foreach (FileInfo fileInfo in directoryInfo.GetFiles())
                        {
                            _fileListBeforeConvert.Add(fileInfo.FullName);
                        }
                        _document = new Document(srcPath, new TeXLoadOptions());
                        break;

                    case ".xps":
                        _document = new Document(srcPath, new XpsLoadOptions());
                        break;

                    default:
                        throw new NotSupportedException();
                }

            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Unlike the slide and Word converters, no compliance setting is applied here.
        /// </summary>
        public override bool Output(TransParam param)
        {
            try
            {
                if (param.IsReadonly)
                {
                    tempPDFMutex.WaitOne();
                    _document.Save(GetSystemTempDir() + TEMP_PDF);
                    this.ConvertTOImageLikePDF(new Document(GetSystemTempDir() + TEMP_PDF), param.OutputFile);
                    tempPDFMutex.ReleaseMutex();
                }
                else
                {
                    _document.Save(param.OutputFile);
                }

                // Marking comes after the save, because WriteMotw does nothing when the output
                // file does not exist yet.
                if (hasMotw)
                {
                    MotwHelper.WriteMotw(param.OutputFile, MotwHelper.UrlZone.Internet);
                }

                return true;
            }
            catch (Exception)
            {
                // Only the read-only branch takes the mutex, so only it releases the mutex here;
                // every exception ends as false.
                if (param.IsReadonly)
                {
                    tempPDFMutex.ReleaseMutex();
                }
                return false;
            }
        }

        /// <summary>
        /// Deletes non-PDF files in outputFolder that share the source's base name and were
        /// absent before the load. The snapshot lists the source's folder only, so nothing is deleted
        /// in any other folder, nor with an empty snapshot (any non-TeX source).
        /// The snapshot is then cleared, so a second call deletes nothing.
        /// </summary>
        public void RemoveIntermediateFiles(string sourceFileName, string outputFolder)
        {
            try
            {
                DirectoryInfo directory = new DirectoryInfo(outputFolder);
                FileInfo[] files = directory.GetFiles();
                foreach (FileInfo file in files)
                {
                    // Base names are compared exactly, case included. Example: source report.tex
                    // with snapshot {report.tex}; new report.aux is deleted, while report.pdf and
                    // Report.aux are kept.
                    if (Path.GetFileNameWithoutExtension(file.FullName).Equals(Path.GetFileNameWithoutExtension(sourceFileName)))
                    {
                        if (_fileListBeforeConvert.Exists(f => Path.GetDirectoryName(f) == file.DirectoryName) && !_fileListBeforeConvert.Contains(file.FullName))
                        {
                            if (!file.FullName.ToLower().EndsWith(".pdf", true, null))
                            {
                                if (File.Exists(file.FullName))
                                    File.Delete(file.FullName);
                            }
                        }
                    }
                }
                _fileListBeforeConvert.Clear();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
