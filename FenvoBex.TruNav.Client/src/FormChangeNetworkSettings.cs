using System;
using System.Net;
using System.Windows.Forms;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Asks for the first new IP address, the subnet mask and the port of the selected devices.
    /// The owner checks the entries through IsValid before the form closes with OK.
    /// </summary>
    public partial class FormChangeNetworkSettings : Form
    {
        public delegate bool IsValidHandler();

        public event IsValidHandler IsValid;

        public FormChangeNetworkSettings()
        {
            InitializeComponent();
        }

        public int ItemsSelected
        {
            set { labelItemsSelectedValue.Text = value.ToString(); }
        }

        /// Unparsable text reads as IPAddress.None.
        public IPAddress StartingIpAddress
        {
            get { return Parse(textBoxStartingIpAddress.Text); }
            set { textBoxStartingIpAddress.Text = value == null ? string.Empty : value.ToString(); }
        }

        public IPAddress SubnetMask
        {
            get { return Parse(textBoxSubnetMask.Text); }
            set { textBoxSubnetMask.Text = value == null ? string.Empty : value.ToString(); }
        }

        public int Port
        {
            get { return (int)numericUpDownPort.Value; }
            set { numericUpDownPort.Value = value; }
        }

        private static IPAddress Parse(string text)
        {
            IPAddress address;
            return IPAddress.TryParse(text.Trim(), out address) ? address : IPAddress.None;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            if (IsValid == null || IsValid())
            {
                DialogResult = DialogResult.OK;
            }
        }
    }
}
