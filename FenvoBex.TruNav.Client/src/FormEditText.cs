/*
 * A fixed-size dialog with one multi-line text box; TextToEdit reads and writes the box directly,
 * and OK or Cancel close the dialog through their DialogResult settings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Edits the text of a map annotation.
    /// </summary>
    public partial class FormEditText : Form
    {
        public FormEditText()
        {
            InitializeComponent();
        }

        public string TextToEdit
        {
            get { return textBoxTextToEdit.Text; }
            set { textBoxTextToEdit.Text = value; }
        }
        private void buttonOk_Click(object sender, EventArgs e)
        {
        }
    }
}
