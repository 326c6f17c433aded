/*
 * Window that lists scheduled tasks, rebuilt from the data store every two seconds while it is
 * visible. Its buttons hand work to the task coordinator: cancel the selected tasks, remove all
 * tasks, or export. Cancel and remove-all refresh the list at once. When the user closes the
 * window it is only hidden, so the same instance is kept and its timer runs only while it is
 * shown. Each row's Tag holds its ScheduledTask, and the cancel button reads it back from there.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Lists the scheduled tasks (exports, backups) with their status and progress; tasks can be
    /// cancelled, all removed, or the list exported to a file.
    /// </summary>
    public class FormTasks : Form
    {
        private ListView listViewTasks;
        /// <summary>
        /// This is the Windows Forms timer, which ticks on the UI thread, so RefreshTasks can
        /// change the ListView without marshalling.
        /// </summary>
        private Timer timerRefresh;

        public FormTasks(Form owner)
        {
            Owner = owner;
            Text = "Tasks";
            Width = 700;
            Height = 360;
            StartPosition = FormStartPosition.CenterParent;
            listViewTasks = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
            listViewTasks.Columns.Add("Task", 260);
            listViewTasks.Columns.Add("Scheduled", 130);
            listViewTasks.Columns.Add("Status", 90);
            listViewTasks.Columns.Add("Message", 200);
            FlowLayoutPanel panelButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34 };
            Button buttonCancel = new Button { Text = "Cancel task", AutoSize = true };
            buttonCancel.Click += (s, e) =>
            {
                // With no row selected, nothing is cancelled, but the list is still refreshed.
                foreach (ListViewItem item in listViewTasks.SelectedItems)
                    Builder.CoordinatorTasks.FormTasks_TaskCancel((ScheduledTask)item.Tag);
                RefreshTasks();
            };
            Button buttonRemoveAll = new Button { Text = "Remove all", AutoSize = true };
            buttonRemoveAll.Click += (s, e) => { Builder.CoordinatorTasks.FormTasks_TasksRemoveAll(); RefreshTasks(); };
            Button buttonExport = new Button { Text = "Export...", AutoSize = true };
            buttonExport.Click += (s, e) => Builder.CoordinatorTasks.FormTasks_TasksExportToFile();
            panelButtons.Controls.AddRange(new Control[] { buttonCancel, buttonRemoveAll, buttonExport });
            Controls.Add(listViewTasks);
            Controls.Add(panelButtons);
            timerRefresh = new Timer { Interval = 2000 };
            timerRefresh.Tick += (s, e) => RefreshTasks();
            // Refreshing on show fills the list at once instead of after the first two-second
            // tick; stopping the timer on hide ends polling of the data store.
            VisibleChanged += (s, e) => { if (Visible) { RefreshTasks(); timerRefresh.Start(); } else timerRefresh.Stop(); };
            // Only a close by the user is turned into a hide; other close reasons, such as the
            // application exiting, still close the form.
            FormClosing += (s, e) => { if (e.CloseReason == CloseReason.UserClosing) { e.Cancel = true; Hide(); } };
        }

        private void RefreshTasks()
        {
            Builder.CoordinatorDataStore.ScheduledTasksRefresh();
            // Every refresh, including the timer's, recreates all items, so any selection made by
            // the user is cleared.
            listViewTasks.BeginUpdate();
            listViewTasks.Items.Clear();
            // Distinct stops enum members that share a value from being returned twice by
            // GetValues, which would list their tasks twice. Rows are grouped by status in enum
            // order.
            foreach (ScheduledTaskStatusEnum status in Enum.GetValues(typeof(ScheduledTaskStatusEnum)).Cast<ScheduledTaskStatusEnum>().Distinct())
            {
                foreach (ScheduledTask task in Builder.CoordinatorDataStore.ScheduledTasksListByStatus(status))
                {
                    // The last column shows StatusMessage, or FailureReason only when
                    // StatusMessage is null; an empty message still wins.
                    ListViewItem item = new ListViewItem(new[] { task.Title, task.ScheduledTime.ToString("g"), task.Status.ToString(), task.StatusMessage ?? task.FailureReason });
                    item.Tag = task;
                    listViewTasks.Items.Add(item);
                }
            }
            listViewTasks.EndUpdate();
        }
    }
}
