using System;
using System.Windows.Forms;

namespace DeviceManager
{
    /// <summary>
    /// The device manager window: opens its tools (device discovery, recording wizard, storage
    /// calculator, firmware downloads) and shows their status messages. The wizard and firmware
    /// tools are offered only when the licence has the device manager features.
    /// </summary>
    public partial class FormMain : Form
    {
        public FormMain()
        {
            InitializeComponent();
            ApplyFeatures();
        }

        public void ApplyFeatures()
        {
            buttonRecordingWizard.Enabled = Builder.EnabledLicneseFeatures;
            buttonFirmwareDownload.Enabled = Builder.EnabledLicneseFeatures;
        }

        public void ClearStatusMessage()
        {
            labelStatusMessage.Text = string.Empty;
        }

        /// <summary>
        /// Shows the device list again with the devices' current state.
        /// </summary>
        public void RefreshAllStatus()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(RefreshAllStatus));
                return;
            }
            if (Builder.FormDeviceDiscovery.Visible)
            {
                Builder.FormDeviceDiscovery.UpdateListTruNav();
            }
        }

        public void FormRecordingWizard_RecorderAdded(Device d)
        {
            labelStatusMessage.Text = string.Format("{0} {1}", d.Model, d.IPAddress).Trim();
            RefreshAllStatus();
        }

        private void buttonDeviceDiscovery_Click(object sender, EventArgs e)
        {
            Builder.FormDeviceDiscovery.Owner = this;
            Builder.CoordinatorDeviceManager.StartListening();
            Builder.FormDeviceDiscovery.Show();
            Builder.FormDeviceDiscovery.UpdateListTruNav();
        }

        private void buttonRecordingWizard_Click(object sender, EventArgs e)
        {
            Builder.FormRecordingWizard.Owner = this;
            Builder.FormRecordingWizard.Show();
        }

        private void buttonStorageCalculator_Click(object sender, EventArgs e)
        {
            Builder.FormStorageCalculator.Owner = this;
            Builder.FormStorageCalculator.LoadData(null);
            Builder.FormStorageCalculator.Show();
        }

        private void buttonFirmwareDownload_Click(object sender, EventArgs e)
        {
            Builder.FormFirmwareDownload.Owner = this;
            Builder.FormFirmwareDownload.Show();
        }

        /// Closing only hides the window, so the tools keep their state.
        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }
    }
}
