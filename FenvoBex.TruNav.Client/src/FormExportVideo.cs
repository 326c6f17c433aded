/*
 * Dialog that gathers a time span, a schedule time, a remove-when-done flag and a set of cameras,
 * then turns them into export tasks. The caller fills SelectedCameras and may disable the list
 * through ShowCameraSelection. After OK it calls CreateExportVideoTasks, which reads back the
 * checked cameras and the picker values. FormVideoExportClear empties the camera list and Device
 * but leaves the pickers as they are.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Asks for the span of a video export, when it runs, and (from the navigator) which cameras.
    /// </summary>
    public partial class FormExportVideo : Form
    {
        public FormExportVideo(DateTime startTime, DateTime endTime)
        {
            InitializeComponent();
            // Built here rather than in the designer code, and it must exist before
            // SelectedCameras is used; CheckOnClick lets one click toggle a box.
            checkedListBoxCameras = new CheckedListBox { CheckOnClick = true, Height = 90 };
            AddRow("Cameras", checkedListBoxCameras);
            StartTime = startTime;
            EndTime = endTime;
            // The schedule time starts at the moment the dialog is built.
            ScheduledDateTime = DateTime.Now;
        }

        public DateTime StartTime
        {
            get { return dateTimePickerStartTime.Value; }
            set { dateTimePickerStartTime.Value = value; }
        }
        public DateTime EndTime
        {
            get { return dateTimePickerEndTime.Value; }
            set { dateTimePickerEndTime.Value = value; }
        }
        public DateTime ScheduledDateTime
        {
            get { return dateTimePickerScheduledDateTime.Value; }
            set { dateTimePickerScheduledDateTime.Value = value; }
        }
        public bool RemoveTaskOnCompleted
        {
            get { return checkBoxRemoveTaskOnCompleted.Checked; }
            set { checkBoxRemoveTaskOnCompleted.Checked = value; }
        }
        private CheckedListBox checkedListBoxCameras;

        public Device Device { get; set; }

        /// <summary>
        /// The cameras offered, all checked.
        /// </summary>
        public List<Camera> SelectedCameras
        {
            get
            {
                List<Camera> cameras = new List<Camera>();
                // Reads the checked items at call time, so each call returns a fresh list; the
                // cast holds because the setter adds only cameras.
                foreach (object item in checkedListBoxCameras.CheckedItems)
                    cameras.Add((Camera)item);
                return cameras;
            }
            set
            {
                // Replaces the whole list; DisplayMember makes each row show the camera's Title,
                // and every camera starts checked.
                checkedListBoxCameras.Items.Clear();
                checkedListBoxCameras.DisplayMember = "Title";
                foreach (Camera camera in value)
                    checkedListBoxCameras.Items.Add(camera, true);
            }
        }

        public bool ShowCameraSelection
        {
            // Only enables or disables the list; cameras already checked still come back from
            // SelectedCameras while it is disabled.
            set { checkedListBoxCameras.Enabled = value; }
        }

        /// <summary>
        /// One export task per checked camera over the chosen span.
        /// </summary>
        public List<ScheduledTaskVideoExport> CreateExportVideoTasks()
        {
            List<ScheduledTaskVideoExport> tasks = new List<ScheduledTaskVideoExport>();
            foreach (Camera camera in SelectedCameras)
            {
                if (camera == null)
                    continue;
                // All tasks share one span, schedule time and remove flag: three checked cameras
                // give three tasks that differ only in camera.
                ScheduledTaskVideoExport task = Builder.CoordinatorExportVideo.CreateExportVideoTask(camera, StartTime, EndTime);
                task.ScheduledTime = ScheduledDateTime;
                task.RemoveTaskWhenCompleted = RemoveTaskOnCompleted;
                tasks.Add(task);
            }
            return tasks;
        }

        public void FormVideoExportClear()
        {
            checkedListBoxCameras.Items.Clear();
            Device = null;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            if (EndTime <= StartTime)
            {
                MessageBox.Show(this, "The end time must be after the start time.", Text);
                // None keeps the modal dialog open so the times can be corrected; equal start and
                // end times are rejected too.
                DialogResult = DialogResult.None;
            }
            else
                DialogResult = DialogResult.OK;
        }
    }
}
