/*
 * Assigns fixed integer ids to the ribbon's commands and to a number of resource string ids, in
 * numeric ranges such as 45000, 46000, 50000 and 54000 to 55700. Most members have explicit
 * values, so declaration order matters only where a member has no initializer. Other members are
 * computed from earlier ones, and some names share one underlying value. Enums in DraneRel such as
 * SortType, ZipMethod, ZipxMethod, SplitSizeId, ZipPaneStyle and the column flags reuse these
 * numbers, so changing a value here breaks the match there unless both are changed.
 */
namespace DraneRelBase
{
    /// <summary>
    /// The underlying type is int, and declaration order is not numeric order (RIB_NEW_ZIPX at
    /// 54102 comes before RIB_NEW at 54101). Any range check must therefore use the values, not the
    /// position in this list.
    /// </summary>
    public enum RibbonCmdId
    {
        RIB_NEW_ZIPX = 54102,
        RIB_NEW = 54101,
        RIB_NEW_LHA = 54103,
        RIB_NEW_BACKUP = 54104,
        RIB_NEW_FILE_AS_PDF = 54105,
        RIB_OPEN = 54201,
        RIB_FAVORITES = 54202,
        RIB_OPEN_BACKUP = 54203,
        RIB_OPEN_FILE_AS_PDF = 54204,
        RIB_OPEN_IMAGE = 54205,
        RIB_OPEN_NEW_TAB = 54206,
        RIB_PRINT = 54300,
        RIB_EMAIL = 54401,
        RIB_SOCIAL_MEDIA = 54402,
        RIB_INSTANT_MESSAGING = 54403,
        RIB_SHARE_COPY_LINK = 54405,
        RIB_EXPIRE_FILES = 54406,
        RIB_EXPIRATION_PERIOD = 54407,
        RIB_DELETION_SCHEDULE = 54408,
        RIB_SAVE = 54500,
        RIB_SAVE_AS1 = 54600,
        RIB_CLOUD_SETTINGS = 54700,
        RIB_SOCIAL_MEDIA_OPTIONS = 54800,
        RIB_CONFIG_INSTANT_MESSAGING = 54900,
        RIB_MANAGE_CONTACTS = 55000,
        RIB_OPTIONS = 55100,
        RIB_EMAIL_MENU = 55200,
        RIB_EMAIL_SETTINGS = 55201,
        /// <summary>
        /// The ten numbered sign-out ids run from 55202 (SIGNOUT0) to 55211 (SIGNOUT9), so slot n
        /// is 55202 + n, and SIGNOUTLAST is 55212, one past SIGNOUT9.
        /// </summary>
        RIB_EMAIL_SIGNOUT0 = 55202,
        RIB_EMAIL_SIGNOUT1 = 55203,
        RIB_EMAIL_SIGNOUT2 = 55204,
        RIB_EMAIL_SIGNOUT3 = 55205,
        RIB_EMAIL_SIGNOUT4 = 55206,
        RIB_EMAIL_SIGNOUT5 = 55207,
        RIB_EMAIL_SIGNOUT6 = 55208,
        RIB_EMAIL_SIGNOUT7 = 55209,
        RIB_EMAIL_SIGNOUT8 = 55210,
        RIB_EMAIL_SIGNOUT9 = 55211,
        RIB_EMAIL_SIGNOUTLAST = 55212,
        RIB_OPT_IMAGE_SETTING = 55300,
        RIB_RESIZE_SETTINGS = 55301,
        RIB_REMOVEPERSDATA_SETTINGS = 55302,
        RIB_CONVPHOTOS_SETTINGS = 55303,
        RIB_WATERMARK_SETTINGS = 55304,
        RIB_OPT_PDF_SETTING = 55400,
        RIB_CONVERT_FROM_PDF_SETTINGS = 55401,
        RIB_PDF_SETTINGS = 55402,
        RIB_COMBINE_PDF_SETTINGS = 55403,
        RIB_SIGN_PDF_SETTINGS = 55404,
        RIB_PDFSETTING_WATERMARK = 55405,
        RIB_CLOSE = 55600,
        RIB_EXIT = 55700,
        RIB_RECENT_FILES = 55701,
        RIB_NAVIGATE_TO_PATH = 55702,
        /// <summary>
        /// The unzip, extract and view ids use the 45000 range even though they are declared after
        /// the 54000 and 55000 file ids.
        /// </summary>
        RIB_UNZIP_TO_ZIP_FOLDER = 45002,
        RIB_QUICK_UNZIP = 45003,
        RIB_SET_QUICK_UNZIP_FOLDER = 45004,
        RIB_UNZIP_TO_LAST_FOLDER = 45005,
        RIB_UNZIP_TO_PC_OR_CLOUD = 45006,
        RIB_EXTRACTALL = 45102,
        RIB_EXTRACT_SELECTED = 45103,
        RIB_CHECKOUT = 45302,
        RIB_INSTALL = 45303,
        RIB_VIEW_LAST_OUTPUT = 45402,
        RIB_VIEW_COMMENT = 45403,
        RIB_VIEW_ARC_PROP = 45404,
        RIB_VIEW_FILE_PROP = 45405,
        RIB_DIAGNOSTICS = 45406,
        RIB_DETAILED_DIAGNOSTICS = 45407,
        RIB_EXTRACTOPTIONS = 45502,
        RIB_PROMPT_REPLACE_FILES = 45503,
        RIB_NO_OVERWRITE_OLDER = 45504,
        RIB_USE_FOLDER_NAMES = 45505,
        RIB_OPENEXPLORER = 45506,
        /// <summary>
        /// The unzip tab's names for the four extract options above (45503 to 45506, in order);
        /// its 2 &lt;&lt; n arithmetic turns them into UnzipSetting's bits.
        /// </summary>
        RIB_UPDATE_UNZ_SET_01 = RIB_PROMPT_REPLACE_FILES,
        /// <summary>
        /// An alias has the same value as its target, so ToString or Enum.GetName on 45504 may
        /// return either name, and the two names cannot be separate case labels in one switch.
        /// </summary>
        RIB_UPDATE_UNZ_SET_02 = RIB_NO_OVERWRITE_OLDER,
        RIB_UPDATE_UNZ_SET_03 = RIB_USE_FOLDER_NAMES,
        RIB_UPDATE_UNZ_SET_04 = RIB_OPENEXPLORER,
        RIB_ZIPTYPE_ZIP = 46002,
        RIB_ZIPTYPE_ZIPX = 46003,
        RIB_ZIP_COMP_METHOD = 46004,
        /// <summary>
        /// RIB_ZIP_MAXIMUN to RIB_ZIP_NOCOMPRESS (46006 to 46009) have the same values as
        /// ZipMethod.ZipMaximum to ZipNoCompress, so a cast between the two enums keeps the option.
        /// </summary>
        RIB_ZIP_MAXIMUN = 46006,
        RIB_ZIP_ENHANCED = 46007,
        RIB_ZIP_SUPERFAST = 46008,
        RIB_ZIP_NOCOMPRESS = 46009,
        /// <summary>
        /// RIB_ZIPX_BEST to RIB_ZIPX_NOCOMPRESS (46010 to 46019) match ZipxMethod member for
        /// member.
        /// </summary>
        RIB_ZIPX_BEST = 46010,
        RIB_ZIPX_BZIP = 46011,
        RIB_ZIPX_LZMA = 46012,
        RIB_ZIPX_PPMD = 46013,
        RIB_ZIPX_XZ = 46014,
        RIB_ZIPX_ZSTD = 46015,
        RIB_ZIPX_MAXIMUM = 46016,
        RIB_ZIPX_ENHANCED = 46017,
        RIB_ZIPX_SUPERFAST = 46018,
        RIB_ZIPX_NOCOMPRESS = 46019,
        RIB_FILTER_DEFAULT = 46103,
        /// <summary>
        /// MRU0 to MRU9 are 46104 to 46113, so slot n is 46104 + n. RIB_FILTER_MAINT skips 46114
        /// and is 46115.
        /// </summary>
        RIB_FILTER_MRU0 = 46104,
        RIB_FILTER_MRU1 = 46105,
        RIB_FILTER_MRU2 = 46106,
        RIB_FILTER_MRU3 = 46107,
        RIB_FILTER_MRU4 = 46108,
        RIB_FILTER_MRU5 = 46109,
        RIB_FILTER_MRU6 = 46110,
        RIB_FILTER_MRU7 = 46111,
        RIB_FILTER_MRU8 = 46112,
        RIB_FILTER_MRU9 = 46113,
        RIB_FILTER_MAINT = 46115,
        RIB_ENCRYPT_ON_ADD = 46202,
        /// <summary>
        /// These are plain command ids. ImageConversionsEnum uses its own bit values (0x04 to 0x20)
        /// for the same four conversions, not these numbers.
        /// </summary>
        RIB_RESIZE = 46204,
        RIB_REMOVEPERSDATA = 46205,
        RIB_CONVPHOTOS = 46206,
        RIB_WATERMARK = 46207,
        RIB_CONVERT_FROM_PDF = 46209,
        RIB_PDF = 46210,
        RIB_COMBINE_PDF = 46211,
        RIB_SIGN_PDF = 46212,
        RIB_PDF_WATERMARK = 46213,
        RIB_ZIP_FILES = 46302,
        RIB_COPY_PATH = 47002,
        RIB_COPY_LINK = 47003,
        RIB_PASTE_SHORTCUT = 47004,
        /// <summary>
        /// 45202 to 45204 (select, select all, invert selection) sit just below the
        /// RIB_FILTER_MAINT resource ids 45205 to 45207, although they are declared in different
        /// places.
        /// </summary>
        RIB_SELECT = 45202,
        RIB_MOVE_TO = 47102,
        RIB_COPY_TO = 47103,
        RIB_DELETE = 47104,
        RIB_WIPE = 47105,
        RIB_UNDO = 47106,
        RIB_RENAME = 47107,
        RIB_NEW_FOLDER = 47202,
        RIB_MAP_AS_DRIVE = 47203,
        RIB_UNMAP_AS_DRIVE = 47205,
        RIB_ADD_NETWORK_LOCATION = 47204,
        RIB_PROPERTIES = 47302,
        RIB_OPEN_WITH = 47303,
        RIB_EDIT = 47315,
        RIB_SELECTALL = 45203,
        RIB_INVERTSELECTION = 45204,
        RIB_SWITCH_ADVANCED_BACKUP = 48002,
        RIB_BACKUP_FOLDER = 48102,
        RIB_BGTOOL_DEDUPERS = 48204,
        RIB_BGTOOL_CLEANERS = 48203,
        RIB_BGTOOL_ORGANIZERS = 48205,
        RIB_BGTOOL_NOTIF = 48202,
        RIB_SWITCH_SIMPLE_BACKUP = 52002,
        RIB_RUN_JOB_DOCLIB = 52102,
        RIB_RUN_JOB_PICS_LIB = 52103,
        RIB_RUN_JOB_COMBO = 52104,
        RIB_RUN_JOB_ALL_LIBS = 52105,
        RIB_CLONE_JOB = 52205,
        RIB_JOB_FROM_SELECTIONS = 52206,
        RIB_EDIT_JOBS = 52207,
        RIB_WZE4P = 49002,
        RIB_SCAN_AND_SHARE = 49003,
        RIB_PDF_FILES_BTN = 49004,
        RIB_IMAGE_FILES_BTN = 49005,
        RIB_NEW_ZIP_FROM_BTN = 49102,
        RIB_ENCRYPT_SELECTED_FILES = 49103,
        RIB_CONVERT_SELECTED_FILES = 49104,
        RIB_SPLIT = 49202,
        RIB_SPLIT_SIZE = 49203,
        RIB_MAKESFX = 49204,
        RIB_UUENCODE = 49205,
        /// <summary>
        /// The thirteen split-size ids run from 49206 to 49218 and equal SplitSizeId from
        /// SplitSize1P2MB to SplitSizeCustom, so CMD_n is 49206 + n.
        /// </summary>
        RIB_SPLIT_SIZE_CMD_00 = 49206,
        RIB_SPLIT_SIZE_CMD_01 = 49207,
        RIB_SPLIT_SIZE_CMD_02 = 49208,
        RIB_SPLIT_SIZE_CMD_03 = 49209,
        RIB_SPLIT_SIZE_CMD_04 = 49210,
        RIB_SPLIT_SIZE_CMD_05 = 49211,
        RIB_SPLIT_SIZE_CMD_06 = 49212,
        RIB_SPLIT_SIZE_CMD_07 = 49213,
        RIB_SPLIT_SIZE_CMD_08 = 49214,
        RIB_SPLIT_SIZE_CMD_09 = 49215,
        RIB_SPLIT_SIZE_CMD_10 = 49216,
        RIB_SPLIT_SIZE_CMD_11 = 49217,
        RIB_SPLIT_SIZE_CMD_12 = 49218,
        RIB_PDF_EXPRESS_BTN = 49006,
        RIB_IMAGE_MANAGER_BTN = 49007,
        RIB_OPT_SHARE = 54400,
        RIB_DEFAULT = 50002,
        RIB_CLASSIC = 50003,
        RIB_FILES = 50102,
        RIB_ACTIONS = 50103,
        RIB_FILESPANE_LAYOUT = 50202,
        RIB_ZIPPANE_LAYOUT = 50206,
        /// <summary>
        /// RIB_STYLE_TALLROWS, TABLE and ICON (50207 to 50209) equal ZipPaneStyle. The _FM styles
        /// declared later at 50203 to 50205 equal FilesPaneStyle.
        /// </summary>
        RIB_STYLE_TALLROWS = 50207,
        RIB_STYLE_TABLE = 50208,
        RIB_STYLE_ICON = 50209,
        RIB_ACTIONSPANE_LAYOUT = 50210,
        RIB_SHOW_BUTTON_LABELS = 50211,
        RIB_HIDE_BUTTON_LABELS = 50212,
        RIB_LV_SORT = 50402,
        /// <summary>
        /// RIB_SORT_NAME to RIB_SORT_ORIGINAL (50403 to 50413) equal SortType's members in the same
        /// order, so a command id casts straight to a SortType.
        /// </summary>
        RIB_SORT_NAME = 50403,
        RIB_SORT_TYPE = 50404,
        RIB_SORT_DATE = 50405,
        RIB_SORT_SIZE = 50406,
        RIB_SORT_COMP_RATIO = 50407,
        RIB_SORT_PACKED_SIZE = 50408,
        RIB_SORT_CRC = 50409,
        RIB_SORT_ATTRIB = 50410,
        RIB_SORT_PATH = 50411,
        RIB_SORT_ENCRYPT = 50412,
        RIB_SORT_ORIGINAL = 50413,
        RIB_SHOW = 50414,
        /// <summary>
        /// 50426 and 50427 come after the column ids numerically and equal ShowMode.SingleFolder
        /// and AllFilesInZip.
        /// </summary>
        RIB_SINGLE_FOLDER = 50426,
        RIB_ALL_FILES_IN_ZIP = 50427,
        RIB_LV_COLUMNS = 50415,
        /// <summary>
        /// RIB_COL_TYPE to RIB_COL_ENCRYPTED become ColumnId bits. For example, RIB_COL_SIZE is
        /// 50418, 50418 - 50415 + 1 = 3, and 1 &lt;&lt; 3 = 0x10, which is ColumnId.Size.
        /// </summary>
        RIB_COL_TYPE = 50416,
        RIB_COL_MODIFIED = 50417,
        RIB_COL_SIZE = 50418,
        RIB_COL_RATIO = 50419,
        RIB_COL_PACKED = 50420,
        RIB_COL_CRC = 50421,
        RIB_COL_ATTRIB = 50422,
        RIB_COL_PATH = 50423,
        RIB_COL_ENCRYPTED = 50424,
        RIB_FOLDER_TREE = 50425,
        RIB_LV_SORT_FM = 50502,
        /// <summary>
        /// The _FM sort values are not consecutive in declaration: CLOUDSERVICE_FM is 50510 while
        /// TYPE_FM is 50507, and 50505 and 50506 are declared much later as
        /// RIB_SORT_DATE_CREATED_FM and RIB_SORT_DATE_TAKEN_FM.
        /// </summary>
        RIB_SORT_NAME_FM = 50503,
        RIB_SORT_DATE_MODIFIED_FM = 50504,
        RIB_SORT_CLOUDSERVICE_FM = 50510,
        RIB_SORT_TYPE_FM = 50507,
        RIB_SORT_SIZE_FM = 50508,
        RIB_SORT_ATTRIBUTES_FM = 50509,
        /// <summary>
        /// 50511 and 50512 are also SortOrder.Ascending and SortOrder.Descending.
        /// </summary>
        RIB_SORT_ASCENDING_FM = 50511,
        RIB_SORT_DESCENDING_FM = 50512,
        RIB_COL_CLOUDSERVICE_FM = 50516,
        /// <summary>
        /// RIB_COL_TYPE_FM (50513) is the base of ColumnIdFM's shift. For RIB_COL_DATE_MODIFIED_FM,
        /// 50519 - 50513 + 1 = 7 and 1 &lt;&lt; 7 = 0x80, which is ColumnIdFM.DateModified.
        /// </summary>
        RIB_COL_TYPE_FM = 50513,
        RIB_COL_SIZE_FM = 50514,
        RIB_COL_DATE_FM = 50517,
        RIB_COL_DATE_NONE_FM = 50518,
        RIB_COL_DATE_MODIFIED_FM = 50519,
        RIB_COL_DATE_CREATED_FM = 50520,
        RIB_COL_DATE_TAKEN_FM = 50521,
        RIB_COL_ATTRIBUTES_FM = 50515,
        RIB_FOLDER_TREE_FM = 50522,
        RIB_NEW_WINDOW = 50602,
        RIB_CLOSE_WINDOWS = 50603,
        RIB_SWITCH_WINDOWS = 50604,
        RIB_TAB_BUYNOW = 47600,
        RIB_TAB_UPGRADE = 47602,
        RIB_BUY = 47610,
        RIB_REGISTER = 47640,
        RIB_TAB_RESTORE_GRP_UTILITIES_RESTORE = 56002,
        /// <summary>
        /// 51003 and 51004 equal SearchScope.CurrentFolder and SearchScope.AllSubfolders.
        /// </summary>
        RIB_SEARCH_CURRENT_FOLDER = 51003,
        RIB_SEARCH_ALL_SUB_FOLDER = 51004,
        RIB_SEARCH_AGAIN_IN = 51005,
        RIB_FILE_DATE_MODIFIED = 51102,
        RIB_FILE_KIND = 51103,
        RIB_FILE_SIZE = 51104,
        RIB_RECENT_SEARCHES = 51202,
        /// <summary>
        /// ITEM00 to ITEM04 are 51208 to 51212, so RecentSearchItem n corresponds to 51208 + n.
        /// </summary>
        RIB_RECENT_SEARCHES_ITEM00 = 51208,
        RIB_RECENT_SEARCHES_ITEM01 = 51209,
        RIB_RECENT_SEARCHES_ITEM02 = 51210,
        RIB_RECENT_SEARCHES_ITEM03 = 51211,
        RIB_RECENT_SEARCHES_ITEM04 = 51212,
        RIB_FILE_CONTENTS = 51204,
        RIB_SYSTEM_FILES = 51205,
        RIB_ZIP_FILES_OPTIONS = 51206,
        RIB_OPEN_FILE_LOCATION = 51207,
        RIB_CLOSE_SEARCH = 51302,
        RIB_CTRL_PREVIOUS = 53002,
        RIB_CTRL_NEXT = 53003,
        RIB_CTRL_SLIDESHOW = 53004,
        RIB_CTRL_ROTATE_LEFT = 53102,
        RIB_CTRL_ROTATE_RIGHT = 53103,
        RIB_CTRL_RESIZE = 53104,
        RIB_CTRL_DELETE = 53202,
        RIB_CTRL_IMAGE_INFO = 53203,
        RIB_CTRL_SET_AS_BACKGROUND = 53204,
        RIB_CTRL_ADD_TO_BACKGROUND = 53205,

