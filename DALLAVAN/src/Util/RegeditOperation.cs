using System;
using System.Globalization;
using Microsoft.Win32;

namespace DALLAVAN.Util
{
    /// <summary>
    /// Registry-backed settings of the conversion.
    /// </summary>
    internal class RegeditOperation
    {
        private const string WzPolicyKey = @"Software\QuavoTor Computing\QuavoTor\Policies";
        private const string WzPdfComplianceModeKey = @"PdfComplianceMode";

        /// <summary>
        /// An administrator may fix the compliance mode under the HKLM policy key. A value that
        /// names a known mode by its number, as a string or a DWORD, overrides the requested mode;
        /// a missing key or any other value leaves the requested mode.
        /// </summary>
        public static PDFComplianceMode GetAdminPdfComplianceMode(PDFComplianceMode mode)
        {
            using (var regeditWzPolicyKey = Registry.LocalMachine.OpenSubKey(WzPolicyKey))
            {
                int value;
                if (regeditWzPolicyKey != null
                    && int.TryParse(Convert.ToString(regeditWzPolicyKey.GetValue(WzPdfComplianceModeKey), CultureInfo.InvariantCulture), out value)
                    && Enum.IsDefined(typeof(PDFComplianceMode), value))
                {
                    return (PDFComplianceMode)value;
                }
            }
            return mode;
        }
    }
}
