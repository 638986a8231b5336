using DraneRel.Utils;
using System;

namespace HomePage.Util
{
    public static class CommonOperations
    {
        /// <summary>
        /// The gate that redirects a page name, with the product's identity, to the web page for
        /// it.
        /// </summary>
        public const string WzGateBaseURL = "https://www.vendor.example/wzgate";

        /// <summary>
        /// The gate address of a home page web page (e.g. "highlights", "inappsupport") for this
        /// installation: the manager's VID, XAT and software version and the UI language.
        /// </summary>
        public static string FormWzGateURL(string page)
        {
            var manager = HomePageManager.Instance;
            return FormWzGateURL(page, manager.VID, manager.XAT, manager.SoftwareVersion, RegistryOperation.GetQuavoTorInstalledUILangID());
        }

        public static string FormWzGateURL(string page, string vid, string xat, string softwareVersion, int uiLangID)
        {
            return string.Format("{0}?pg={1}&vid={2}&xat={3}&ver={4}&lang={5}",
                WzGateBaseURL,
                Uri.EscapeDataString(page ?? string.Empty),
                Uri.EscapeDataString(vid ?? string.Empty),
                Uri.EscapeDataString(xat ?? string.Empty),
                Uri.EscapeDataString(softwareVersion ?? string.Empty),
                RegeditOperation.LangIDToShortName(uiLangID, true));
        }
    }
}
