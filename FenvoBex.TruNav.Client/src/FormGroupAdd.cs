/*
 * Dialog that asks for a group name and closes with OK only when the trimmed name is not empty.
 */
using System;
using System.Windows.Forms;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Asks for the name of a new group.
    /// </summary>
    public partial class FormGroupAdd : Form
    {
        public FormGroupAdd()
        {
            InitializeComponent();
        }

        public string GroupName
        {
            get { return textBoxGroupName.Text.Trim(); }
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // Clears any earlier error first; an empty or all-space name keeps the dialog open
            // with the error shown beside the box.
            errorProvider.Clear();
            if (GroupName.Length == 0)
            {
                errorProvider.SetError(textBoxGroupName, CoordinatorText.GetText(TextId.UserNameEmpty));
                return;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
