using System;
using System.Threading;
using System.Windows.Forms;
using FenvoBex.TruNav.Client;
using FenvoBex.TruNav.Common;
using Xunit;

namespace Client.Tests
{
    public class TasksTests : IClassFixture<DeviceTreeFixture>
    {
        [Fact]
        public void TaskRunWhileTheTasksWindowIsOpen_IsListedOnce_WithItsTrueStatus()
        {
            Builder.CoordinatorDataStore.ScheduledTasksPopulate();
            // As the backup dialog's "Schedule" button adds it, due in an hour.
            var backup = new ScheduledTaskDatabaseBackup { UserId = Builder.CoordinatorDataStore.CurrentUser.Id, MachineName = Environment.MachineName, Type = ScheduledTaskTypeEnum.DatabaseBackup, ScheduledTime = DateTime.Now.AddHours(1), Status = ScheduledTaskStatusEnum.Scheduled, StatusMessage = string.Empty, DatabaseFile = "Tasks.db", DatabaseUsername = string.Empty, DatabasePassword = string.Empty };
            Builder.CoordinatorTasks.AddTask(backup);
            Builder.CoordinatorMain.NavigatorPanel_ShowTasks();

            // What the task runner writes when the backup has run.
            backup.Status = ScheduledTaskStatusEnum.Successful;
            Builder.CoordinatorDataStore.ScheduledTaskUpdate(backup);
            Thread.Sleep(2500);
            Application.DoEvents();

            var list = (ListView)Builder.FormTasks.Controls[0];
            Assert.Single(list.Items);
            Assert.Equal(ScheduledTaskStatusEnum.Successful.ToString(), list.Items[0].SubItems[2].Text);
            Assert.Equal(1, Builder.CoordinatorDataStore.DataAdapter.ScheduledTasksByStatus(ScheduledTaskStatusEnum.Successful.ToString(), true).Tables["ScheduledTask"].Rows.Count);
            Builder.CoordinatorTasks.Stop();
        }
    }
}
