using System;
using DraneRelBase;

namespace DraneRel
{
    /// <summary>
    /// What the ribbon asks of the native host, which implements this and hands it to
    /// RibbonManager.Init: each tab's buttons send their command id, the galleries send the gallery
    /// and item, and the account area signs in and out and reads the signed-in user.
    /// </summary>
    public interface IRibbonCallback
    {
        void AppMenuCommand(RibbonCmdId cmdId);
        void UnzipTabCommand(RibbonCmdId cmdId);
        void ZipTabCommand(RibbonCmdId cmdId);
        void ManageTabCommand(RibbonCmdId cmdId);
        void BackupTabCommand(RibbonCmdId cmdId);
        void ToolsTabCommand(RibbonCmdId cmdId);
        void ViewTabCommand(RibbonCmdId cmdId);
        void BuyNowTabCommand(RibbonCmdId cmdId);
        void RestoreTabCommand(RibbonCmdId cmdId);
        void SearchTabCommand(RibbonCmdId cmdId);
        void PreviewTabCommand(RibbonCmdId cmdId);
        void GalleryCommand(GalleryId galleryId, int cmdId);

        void ShowHomePage(HomePageMode homePageMode);

        void RocSignIn(IntPtr parent);
        void RocSignOut();
        void RocGetUserEmail(out string email);
        void RocGetUserName(out string name);
        void GetQuavoTorSuite(out string suite);

        /// <summary>
        /// The ribbon's height changed; the host lays out its window again.
        /// </summary>
        void OnResized();

        /// <summary>
        /// Whether the host's share button may be used with the current zip options.
        /// </summary>
        void SetRibbonShareButtonEnable(bool enable);
    }
}
