namespace HomePage.Util
{
    /// <summary>
    /// The add-on apps' programs in the install folder, started from the left list and the
    /// all-apps page through HomePageViewModelCommand.
    /// </summary>
    public static class AppletExe
    {
        public const string Courier = "WzCourier64.exe";
        public const string SafeShare = "WzSafeShare64.exe";
        public const string PDFUtil = "WzPDFUtil64.exe";
        public const string BGDD = "WzBGDD64.exe";
        public const string ImageUtil = "WzImageUtil64.exe";
        public const string SbkupUtil = "WzSbkup64.exe";
    }
}
