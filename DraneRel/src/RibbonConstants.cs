/*
 * Declares the enums used alongside RibbonCmdId. Many members (sort types, split sizes,
 * compression methods, pane styles, search scope, show mode, sort order) equal RibbonCmdId values,
 * so a command id can be cast straight to the matching enum. The [Flags] enums instead use single
 * bits starting at 0x04 or 0x02, and the two column enums get their bits from command ids by a
 * shift. Members without initializers take the previous value plus one, so inserting one renumbers
 * every member after it.
 */
namespace DraneRel
{
    /// <summary>
    /// Each conversion is one bit from 0x04 to 0x20, and All is their OR: 0x04 + 0x08 + 0x10 + 0x20
    /// = 0x3C. A new bit must also be added to All.
    /// </summary>
    [System.Flags]
    public enum ImageConversionsEnum
    {
        None = 0x00000000,
        ReducePhotoSize = 0x00000004,
        RemovePersonalData = 0x00000008,
        ConvertPhotos = 0x00000010,
        Watermark = 0x00000020,
        All = 0x0000003C
    }

    public enum MenuItemOperation
    {
        Add = 0,
        Freshen = 1,
        Move = 2,
        Update = 3,
        Open = 4,
        Edit = 5,
        CopyMoveTo = 6,
        /// <summary>
        /// No member has the value 7, so (MenuItemOperation)7 is an undefined value that
        /// Enum.IsDefined rejects and a switch reaches only through default.
        /// </summary>
        ShareTo = 8,
        Print = 9,
        Remove = 10,
        Rename = 11,
        OpenAsZip = 12,
        OpenWith = 13,
        OpenWithoutPrompt = 14,
        Relocate = 15
    }

    # region WM Constants

    public enum MessageId
        {
            ID_WPFPANE_CHANGE_TABSTOP = 9951,

            ID_WPFPANE_BEGIN_TABSTOP = 9952,

            /// <summary>
            /// These ids are written as offsets from 9951, the value of ID_WPFPANE_CHANGE_TABSTOP:
            /// 9951 + 71 = 10022 up to 9951 + 74 = 10025, then 10027 and 10188.
            /// </summary>
            ID_REFRESH_UXNAG_BANNER = 9951 + 71,
            ID_HIDE_UXNAG_BANNER = 9951 + 72,
            ID_REFRESH_AVATAR_BANNER_TO_SIGNED_IN = 9951 + 73,
            ID_REFRESH_AVATAR_BANNER_TO_SIGNED_OUT = 9951 + 74,

            ID_REFRESH_RIBBON_TITLE = 9951 + 76,
            ID_REFRESH_RIBBON_KEYTIP = 9951 + 237
        }

    public enum MessageParamId
        {
            ID_WPFPANE_WITHOUTSHIFT_LPATAM = 0,
            ID_WPFPANE_WITHSHIFT_LPATAM = 1,

            ID_WPFUXRIBPANE_LPARAM = 16
        }

    public enum RecentSearchItem
        {
            /// <summary>
            /// Item n plus 51208 gives RibbonCmdId.RIB_RECENT_SEARCHES_ITEM0n; for example, Item3 +
            /// 51208 = 51211.
            /// </summary>
            Item0 = 0,
            Item1 = 1,
            Item2 = 2,
            Item3 = 3,
            Item4 = 4
        }

    public enum RibbonCommandType
        {
            /// <summary>
            /// Only Unknown has an initializer, and the rest count up from it, Group = 1 through
            /// ColorCollection = 12, so inserting a member renumbers every later one.
            /// </summary>
            Unknown = 0,
            Group,
            Action,
            Anchor,
            Context,
            Collection,
            CommandCollection,
            Decimal,
            Boolean,
            Font,
            RecentItems,
            ColorAnchor,
            ColorCollection
        }

    public enum RibbonRepetitiveButton
        {
            Encrypt,
            Convert
        }

    public enum RibbonTabId
        {
            /// <summary>
            /// AppMenu = 1 through Preview = 12 by implicit numbering, and Unknown = 0 is what an
            /// unset field of this type holds.
            /// </summary>
            Unknown = 0,
            AppMenu,
            Main,
            Unzip,
            Zip,
            Manage,
            Backup,
            Tool,
            View,
            BuyNow,
            Restore,
            Search,
            Preview
        }

