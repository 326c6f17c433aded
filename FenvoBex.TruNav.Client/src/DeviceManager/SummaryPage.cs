/*
 * Shows the picked recorder on a label and one list row per camera; each property setter redraws
 * its part at once, and each getter returns exactly the value that was set.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace DeviceManager
{
    /// <summary>
    /// The wizard's summary: the recorder and the cameras' stream settings that will be applied.
    /// </summary>
    public partial class SummaryPage : UserControl
    {
        private Device _recorder;
        private List<CameraParameters> _cameraParameters = new List<CameraParameters>();

        public SummaryPage()
        {
            InitializeComponent();
        }

        /// The file the cameras' settings were saved to.
        public string CameraConfigPath { get; set; }

        public Device Recorder
        {
            get { return _recorder; }
            set
            {
                _recorder = value;
                labelRecorder.Text = string.Format("{0} {1} {2}", value.Title, value.Model, value.IPAddress).Trim();
            }
        }

        public List<CameraParameters> CameraParameters
        {
            get { return _cameraParameters; }
            set
            {
                // The caller's list is kept as given, and the list view is rebuilt only here, so
                // later changes to it show only after another set.
                _cameraParameters = value;
                listViewCameras.Items.Clear();
                foreach (CameraParameters row in value)
                {
                    ListViewItem item = new ListViewItem(row.CameraName);
                    item.SubItems.Add(row.IpAddress);
                    item.SubItems.Add(row.ResolutionMainText);
                    // Three decimals, the same format the calculator uses for its totals.
                    item.SubItems.Add(string.Format("{0:0.000}", row.StoragePerDayGb));
                    listViewCameras.Items.Add(item);
                }
            }
        }
    }
}
