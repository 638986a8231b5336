/*
 * Holds the bindable state and commands for the ribbon's unzip tab. Label and tooltip text, two
 * enabled flags, the extract-all/extract-selected choice and an UnzipSetting bit set are kept in
 * fields. Each is exposed as a property that calls Notify only when its value actually changes.
 * Callers address this state by RibbonCmdId through the Set/Get methods, which route each id to
 * one property and ignore, or return false for, ids they do not handle. Each command is created on
 * first read and cached. When run, it passes a fixed RibbonCmdId, or one computed from an
 * UnzipSetting argument, to RibbonManager.Instance.Callback.UnzipTabCommand, so no unzip action
 * itself runs in this class.
 */
using System;
using DraneRel.Command;
using DraneRel.Utils;
using RibbonCmdId = DraneRelBase.RibbonCmdId;

// ReSharper disable once CheckNamespace
namespace DraneRel.RenraVik.ViewModel
{
    /// <summary>
    /// Ribbons的引数に対応する View Model
    /// </summary>
    internal class RibbonUnzipTabViewModel : ViewModelBase
    {

        /// <summary>
        /// 親のViewModel
        /// </summary>
        private readonly RibbonViewModel _ribbonViewModel;

        /// <summary>
        /// Keeps the parent ribbon view model passed in by the caller in a readonly field and does
        /// nothing else. All other state therefore starts at its field initializers: both enabled
        /// flags true, the quick-unzip label from resources, and the rest null, false or the zero
        /// UnzipSetting.
        /// </summary>
        public RibbonUnzipTabViewModel(RibbonViewModel viewModel)
        {
            _ribbonViewModel = viewModel;
        }

        #region ボタンのタイトルとツールチップタイトル/本文 + 有効無効設定

        /// <summary>
        /// クイック解凍ボタンのタイトル（抽出元ファイル名 等）
        /// </summary>
        private string _quickUnzipLabel = Properties.Resources.RIB_QUICK_UNZIP_LabelTitle_RESID;

        /// <summary>
        /// クイック解凍ボタンのタイトル（抽出元ファイル名 等）
        /// </summary>
        public string QuickUnzipLabel
        {
            // Each read passes the stored text through StringManager.GetResourceWithoutAmp. The
            // field keeps the raw string (initially the resource value) while bindings see the
            // processed form, and the setter below compares against the raw field, not this
            // result.
            get => StringManager.GetResourceWithoutAmp(_quickUnzipLabel);
            set
            {
                // Notify is raised only on a real change, so assigning the same text again, as
                // repeated SetLabel calls may do, raises nothing. nameof keeps the raised name in
                // step with the property if it is renamed.
                if (_quickUnzipLabel != value)
                {
                    _quickUnzipLabel = value;
                    Notify(nameof(QuickUnzipLabel));
                }
            }
        }

        /// <summary>
        /// クイック解凍ボタンのツールチップタイトル（抽出先フォルダ名 等）
        /// </summary>
        private string _quickUnzipTooltipTitle;

        /// <summary>
        /// クイック解凍ボタンのツールチップタイトル（抽出先フォルダ名 等）
        /// </summary>
        public string QuickUnzipTooltipTitle
        {
            get => _quickUnzipTooltipTitle;
            set
            {
                // The string operator compares by value and treats two nulls as equal, so only a
                // genuinely different tooltip title notifies.
                if (_quickUnzipTooltipTitle != value)
                {
                    _quickUnzipTooltipTitle = value;
                    Notify(nameof(QuickUnzipTooltipTitle));
                }
            }
        }

        /// <summary>
        /// クイック解凍ボタンのツールチップ本文（抽出先フォルダパス 等）
        /// </summary>
        private string _quickUnzipTooltipDesc;

        /// <summary>
        /// クイック解凍ボタンのツールチップ本文（抽出先フォルダパス 等）
        /// </summary>
        public string QuickUnzipTooltipDesc
        {
            get => _quickUnzipTooltipDesc;
            set
            {
                if (_quickUnzipTooltipDesc != value)
                {
                    _quickUnzipTooltipDesc = value;
                    Notify(nameof(QuickUnzipTooltipDesc));
                }
            }
        }

