using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Asks for the title of a new custom view, and the dwell time when it is a camera sequence.
    /// </summary>
    public partial class FormCustomViewSave : Form
    {
        public FormCustomViewSave()
        {
            InitializeComponent();
            DwellTime = 5;
        }

        public string Title
        {
            get { return textBoxTitle.Text; }
            set { textBoxTitle.Text = value; }
        }
        public bool IsCameraSequence
        {
            get { return checkBoxIsCameraSequence.Checked; }
            set { checkBoxIsCameraSequence.Checked = value; }
        }
        public int DwellTime
        {
            get { return (int)numericUpDownDwellTime.Value; }
            set { numericUpDownDwellTime.Value = value; }
        }
        /// <summary>
        /// The dwell time is entered in seconds.
        /// </summary>
        public int DwellTimeInMs
        {
            get { return DwellTime * 1000; }
            set { DwellTime = value / 1000; }
        }

        public delegate bool TitleHandler();

        /// <summary>
        /// Asked on OK; a duplicate title keeps the dialog open.
        /// </summary>
        public event TitleHandler CustomViewIsTitleDuplicate;

        private void buttonOk_Click(object sender, EventArgs e)
        {
            string title = Title;
            if (title.Trim().Length == 0 || (CustomViewIsTitleDuplicate != null && CustomViewIsTitleDuplicate()))
            {
                MessageBox.Show(this, CoordinatorText.GetText(TextId.CustomViewNotSaved), Text);
                DialogResult = DialogResult.None;
            }
            else
                DialogResult = DialogResult.OK;
        }
    }
}
