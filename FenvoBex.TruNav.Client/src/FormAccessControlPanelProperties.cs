/*
 * Exposes the access-control panel dialog's fields as typed properties that the owner sets before
 * showing the form and reads back after it closes. Each property reads or writes its control
 * directly, so a value is whatever the control holds at the moment of the call. PanelType and
 * Panel are plain stored values with no control behind them. SetRemoteOffline locks the fields
 * without touching Cancel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Edits the connection of an access-control panel.
    /// </summary>
    public partial class FormAccessControlPanelProperties : Form
    {
        public FormAccessControlPanelProperties()
        {
            InitializeComponent();
        }

        public string PanelTitle
        {
            get { return textBoxPanelTitle.Text; }
            set { textBoxPanelTitle.Text = value; }
        }
        public string PanelAddress
        {
            get { return textBoxPanelAddress.Text; }
            set { textBoxPanelAddress.Text = value; }
        }
        public int PanelPort
        {
            get { return (int)numericUpDownPanelPort.Value; }
            // The NumericUpDown range runs from its default minimum of 0 up to int.MaxValue, so a
            // negative port makes this setter throw ArgumentOutOfRangeException.
            set { numericUpDownPanelPort.Value = value; }
        }
        public string UserName
        {
            get { return textBoxUserName.Text; }
            set { textBoxUserName.Text = value; }
        }
        public string Password
        {
            get { return textBoxPassword.Text; }
            set { textBoxPassword.Text = value; }
        }
        public bool UseSSL
        {
            get { return checkBoxUseSSL.Checked; }
            set { checkBoxUseSSL.Checked = value; }
        }
        public AccessControlPanelType PanelType { get; set; }

        public AccessControlPanel Panel { get; set; }

        /// <summary>
        /// With the server offline the panel cannot be changed, so the fields are read-only.
        /// </summary>
        public void SetRemoteOffline()
        {
            // Only the label and field rows live in tableLayoutPanel. Labels stay enabled and
            // every input is disabled, while the buttons sit in panelButtons, so OK has to be
            // disabled separately.
            foreach (Control control in tableLayoutPanel.Controls)
                control.Enabled = control is Label;
            buttonOk.Enabled = false;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
        }
    }
}
