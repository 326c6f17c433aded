/*
 * Lets the user pick a time range and search the recordings of a device, or of one of its cameras,
 * through the HAL coordinator. The search button starts an asynchronous search and disables
 * itself. The coordinator's progress and results events then update the bar and the list via
 * BeginInvoke, and the results re-enable the button. Events for any device other than the current
 * one are ignored. A user close only hides the form, so the instance and its event subscriptions
 * stay alive for reuse.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Searches a device's recordings for a time range; double-clicking a result plays it back.
    /// </summary>
    public class FormSearch : Form
    {
        /// <summary>
        /// The Device and Camera setters keep these two consistent: setting a device clears the
        /// camera, and setting a camera takes that camera's device.
        /// </summary>
        private Device _device;
        private Camera _camera;
        private DateTimePicker dateTimePickerFrom;
        private DateTimePicker dateTimePickerTo;
        private Button buttonSearch;
        private ProgressBar progressBar;
        private ListView listViewResults;

        public FormSearch()
        {
            Text = CoordinatorText.GetText(TextId.FormSearch_FormSearch);
            Width = 640;
            Height = 400;
            FlowLayoutPanel panelTop = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 32 };
            // The range defaults to the last hour up to now, in local time.
            dateTimePickerFrom = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd HH:mm", Width = 140, Value = DateTime.Now.AddHours(-1) };
            dateTimePickerTo = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd HH:mm", Width = 140, Value = DateTime.Now };
            buttonSearch = new Button { Text = CoordinatorText.GetText(TextId.Search_ButtonSearch), AutoSize = true };
            buttonSearch.Click += ButtonSearch_Click;
            progressBar = new ProgressBar { Width = 120 };
            panelTop.Controls.AddRange(new Control[] { dateTimePickerFrom, dateTimePickerTo, buttonSearch, progressBar });
            listViewResults = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
            listViewResults.Columns.Add("Start", 150);
            listViewResults.Columns.Add("End", 150);
            listViewResults.Columns.Add("Type", 200);
            listViewResults.DoubleClick += ListViewResults_DoubleClick;
            Controls.Add(listViewResults);
            Controls.Add(panelTop);
            // The coordinator raises these events for every search, so both handlers filter on the
            // current device.
            Builder.CoordinatorHal.SearchResultsRetrieved += CoordinatorHal_SearchResultsRetrieved;
            Builder.CoordinatorHal.SearchProgress += CoordinatorHal_SearchProgress;
            // Only a user close becomes Hide; closes for other reasons, such as application exit,
            // go ahead.
            FormClosing += (s, e) => { if (e.CloseReason == CloseReason.UserClosing) { e.Cancel = true; Hide(); } };
        }

        /// <summary>
        /// True from a search click until results for the current device arrive.
        /// </summary>
        public bool IsSearchInProgress { get; private set; }

        public Device Device
        {
            get { return _device; }
            // A null device keeps the old caption while still clearing the camera and the results.
            set { _device = value; _camera = null; listViewResults.Items.Clear(); Text = value == null ? Text : value.Title; }
        }

        public Camera Camera
        {
            get { return _camera; }
            // A null camera also clears the device, so a later search click does nothing.
            set { _camera = value; _device = value == null ? null : value.Device; listViewResults.Items.Clear(); Text = value == null ? Text : value.Title; }
        }

        private void ButtonSearch_Click(object sender, EventArgs e)
        {
            if (_device == null)
                return;
            // The request lists every camera of the device when no camera is selected, otherwise
            // only the selected one.
            SearchRequest request = new SearchRequest { FromDate = dateTimePickerFrom.Value, ToDate = dateTimePickerTo.Value };
            foreach (Camera camera in _device.Cameras)
                if (_camera == null || camera == _camera)
                    request.CameraNumbers.Add(camera.Number);
            listViewResults.Items.Clear();
            IsSearchInProgress = true;
            buttonSearch.Enabled = false;
            // Returns without waiting; the outcome arrives through the two event handlers below.
            Builder.CoordinatorHal.Search(_device, request);
        }

        private void CoordinatorHal_SearchProgress(Device device, int percentComplete)
        {
            // The IsDisposed check avoids BeginInvoke on a disposed form, and BeginInvoke keeps
            // every control access on the UI thread.
            if (device != _device || IsDisposed) return;
            // Clamped to the bar's 0 to 100 range; for example, 130 shows as 100 and -5 as 0.
            BeginInvoke(new Action(() => progressBar.Value = Math.Max(0, Math.Min(100, percentComplete))));
        }

        private void CoordinatorHal_SearchResultsRetrieved(Device device, List<SearchResult> results)
        {
            if (device != _device || IsDisposed) return;
            BeginInvoke(new Action(() =>
            {
                // Each item keeps its SearchResult in Tag so a double-click can find it again.
                foreach (SearchResult result in results)
                    listViewResults.Items.Add(new ListViewItem(new[] { result.StartTime.ToString("g"), result.EndTime.ToString("g"), result.Type.ToString() }) { Tag = result });
                IsSearchInProgress = false;
                buttonSearch.Enabled = true;
            }));
        }

        private void ListViewResults_DoubleClick(object sender, EventArgs e)
        {
            if (listViewResults.SelectedItems.Count == 0)
                return;
            SearchResult result = (SearchResult)listViewResults.SelectedItems[0].Tag;
            // Only the result's start time is passed to playback.
            Builder.CoordinatorController.Playback(result.StartTime);
        }
    }
}
