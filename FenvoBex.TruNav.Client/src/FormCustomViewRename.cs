/*
 * A dialog for renaming a custom view. The old title and the camera-sequence flag are shown but
 * locked, while the new title and dwell time can be edited. The caller sets the properties and can
 * subscribe to CustomViewIsTitleDuplicate; OK closes the dialog only for a title with non-space
 * text that no subscriber reports as a duplicate.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Asks for the new title of a custom view.
    /// </summary>
    public partial class FormCustomViewRename : Form
    {
        public FormCustomViewRename()
        {
            InitializeComponent();
            textBoxOldTitle.ReadOnly = true;
            checkBoxIsCameraSequence.Enabled = false;
        }

        public string OldTitle
        {
            get { return textBoxOldTitle.Text; }
            set { textBoxOldTitle.Text = value; }
        }
        public string NewTitle
        {
            get { return textBoxNewTitle.Text; }
            set { textBoxNewTitle.Text = value; }
        }
        public bool IsCameraSequence
        {
            get { return checkBoxIsCameraSequence.Checked; }
            set { checkBoxIsCameraSequence.Checked = value; }
        }
        public int DwellTime
        {
            // The up-down control holds a decimal between zero and int.MaxValue, so this cast
            // cannot overflow. Setting a value outside that range throws.
            get { return (int)numericUpDownDwellTime.Value; }
            set { numericUpDownDwellTime.Value = value; }
        }
        public delegate bool TitleHandler();

        /// <summary>
        /// Asked on OK; a duplicate title keeps the dialog open.
        /// </summary>
        public event TitleHandler CustomViewIsTitleDuplicate;

        private void buttonOk_Click(object sender, EventArgs e)
        {
            string title = NewTitle;
            // A blank or whitespace-only title fails before the event is raised. The delegate
            // passes no title, so a subscriber must get the title some other way.
            if (title.Trim().Length == 0 || (CustomViewIsTitleDuplicate != null && CustomViewIsTitleDuplicate()))
            {
                MessageBox.Show(this, CoordinatorText.GetText(TextId.CustomViewNotSaved), Text);
                // None cancels the close, so the user can correct the title without reopening the
                // dialog.
                DialogResult = DialogResult.None;
            }
            else
                DialogResult = DialogResult.OK;
        }
    }
}
