/*
 * Starts the updater: sets up audit tracing, verifies the process at startup, and hands the
 * command line to a background STA thread while the main thread waits on an auto-reset event. The
 * worker parses switches with ProcessCommand and runs one action: schedule task, lazy check, full
 * check or update. Check results are stored in the registry. An administrator updates in place;
 * anyone else relaunches an elevated temp copy. When the worker finishes, or the Windows session
 * ends, the event is set and Main returns.
 */
using System;
using System.Windows;
using System.Security.Principal;
using System.Threading;
using Microsoft.Win32;
using System.Reflection;
using System.Globalization;
using System.Runtime.InteropServices;
using DormeTix.Properties;
using SbkupStub;

namespace DormeTix
{
    class Program
    {
        /// <summary>
        /// Passed to SetCurrentProcessExplicitAppUserModelID so the taskbar groups this process's
        /// windows under this ID.
        /// </summary>
        private const string DormeTixProgId = "QuavoTor.DormeTix";

        /// <summary>
        /// Auto-reset and initially unset: Main blocks on it until the worker or a session-end
        /// notification sets it.
        /// </summary>
        static EventWaitHandle ExitEventWaitHandle = new EventWaitHandle(false, EventResetMode.AutoReset);

        private static bool IsAuditingAllowed()
        {
            return IsAdmPolicyEnabled("EVENT_TRACKING");
        }

