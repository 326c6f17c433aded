/*
 * Dialog for the task log export settings, whose three properties read and write the form's
 * controls directly. A caller can set them before showing the dialog so they appear as defaults,
 * then read the user's choices back after it closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Asks for the file and the date range of the task log export.
    /// </summary>
    public partial class FormTaskExportSettings : Form
    {
        public FormTaskExportSettings()
        {
            InitializeComponent();
        }

        public string LogFilepath
        {
            get { return textBoxLogFilepath.Text; }
            set { textBoxLogFilepath.Text = value; }
        }
        /// <summary>
        /// The value goes straight to the picker, which throws if the date lies outside its MinDate
        /// and MaxDate.
        /// </summary>
        public DateTime FromDate
        {
            get { return dateTimePickerFromDate.Value; }
            set { dateTimePickerFromDate.Value = value; }
        }
        public DateTime ToDate
        {
            get { return dateTimePickerToDate.Value; }
            set { dateTimePickerToDate.Value = value; }
        }
        private void buttonOk_Click(object sender, EventArgs e)
        {
        }
    }
}
