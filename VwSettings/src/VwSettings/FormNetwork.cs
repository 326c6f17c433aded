namespace VwSettings
{
    using System;
    using System.Net;
    using System.Windows.Forms;

    /// <summary>
    /// Update the netmask and gateway of a Tvn40
    /// </summary>
    public partial class FormNetwork : Form
    {
        /// <summary>
        /// Initializes a new instance of the FormNetwork class.
        /// </summary>
        public FormNetwork()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Update click handler: gets the configuration, sets its netmask and gateway and pushes it back
        /// </summary>
        /// <param name="sender">unused</param>
        /// <param name="e">unused</param>
        void buttonUpdate_Click(object sender, EventArgs e)
        {
            IPAddress address;
            if (!IPAddress.TryParse(this.IpText.Text.Trim(), out address) || !IPAddress.TryParse(this.netmaskText.Text.Trim(), out address) || !IPAddress.TryParse(this.gatewayText.Text.Trim(), out address))
            {
                MessageBox.Show("Invalid IP Address!");
                return;
            }

            string trimmedBaseXml = string.Empty;
            Tvn40SettingsConfig config = new Tvn40SettingsConfig(this.IpText.Text.Trim(), (int)this.tunnelPortNumeric.Value);
            CaldaRoConfiguration vosConfig = config.GetConfiguration(true, out trimmedBaseXml);
            if (vosConfig.Device.Network == null)
            {
                vosConfig.Device.Network = new CaldaRoConfigurationDeviceNetwork();
            }

            vosConfig.Device.Network.Netmask = this.netmaskText.Text.Trim();
            vosConfig.Device.Network.Gateway = this.gatewayText.Text.Trim();
            config.BaseXml = config.VosConfigurationToXml(vosConfig);
            this.statusLabel.Text = config.SetConfiguration(true) ? "Success" : "Failed";
        }
    }
}