        RIB_TAB_ZIP_GRP_MODIFY_OPTIONS_CTR_IMG_CONVERSIONS = 46203,
        RIB_TAB_ZIP_GRP_MODIFY_OPTIONS_CTR_PDF_CONVERSIONS = 46208,

        RIB_ZIPX_COMP_METHOD = 46005,

        RIB_STYLE_TALLROWS_FM = 50203,
        RIB_STYLE_TABLE_FM = 50204,
        RIB_STYLE_ICON_FM = 50205,

        RIB_CTRL_EMAIL = 53302,
        RIB_CTRL_INSTANT_MESSAGING = 53303,
        RIB_CTRL_SOCIAL_MEDIA = 53304,
        RIB_CTRL_CLIPBOARD = 53306,

        /// <summary>
        /// The value is 2, far below every other member here, so it lies outside the 54700
        /// cloud-settings range despite its name.
        /// </summary>
        RIB_CLOUD_SETTINGS_00 = 2,
        RIB_SET_SHARE_DEFAULT = 54712,
        /// <summary>
        /// With no initializer this member takes 54713, one more than RIB_SET_SHARE_DEFAULT, so
        /// changing 54712 moves it as well.
        /// </summary>
        RIB_SET_SHORT_LINK_SERVICE,

        RIB_SOCIAL_MEDIA_LOG_INOUT_00 = 54801,
        RIB_SOCIAL_MEDIA_SETTINGS_00 = 54821,

