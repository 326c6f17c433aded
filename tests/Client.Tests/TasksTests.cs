/*
 * Checks scheduled tasks in the client through the shared DeviceTreeFixture, so both tests use one
 * client and database. One test adds a backup task, opens the tasks window and lets a status
 * change reach it from the data store. It then checks that the window lists the task once with the
 * new status. The other test writes a task row through the data adapter and reads it back,
 * checking that parameter XML containing quotes and apostrophes is kept character for character.
 */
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
            // Reloads tasks first, so the store starts from what the database holds before this
            // test adds one.
            Builder.CoordinatorDataStore.ScheduledTasksPopulate();
            // As the backup dialog's "Schedule" button adds it, due in an hour.
            var backup = new ScheduledTaskDatabaseBackup { UserId = Builder.CoordinatorDataStore.CurrentUser.Id, MachineName = Environment.MachineName, Type = ScheduledTaskTypeEnum.DatabaseBackup, ScheduledTime = DateTime.Now.AddHours(1), Status = ScheduledTaskStatusEnum.Scheduled, StatusMessage = string.Empty, DatabaseFile = "Tasks.db", DatabaseUsername = string.Empty, DatabasePassword = string.Empty };
            // The task goes in through the tasks coordinator before the window opens.
            Builder.CoordinatorTasks.AddTask(backup);
            Builder.CoordinatorMain.NavigatorPanel_ShowTasks();

            // What the task runner writes when the backup has run.
            backup.Status = ScheduledTaskStatusEnum.Successful;
            // The change is written through the data store, not the window, so the window only
            // sees it by picking it up itself.
            Builder.CoordinatorDataStore.ScheduledTaskUpdate(backup);
            // Gives the window 2.5 seconds to notice the change, then pumps the message loop so
            // queued UI updates run on this thread. A task listed twice would show as two items
            // below.
            Thread.Sleep(2500);
            Application.DoEvents();

            // The list view is taken as the form's first control, and SubItems[2] is read as the
            // status column.
            var list = (ListView)Builder.FormTasks.Controls[0];
            Assert.Single(list.Items);
            Assert.Equal(ScheduledTaskStatusEnum.Successful.ToString(), list.Items[0].SubItems[2].Text);
            // The database is checked as well as the list: exactly one row in the ScheduledTask
            // table with the Successful status code.
            Assert.Equal(1, Builder.CoordinatorDataStore.DataAdapter.ScheduledTasksByStatus(ScheduledTaskStatusEnum.Successful.ToString(), true).Tables["ScheduledTask"].Rows.Count);
            // Stops the tasks coordinator after the test; this is not reached if an assertion
            // above fails.
            Builder.CoordinatorTasks.Stop();
        }

        [Fact]
        public void TaskParametersWithQuotesAndApostrophes_AreStoredAsGiven()
        {
            // Bookmark notes as a video export writes them: an apostrophe inside a double-quoted
            // attribute, and a quote in text.
            const string added = "<TaskParameter><BookmarkInfo notes=\"Gate's view\" /></TaskParameter>";
            const string updated = "<TaskParameter>Say \"cheese\"<BookmarkInfo notes=\"It's late\" /></TaskParameter>";
            DataAdapter adapter = Builder.CoordinatorDataStore.DataAdapter;
            // A fresh, unattached DataStore only supplies a typed row with the table's columns.
            // The row goes to the database through the adapter, not into that table.
            DataStore.ScheduledTaskRow row = new DataStore().ScheduledTask.NewScheduledTaskRow();
            row.UserId = Builder.CoordinatorDataStore.CurrentUser.Id;
            row.ScheduledTaskTypeCode = ScheduledTaskTypeEnum.VideoExport.ToString();
            row.ScheduledTime = DateTime.Now.AddHours(1);
            row.ScheduledTaskStatusCode = ScheduledTaskStatusEnum.Pending.ToString();
            row.StatusMessage = string.Empty;
            row.MachineName = Environment.MachineName;
            row.RemoveTaskOnCompleted = 0;
            // The underscore-prefixed fields are set explicitly along with the rest, so the insert
            // has a value for each column.
            row._Active = 1;
            row._rlmUserName = "admin";
            row.ParametersXml = added;
            // ScheduledTaskAdd returns the new row's id, which is used to read the row back and to
            // delete it in finally.
            int id = adapter.ScheduledTaskAdd(row);
            try
            {
                // The raw stored column is compared with the input, so any escaping, doubling or
                // trimming of quotes on insert would fail here.
                Assert.Equal(added, adapter.ScheduledTaskById(id).Tables["ScheduledTask"].Rows[0]["ParametersXml"]);
                row.ParametersXml = updated;
                // The same row object is updated with only ParametersXml changed, so the update
                // path's handling of quotes is checked on its own.
                adapter.ScheduledTaskUpdate(row);
                Assert.Equal(updated, adapter.ScheduledTaskById(id).Tables["ScheduledTask"].Rows[0]["ParametersXml"]);
            }
            finally
            {
                // Deleted even if an assertion fails, so the class-shared database keeps no
                // leftover test task.
                adapter.ScheduledTaskDelete(id);
            }
        }
    }
}
