/*
 * Shows a marker's current title read-only beside an editable box for the new one. The caller sets
 * OldTitle before showing the dialog and reads NewTitle after it closes with OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Renames a map marker.
    /// </summary>
    public partial class FormMapMarkerRename : Form
    {
        public FormMapMarkerRename()
        {
            InitializeComponent();
            textBoxOldTitle.ReadOnly = true;
        }

        public string OldTitle
        {
            get { return textBoxOldTitle.Text; }
            set { textBoxOldTitle.Text = value; }
        }
        /// <summary>
        /// Returns the text exactly as typed, untrimmed, so it can be empty.
        /// </summary>
        public string NewTitle
        {
            get { return textBoxNewTitle.Text; }
            set { textBoxNewTitle.Text = value; }
        }
        private void buttonOk_Click(object sender, EventArgs e)
        {
        }
    }
}