        RIB_CONFIG_INSTANT_MESSAGING_00 = 54901,

        RIB_OPEN_WITH_CMD_00 = 47304,
        /// <summary>
        /// RIB_OPEN_WITH_CMD_00 + 10 is 47314, so the range from _00 to _MAX covers the eleven
        /// values 47304 to 47314, ending just below RIB_EDIT at 47315.
        /// </summary>
        RIB_OPEN_WITH_CMD_MAX = RIB_OPEN_WITH_CMD_00 + 10,

        RIB_USING_CLOUD = 55214,

        RIB_CHOOSE_AUTO = 55215,

        RIB_AS_ATTACHMENT = 55213,

        RIB_CONFIG_INSTANT_MESSAGING_SETTINGS_00 = 54921,

        /// <summary>
        /// RIB_SWITCH_WINDOWS + 1 gives 50605.
        /// </summary>
        RIB_SWITCH_WINDOW1 = RIB_SWITCH_WINDOWS + 1,
        RIB_GOTO_HOMEPAGE = 47641,
        RIB_GOTO_HOMEPAGE_UPDATE = 47642,

        RIB_CREATE_JOBS = 52203,
        RIB_CREATE_JOBS2 = 52204,
        RIB_RUN_JOBS = 52202,
        RIB_RUN_JOBS2 = 52209,
        RIB_HELP = 55500,

