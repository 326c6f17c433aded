/*
 * Setting Device lists its cameras, all checked, and removes old timelines. Analyse stores the
 * picker range as a new SearchRequest, removes the timelines, locks the camera list and the
 * Analyse button, enables Abort and raises DiskAnalysisRetrieve. Results arrive through
 * TimelineTrackbarAdd, one call per camera, each drawn over the stored range, and
 * EnableDiskAnalysisControls(true) or AbortDiskAnalysis unlocks the controls. A double click on a
 * timeline selects only that one and raises TrackDoubleClicked with the time; Export raises
 * ExportVideo when SelectedTracks is not empty. A user close hides the form and raises
 * FormDiskAnalysisClosing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Disk analysis of a recorder: the recordings of the chosen cameras in a date range, one
    /// timeline per camera. A double click plays back at that time; a selected range can be
    /// exported.
    /// </summary>
    public class FormDiskAnalysisClient : Form
    {
        public delegate void FormDiskAnalysisHandler();
        public delegate void DateTimeHandler(DateTime time);
        public delegate void UniversalHandler();

        public event FormDiskAnalysisHandler DiskAnalysisRetrieve;
        public event FormDiskAnalysisHandler DiskAnalysisAbort;
        public event DateTimeHandler TrackDoubleClicked;
        public event UniversalHandler ExportVideo;
        public event UniversalHandler FormDiskAnalysisClosing;

        private Device _device;
        private CheckedListBox checkedListBoxCameras;
        private DateTimePicker dateTimePickerFrom;
        private DateTimePicker dateTimePickerTo;
        private Button buttonRetrieve;
        private Button buttonAbort;
        private Button buttonExport;
        private Panel panelTracks;
        /// <summary>
        /// The form owns these timelines; ClearTracks disposes them.
        /// </summary>
        private readonly List<DiskAnalysisTimelineControl> _tracks = new List<DiskAnalysisTimelineControl>();

        public FormDiskAnalysisClient()
        {
            Width = 800;
            Height = 500;
            // An empty request is set here so SearchRequest is not null before the first Analyse.
            SearchRequest = new SearchRequest();
            checkedListBoxCameras = new CheckedListBox { Dock = DockStyle.Left, Width = 180, CheckOnClick = true };
            FlowLayoutPanel panelTop = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 32 };
            // The range defaults to midnight today up to the time the form is built.
            dateTimePickerFrom = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd HH:mm", Width = 140, Value = DateTime.Now.Date };
            dateTimePickerTo = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd HH:mm", Width = 140, Value = DateTime.Now };
            buttonRetrieve = new Button { Text = "Analyse", AutoSize = true };
            buttonAbort = new Button { Text = "Abort", AutoSize = true, Enabled = false };
            buttonExport = new Button { Text = "Export video", AutoSize = true };
            buttonRetrieve.Click += (s, e) => Retrieve();
            // The Abort button only raises the event; the controls are unlocked when
            // AbortDiskAnalysis or EnableDiskAnalysisControls(true) is called.
            buttonAbort.Click += (s, e) => { if (DiskAnalysisAbort != null) DiskAnalysisAbort(); };
            // Nothing is raised when no track has a selected range and none is flagged as
            // selected.
            buttonExport.Click += (s, e) => { if (SelectedTracks.Count > 0 && ExportVideo != null) ExportVideo(); };
            panelTop.Controls.AddRange(new Control[] { dateTimePickerFrom, dateTimePickerTo, buttonRetrieve, buttonAbort, buttonExport });
            panelTracks = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
            // Docking lays out the last added control first, so the top panel takes the full
            // width, the camera list the left side, and the track panel fills what remains; this
            // order of Add calls is needed for that layout.
            Controls.Add(panelTracks);
            Controls.Add(checkedListBoxCameras);
            Controls.Add(panelTop);
            FormClosing += (s, e) =>
            {
                // Other close reasons let the form close normally.
                if (e.CloseReason != CloseReason.UserClosing) return;
                e.Cancel = true;
                Hide();
                if (FormDiskAnalysisClosing != null) FormDiskAnalysisClosing();
            };
        }

        public SearchRequest SearchRequest { get; private set; }

        public Device Device
        {
            get { return _device; }
            set
            {
                _device = value;
                // A null device is allowed: the title, camera list and timelines are all cleared
                // and nothing is listed.
                Text = value == null ? "" : value.Title;
                checkedListBoxCameras.Items.Clear();
                ClearTracks();
                if (value == null) return;
                foreach (Camera camera in value.Cameras)
                    checkedListBoxCameras.Items.Add(new CameraItem(camera), true);
            }
        }

        public List<Camera> SelectedCameras
        {
            get { return checkedListBoxCameras.CheckedItems.Cast<CameraItem>().Select(item => item.Camera).ToList(); }
        }

        public List<DiskAnalysisTimelineControl> SelectedTracks
        {
            get
            {
                // Tracks with a positive selection duration take priority; only when none has one
                // are the tracks flagged IsSelected returned. For example, with a five-minute
                // range on track A and track B double-clicked, only A is returned.
                List<DiskAnalysisTimelineControl> selected = _tracks.Where(t => t.SelectionDuration > TimeSpan.Zero).ToList();
                return selected.Count > 0 ? selected : _tracks.Where(t => t.IsSelected).ToList();
            }
        }

        public bool IsSameDevice(Device device)
        {
            // Devices are compared by Id, and the result is false when either is null.
            return _device != null && device != null && _device.Id == device.Id;
        }

        public Camera GetCamera(DiskAnalysisTimelineControl track)
        {
            return track == null ? null : track.Camera;
        }

        private void Retrieve()
        {
            // The picker values are captured at this moment, so later edits to the pickers do not
            // change the range until the next Analyse.
            SearchRequest = new SearchRequest { FromDate = dateTimePickerFrom.Value, ToDate = dateTimePickerTo.Value };
            ClearTracks();
            // This disables the camera list and Analyse button and enables Abort.
            EnableDiskAnalysisControls(false);
            if (DiskAnalysisRetrieve != null) DiskAnalysisRetrieve();
        }

        public void EnableDiskAnalysisControls(bool enable)
        {
            buttonRetrieve.Enabled = enable;
            checkedListBoxCameras.Enabled = enable;
            buttonAbort.Enabled = !enable;
        }

        public void AbortDiskAnalysis()
        {
            EnableDiskAnalysisControls(true);
        }

        private void ClearTracks()
        {
            // Each timeline is disposed before the list is emptied; clearing the panel also
            // removes the camera labels added with them.
            foreach (DiskAnalysisTimelineControl track in _tracks)
                track.Dispose();
            _tracks.Clear();
            panelTracks.Controls.Clear();
        }

        /// <summary>
        /// Adds the recordings of one camera as a timeline over the searched range.
        /// </summary>
        public void TimelineTrackbarAdd(Camera camera, List<SearchResult> results)
        {
            DiskAnalysisTimelineControl track = new DiskAnalysisTimelineControl(camera);
            // The range comes from the stored request, that of the last Analyse, not from the
            // pickers as they are now.
            track.SetVisibleRange(SearchRequest.FromDate, SearchRequest.ToDate);
            track.TrackClipsSet(results.Select(r => new TrackClipTimeLine(r.Type, r.StartTime, r.EndTime)).ToList());
            track.TimelineDoubleClicked += time =>
            {
                // Every other track loses IsSelected, so after a double click exactly one track is
                // flagged.
                foreach (DiskAnalysisTimelineControl t in _tracks) t.IsSelected = t == track;
                if (TrackDoubleClicked != null) TrackDoubleClicked(time);
            };
            Label label = new Label { Text = camera.Title, Dock = DockStyle.Top, Height = 16 };
            _tracks.Add(track);
            panelTracks.Controls.Add(track);
            panelTracks.Controls.Add(label);
        }

        private class CameraItem
        {
            public CameraItem(Camera camera)
            {
                Camera = camera;
            }

            public Camera Camera { get; private set; }

            public override string ToString()
            {
                // The checked list box shows this text for each camera.
                return Camera.Title;
            }
        }
    }
}
