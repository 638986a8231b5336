namespace DALLAVAN.ConvertUtil
{
    /// <summary>
    /// What one Output call is asked for. The Word options are read by Word2PdfConvert only.
    /// </summary>
    public class TransParam
    {
        public string OutputFile { get; set; }

        public bool IsReadonly { get; set; }

        public PDFComplianceMode PDFComplianceMode { get; set; } = PDFComplianceMode.PDF_17;

        public bool RemoveWordComments { get; set; }

        public bool AcceptAllRevisions { get; set; } = true;
    }
}
