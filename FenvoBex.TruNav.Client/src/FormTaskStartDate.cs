using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Asks when a task runs and whether it is removed once completed.
    /// </summary>
    public partial class FormTaskStartDate : Form
    {
        public FormTaskStartDate(bool removeTaskOnCompleted)
        {
            InitializeComponent();
            ScheduledDateTime = DateTime.Now;
            RemoveTaskOnCompleted = removeTaskOnCompleted;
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
        /// <summary>
        /// The OK button, which runs the task at the chosen time; callers name it for the task.
        /// </summary>
        public Button buttonNow
        {
            get { return buttonOk; }
        }

        public string ButtonNowText
        {
            get { return buttonOk.Text; }
            set { buttonOk.Text = value; }
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
        }
    }
}
