//------------------------------------------------------------------------------
// Strings of the startup signature check. English ships as the en-US satellite of the program that compiles this part in.
//------------------------------------------------------------------------------

namespace SbkupStub.Properties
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
                    resourceMan = new global::System.Resources.ResourceManager("SbkupStub.Properties.Resources", typeof(Resources).Assembly);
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
        /// Looks up a localized string similar to The digital signature of this program could not be verified. The file may be damaged or changed. Please reinstall QuavoTor.
        /// </summary>
        internal static string STARTUP_VERIFY_FAILED
        {
            get { return ResourceManager.GetString("STARTUP_VERIFY_FAILED", resourceCulture); }
        }
    }
}
