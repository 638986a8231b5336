/*
 * Parses the updater's command-line switches and carries out the chosen action: registering a
 * scheduled task, checking a server for a newer version, or downloading, verifying and installing
 * a Windows Installer package. A check first fetches the application XML into a cache folder under
 * the common application data folder, or in lazy mode reuses an unexpired cached copy. It compares
 * the XML's version with the installed one, and only then fetches the component XML whose package
 * list and options DoUpdate and GetMsiPackageDownloadUrl later read. The _appInfo and
 * _componentInfo fields carry that parsed data between calls. Installation runs on a worker thread
 * while a modal progress dialog holds the calling thread.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using DormeTix.Properties;
using SbkupStub;
using System.Windows.Threading;
using System.Threading;


namespace DormeTix
{
    public class ProcessCommand
    {
        /// <summary>
        /// Name of the cache subfolder of the common application data folder where both control XML
        /// files are kept between runs.
        /// </summary>
        private const string DipusFolderName = "DIPUS";

        /// <summary>
        /// Set by ProcessCommandLine; /schedule and /update end parsing at once, so switches after
        /// them are never read.
        /// </summary>
        private bool _onlyCheck = false;
        private bool _onlyCheckLazy = false;
        private bool _promptUserIfNoUpdate = false;
        private bool _update = false;
        private bool _scheduleTask = false;
        /// <summary>
        /// Written only by DoCheckForUpdate; it stays false when a check fails or stops early.
        /// </summary>
        private bool _hasUpdate;

        /// <summary>
        /// Filled in place by XmlUtil.LoadAppXml and replaced by a fresh instance before a forced
        /// download; DoCheckForUpdate reads appVersion, frequency and components from it.
        /// </summary>
        private AppInfo _appInfo;//AppInfo.xml
        private ComponentInfo _componentInfo;//component{GUID}.xml

        /// <summary>
        /// Last fatal, error or warning text that Windows Installer passed to MsiProgressHandler;
        /// DoUpdate appends it to the install-failed message, and it stays null when nothing was
        /// reported.
        /// </summary>
        private string _installErrorMsg;

        public bool OnlyCheck { get { return _onlyCheck; } }
        public bool OnlyCheckLazy { get { return _onlyCheckLazy; } }
        public bool PromptUserIfNoUpdate { get { return _promptUserIfNoUpdate; } }
        public bool Update { get { return _update; } }
        public bool ScheduleTask { get { return _scheduleTask; } }
        public bool HasUpdate { get { return _hasUpdate; } }

        /// <summary>
        /// Both info objects exist from the start, so later reads of their members do not meet a
        /// null object even before any check has run.
        /// </summary>
        public ProcessCommand()
        {
            _hasUpdate = false;
            _appInfo = new AppInfo();
            _componentInfo = new ComponentInfo();
        }


        /// <summary>
        /// Returns true when the caller should go on: at once for /schedule or /update, otherwise
        /// only if /onlycheck or /onlychecklazy was seen, so /shownoupdate alone gives false.
        /// Example: {"/h:1234", "/onlycheck", "/shownoupdate"} stores handle 1234, sets two flags,
        /// disables that window and returns true. An early return for /schedule or /update skips
        /// disabling the window.
        /// </summary>
        public bool ProcessCommandLine(string[] args)
        {
            foreach (string arg in args)
            {
                if (arg.StartsWith("/h:"))
                {
                    string quavotorUIHandle = arg.Substring(3); //length of "/h:" is 3
                    // Parsing as Int64 lets a 64-bit handle value fit; a non-numeric value throws
                    // FormatException, which this method does not catch.
                    CommonUtil.QuavoTorHandle = new IntPtr(Int64.Parse(quavotorUIHandle));
                }
                else if (arg == "/schedule")
                {
                    _scheduleTask = true;
                    return true;
                }
                else if (arg == "/update")
                {
                    _update = true;
                    return true;
                }

                if (arg == "/onlycheck")
                {
                    _onlyCheck = true;
                }
                // /onlychecklazy and /shownoupdate can be combined with /onlycheck in any order;
                // each argument only sets its own flag.
                if (arg == "/onlychecklazy")
                {
                    _onlyCheckLazy = true;
                }
                else if (arg == "/shownoupdate")
                {
                    _promptUserIfNoUpdate = true;
                }
            }
            // EnableWindow(false) blocks input to the window passed with /h: while the updater
            // works; WorkThread in Program re-enables it in its finally block.
            if (CommonUtil.QuavoTorHandle != IntPtr.Zero)
            {
                NativeMethods.EnableWindow(CommonUtil.QuavoTorHandle, false);
            }

            return _onlyCheck || _onlyCheckLazy;
        }

        //generate schedule task
        public bool DoScheduleTask()
        {
            // Any existing task is removed first; a failed delete is swallowed and CreateTask
            // still runs, so the result reflects only whether creation returned a task.
            if (TaskScheduler.GetTask() != null)
            {
                try
                {
                    TaskScheduler.DeleteTask();
                }
                catch (Exception)
                {
                }
            }
            return TaskScheduler.CreateTask() != null;
        }

        /// <summary>
        /// Full check: both control files are always downloaded from the server again.
        /// </summary>
        public bool DoCheckForUpdate(ref string errorMsg)
        {
            return DoCheckForUpdate(ref errorMsg, false);
        }

        /// <summary>
        /// Lazy check: the cached application XML is reused while it is younger than the frequency
        /// in days it declares, and then the cached component XML too.
        /// </summary>
        public bool DoCheckForUpdateLazy(ref string errorMsg)
        {
            return DoCheckForUpdate(ref errorMsg, true);
        }

        /// <summary>
        /// Copies the updater exe, its config and its language resource DLL from the install folder
        /// into a temp folder and starts that copy elevated with /update. The install runs from the
        /// copy, so the installed updater files are not held open by that process. A declined
        /// elevation prompt returns quietly; any other failure goes to the caller.
        /// </summary>
        public void RunAdminForUpdate()
        {
            string workDir = RegeditUtil.GetInstallFolder();
            string quavotorUILang = RegeditUtil.GetQuavoTorInstalledUILangSpecName();

            try
            {
                // This temp folder, named after the updater exe, is the same one DoUpdate
                // downloads the package into and InstallMsi writes its log to.
                string tempUpdaterDir = CommonUtil.CreateDirectory(Path.Combine(Path.GetTempPath(), CommonUtil.DormeTixExeName));
                // The resource DLL goes into a subfolder named by the UI language, the same layout
                // as in the install folder, which is where .NET looks for satellite resource
                // assemblies.
                string tempLangUpdaterDir = CommonUtil.CreateDirectory(Path.Combine(tempUpdaterDir, quavotorUILang));

                // Overwrite is true, so files left by an earlier run are replaced.
                File.Copy(Path.Combine(workDir, FileUtil.MakeExeFileName(CommonUtil.DormeTixExeName)), Path.Combine(tempUpdaterDir, FileUtil.MakeExeFileName(CommonUtil.DormeTixExeName)), true);
                File.Copy(Path.Combine(workDir, FileUtil.MakeConfigFileName(CommonUtil.DormeTixExeName)), Path.Combine(tempUpdaterDir, FileUtil.MakeConfigFileName(CommonUtil.DormeTixExeName)), true);
                File.Copy(Path.Combine(Path.Combine(workDir, quavotorUILang), FileUtil.MakeResourcesDllName(CommonUtil.DormeTixExeName)), Path.Combine(tempLangUpdaterDir, FileUtil.MakeResourcesDllName(CommonUtil.DormeTixExeName)), true);

                Process updaterCopy = new Process();
                updaterCopy.StartInfo.FileName = Path.Combine(tempUpdaterDir, FileUtil.MakeExeFileName(CommonUtil.DormeTixExeName));
                updaterCopy.StartInfo.Arguments = @"/update";
                // The runas verb starts the copy elevated after the consent prompt; this process
                // does not wait for it to finish.
                updaterCopy.StartInfo.Verb = "runas";
                updaterCopy.Start();
            }
            catch (Exception ex)
            {
                if (ex is System.ComponentModel.Win32Exception)
                {
                    if (((System.ComponentModel.Win32Exception)ex).NativeErrorCode == 1223) // ERROR_CANCELLED
                    { // user cancled admin prompt and canceled updating
                        return;
                    }
                }
                // Other failures, such as a missing file to copy, reach WorkThread, which shows
                // them because /update was given.
                throw ex;
            }
        }

        //install msi
        public bool DoUpdate(string packageUrl, ref string errorMsg)
        {
            // The dialog both downloads and shows progress; the worker thread drives it and closes
            // it through its Dispatcher, which ends ShowDialog below.
            WPFUI.DownloadProgressDialog dlg = new WPFUI.DownloadProgressDialog();
            // These locals are captured by the thread delegate and read only after ShowDialog
            // returns, that is after the worker has closed the dialog.
            bool downloadFail = false;
            bool verifyFail = false;
            InstallErrorHandle installError = InstallErrorHandle.NoError;
            InstallErrorHandle unInstallError = InstallErrorHandle.NoError;
            
            // Steps run in order: download, signature check, optional uninstall of the old
            // product, then install; each runs only if the ones before it succeeded.
            Thread backgroundThread = new Thread(delegate ()
            {
                string tempUpdaterDir = CommonUtil.CreateDirectory(Path.Combine(Path.GetTempPath(), CommonUtil.DormeTixExeName));
                // The file name is taken from the URL, so updates from the same URL always write
                // to the same temp path.
                string msiPath = Path.Combine(tempUpdaterDir, FileUtil.GetDownloadFileNameFromUrl(packageUrl));
                if (dlg.DownloadFile(packageUrl, msiPath))
                {
                    // A package whose signature is not trusted stops the update before anything is
                    // removed or installed.
                    if (!WzStartupAuthenticode.IsFileTrusted(msiPath))
                    {
                        verifyFail = true;
                    }
                    else
                    {
                        //uninstall old wz version if the package asks for it
                        if (GetMsiPackageUninstall())
                        {
                            dlg.SetMarquee(Resources.UNINSTALLING_QUAVOTOR);
                            // Without a product code there is nothing to pass to msiexec, so the
                            // uninstall counts as failed and the install is skipped.
                            string productCode = RegeditUtil.GetWzProductCode();
                            if (!string.IsNullOrEmpty(productCode))
                            {
                                unInstallError = Uninstall(productCode);
                            }
                            else
                            {
                                unInstallError = InstallErrorHandle.UnknowError;
                            }
                        }
                        // Still NoError when no uninstall was asked for, so the install goes
                        // ahead.
                        if (unInstallError == InstallErrorHandle.NoError)
                        {
                            dlg.SetMarquee(Resources.INSTALLING_QUAVOTOR);
                            installError = InstallMsi(msiPath);
                        }
                    }
                }
                else
                {
                    downloadFail = true;
                }

                // The package is deleted whatever the outcome, including after a failed signature
                // check.
                if (File.Exists(msiPath))
                {
                    try
                    {
                        File.Delete(msiPath);
                    }
                    catch (Exception)
                    {// a locked package stays in the temp folder; the update's result stands
                    }
                }
                // The dialog can only be closed on its own thread; Invoke blocks the worker until
                // the dialog has taken the fail flag and closed.
                dlg.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate ()
                {
                    dlg.DownloadFail = downloadFail;
                    dlg.Close();
                }));
            });
            // IsBackground means this thread does not keep the process alive once the main thread
            // has returned.
            backgroundThread.Priority = ThreadPriority.BelowNormal;
            backgroundThread.IsBackground = true;
            backgroundThread.Start();

            // Blocks here, pumping the dialog's messages, until the worker closes it; this thread
            // must be STA, which Program arranges for its worker.
            dlg.ShowDialog();
            // errorMsg is left unchanged for a failed download; the failure reaches the dialog
            // through DownloadFail instead, and WorkThread shows no message for an empty errorMsg.
            if (downloadFail)
            {
                return false;
            }
            if (verifyFail)
            {
                errorMsg = string.Format(DormeTix.Properties.Resources.VERIFY_PACKAGE_FAILED, "QuavoTor");
                return false;
            }
            
            if (unInstallError != InstallErrorHandle.NoError)
            {
                errorMsg = Resources.UNINSTALL_FAILED;
                return false;
            }

            if (installError != InstallErrorHandle.NoError)
            {
                // Example: if INSTALL_FAILED were "Install failed." and the installer reported
                // "Disk full", the message becomes "Install failed: Disk full"; TrimEnd removes
                // only trailing periods.
                errorMsg = string.IsNullOrEmpty(_installErrorMsg) ? Resources.INSTALL_FAILED : Resources.INSTALL_FAILED.TrimEnd(new char[]{'.'}) + ": " + _installErrorMsg;
                return false;
            }
            // start QuavoTor.exe at the end
            CommonUtil.RunAsDesktopUser(RegeditUtil.GetQuavoTorExecutePath(), null);
            return true;
        }

        /// <summary>
        /// Uses the component data from a check on this instance when it lists exactly one package.
        /// Otherwise it reloads the cached application and component XML from the cache folder and
        /// takes their first package. Any exception on that path yields an empty string, which
        /// WorkThread answers by running a full check first.
        /// </summary>
        public string GetMsiPackageDownloadUrl()
        {
            //package.xml may download when check update
            if (_componentInfo.packages != null && _componentInfo.packages.Count == 1)
            {
                // With zero or several packages in memory this shortcut is not taken.
                return CommonUtil.GetDownloadPackageUrl(_componentInfo.pkgBasePath, _componentInfo.packages[0]);
            }

            //package.xml not download when check update, load from local, user uses an old updater and old frontend to do update
            try
            {
                string appDataDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), CommonUtil.GetAppName());
                string tempLocalUpdaterDir = Path.Combine(appDataDir, DipusFolderName);
                string appXmlName = FileUtil.GetDownloadFileNameFromUrl(CommonUtil.GetAppdownloadUrl());
                XmlUtil.LoadAppXml(Path.Combine(tempLocalUpdaterDir, appXmlName), ref _appInfo);

                // The component is matched by id against CommonUtil.CurrentComponent, the same
                // lookup DoCheckForUpdate uses, so both build the same component XML file name.
                Component comp = _appInfo.components.Find(delegate (Component x) { return x.id == CommonUtil.CurrentComponent; });
                string componentXmlName = FileUtil.GetDownloadFileNameFromUrl(CommonUtil.GetCheckComponentUpdateUrl(_appInfo, comp));
                XmlUtil.LoadXml(Path.Combine(tempLocalUpdaterDir, componentXmlName), ref _componentInfo);

                // The first package is taken here even when the cached file lists more than one.
                return CommonUtil.GetDownloadPackageUrl(_componentInfo.pkgBasePath, _componentInfo.packages[0]);
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// True only when the component data lists exactly one package and its options include
        /// Uninstall; DoUpdate then removes the installed product before installing.
        /// </summary>
        private bool GetMsiPackageUninstall()
        {
            return _componentInfo.packages != null && _componentInfo.packages.Count == 1 && _componentInfo.packages[0].optionList.Contains(PackageOptions.Uninstall);
        }

        //frontend call update and get _appInfo part tag information，then use AppInfo.xml and component{GUID}.xml get component based information
        private bool DoCheckForUpdate(ref string errorMsg, bool checkWzNeedDownload)
        {
            // Returns false only when a download, permission change or parse fails, with errorMsg
            // set; true means the check finished, and HasUpdate then tells whether a newer
            // component exists. The application version decides whether to look further, the
            // component version decides HasUpdate.
            string appDataDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), CommonUtil.GetAppName());
            // The returned path is the cache folder; both control files stay there across runs so
            // a lazy check can reuse them.
            string tempLocalUpdaterDir = CommonUtil.CreateDirectory(Path.Combine(appDataDir, DipusFolderName));
            string wzCurrentVersion = RegeditUtil.GetVersion();

            //download AppInfo.xml
            string appXmlUrl = CommonUtil.GetAppdownloadUrl();
            string appXmlName = FileUtil.GetDownloadFileNameFromUrl(appXmlUrl);
            string appXmlPath = Path.Combine(tempLocalUpdaterDir, appXmlName);

            // Starts true; only a lazy check with a valid, unexpired cached application XML clears
            // it.
            bool fromServer = true;
            bool downloadCompData = true; //a new AppInfo.xml needs new component data, the cached one may be of the old version

            if (File.Exists(appXmlPath))
            {
                // LoadAppXml fills _appInfo, and the file's age in whole days is compared with the
                // frequency it declares. Example: a file written 3 days and 5 hours ago has age 3,
                // so with frequency 7 it is reused, with frequency 3 it is fetched again.
                if (checkWzNeedDownload)
                {
                    bool loadAppDataSuccess = XmlUtil.LoadAppXml(appXmlPath, ref _appInfo); //checks whether app data is valid

                    DateTime lastWriteTime = File.GetLastWriteTime(appXmlPath);
                    int appDataAgeInDays = (DateTime.Now - lastWriteTime).Days;
                    if (loadAppDataSuccess && appDataAgeInDays < _appInfo.frequency)
                    {//not expired, don't download new AppInfo.xml from server
                        fromServer = false;
                        downloadCompData = false;
                    }
                }
                else
                {
                    // A full check drops the cached copy so the download below always replaces it.
                    File.Delete(appXmlPath);
                }
            }
            
            if (checkWzNeedDownload)
            {
                if (fromServer)
                {//expired or corrupt, download from the server
                    _appInfo = new AppInfo(); //clear corrupt app data if it exists
                    // File.Delete does not throw for a file that is absent, so this also works on
                    // a first run.
                    File.Delete(appXmlPath);
                    if (!DownloadControlFile(appXmlUrl, appXmlPath, ref errorMsg))
                    {
                        return false;
                    }
                }
            }
            else if (!DownloadControlFile(appXmlUrl, appXmlPath, ref errorMsg))
            {//full check, always download from the server
                return false;
            }

            //check current version needs update or not
            if (FileUtil.CompareFullVersion(wzCurrentVersion, _appInfo.appVersion) != -1)
            {// no need to update, current version is the latest version.
                // Any comparison result other than -1 counts as up to date, so no component data
                // is fetched and HasUpdate stays false.
                _hasUpdate = false;
                return true;
            }
            // An application XML without an entry for the current component id also ends the check
            // as success with no update.
            Component comp = _appInfo.components.Find(delegate (Component x) { return x.id == CommonUtil.CurrentComponent; });
            if (comp == null)
            {//don't update this component
                _hasUpdate = false;
                return true;
            }

            //has new version, update _lastCheckVersion value
            RegeditUtil.SetLastCheckVersion(_appInfo.appVersion);
            
            //download component XML so we can see package options (ie uninstall) see DownloadAppInfoFromComponent
            string componentXmlUrl = CommonUtil.GetCheckComponentUpdateUrl(_appInfo, comp);
            string componentXmlName = FileUtil.GetDownloadFileNameFromUrl(componentXmlUrl);
            string componentXmlPath = Path.Combine(tempLocalUpdaterDir, componentXmlName);

            bool checkComp = true; //whether get new component data or use existing

            // In lazy mode the cached component XML is reused only when it parses and the
            // application XML also came from the cache; a freshly downloaded application XML
            // forces a new component XML.
            if (File.Exists(componentXmlPath))
            {
                if (checkWzNeedDownload)
                {
                    bool loadCompDataSuccess = XmlUtil.LoadXml(componentXmlPath, ref _componentInfo); //checks whether component data is valid
                    if (loadCompDataSuccess && !downloadCompData)
                    {//don't download new package.xml from server
                        checkComp = false;
                    }
                }
                else
                {
                    // A full check drops the cached copy so the download below always replaces it.
                    File.Delete(componentXmlPath);
                }
            }

            // Lazy mode needing fresh data and full mode both download here; lazy mode with usable
            // cached data skips both branches.
            if (checkWzNeedDownload && checkComp)
            {
                _componentInfo = new ComponentInfo(); //clear corrupt component XML if it exists
                File.Delete(componentXmlPath);
                if (!DownloadAppInfoFromComponent(componentXmlUrl, componentXmlPath, ref errorMsg))
                {
                    return false;
                }
            }
            else if (!checkWzNeedDownload && !DownloadAppInfoFromComponent(componentXmlUrl, componentXmlPath, ref errorMsg))
            {//full check, always download from the server
                return false;
            }
            // Example: an installed version older than the component version compares as -1 and
            // sets HasUpdate; equal versions leave it false.
            _hasUpdate = FileUtil.CompareFullVersion(wzCurrentVersion, _componentInfo.componentVersion) == -1;

            return true;
        }

        /// <summary>
        /// Downloads the component XML, gives the built-in Users group full control of the file,
        /// then parses it into _componentInfo; the first failing step sets errorMsg and returns
        /// false. A non-empty string from HttpUtil.DownloadFile counts as a download error.
        /// </summary>
        private bool DownloadAppInfoFromComponent(string downloadUrl, string componentFilePath, ref string errorMsg)
        {
            string downloadError = HttpUtil.DownloadFile(downloadUrl, componentFilePath);
            if (!string.IsNullOrEmpty(downloadError))
            {
                errorMsg = downloadError;
                return false;
            }
            if (File.Exists(componentFilePath))
            {
                try
                {
                    // The group is found by its well-known SID and translated to an account name,
                    // so the lookup does not depend on the group's localized name.
                    NTAccount account = (NTAccount)new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null).Translate(typeof(NTAccount));
                    FileUtil.AddFileSecurity(componentFilePath, account.ToString(), FileSystemRights.FullControl, AccessControlType.Allow);
                }
                catch (Exception ex)
                {
                    errorMsg = string.Format("{0}\nHRESULT: {1}. {2}", string.Format(DormeTix.Properties.Resources.ERROR_SET_PERMISSIONS_FAILED, componentFilePath), Marshal.GetHRForException(ex), ex.Message);
                    return false;
                }
            }
            if (!XmlUtil.LoadXml(componentFilePath, ref _componentInfo))
            {
                errorMsg = string.Format(DormeTix.Properties.Resources.ERROR_XML_PRASE_FAILURE, componentFilePath);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same steps as DownloadAppInfoFromComponent, but parses into _appInfo, which
        /// DoCheckForUpdate reads right after a download.
        /// </summary>
        private bool DownloadControlFile(string downloadUrl, string controlFilePath, ref string errorMsg)
        {
            string downloadError = HttpUtil.DownloadFile(downloadUrl, controlFilePath);
            if (!string.IsNullOrEmpty(downloadError))
            {
                errorMsg = downloadError;
                return false;
            }
            // If no file exists after a download without error, the permission step is skipped and
            // the parse below decides the result.
            if (File.Exists(controlFilePath))
            {
                try
                {
                    NTAccount account = (NTAccount)new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null).Translate(typeof(NTAccount));
                    FileUtil.AddFileSecurity(controlFilePath, account.ToString(), FileSystemRights.FullControl, AccessControlType.Allow);
                }
                catch (Exception ex)
                {
                    errorMsg = string.Format("{0}\nHRESULT: {1}.{2}", string.Format(DormeTix.Properties.Resources.ERROR_SET_PERMISSIONS_FAILED, controlFilePath), Marshal.GetHRForException(ex), ex.Message);
                    return false;
                }
            }
            if (!XmlUtil.LoadAppXml(controlFilePath, ref _appInfo))
            {
                errorMsg = string.Format(DormeTix.Properties.Resources.ERROR_XML_PRASE_FAILURE, controlFilePath);
                return false;
            }
            return true;
        }

        public InstallErrorHandle Uninstall(string guid)
        { // it wont offer a cancel button
            // Only a string that parses as a Guid reaches the msiexec command line; anything else
            // returns UnknowError without starting a process.
            try
            {
                Guid productCode;
                if (!Guid.TryParse(guid, out productCode))
                {
                    return InstallErrorHandle.UnknowError;
                }
                Process p = new Process();
                p.StartInfo.FileName = "msiexec.exe";
                // Format B gives the product code in braces; /x removes the product and /qn runs
                // with no user interface.
                p.StartInfo.Arguments = "/x " + productCode.ToString("B").ToUpperInvariant() + " /qn";
                p.StartInfo.Verb = "runas";
                p.Start();
                // Waits for msiexec so its exit code can be mapped; this blocks DoUpdate's worker
                // thread, not the dialog.
                p.WaitForExit();
                return TransferInstallError(p.ExitCode);
            }
            catch
            {
                // Any exception, such as a declined elevation prompt, becomes UnknowError.
                return InstallErrorHandle.UnknowError;
            }
        }

        public InstallErrorHandle InstallMsi(string msiPath)
        {
            // Installs through msi.dll inside this process with the installer's own UI off, while
            // MsiProgressHandler receives its messages and a verbose log goes to the temp updater
            // folder. The previous UI level and handler are put back in finally.
            InstallErrorHandle installError = InstallErrorHandle.NoError;
            NativeMethods.MsiInstallUIHandler delegateHandle = null;
            NativeMethods.MsiInstallUIHandler progressHandler = MsiProgressHandler; // kept alive below while msi.dll may call it
            // The default lets finally restore a level even if MsiSetInternalUI is never reached.
            NativeMethods.INSTALLUILEVEL installLevel = NativeMethods.INSTALLUILEVEL.INSTALLUILEVEL_DEFAULT;

            try
            {
                //set up tmp folder
                string tempUpdaterDir = CommonUtil.CreateDirectory(Path.Combine(Path.GetTempPath(), CommonUtil.DormeTixExeName));
                string logPath = Path.Combine(tempUpdaterDir, FileUtil.MakeLogFileName(CommonUtil.DormeTixExeName));
                //now set up the install and logs
                NativeMethods.MsiEnableLog(
                        NativeMethods.INSTALLOGMODE.INSTALLLOGMODE_VERBOSE,
                        logPath, 0);
                // MsiSetInternalUI returns the level in effect before, which finally restores.
                installLevel = NativeMethods.MsiSetInternalUI(NativeMethods.INSTALLUILEVEL.INSTALLUILEVEL_NONE, IntPtr.Zero);
                // Only fatal, error, warning and user messages reach the handler; progress
                // messages are not requested.
                NativeMethods.INSTALLOGMODE logMode = (
                        NativeMethods.INSTALLOGMODE.INSTALLLOGMODE_FATALEXIT |
                        NativeMethods.INSTALLOGMODE.INSTALLLOGMODE_ERROR |
                        NativeMethods.INSTALLOGMODE.INSTALLLOGMODE_WARNING |
                        NativeMethods.INSTALLOGMODE.INSTALLLOGMODE_USER |
                        0);
                delegateHandle = NativeMethods.MsiSetExternalUI(progressHandler, logMode, IntPtr.Zero);

                // An empty command line passes no properties to the installation.
                string commandLine = "";
                // MsiInstallProduct returns when the installation ends; its Windows Installer code
                // is mapped below.
                int retVal = NativeMethods.MsiInstallProduct(msiPath, commandLine);
                installError = TransferInstallError(retVal);
            }
            catch (Exception)
            {
                installError = InstallErrorHandle.UnknowError;
            }
            finally
            {
                // The UI settings apply to the whole process, so they are restored even after an
                // exception.
                NativeMethods.MsiSetInternalUI(installLevel, IntPtr.Zero);
                NativeMethods.MsiSetExternalUI(delegateHandle, 0, IntPtr.Zero);
                GC.KeepAlive(progressHandler);
            }

            return installError;
        }

        /// <summary>
        /// Maps Windows Installer codes: 0 to NoError, both reboot codes to Reboot, user exit to
        /// Cancelled, an install already running and ERROR_PRODUCT_VERSION to OtherInstalling,
        /// install failure to Failure, anything else to UnknowError. DoUpdate treats every result
        /// except NoError, Reboot included, as failed.
        /// </summary>
        private InstallErrorHandle TransferInstallError(int error)
        {
            if (error == 0)
            {
                return InstallErrorHandle.NoError;
            }
            else if (error == NativeMethods.ERROR_SUCCESS_REBOOT_REQUIRED || error == NativeMethods.ERROR_SUCCESS_REBOOT_INITIATED)
            {
                return InstallErrorHandle.Reboot;
            }
            else if (error == NativeMethods.ERROR_INSTALL_USEREXIT)
            {
                return InstallErrorHandle.Cancelled;
            }
            else if (error == NativeMethods.ERROR_INSTALL_ALREADY_RUNNING)
            {
                return InstallErrorHandle.OtherInstalling;
            }
            else if (error == NativeMethods.ERROR_INSTALL_FAILURE)
            {
                return InstallErrorHandle.Failure;
            }
            else if (error == NativeMethods.ERROR_PRODUCT_VERSION)
            {
                return InstallErrorHandle.OtherInstalling;
            }

            return InstallErrorHandle.UnknowError;
        }

        /// <summary>
        /// The top byte of messageType holds the message kind, so the mask drops the flags in the
        /// lower bits. Fatal, error and warning texts overwrite _installErrorMsg, so the last one
        /// wins, and 1 tells the installer the message was handled; 0 for other kinds leaves them
        /// to the installer.
        /// </summary>
        private int MsiProgressHandler(IntPtr context, uint messageType, string message)
        {
            switch ((NativeMethods.INSTALLMESSAGE)(0xff000000 & messageType))
            {
                case NativeMethods.INSTALLMESSAGE.INSTALLMESSAGE_FATALEXIT:
                    _installErrorMsg = message;
                    return 1;
                case NativeMethods.INSTALLMESSAGE.INSTALLMESSAGE_ERROR:
                    _installErrorMsg = message;
                    return 1;
                case NativeMethods.INSTALLMESSAGE.INSTALLMESSAGE_WARNING:
                    _installErrorMsg = message;
                    return 1;
                default:
                    return 0;
            }
        }
    }
}