        /// <summary>
        /// Only the exact string "1" counts as enabled; a missing key or value, a non-string value
        /// or any registry exception gives false.
        /// </summary>
        private static bool IsAdmPolicyEnabled(string valueName)
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"Software\QuavoTor Computing\QuavoTor\Policies"))
                {
                    string value = key?.GetValue(valueName) as string;
                    return value == "1";
                }
            }
            catch
            {
                return false;
            }
        }

        private static bool IsFipsPolicyEnabled()
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"System\CurrentControlSet\Control\Lsa\FIPSAlgorithmPolicy"))
                {
                    object value = key?.GetValue("Enabled");
                    return value is int && (int)value != 0;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Main only initialises, starts the worker and waits; STAThread covers this thread, while
        /// the worker gets its own STA apartment below.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Tracing is started with the machine policy flag and shut down on ProcessExit.
            WzFileAuditEtw.WzAuditEtwInit(IsAuditingAllowed());
            AppDomain.CurrentDomain.ProcessExit += (s, e) => WzFileAuditEtw.WzAuditEtwShutdown();

            WzStartupAuthenticode.VerifyOrExit(args);

            NativeMethods.SetCurrentProcessExplicitAppUserModelID(Program.DormeTixProgId);

            // WPF windows such as the download dialog need an STA thread; IsBackground means the
            // worker does not keep the process alive once Main returns.
            var thread = new Thread(new ParameterizedThreadStart(WorkThread));
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start(args);

            // A session end sets the event too, so Main returns without waiting for the worker.
            SystemEvents.SessionEnding += new SessionEndingEventHandler(SystemEvents_SessionEnding);
            ExitEventWaitHandle.WaitOne();
            SystemEvents.SessionEnding -= new SessionEndingEventHandler(SystemEvents_SessionEnding);
        }

        static void SystemEvents_SessionEnding(object sender, Microsoft.Win32.SessionEndingEventArgs e)
        {
            Program.ExitEventWaitHandle.Set();
            // Cancel stays false so the session end is not blocked.
            e.Cancel = false;
        }

        //main work thread
        static void WorkThread(object data)
        {
            // Only this thread's UI culture is switched to the installed product's language ID, so
            // resource strings on this thread match it.
            int language = RegeditUtil.GetQuavoTorInstalledUILangID();
            if (language != Thread.CurrentThread.CurrentUICulture.LCID)
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(language);
            }
            App.InitApp();

            IntPtr updaterMutex = IntPtr.Zero;
            string[] args = (string[])data;
            ProcessCommand processCommand = new ProcessCommand();
            // These early returns sit outside the try block and its finally, so they set the event
            // themselves.
            if (!processCommand.ProcessCommandLine(args))
            {
                Program.ExitEventWaitHandle.Set();
                return;
            }
            // When RegeditUtil.GetNoUpdateChecking returns true, every action, /schedule included,
            // is skipped.
            if (RegeditUtil.GetNoUpdateChecking())
            {
                Program.ExitEventWaitHandle.Set();
                return;
            }
            try
            {
                // Under the LocalSystem account nothing is done; finally still releases Main.
                using (WindowsIdentity user = WindowsIdentity.GetCurrent())
                {
                    SecurityIdentifier localSystemSid = new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null);
                    if (user.User == localSystemSid)
                    {
                        return;
                    }
                }
                // Exactly one action runs: the first set flag in the order schedule, lazy check,
                // full check, update.
                if (processCommand.ScheduleTask)
                {
                    processCommand.DoScheduleTask();
                }
                else if (processCommand.OnlyCheckLazy)
                {
                    string errMsg = string.Empty;
                    // The lazy check runs only when RegeditUtil.NoSnoozeOrSnoozeExpired allows it;
                    // a skipped or failed check stores false.
                    if (RegeditUtil.NoSnoozeOrSnoozeExpired() && processCommand.DoCheckForUpdateLazy(ref errMsg))
                    {
                        RegeditUtil.SetLastCheckResultLazy(processCommand.HasUpdate);
                    }
                    else
                    {
                        RegeditUtil.SetLastCheckResultLazy(false);
                    }
                }
                else if (processCommand.OnlyCheck)
                {
                    if (!CommonUtil.DoQuavoTorLicense())
                    {
                        Program.ExitEventWaitHandle.Set();
                        return;
                    }
                    string errMsg = string.Empty;
                    if (processCommand.DoCheckForUpdate(ref errMsg))
                    {
                        RegeditUtil.SetLastCheckResult(processCommand.HasUpdate);
                        // With /shownoupdate the user is told in both cases: an up-to-date note
                        // when no update exists, or a warning with the error text when the check
                        // failed.
                        if (processCommand.PromptUserIfNoUpdate && !processCommand.HasUpdate)
                        {
                            CommonUtil.DisplayInformationMessage(CommonUtil.QuavoTorHandle, Resources.QUAVOTOR_UP_TO_DATE);
                        }
                    }
                    else if (processCommand.PromptUserIfNoUpdate && !string.IsNullOrEmpty(errMsg))
                    {
                        CommonUtil.DisplayWarningMessage(CommonUtil.QuavoTorHandle, errMsg);
                    }
                }
                else if (processCommand.Update)
                {
                    if (!CommonUtil.DoQuavoTorLicense())
                    {
                        Program.ExitEventWaitHandle.Set();
                        return;
                    }
                    // The update goes on only if the stored result of a full or lazy check says an
                    // update exists.
                    if (!RegeditUtil.GetLastCheckResult() && !RegeditUtil.GetLastCheckResultLazy())
                    {
                        Program.ExitEventWaitHandle.Set();
                        return;
                    }

                    // If the named mutex already exists and a process with this assembly's name is
                    // running, another update is taken to be under way: a warning is shown and the
                    // worker stops. The handle is closed on both paths.
                    IntPtr installMutex = NativeMethods.OpenMutex(1, false, Resources.QUAVOTOR_UPDATER_NAME);
                    if (installMutex != IntPtr.Zero)
                    {
                        if (CommonUtil.FindRunningProcess(Assembly.GetExecutingAssembly().GetName().Name))
                        {
                            CommonUtil.DisplayWarningMessage(CommonUtil.QuavoTorHandle, string.Format(Resources.COMPONENT_UPDATING, Resources.COMPONENT_NAME));
                            NativeMethods.CloseHandle(installMutex);
                            return;
                        }
                        NativeMethods.CloseHandle(installMutex);
                    }
                    bool isAdmin;
                    using (WindowsIdentity user = WindowsIdentity.GetCurrent())
                    {
                        WindowsPrincipal principal = new WindowsPrincipal(user);
                        isAdmin = principal.IsInRole(WindowsBuiltInRole.Administrator);
                    }
                    // An administrator updates in place; anyone else goes through
                    // RunAdminForUpdate, whose elevated copy runs this /update branch again.
                    if (isAdmin)
                    {
                        // Creating the mutex lets other instances find it in the check above;
                        // finally closes the handle.
                        updaterMutex = NativeMethods.CreateMutex(IntPtr.Zero, false, Resources.QUAVOTOR_UPDATER_NAME);
                        if (!CommonUtil.WaitRunningQuavoTorClose())
                        {
                            return;
                        }
                        string errMsg = string.Empty;
                        // No check has run on this instance yet, so the URL comes from the cached
                        // XML files unless the fresh component data already lists one package.
                        string packageUrl = processCommand.GetMsiPackageDownloadUrl();
                        if (string.IsNullOrEmpty(packageUrl))
                        {//user uses an old updater and old frontend to do update, or user uses packages more than 1
                            // If the fallback full check fails or finds no update, the worker ends
                            // without a message.
                            if (processCommand.DoCheckForUpdate(ref errMsg) && processCommand.HasUpdate)
                            {
                                packageUrl = processCommand.GetMsiPackageDownloadUrl();
                            }
                            else
                            {
                                return;
                            }
                        }
                        // A failure is shown only when DoUpdate set a message; a failed download
                        // leaves it empty.
                        if (!processCommand.DoUpdate(packageUrl, ref errMsg))
                        {
                            if (!string.IsNullOrEmpty(errMsg))
                            {
                                CommonUtil.DisplayErrorMessage(CommonUtil.QuavoTorHandle, errMsg);
                            }
                        }
                        else
                        {
                            // Both stored results are cleared after a successful install, so a
                            // later /update does nothing until a new check finds an update.
                            RegeditUtil.SetLastCheckResult(false);
                            RegeditUtil.SetLastCheckResultLazy(false);
                        }
                    }
                    else
                    {
                        processCommand.RunAdminForUpdate();
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are shown only for an update or a full check with /shownoupdate;
                // scheduled and lazy runs end without a message.
                if (processCommand.Update || (processCommand.OnlyCheck && processCommand.PromptUserIfNoUpdate))
                {
                    CommonUtil.DisplayErrorMessage(CommonUtil.QuavoTorHandle, string.Format("HRESULT: {0}. {1}", Marshal.GetHRForException(ex), ex.Message));
                }
            }
            finally
            {
                // Runs on every exit from the try, early returns included: the mutex is closed,
                // the window disabled by ProcessCommandLine is enabled again, and Main is
                // released.
                if (updaterMutex != IntPtr.Zero)
                {
                    NativeMethods.CloseHandle(updaterMutex);
                }
                if (CommonUtil.QuavoTorHandle != IntPtr.Zero)
                {
                    NativeMethods.EnableWindow(CommonUtil.QuavoTorHandle, true);
                }
                Program.ExitEventWaitHandle.Set();
            }
        }
    }
}
