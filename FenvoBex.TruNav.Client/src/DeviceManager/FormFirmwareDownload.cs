using System.Windows.Forms;

namespace DeviceManager
{
    /// <summary>
    /// Shows the firmware downloads queued for the devices and the files downloaded.
    /// </summary>
    public partial class FormFirmwareDownload : Form
    {
        public FormFirmwareDownload()
        {
            InitializeComponent();
        }

        public void AddToTaskList(DownloadInfo download)
        {
            ListViewItem item = new ListViewItem(download.Firmware.DeviceType);
            item.SubItems.Add(download.Firmware.Version);
            item.SubItems.Add(download.Device == null ? string.Empty : download.Device.IPAddress);
            item.SubItems.Add(download.Path);
            listViewDownloads.Items.Add(item);
        }

        public void AddCompletedItem(string path)
        {
            listBoxCompleted.Items.Add(path);
        }

        /// Closing only hides the window, so the lists are kept.
        private void FormFirmwareDownload_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }
    }
}
