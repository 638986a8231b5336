namespace HomePage.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Strongly typed access to Resources.resx, in the form the resource generator writes. Public,
    /// so that XAML can reach the strings through x:Static.
    /// </summary>
    public class Resources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        public static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("HomePage.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        public static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        public static string REGISTER
        {
            get { return ResourceManager.GetString("REGISTER", resourceCulture); }
        }

        public static string REGISTER_UPGRADE
        {
            get { return ResourceManager.GetString("REGISTER_UPGRADE", resourceCulture); }
        }

        public static string UNLICENSED_INFO
        {
            get { return ResourceManager.GetString("UNLICENSED_INFO", resourceCulture); }
        }

        public static string LICENSED_INFO_1
        {
            get { return ResourceManager.GetString("LICENSED_INFO_1", resourceCulture); }
        }

        public static string LICENSED_INFO_2
        {
            get { return ResourceManager.GetString("LICENSED_INFO_2", resourceCulture); }
        }

        public static string GRACE_REMAIN_TITLE
        {
            get { return ResourceManager.GetString("GRACE_REMAIN_TITLE", resourceCulture); }
        }

        public static string GRACE_EXPRIED_TITLE
        {
            get { return ResourceManager.GetString("GRACE_EXPRIED_TITLE", resourceCulture); }
        }

        public static string TRIAL_REMAIN_TITLE
        {
            get { return ResourceManager.GetString("TRIAL_REMAIN_TITLE", resourceCulture); }
        }

        public static string TRIAL_REMAIN_DAYS
        {
            get { return ResourceManager.GetString("TRIAL_REMAIN_DAYS", resourceCulture); }
        }

        public static string TRIAL_EXPIRED_TITLE
        {
            get { return ResourceManager.GetString("TRIAL_EXPIRED_TITLE", resourceCulture); }
        }

        public static string SUBSCRIBE
        {
            get { return ResourceManager.GetString("SUBSCRIBE", resourceCulture); }
        }

        public static string SUBSCRIBE_SUCESS
        {
            get { return ResourceManager.GetString("SUBSCRIBE_SUCESS", resourceCulture); }
        }

        public static string SIGN_IN
        {
            get { return ResourceManager.GetString("SIGN_IN", resourceCulture); }
        }

        public static string CLOSE
        {
            get { return ResourceManager.GetString("CLOSE", resourceCulture); }
        }

        public static string EXIT
        {
            get { return ResourceManager.GetString("EXIT", resourceCulture); }
        }

        public static string PAGE_UPDATE
        {
            get { return ResourceManager.GetString("PAGE_UPDATE", resourceCulture); }
        }

        public static string PAGE_NEW
        {
            get { return ResourceManager.GetString("PAGE_NEW", resourceCulture); }
        }

        public static string PAGE_OPEN
        {
            get { return ResourceManager.GetString("PAGE_OPEN", resourceCulture); }
        }

        public static string PAGE_HIGHLIGHTS
        {
            get { return ResourceManager.GetString("PAGE_HIGHLIGHTS", resourceCulture); }
        }

        public static string PAGE_SUPPORT
        {
            get { return ResourceManager.GetString("PAGE_SUPPORT", resourceCulture); }
        }

        public static string PAGE_KNOWLEDGE
        {
            get { return ResourceManager.GetString("PAGE_KNOWLEDGE", resourceCulture); }
        }

        public static string PAGE_SUBMIT_IDEAS
        {
            get { return ResourceManager.GetString("PAGE_SUBMIT_IDEAS", resourceCulture); }
        }

        public static string PAGE_ABOUT
        {
            get { return ResourceManager.GetString("PAGE_ABOUT", resourceCulture); }
        }

        public static string PAGE_ALL_APPS
        {
            get { return ResourceManager.GetString("PAGE_ALL_APPS", resourceCulture); }
        }

        public static string APP_COURIER
        {
            get { return ResourceManager.GetString("APP_COURIER", resourceCulture); }
        }

        public static string APP_SAFESHARE
        {
            get { return ResourceManager.GetString("APP_SAFESHARE", resourceCulture); }
        }

        public static string APP_PDF
        {
            get { return ResourceManager.GetString("APP_PDF", resourceCulture); }
        }

        public static string APP_DUPLICATE_FILES
        {
            get { return ResourceManager.GetString("APP_DUPLICATE_FILES", resourceCulture); }
        }

        public static string APP_IMAGE_MANAGER
        {
            get { return ResourceManager.GetString("APP_IMAGE_MANAGER", resourceCulture); }
        }

        public static string APP_SBKUP
        {
            get { return ResourceManager.GetString("APP_SBKUP", resourceCulture); }
        }

        public static string HIDE_DETAILS
        {
            get { return ResourceManager.GetString("HIDE_DETAILS", resourceCulture); }
        }

        public static string GO_BACK
        {
            get { return ResourceManager.GetString("GO_BACK", resourceCulture); }
        }

        public static string INSTALL_WEBVIEW
        {
            get { return ResourceManager.GetString("INSTALL_WEBVIEW", resourceCulture); }
        }

        public static string ABOUT_C4U
        {
            get { return ResourceManager.GetString("ABOUT_C4U", resourceCulture); }
        }

        public static string ABOUT_HOMEPAGE
        {
            get { return ResourceManager.GetString("ABOUT_HOMEPAGE", resourceCulture); }
        }

        public static string ABOUT_ORDER_INFO
        {
            get { return ResourceManager.GetString("ABOUT_ORDER_INFO", resourceCulture); }
        }

        public static string UPDATE_AVAILABLE
        {
            get { return ResourceManager.GetString("UPDATE_AVAILABLE", resourceCulture); }
        }

        public static string WHATS_NEW
        {
            get { return ResourceManager.GetString("WHATS_NEW", resourceCulture); }
        }

        public static string UPDATE_NOW
        {
            get { return ResourceManager.GetString("UPDATE_NOW", resourceCulture); }
        }

        public static string SNOOZE
        {
            get { return ResourceManager.GetString("SNOOZE", resourceCulture); }
        }
    }
}