        RIB_FILTER_MAINT_LabelTitle_RESID = 45205,
        RIB_FILTER_MAINT_TooltipTitle_RESID = 45206,
        RIB_FILTER_MAINT_TooltipDescription_RESID = 45207,

        /// <summary>
        /// RIB_AS_ATTACHMENT - 7 is 55206, the same value as RIB_EMAIL_SIGNOUT4, so name lookups on
        /// 55206 may yield either member.
        /// </summary>
        RIB_AS_ATTACHMENT_LabelTitle_RESID = RIB_AS_ATTACHMENT - 7,
        /// <summary>
        /// The three email-settings resource ids reuse command values: 55203 is RIB_EMAIL_SIGNOUT1,
        /// RIB_EMAIL_MENU is 55200, and 55205 is RIB_EMAIL_SIGNOUT3.
        /// </summary>
        RIB_EMAIL_SETTINGS_LabelTitle_RESID = 55203,
        RIB_EMAIL_SETTINGS_TooltipTitle_RESID = RIB_EMAIL_MENU,
        RIB_EMAIL_SETTINGS_TooltipDescription_RESID = 55205,

        S_RIB_RUN_JOB = 52227,
        S_RIB_RUN_JOB_TIP_TITLE = 60213,
        /// <summary>
        /// S_RIB_RUN_JOB + 2 gives 52229.
        /// </summary>
        S_RIB_RUN_JOB_TIP_DESC = S_RIB_RUN_JOB + 2,

