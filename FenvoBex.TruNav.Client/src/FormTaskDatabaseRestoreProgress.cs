/*
 * Shows the task title and database file over a marquee bar and starts the restore on a
 * BackgroundWorker when the form is first shown. The worker calls the data store's restore with
 * the task's file and credentials. On completion it records success, logs and shows any error,
 * then closes the form. With the control box hidden, the form has no close button while the
 * restore runs.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Runs a database restore in the background while showing progress; closes itself when done.
    /// </summary>
    public class FormTaskDatabaseRestoreProgress : Form
    {
        private readonly ScheduledTaskDatabaseRestore _task;
        private readonly BackgroundWorker _worker = new BackgroundWorker();
        private readonly Label labelStatus;

        public FormTaskDatabaseRestoreProgress(ScheduledTaskDatabaseRestore task)
        {
            _task = task;
            Width = 360;
            Height = 120;
            StartPosition = FormStartPosition.CenterParent;
            ControlBox = false;
            Text = task.Title;
            labelStatus = new Label { Dock = DockStyle.Top, Height = 30, Text = task.DatabaseFile };
            Controls.Add(new ProgressBar { Dock = DockStyle.Bottom, Style = ProgressBarStyle.Marquee });
            Controls.Add(labelStatus);
            // Any exception thrown here is caught by BackgroundWorker and handed to
            // RunWorkerCompleted as e.Error.
            _worker.DoWork += (s, e) => Builder.CoordinatorDataStore.DatabaseRestore(_task.DatabaseFile, _task.DatabaseUsername, _task.DatabasePassword);
            _worker.RunWorkerCompleted += (s, e) =>
            {
                // Runs on the UI thread that started the worker, so showing the message box and
                // closing are done there.
                DbRestoreSuccess = e.Error == null;
                if (e.Error != null)
                {
                    CoordinatorLogging.LogError(e.Error);
                    MessageBox.Show(this, e.Error.Message, Text);
                }
                Close();
            };
            // Starting on Shown means the completion handler, which closes the form, runs only
            // once the form is on screen.
            Shown += (s, e) => _worker.RunWorkerAsync();
        }

        /// <summary>
        /// Stays false until the worker completes without error; the caller reads it after the form
        /// closes.
        /// </summary>
        public bool DbRestoreSuccess { get; private set; }
    }
}
