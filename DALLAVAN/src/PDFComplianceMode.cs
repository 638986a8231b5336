namespace DALLAVAN
{
    /// <summary>
    /// PDF标准化模式
    /// </summary>
    public enum PDFComplianceMode
    {
        /// <summary>
        /// Numbering starts at 1. The shown switches map any other value, including 0, to PDF 1.7.
        /// </summary>
        PDF_17 = 1,
        PDF_UA1 = 2
    }
}