        RIB_SORT_DATE_CREATED_FM = 50505,
        RIB_SORT_DATE_TAKEN_FM = 50506,

        /// <summary>
        /// These _RESID members alias the command ids themselves (47602, 47610, 47640), unlike
        /// RIB_REGISTER_TooltipTitle_RESID below, which is 60265.
        /// </summary>
        RIB_TAB_UPGRADE_LabelTitle_RESID = RIB_TAB_UPGRADE,
        RIB_BUY_LabelTitle_RESID = RIB_BUY,
        RIB_REGISTER_LabelTitle_RESID = RIB_REGISTER,

        RIB_SEARCH_AGAIN_IN_ITEM00 = 51006,

        RIB_SAVE_AS1_LabelTitle_RESID = 45029,
        /// <summary>
        /// RIB_SAVE_AS1 + 3 gives 54603.
        /// </summary>
        RIB_SAVE_AS1_TooltipDescription_RESID = RIB_SAVE_AS1 + 3,

        /// <summary>
        /// RIB_QUICK_UNZIP + 3 is 45006, the same value as RIB_UNZIP_TO_PC_OR_CLOUD.
        /// </summary>
        RIB_QUICK_UNZIP_LabelTitle_RESID = RIB_QUICK_UNZIP + 3,

        /// <summary>
        /// These give 46303, 46304 and 46305, the three values after RIB_ZIP_FILES at 46302.
        /// </summary>
        RIB_ZIP_FILES_LabelTitle_RESID = RIB_ZIP_FILES + 1,
        RIB_ZIP_FILES_TooltipTitle_RESID = RIB_ZIP_FILES + 2,
        RIB_ZIP_FILES_TooltipDescription_RESID = RIB_ZIP_FILES + 3,

        RIB_COL_DATE_FM_LabelTitle_RESID = 60168,
        RIB_TAB_BUYNOW_LabelTitle_RESID = RIB_TAB_BUYNOW,
        /// <summary>
        /// RIB_BUY + 2 and RIB_BUY + 3 give 47612 and 47613.
        /// </summary>
        RIB_BUY_TooltipTitle_RESID = RIB_BUY + 2,
        RIB_BUY_TooltipDescription_RESID = RIB_BUY + 3,

        RIB_REGISTER_TooltipTitle_RESID = 60265,

        /// <summary>
        /// The transfer controls of the email area, after the email menu's ids (55200 to 55215).
        /// </summary>
        RIB_TRANSFER_CTR_EMAIL_END_RECIPIENT_DROPDOWN = 55216,
        RIB_TRANSFER_CTR_ADD_CONTACT = 55217,
        RIB_TRANSFER_CTR_MANAGE_CONTACTS = 55218,
    }
}
