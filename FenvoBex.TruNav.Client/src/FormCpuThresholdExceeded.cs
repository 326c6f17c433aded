using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Tells the user that a video was not opened because the CPU use is above the limit.
    /// </summary>
    public partial class FormCpuThresholdExceeded : Form
    {
        public FormCpuThresholdExceeded()
        {
            InitializeComponent();
            textBoxMessage.ReadOnly = true;
        }

        public string Message
        {
            get { return textBoxMessage.Text; }
            set { textBoxMessage.Text = value; }
        }
        public string Title
        {
            get { return Text; }
            set { Text = value; }
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
        }
    }
}