    public enum RibbonUIPropertyKey
        {
            BooleanValue = 0,
            Enabled = 1,
            ContextAvailable = 2,
            DecimalValue = 3
        }

    [System.Flags]
    public enum SearchAdvancedOption
        {
            // Use flags to allow combinations of options.
            None = 0x0000000,
            /// <summary>
            /// The bits start at 0x02, and no member uses 0x01. Test an option with (value &amp;
            /// FileContents) != 0 rather than equality when several are set.
            /// </summary>
            FileContents = 0x0000002,
            SystemFiles = 0x0000004,
            ZipFiles = 0x0000008
        }

    public enum SearchAgainInItem
        {
            /// <summary>
            /// Only Item0 has a named RibbonCmdId counterpart, RIB_SEARCH_AGAIN_IN_ITEM00 = 51006.
            /// </summary>
            Item0 = 0,
            Item1 = 1,
            Item2 = 2,
            Item3 = 3,
            Item4 = 4
        }

    public enum SortOrder
        {
            /// <summary>
            /// These equal RibbonCmdId.RIB_SORT_ASCENDING_FM and RIB_SORT_DESCENDING_FM, not 0 and
            /// 1, so default(SortOrder) is 0, which is neither member.
            /// </summary>
            Ascending = 50511,
            Descending = 50512
        }

    /// <summary>
    /// These values equal the matching RibbonCmdId.RIB_SORT_*_FM commands.
    /// </summary>
    public enum SortTypeFM
        {
            Name = 50503,
            DateModified = 50504,
            CloudService = 50510,
            Type = 50507,
            Size = 50508,
            Attributes = 50509
        }

    public enum SortType
        {
            /// <summary>
            /// Equal, in order, to RibbonCmdId.RIB_SORT_NAME to RIB_SORT_ORIGINAL (50403 to 50413).
            /// </summary>
            Name = 50403,
            Type = 50404,
            DateModified = 50405,
            Size = 50406,
            CompressionRatio = 50407,
            PackedSize = 50408,
            CRC = 50409,
            Attributes = 50410,
            Path = 50411,
            Encrypted = 50412,
            Original = 50413
        }

    public enum SplitSizeId
        {
            /// <summary>
            /// Equal to RibbonCmdId.RIB_SPLIT_SIZE_CMD_00 to _12, so the member for CMD_n is 49206
            /// + n.
            /// </summary>
            SplitSize1P2MB = 49206,
            SplitSize1P44MB = 49207,
            SplitSize2P88MB = 49208,
            SplitSize3MB = 49209,
            SplitSize4MB = 49210,
            SplitSize5MB = 49211,
            SplitSize100MB = 49212,
            SplitSize250MB = 49213,
            SplitSize650MB = 49214,
            SplitSize700MB = 49215,
            SplitSize4096MB = 49216,
            SplitSize4700MB = 49217,
            SplitSizeCustom = 49218
        }

    [System.Flags]
    public enum UnzipSetting
        {
            None = 0x0000000,
            /// <summary>
            /// Same bit layout as ImageConversionsEnum. No member uses 0x01 or 0x02, and there is
            /// no All member, so OR the four together when every option is wanted.
            /// </summary>
            PromptReplaceFiles = 0x00000004,
            NoOverwriteOlder = 0x00000008,
            UseFolderNames = 0x00000010,
            OpenExplorer = 0x00000020
        }

    public enum VariantType: int
    {
        /// <summary>
        /// VT_UNKNOWN is 0, so an unset VariantType reads as VT_UNKNOWN.
        /// </summary>
        VT_UNKNOWN = 0,
        VT_BOOL = 1,
    }

    public enum ZipMethod
        {
            /// <summary>
            /// Same values as RibbonCmdId.RIB_ZIP_MAXIMUN to RIB_ZIP_NOCOMPRESS.
            /// </summary>
            ZipMaximum = 46006,
            ZipEnhanced = 46007,
            ZipSuperFast = 46008,
            ZipNoCompress = 46009
        }

    public enum ZipPaneStyle
        {
            /// <summary>
            /// Equal to RibbonCmdId.RIB_STYLE_TALLROWS, RIB_STYLE_TABLE and RIB_STYLE_ICON.
            /// </summary>
            TallRows = 50207,
            Table = 50208,
            Icon = 50209
        }

