/*
 * Shows read-only notes and an editable backup file name. It adds Now and Schedule buttons beside
 * Cancel; the caller subscribes to these public buttons and reads DatabaseFilename.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Asks for the backup file; the caller handles "Now" and "Schedule".
    /// </summary>
    public partial class FormTaskDatabaseBackup : Form
    {
        public FormTaskDatabaseBackup()
        {
            InitializeComponent();
            textBoxNotes.ReadOnly = true;
            // Neither new button has a DialogResult, so clicking one does not close the dialog by
            // itself.
            buttonNow = new Button { Text = "Now" };
            buttonSchedule = new Button { Text = "Schedule" };
            // The panel flows right to left, so the order from the right is Cancel, Schedule, then
            // Now.
            panelButtons.Controls.Add(buttonSchedule);
            panelButtons.Controls.Add(buttonNow);
        }

        public string Notes
        {
            get { return textBoxNotes.Text; }
            set { textBoxNotes.Text = value; }
        }
        public string DatabaseFilename
        {
            get { return textBoxDatabaseFilename.Text; }
            set { textBoxDatabaseFilename.Text = value; }
        }
        public Button buttonNow;
        public Button buttonSchedule;
    }
}