        /// <summary>
        /// 前回に抽出先として選択したフォルダのボタンのツールチップ本文（フォルダパス 等）
        /// </summary>
        private string _unzipToLastFolderTooltipDesc;

        /// <summary>
        /// 前回に抽出先として選択したフォルダのボタンのツールチップ本文（フォルダパス 等）
        /// </summary>
        public string UnzipToLastFolderTooltipDesc
        {
            get => _unzipToLastFolderTooltipDesc;
            set
            {
                if (_unzipToLastFolderTooltipDesc != value)
                {
                    _unzipToLastFolderTooltipDesc = value;
                    Notify(nameof(UnzipToLastFolderTooltipDesc));
                }
            }
        }

        /// <summary>
        /// ZIPファイルのパスにフォルダに解凍 ボタンのツールチップ本文
        /// </summary>
        private string _unzipToZipFolderTooltipDesc;

        /// <summary>
        /// ZIPファイルのパスにフォルダに解凍 ボタンのツールチップ本文
        /// </summary>
        public string UnzipToZipFolderTooltipDesc
        {
            get => _unzipToZipFolderTooltipDesc;
            set
            {
                if (_unzipToZipFolderTooltipDesc != value)
                {
                    _unzipToZipFolderTooltipDesc = value;
                    Notify(nameof(UnzipToZipFolderTooltipDesc));
                }
            }
        }

        /// <summary>
        /// 前回に抽出先として選択したフォルダ ボタンの有効無効
        /// </summary>
        private bool _unzipToLastFolderEnabled = true;

        /// <summary>
        /// 前回に抽出先として選択したフォルダ ボタンの有効無効
        /// </summary>
        public bool UnzipToLastFolderEnabled
        {
            get => _unzipToLastFolderEnabled;
            set
            {
                if (_unzipToLastFolderEnabled != value)
                {
                    _unzipToLastFolderEnabled = value;
                    Notify(nameof(UnzipToLastFolderEnabled));
                }
            }
        }

        /// <summary>
        /// Enabled state for the install button, read and written through GetEnabled and SetEnabled
        /// with RIB_INSTALL. It starts true, like the last-folder flag above.
        /// </summary>
        private bool _installEnabled = true;

        public bool InstallEnabled
        {
            get => _installEnabled;
            set
            {
                if (_installEnabled != value)
                {
                    _installEnabled = value;
                    Notify(nameof(InstallEnabled));
                }
            }
        }
        #endregion

        #region チェック状態
        /// <summary>
        /// 全てのファイルが選択されているか
        /// </summary>
        private bool _isAllFilesChecked;

        /// <summary>
        /// 全てのファイルが選択されているか
        /// </summary>
        public bool IsAllFilesChecked
        {
            get => _isAllFilesChecked;
            set
            {
                // This one flag backs two ribbon ids at once. RIB_EXTRACTALL reads it directly and
                // RIB_EXTRACT_SELECTED reads its negation, so exactly one of the two reports
                // checked at any time.
                if (_isAllFilesChecked != value)
                {
                    _isAllFilesChecked = value;
                    Notify(nameof(IsAllFilesChecked));
                }
            }
        }

        /// <summary>
        /// 解凍設定
        /// </summary>
        private UnzipSetting _unzipSettings;

        /// <summary>
        /// 解凍設定
        /// </summary>
        public UnzipSetting UnzipSettings
        {
            get
            {
                return _unzipSettings;
            }
            set
            {
                // SetChecked updates single bits with |= and &= through this setter. Setting a bit
                // that is already set, or clearing one that is already clear, leaves the value
                // equal and raises no notification.
                if (value != _unzipSettings)
                {
                    _unzipSettings = value;
                    Notify(nameof(UnzipSettings));
                }
            }
        }
        #endregion

