//------------------------------------------------------------------------------
// Strings of the updater. English ships as the en-US satellite, like every other UI language.
//------------------------------------------------------------------------------

namespace DormeTix.Properties
{
    using System;

    /// <summary>
    /// A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        /// <summary>
        /// Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("DormeTix.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Overrides the current thread's CurrentUICulture property for all
        /// resource lookups using this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>
        /// Looks up a localized string similar to QuavoTor
        /// </summary>
        internal static string COMPONENT_NAME
        {
            get { return ResourceManager.GetString("COMPONENT_NAME", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to {0} is being updated. Please wait until the update has finished.
        /// </summary>
        internal static string COMPONENT_UPDATING
        {
            get { return ResourceManager.GetString("COMPONENT_UPDATING", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to QuavoTor Updater
        /// </summary>
        internal static string QUAVOTOR_UPDATER_NAME
        {
            get { return ResourceManager.GetString("QUAVOTOR_UPDATER_NAME", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to QuavoTor is up to date.
        /// </summary>
        internal static string QUAVOTOR_UP_TO_DATE
        {
            get { return ResourceManager.GetString("QUAVOTOR_UP_TO_DATE", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Downloading QuavoTor...
        /// </summary>
        internal static string DOWNLOADING_QUAVOTOR
        {
            get { return ResourceManager.GetString("DOWNLOADING_QUAVOTOR", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Uninstalling the previous version of QuavoTor...
        /// </summary>
        internal static string UNINSTALLING_QUAVOTOR
        {
            get { return ResourceManager.GetString("UNINSTALLING_QUAVOTOR", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Installing QuavoTor...
        /// </summary>
        internal static string INSTALLING_QUAVOTOR
        {
            get { return ResourceManager.GetString("INSTALLING_QUAVOTOR", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Please close QuavoTor to continue the update, then click OK.
        /// </summary>
        internal static string CLOSE_QUAVOTOR_TO_UPDATE
        {
            get { return ResourceManager.GetString("CLOSE_QUAVOTOR_TO_UPDATE", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to The digital signature of the downloaded {0} package could not be verified. The update was not installed.
        /// </summary>
        internal static string VERIFY_PACKAGE_FAILED
        {
            get { return ResourceManager.GetString("VERIFY_PACKAGE_FAILED", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to The previous version of QuavoTor could not be uninstalled.
        /// </summary>
        internal static string UNINSTALL_FAILED
        {
            get { return ResourceManager.GetString("UNINSTALL_FAILED", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to QuavoTor could not be installed.
        /// </summary>
        internal static string INSTALL_FAILED
        {
            get { return ResourceManager.GetString("INSTALL_FAILED", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Could not download {0}. {1}
        /// </summary>
        internal static string ERROR_DOWNLOAD_FAILED
        {
            get { return ResourceManager.GetString("ERROR_DOWNLOAD_FAILED", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Could not set the permissions of {0}.
        /// </summary>
        internal static string ERROR_SET_PERMISSIONS_FAILED
        {
            get { return ResourceManager.GetString("ERROR_SET_PERMISSIONS_FAILED", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Could not read {0}.
        /// </summary>
        internal static string ERROR_XML_PRASE_FAILURE
        {
            get { return ResourceManager.GetString("ERROR_XML_PRASE_FAILURE", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Checks for QuavoTor updates.
        /// </summary>
        internal static string SCHEDULE_TASK_DESCRIPTION
        {
            get { return ResourceManager.GetString("SCHEDULE_TASK_DESCRIPTION", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to OK
        /// </summary>
        internal static string BUTTON_OK
        {
            get { return ResourceManager.GetString("BUTTON_OK", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Cancel
        /// </summary>
        internal static string BUTTON_CANCEL
        {
            get { return ResourceManager.GetString("BUTTON_CANCEL", resourceCulture); }
        }
    }
}
