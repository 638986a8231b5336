using System.Collections.Generic;

namespace DraneRelBase
{
    /// <summary>
    /// The host's description of one gallery: its commands and the categories they are grouped in.
    /// </summary>
    public class CmdGalleryDef
    {
        public GalleryId galleryId;
        public List<GalleryCmdDef> commands = new List<GalleryCmdDef>();
        public List<GalleryCategoryDef> categories = new List<GalleryCategoryDef>();
    }

    /// <summary>
    /// One gallery entry: the command id sent back through IRibbonCallback.GalleryCommand, its text
    /// and the category it is listed under.
    /// </summary>
    public class GalleryCmdDef
    {
        public RibbonCmdId cmdId;
        public int categoryId;
        public string label;
    }

    public class GalleryCategoryDef
    {
        public int categoryId;
        public string label;
    }
}