        /// <summary>
        /// Only RIB_QUICK_UNZIP has a settable label; any other id falls through the switch and is
        /// ignored without an exception.
        /// </summary>
        public void SetLabel(RibbonCmdId cmdId, string label)
        {
            switch (cmdId)
            {
                case RibbonCmdId.RIB_QUICK_UNZIP:
                    QuickUnzipLabel = label;
                    break;
            }
        }

        /// <summary>
        /// The quick-unzip button is the only one with a tooltip title here; other ids change
        /// nothing.
        /// </summary>
        public void SetTooltipTitle(RibbonCmdId cmdId, string tooltipTitle)
        {
            switch (cmdId)
            {
                case RibbonCmdId.RIB_QUICK_UNZIP:
                    QuickUnzipTooltipTitle = tooltipTitle;
                    break;
            }
        }

        /// <summary>
        /// Three ids carry tooltip descriptions: quick unzip, unzip to the zip file's folder, and
        /// unzip to the last folder. Every other id is ignored.
        /// </summary>
        public void SetTooltipDescription(RibbonCmdId cmdId, string tooltipDesc)
        {
            switch (cmdId)
            {
                case RibbonCmdId.RIB_QUICK_UNZIP:
                    QuickUnzipTooltipDesc = tooltipDesc;
                    break;
                case RibbonCmdId.RIB_UNZIP_TO_ZIP_FOLDER:
                    UnzipToZipFolderTooltipDesc = tooltipDesc;
                    break;
                case RibbonCmdId.RIB_UNZIP_TO_LAST_FOLDER:
                    UnzipToLastFolderTooltipDesc = tooltipDesc;
                    break;
            }
        }

