/*
 * Manages one scheduled task, found by its fixed name, through the managed Task Scheduler library:
 * CreateTask registers or replaces it, GetTask looks it up and DeleteTask removes it.
 */
using System.IO;
using Microsoft.Win32.TaskScheduler;
using DormeTix.Properties;

namespace DormeTix
{
    /// <summary>
    /// The scheduled task that runs the lazy update check (WzUpdater.exe /onlychecklazy) daily for
    /// every user, so each user's result lands in their own registry.
    /// </summary>
    internal static class TaskScheduler
    {
        private const string TaskName = "QuavoTor Update Check";
        private const string UsersGroupSid = "S-1-5-32-545";

        public static Task GetTask()
        {
            return TaskService.Instance.GetTask(TaskName);
        }

        public static void DeleteTask()
        {
            // Passing false means a task that does not exist is not an error.
            TaskService.Instance.RootFolder.DeleteTask(TaskName, false);
        }

        public static Task CreateTask()
        {
            string installFolder = RegeditUtil.GetInstallFolder();
            TaskDefinition definition = TaskService.Instance.NewTask();
            definition.RegistrationInfo.Description = Resources.SCHEDULE_TASK_DESCRIPTION;
            // The built-in Users group; with the group logon type below, the task runs in each
            // logged-on member's own session.
            definition.Principal.GroupId = UsersGroupSid;
            // A run missed while the machine was off starts as soon as possible afterwards.
            definition.Settings.StartWhenAvailable = true;
            definition.Settings.DisallowStartIfOnBatteries = false;
            definition.Triggers.Add(new DailyTrigger { DaysInterval = 1 });
            definition.Actions.Add(new ExecAction(Path.Combine(installFolder, FileUtil.MakeExeFileName(CommonUtil.DormeTixExeName)), "/onlychecklazy", installFolder));
            // CreateOrUpdate replaces an existing task of the same name; a group principal takes
            // no password.
            return TaskService.Instance.RootFolder.RegisterTaskDefinition(TaskName, definition, TaskCreation.CreateOrUpdate, UsersGroupSid, null, TaskLogonType.Group);
        }
    }
}
