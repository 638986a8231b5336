using System.Globalization;
using System.Resources;

namespace DraneRel.Properties
{
    /// <summary>
    /// The ribbon's strings (Resources.resx), looked up in the current UI culture.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                {
                    resourceManager = new ResourceManager("DraneRel.Properties.Resources", typeof(Resources).Assembly);
                }

                return resourceManager;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string RIB_BUY_LabelTitle_RESID => ResourceManager.GetString("RIB_BUY_LabelTitle_RESID", Culture);
        internal static string RIB_BUY_TooltipTitle_RESID => ResourceManager.GetString("RIB_BUY_TooltipTitle_RESID", Culture);
        internal static string RIB_BUY_TooltipDescription_RESID => ResourceManager.GetString("RIB_BUY_TooltipDescription_RESID", Culture);
        internal static string RIB_COL_DATE_FM_LabelTitle_RESID => ResourceManager.GetString("RIB_COL_DATE_FM_LabelTitle_RESID", Culture);
        internal static string RIB_QUICK_UNZIP_LabelTitle_RESID => ResourceManager.GetString("RIB_QUICK_UNZIP_LabelTitle_RESID", Culture);
        internal static string RIB_REGISTER_LabelTitle_RESID => ResourceManager.GetString("RIB_REGISTER_LabelTitle_RESID", Culture);
        internal static string RIB_REGISTER_TooltipTitle_RESID => ResourceManager.GetString("RIB_REGISTER_TooltipTitle_RESID", Culture);
        internal static string RIB_SAVE_AS1_LabelTitle_RESID => ResourceManager.GetString("RIB_SAVE_AS1_LabelTitle_RESID", Culture);
        internal static string RIB_SAVE_AS1_TooltipDescription_RESID => ResourceManager.GetString("RIB_SAVE_AS1_TooltipDescription_RESID", Culture);
        internal static string RIB_TAB_BUYNOW_LabelTitle_RESID => ResourceManager.GetString("RIB_TAB_BUYNOW_LabelTitle_RESID", Culture);
        internal static string RIB_TAB_UPGRADE_LabelTitle_RESID => ResourceManager.GetString("RIB_TAB_UPGRADE_LabelTitle_RESID", Culture);
        internal static string RIB_ZIP_FILES_LabelTitle_RESID => ResourceManager.GetString("RIB_ZIP_FILES_LabelTitle_RESID", Culture);
        internal static string RIB_ZIP_FILES_TooltipTitle_RESID => ResourceManager.GetString("RIB_ZIP_FILES_TooltipTitle_RESID", Culture);
        internal static string RIB_ZIP_FILES_TooltipDescription_RESID => ResourceManager.GetString("RIB_ZIP_FILES_TooltipDescription_RESID", Culture);
        internal static string S_RIB_SORT_DATE_MODIFIED_LABEL_TITLE => ResourceManager.GetString("S_RIB_SORT_DATE_MODIFIED_LABEL_TITLE", Culture);
        internal static string S_SUBSCRIBENOW => ResourceManager.GetString("S_SUBSCRIBENOW", Culture);
    }
}