    public enum ZipxMethod
        {
            /// <summary>
            /// Same values as RibbonCmdId.RIB_ZIPX_BEST to RIB_ZIPX_NOCOMPRESS, 46010 to 46019.
            /// </summary>
            ZipxBest = 46010,
            ZipxBzip = 46011,
            ZipxLzma = 46012,
            ZipxPpmd = 46013,
            ZipxXz = 46014,
            ZipxZstd = 46015,
            ZipxMaximum = 46016,
            ZipxEnhanced = 46017,
            ZipxSuperFast = 46018,
            ZipxNoCompress = 46019
        }

    [System.Flags]
    public enum PDFConversionsEnum
        {
            None = 0x00000000,
            ConvertFromPDFs = 0x00000004,
            ConvertToPDFs = 0x00000008,
            CombineFilesIntoPDF = 0x00000010,
            SignPDFs = 0x00000020,
            Watermark = 0x00000040,
            /// <summary>
            /// All = 0x04 + 0x08 + 0x10 + 0x20 + 0x40 = 0x7C, so it must grow with any new bit.
            /// </summary>
            All = 0x0000007C
        }

    public enum SearchScope
        {
            /// <summary>
            /// Equal to RibbonCmdId.RIB_SEARCH_CURRENT_FOLDER and RIB_SEARCH_ALL_SUB_FOLDER.
            /// </summary>
            CurrentFolder = 51003,
            AllSubfolders = 51004
        }

    public enum ShowMode
        {
            /// <summary>
            /// Equal to RibbonCmdId.RIB_SINGLE_FOLDER and RIB_ALL_FILES_IN_ZIP.
            /// </summary>
            SingleFolder = 50426,
            AllFilesInZip = 50427
        }
    /// <summary>
    /// These values equal RibbonCmdId.RIB_STYLE_TALLROWS_FM, RIB_STYLE_TABLE_FM and
    /// RIB_STYLE_ICON_FM.
    /// </summary>
    public enum FilesPaneStyle
        {
            TallRows = 50203,
            Table = 50204,
            Icon = 50205
        }

    /// <summary>
    /// These values equal RibbonCmdId.RIB_SHOW_BUTTON_LABELS and RIB_HIDE_BUTTON_LABELS.
    /// </summary>
    public enum ButtonLabelsVisibility
        {
            Show = 50211,
            Hide = 50212
        }

    /// <summary>
    /// One bit per zip pane column: RibbonCmdId.RIB_COL_TYPE (50416) to RIB_COL_ENCRYPTED (50424)
    /// give 1 &lt;&lt; (id - 50415 + 1), the view tab's arithmetic.
    /// </summary>
    [System.Flags]
    public enum ColumnId
        {
            None = 0x0000,
            Type = 0x0004,
            Modified = 0x0008,
            Size = 0x0010,
            Ratio = 0x0020,
            Packed = 0x0040,
            CRC = 0x0080,
            Attributes = 0x0100,
            /// <summary>
            /// RIB_COL_PATH is 50423, 50423 - 50415 + 1 = 9, and 1 &lt;&lt; 9 = 0x200; no member
            /// uses 0x01 or 0x02.
            /// </summary>
            Path = 0x0200,
            Encrypted = 0x0400
        }

    /// <summary>
    /// One bit per file pane column: RibbonCmdId.RIB_COL_TYPE_FM (50513) to RIB_COL_DATE_TAKEN_FM
    /// (50521) give 1 &lt;&lt; (id - 50513 + 1), the view tab's arithmetic.
    /// </summary>
    [System.Flags]
    public enum ColumnIdFM
        {
            None = 0x0000,
            Type = 0x0002,
            Size = 0x0004,
            Attributes = 0x0008,
            CloudService = 0x0010,
            /// <summary>
            /// RIB_COL_DATE_FM (50517) gives 50517 - 50513 + 1 = 5, and 1 &lt;&lt; 5 = 0x20; Type
            /// lands at 0x02, so no member uses 0x01.
            /// </summary>
            Date = 0x0020,
            DateNone = 0x0040,
            DateModified = 0x0080,
            DateCreated = 0x0100,
            DateTaken = 0x0200
        }
    #endregion WM Constants
}
