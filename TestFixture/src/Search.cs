/*
 * Searches the selected Device's recordings, lists the results, and plays the selected Video from
 * a chosen result. The search button only starts the search through the HalFacade; progress,
 * results and aborts come back through the three facade events that the Hal setter subscribes to.
 * Each result row keeps its SearchResult in Tag, which the double-click handler uses to seek and
 * play.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using FenvoBex.Hal;

namespace TestFixture
{
    /// <summary>
    /// Searches the selected device's recordings over a time range and lists what it finds. A
    /// double-clicked row plays the selected video from the start of that recording.
    /// </summary>
    public partial class Search : UserControl
    {
        private HalFacade _hal;

        public delegate void StringHandler(string text);

        [Browsable(true)]
        public event StringHandler StatusMessage;

        public Search()
        {
            InitializeComponent();
            // The default range is the last eight hours: opened at 14:00, it covers 06:00 to
            // 14:00.
            dateTimePickerFrom.Value = DateTime.Now.AddHours(-8);
            dateTimePickerTo.Value = DateTime.Now;
        }

        public HalFacade Hal
        {
            get { return _hal; }
            set
            {
                if (value == null) return;
                _hal = value;
                // These subscriptions route the facade's search events to this control; a null
                // assignment subscribes nothing and keeps the previous facade.
                _hal.SearchResultsRetrieved += Hal_SearchResultsRetrieved;
                _hal.SearchProgress += Hal_SearchProgress;
                _hal.SearchAborted += Hal_SearchAborted;
            }
        }

        public Video Video { get; set; }

        /// <summary>
        /// Search and abort use Device, while playback uses Video; the two are set separately.
        /// </summary>
        public Device Device { get; set; }

        private void FireStatusMessage(string message)
        {
            if (StatusMessage != null) StatusMessage(message);
        }

        private void buttonSearch_Click(object sender, EventArgs e)
        {
            if (Device == null)
            {
                FireStatusMessage("Select a device first.");
                return;
            }
            var request = new SearchRequest();
            request.FromDate = dateTimePickerFrom.Value;
            request.ToDate = dateTimePickerTo.Value;
            // Without a camera number the search covers every camera of the device.
            if (numericUpDownCamera.Value > 0) request.CameraNumbers.Add((int)numericUpDownCamera.Value);
            // Cleared before the search starts because the results handler only appends rows.
            listViewResults.Items.Clear();
            try
            {
                _hal.Search(Device, request);
                FireStatusMessage(string.Format("Searching {0}...", Device.Title));
            }
            catch (Exception ex)
            {
                FireStatusMessage(ex.Message);
            }
        }

        private void buttonAbort_Click(object sender, EventArgs e)
        {
            if (Device == null) return;
            // Does nothing without a device and reports nothing itself; the abort message comes
            // from Hal_SearchAborted.
            _hal.SearchAbort(Device);
        }

        private void Hal_SearchProgress(Device device, int percentComplete)
        {
            // Clamped because ProgressBar.Value throws outside its range, here the default 0 to
            // 100: 130 shows as 100, and -5 as 0.
            progressBar.Value = Math.Max(0, Math.Min(100, percentComplete));
        }

        private void Hal_SearchAborted(Device device, SearchRequest searchRequest)
        {
            FireStatusMessage(string.Format("Search of {0} aborted", device.Title));
        }

        private void Hal_SearchResultsRetrieved(Device device, List<SearchResult> results)
        {
            foreach (var result in results)
            {
                var item = new ListViewItem(result.CameraNumber.ToString());
                item.SubItems.Add(result.Type.ToString());
                item.SubItems.Add(result.StartTime.ToString("yyyy-MM-dd HH:mm:ss"));
                item.SubItems.Add(result.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                // The row keeps the whole result so the double-click can read its start time.
                item.Tag = result;
                listViewResults.Items.Add(item);
            }
            progressBar.Value = 100;
            // The count covers this batch of results, not every row in the list.
            FireStatusMessage(string.Format("Search of {0} found {1} recordings", device.Title, results.Count));
        }

        private void listViewResults_DoubleClick(object sender, EventArgs e)
        {
            // MultiSelect is off, so at most one row is selected; without a video a double-click
            // does nothing.
            if (Video == null || listViewResults.SelectedItems.Count == 0) return;
            var result = (SearchResult)listViewResults.SelectedItems[0].Tag;
            try
            {
                // Seek comes before play so that playback starts at the recording's start time.
                _hal.PlaybackSeek(Video, result.StartTime);
                _hal.PlaybackPlay(Video);
            }
            catch (Exception ex)
            {
                FireStatusMessage(ex.Message);
            }
        }
    }
}
