/*
 * Serves checkbox images embedded in the assembly as GDI+ bitmaps. Every property calls Load with
 * its own name, and Load opens a fresh resource stream for each bitmap, so nothing is cached and
 * calls share no state.
 */
namespace SBkUpUI.Properties
{
    /// <summary>
    /// The checkbox bitmaps, embedded from Resources\*.png (blank placeholders). Each get returns a new bitmap.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// The resource name is the namespace prefix, the name and .png, so
        /// Load("CheckBoxChecked24") reads SBkUpUI.Properties.CheckBoxChecked24.png. A name with no
        /// matching resource gives a null stream, and the Bitmap constructor throws on it.
        /// </summary>
        private static System.Drawing.Bitmap Load(string name)
        {
            // GDI+ keeps reading from the stream, so it stays open as long as the bitmap lives.
            return new System.Drawing.Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("SBkUpUI.Properties." + name + ".png"));
        }

        /// <summary>
        /// Each read returns a new Bitmap owned by the caller, so two reads give two separate
        /// bitmaps, each holding its own open stream.
        /// </summary>
        internal static System.Drawing.Bitmap CheckBoxChecked16 { get { return Load("CheckBoxChecked16"); } }
        internal static System.Drawing.Bitmap CheckBoxChecked20 { get { return Load("CheckBoxChecked20"); } }
        internal static System.Drawing.Bitmap CheckBoxChecked24 { get { return Load("CheckBoxChecked24"); } }
        internal static System.Drawing.Bitmap CheckBoxChecked32 { get { return Load("CheckBoxChecked32"); } }
        internal static System.Drawing.Bitmap CheckBoxChecked40 { get { return Load("CheckBoxChecked40"); } }
        internal static System.Drawing.Bitmap CheckBoxChecked48 { get { return Load("CheckBoxChecked48"); } }
        internal static System.Drawing.Bitmap CheckBoxChecked64 { get { return Load("CheckBoxChecked64"); } }
        internal static System.Drawing.Bitmap CheckBoxChecked80 { get { return Load("CheckBoxChecked80"); } }
        /// <summary>
        /// These use the same eight suffixes as the checked set and load the matching
        /// CheckBoxUnchecked resources.
        /// </summary>
        internal static System.Drawing.Bitmap CheckBoxUnchecked16 { get { return Load("CheckBoxUnchecked16"); } }
        internal static System.Drawing.Bitmap CheckBoxUnchecked20 { get { return Load("CheckBoxUnchecked20"); } }
        internal static System.Drawing.Bitmap CheckBoxUnchecked24 { get { return Load("CheckBoxUnchecked24"); } }
        internal static System.Drawing.Bitmap CheckBoxUnchecked32 { get { return Load("CheckBoxUnchecked32"); } }
        internal static System.Drawing.Bitmap CheckBoxUnchecked40 { get { return Load("CheckBoxUnchecked40"); } }
        internal static System.Drawing.Bitmap CheckBoxUnchecked48 { get { return Load("CheckBoxUnchecked48"); } }
        internal static System.Drawing.Bitmap CheckBoxUnchecked64 { get { return Load("CheckBoxUnchecked64"); } }
        internal static System.Drawing.Bitmap CheckBoxUnchecked80 { get { return Load("CheckBoxUnchecked80"); } }
    }
}