        /// <summary>
        /// Returns false both for a listed id whose flag is false and for any id without an enabled
        /// flag in this class.
        /// </summary>
        public bool GetEnabled(RibbonCmdId cmdId)
        {
            var ret = false;
            switch (cmdId)
            {
                case RibbonCmdId.RIB_UNZIP_TO_LAST_FOLDER:
                    ret = UnzipToLastFolderEnabled;
                    break;
                case RibbonCmdId.RIB_INSTALL:
                    ret = InstallEnabled;
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Covers the same two ids as GetEnabled; other ids change nothing, and the property
        /// setters notify only when the flag flips.
        /// </summary>
        public void SetEnabled(RibbonCmdId cmdId, bool isEnabled)
        {
            switch (cmdId)
            {
                case RibbonCmdId.RIB_UNZIP_TO_LAST_FOLDER:
                    UnzipToLastFolderEnabled = isEnabled;
                    break;
                case RibbonCmdId.RIB_INSTALL:
                    InstallEnabled = isEnabled;
                    break;
            }
        }

        /// <summary>
        /// Reads a check state by id and returns false for any id not listed below.
        /// </summary>
        public bool GetChecked(RibbonCmdId cmdId)
        {
            var ret = false;
            switch (cmdId)
            {
                case RibbonCmdId.RIB_EXTRACTALL:
                    ret = IsAllFilesChecked;
                    break;
                case RibbonCmdId.RIB_EXTRACT_SELECTED:
                    ret = !IsAllFilesChecked;
                    break;
                case RibbonCmdId.RIB_UPDATE_UNZ_SET_01:
                case RibbonCmdId.RIB_UPDATE_UNZ_SET_02:
                case RibbonCmdId.RIB_UPDATE_UNZ_SET_03:
                case RibbonCmdId.RIB_UPDATE_UNZ_SET_04:
                    // Maps the four setting ids onto single bits of UnzipSetting. The subtraction
                    // yields cmdId's distance from RIB_UPDATE_UNZ_SET_01 plus one, and 2 shifted
                    // left by that distance gives the mask. For example, RIB_UPDATE_UNZ_SET_01
                    // gives 2 << 1 = 4, and an id three values past it gives 2 << 4 = 32. The
                    // result depends on the numeric values of these ids, and
                    // ExecuteUpdateExtractSettings inverts this same formula.
                    var settingMask = (2 << (cmdId - (RibbonCmdId.RIB_UPDATE_UNZ_SET_01 - 1)));
                    // Reports checked only when every bit of the mask is set, which for a
                    // single-bit mask means that bit is present. For example, settings 12 with
                    // mask 4 gives 12 & 4 = 4, so it is checked.
                    ret = ((int)UnzipSettings & settingMask) == settingMask;
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Writes a check state by id and ignores ids not listed. RIB_EXTRACTALL and
        /// RIB_EXTRACT_SELECTED write the same flag with opposite sense, so checking one unchecks
        /// the other.
        /// </summary>
        public void SetChecked(RibbonCmdId cmdId, bool isChecked)
        {
            switch (cmdId)
            {
                case RibbonCmdId.RIB_EXTRACTALL:
                    IsAllFilesChecked = isChecked;
                    break;
                case RibbonCmdId.RIB_EXTRACT_SELECTED:
                    // Checking the selected-files option means not all files.
                    // SetChecked(RIB_EXTRACT_SELECTED, true) stores false, after which
                    // GetChecked(RIB_EXTRACTALL) returns false.
                    IsAllFilesChecked = !isChecked;
                    break;
                case RibbonCmdId.RIB_UPDATE_UNZ_SET_01:
                case RibbonCmdId.RIB_UPDATE_UNZ_SET_02:
                case RibbonCmdId.RIB_UPDATE_UNZ_SET_03:
                case RibbonCmdId.RIB_UPDATE_UNZ_SET_04:
                    // Uses the same mask formula as GetChecked, so the bit written here is the one
                    // GetChecked tests for the same id.
                    var settingMask = (2 << (cmdId - (RibbonCmdId.RIB_UPDATE_UNZ_SET_01 - 1)));
                    if (isChecked)
                    {
                        // Adds the bit without touching the others; for example, settings 8 with
                        // mask 4 becomes 12. The compound assignment reads and writes the
                        // UnzipSettings property, so its setter decides whether to notify.
                        UnzipSettings |= ((UnzipSetting)settingMask);
                    }
                    else
                    {
                        // Clears only this bit by ANDing with its complement; for example,
                        // settings 12 with mask 4 becomes 8. A bit that is already clear leaves
                        // the value unchanged.
                        UnzipSettings &= ~((UnzipSetting)settingMask);
                    }
                    break;
            }
        }

        #region UnzipSameFolderCommand

        /// <summary>
        /// コマンド
        /// </summary>
        private ModelCommand _unzipSameFolderCommand;

        /// <summary>
        /// Built on the first read and cached in the field, so every later read and binding gets
        /// the same instance, paired with a predicate that returns true for any argument. Every
        /// command property below follows this same pattern.
        /// </summary>
        public ModelCommand UnzipSameFolderCommand
        {
            get
            {
                return _unzipSameFolderCommand ??
                       (_unzipSameFolderCommand = new ModelCommand(
                           ExecuteUnzipSameFolder,
                           _ => true));
            }
        }

        /// <summary>
        /// Ignores its argument and sends RIB_UNZIP_TO_ZIP_FOLDER, the same id whose tooltip
        /// SetTooltipDescription stores in UnzipToZipFolderTooltipDesc.
        /// </summary>
        private void ExecuteUnzipSameFolder(object obj)
        {
            // 処理を抽出メニューに丸投げする
            RibbonManager.Instance.Callback.UnzipTabCommand(RibbonCmdId.RIB_UNZIP_TO_ZIP_FOLDER);
        }
        #endregion
        #region QuickUnzipCommand

        /// <summary>
        /// コマンド
        /// </summary>
        private ModelCommand _quickUnzipCommand;

        public ModelCommand QuickUnzipCommand
        {
            get
            {
                return _quickUnzipCommand ??
                       (_quickUnzipCommand = new ModelCommand(
                           ExecuteQuickUnzip,
                           _ => true));
            }
        }

        /// <summary>
        /// Sends RIB_QUICK_UNZIP, the only id that also has a label, a tooltip title and a tooltip
        /// description in this class.
        /// </summary>
        private void ExecuteQuickUnzip(object obj)
        {
            // 処理を抽出メニューに丸投げする
            RibbonManager.Instance.Callback.UnzipTabCommand(RibbonCmdId.RIB_QUICK_UNZIP);
        }
        #endregion
        #region SetQuickUnzipFolderCommand

        /// <summary>
        /// コマンド
        /// </summary>
        private ModelCommand _setQuickUnzipFolderCommand;

        public ModelCommand SetQuickUnzipFolderCommand
        {
            get
            {
                return _setQuickUnzipFolderCommand ??
                       (_setQuickUnzipFolderCommand = new ModelCommand(
                           ExecuteSetQuickUnzipFolder,
                           _ => true));
            }
        }

        /// <summary>
        /// Sends RIB_SET_QUICK_UNZIP_FOLDER; no label, tooltip or state for this id is held here.
        /// </summary>
        private void ExecuteSetQuickUnzipFolder(object obj)
        {
            // 処理を抽出メニューに丸投げする
            RibbonManager.Instance.Callback.UnzipTabCommand(RibbonCmdId.RIB_SET_QUICK_UNZIP_FOLDER);
        }
        #endregion
        #region UnzipToLastFolderCommand

        /// <summary>
        /// コマンド
        /// </summary>
        private ModelCommand _unzipToLastFolderCommand;

        public ModelCommand UnzipToLastFolderCommand
        {
            get
            {
                return _unzipToLastFolderCommand ??
                       (_unzipToLastFolderCommand = new ModelCommand(
                           ExecuteUnzipToLastFolder,
                           _ => true));
            }
        }

        /// <summary>
        /// Sends RIB_UNZIP_TO_LAST_FOLDER, whose enabled flag and tooltip are also kept here. This
        /// method does not read that flag before sending.
        /// </summary>
        private void ExecuteUnzipToLastFolder(object obj)
        {
            // 処理を抽出メニューに丸投げする
            RibbonManager.Instance.Callback.UnzipTabCommand(RibbonCmdId.RIB_UNZIP_TO_LAST_FOLDER);
        }
        #endregion
        #region UnzipToCommand

        /// <summary>
        /// コマンド
        /// </summary>
        private ModelCommand _unzipToCommand;

        public ModelCommand UnzipToCommand
        {
            get
            {
                return _unzipToCommand ??
                       (_unzipToCommand = new ModelCommand(
                           ExecuteUnzipTo,
                           _ => true));
            }
        }

        /// <summary>
        /// The command name and the id differ: it sends RIB_UNZIP_TO_PC_OR_CLOUD.
        /// </summary>
        private void ExecuteUnzipTo(object obj)
        {
            // 処理を抽出メニューに丸投げする
            RibbonManager.Instance.Callback.UnzipTabCommand(RibbonCmdId.RIB_UNZIP_TO_PC_OR_CLOUD);
        }
        #endregion

        #region ExtractSelectedCommand

        /// <summary>
        /// コマンド
        /// </summary>
        private ModelCommand _extractSelectedCommand;

        public ModelCommand ExtractSelectedCommand
        {
            get
            {
                return _extractSelectedCommand ??
                       (_extractSelectedCommand = new ModelCommand(
                           ExecuteExtractSelected,
                           _ => true));
            }
        }

        /// <summary>
        /// Sends RIB_EXTRACT_SELECTED without changing IsAllFilesChecked; the check state changes
        /// only through SetChecked.
        /// </summary>
        private void ExecuteExtractSelected(object obj)
        {
            // 処理を抽出メニューに丸投げする
            RibbonManager.Instance.Callback.UnzipTabCommand(RibbonCmdId.RIB_EXTRACT_SELECTED);
        }
        #endregion
        #region ExtractAllCommand

        /// <summary>
        /// コマンド
        /// </summary>
        private ModelCommand _extractAllCommand;

        public ModelCommand ExtractAllCommand
        {
            get
            {
                return _extractAllCommand ??
                       (_extractAllCommand = new ModelCommand(
                           ExecuteExtractAll,
                           _ => true));
            }
        }

        /// <summary>
        /// Sends RIB_EXTRACTALL and, like the selected-files command, leaves the check state as it
        /// is.
        /// </summary>
        private void ExecuteExtractAll(object obj)
        {
            // 処理を抽出メニューに丸投げする
            RibbonManager.Instance.Callback.UnzipTabCommand(RibbonCmdId.RIB_EXTRACTALL);
        }
        #endregion
        #region UnzipAndTryCommand

        /// <summary>
        /// コマンド
        /// </summary>
        private ModelCommand _unzipAndTryCommand;

        public ModelCommand UnzipAndTryCommand
        {
            get
            {
                return _unzipAndTryCommand ??
                       (_unzipAndTryCommand = new ModelCommand(
                           ExecuteUnzipAndTry,
                           _ => true));
            }
        }

        /// <summary>
        /// Sends RIB_CHECKOUT, an id not named after this command.
        /// </summary>
        private void ExecuteUnzipAndTry(object obj)
        {
            // 処理を抽出メニューに丸投げする
            RibbonManager.Instance.Callback.UnzipTabCommand(RibbonCmdId.RIB_CHECKOUT);
        }
        #endregion
        #region UnzipAndInstallCommand

        /// <summary>
        /// コマンド
        /// </summary>
        private ModelCommand _unzipAndInstallCommand;

        public ModelCommand UnzipAndInstallCommand
        {
            get
            {
                return _unzipAndInstallCommand ??
                       (_unzipAndInstallCommand = new ModelCommand(
                           ExecuteUnzipAndInstall,
                           _ => true));
            }
        }

        /// <summary>
        /// Sends RIB_INSTALL; InstallEnabled is not read here.
        /// </summary>
        private void ExecuteUnzipAndInstall(object obj)
        {
            // 処理を抽出メニューに丸投げする
            RibbonManager.Instance.Callback.UnzipTabCommand(RibbonCmdId.RIB_INSTALL);
        }
        #endregion

        #region LastOutputCommand

        /// <summary>
        /// コマンド
        /// </summary>
        private ModelCommand _lastOutputCommand;

        public ModelCommand LastOutputCommand
        {
            get
            {
                return _lastOutputCommand ??
                       (_lastOutputCommand = new ModelCommand(
                           ExecuteLastOutput,
                           _ => true));
            }
        }

        /// <summary>
        /// Sends RIB_VIEW_LAST_OUTPUT; like the view commands below, it ignores its argument and
        /// keeps no state in this class.
        /// </summary>
        private void ExecuteLastOutput(object obj)
        {
            // 処理を抽出メニューに丸投げする
            RibbonManager.Instance.Callback.UnzipTabCommand(RibbonCmdId.RIB_VIEW_LAST_OUTPUT);
        }
        #endregion

        #region CommentsCommand

        /// <summary>
        /// コマンド
        /// </summary>
        private ModelCommand _commentsCommand;

        public ModelCommand CommentsCommand
        {
            get
            {
                return _commentsCommand ??
                       (_commentsCommand = new ModelCommand(
                           ExecuteComments,
                           _ => true));
            }
        }

        /// <summary>
        /// Sends RIB_VIEW_COMMENT.
        /// </summary>
        private void ExecuteComments(object obj)
        {
            // 処理を抽出メニューに丸投げする
            RibbonManager.Instance.Callback.UnzipTabCommand(RibbonCmdId.RIB_VIEW_COMMENT);
        }
        #endregion
        #region PropertiesCommand

        /// <summary>
        /// コマンド
        /// </summary>
        private ModelCommand _propertiesCommand;

        public ModelCommand PropertiesCommand
        {
            get
            {
                return _propertiesCommand ??
                       (_propertiesCommand = new ModelCommand(
                           ExecuteProperties,
                           _ => true));
            }
        }

        /// <summary>
        /// Sends RIB_VIEW_ARC_PROP, while the next command sends RIB_VIEW_FILE_PROP; the two
        /// property commands differ only in this id.
        /// </summary>
        private void ExecuteProperties(object obj)
        {
            // 処理を抽出メニューに丸投げする
            RibbonManager.Instance.Callback.UnzipTabCommand(RibbonCmdId.RIB_VIEW_ARC_PROP);
        }
        #endregion
        #region SelectedFilesPropertiesCommand

        /// <summary>
        /// コマンド
        /// </summary>
        private ModelCommand _selectedFilesPropertiesCommand;

        public ModelCommand SelectedFilesPropertiesCommand
        {
            get
            {
                return _selectedFilesPropertiesCommand ??
                       (_selectedFilesPropertiesCommand = new ModelCommand(
                           ExecuteSelectedFilesProperties,
                           _ => true));
            }
        }

        private void ExecuteSelectedFilesProperties(object obj)
        {
            // 処理を抽出メニューに丸投げする
            RibbonManager.Instance.Callback.UnzipTabCommand(RibbonCmdId.RIB_VIEW_FILE_PROP);
        }
        #endregion
        #region DiagnosticsCommand

        /// <summary>
        /// コマンド
        /// </summary>
        private ModelCommand _diagnosticsCommand;

        public ModelCommand DiagnosticsCommand
        {
            get
            {
                return _diagnosticsCommand ??
                       (_diagnosticsCommand = new ModelCommand(
                           ExecuteDiagnostics,
                           _ => true));
            }
        }

        /// <summary>
        /// Sends RIB_DIAGNOSTICS; the detailed variant below differs only by sending
        /// RIB_DETAILED_DIAGNOSTICS.
        /// </summary>
        private void ExecuteDiagnostics(object obj)
        {
            // 処理を抽出メニューに丸投げする
            RibbonManager.Instance.Callback.UnzipTabCommand(RibbonCmdId.RIB_DIAGNOSTICS);
        }
        #endregion
        #region DetailedDiagnosticsCommand

        /// <summary>
        /// コマンド
        /// </summary>
        private ModelCommand _detailedDiagnosticsCommand;

        public ModelCommand DetailedDiagnosticsCommand
        {
            get
            {
                return _detailedDiagnosticsCommand ??
                       (_detailedDiagnosticsCommand = new ModelCommand(
                           ExecuteDetailedDiagnostics,
                           _ => true));
            }
        }

        private void ExecuteDetailedDiagnostics(object obj)
        {
            // 処理を抽出メニューに丸投げする
            RibbonManager.Instance.Callback.UnzipTabCommand(RibbonCmdId.RIB_DETAILED_DIAGNOSTICS);
        }
        #endregion

        #region UpdateExtractSettingsCommand

        /// <summary>
        /// コマンド
        /// </summary>
        private ModelCommand _updateExtractSettingsCommand;

        /// <summary>
        /// Unlike every other command here, this one uses its argument, so the binding must pass an
        /// UnzipSetting value as the command parameter for anything to happen.
        /// </summary>
        public ModelCommand UpdateExtractSettingsCommand
        {
            get
            {
                return _updateExtractSettingsCommand ??
                       (_updateExtractSettingsCommand = new ModelCommand(
                           ExecuteUpdateExtractSettings,
                           _ => true));
            }
        }

        /// <summary>
        /// Any other argument type, including null, fails the is test and does nothing.
        /// </summary>
        private void ExecuteUpdateExtractSettings(object obj)
        {
            // 引数の設定に応じて処理を変更する
            if (obj is UnzipSetting)
            {
                // Turns the setting back into a setting id, inverting the mask formula in
                // GetChecked. Math.Log gives the bit's power of two, which is cast to int, and the
                // id is RIB_UPDATE_UNZ_SET_01 - 1 + power - 1. For setting 4 the power is 2, so
                // the result is RIB_UPDATE_UNZ_SET_01; for 32 the power is 5, giving the id three
                // past it. A value with several bits truncates to the power of its highest bit.
                var unzipSetting = (UnzipSetting)obj;
                // 処理を抽出メニューに丸投げする
                RibbonManager.Instance.Callback.UnzipTabCommand(RibbonCmdId.RIB_UPDATE_UNZ_SET_01 - 1 + (int)Math.Log((int)unzipSetting, 2) - 1);
            }
        }
        #endregion
    }
}
