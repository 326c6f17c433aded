using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// PTZ of the selected video (the PTZ form) and the camera PTZ sequences: a sequence moves the
    /// camera from preset to preset, waiting each preset's dwell time.
    /// </summary>
    public class CoordinatorPtz
    {
        private readonly FormCameraPtz _formCameraPtz;
        private Form _formSequences;
        private Thread _testThread;

        public CoordinatorPtz(FormCameraPtz formCameraPtz)
        {
            _formCameraPtz = formCameraPtz;
        }

        /// <summary>
        /// Shows the PTZ form for the single selected PTZ-capable video.
        /// </summary>
        public void ShowPtzForm()
        {
            UpdateControls();
            if (_formCameraPtz.Video == null)
                return;
            if (!_formCameraPtz.Visible)
                _formCameraPtz.Show(Builder.FormMain);
            _formCameraPtz.BringToFront();
        }

        /// <summary>
        /// Points the PTZ form and panel at the selected video, or at none when the selection is
        /// not exactly one PTZ camera.
        /// </summary>
        public void UpdateControls()
        {
            List<VideoPlayer> selected = Builder.CoordinatorViewer.VideoPlayersSelected;
            Video video = null;
            if (selected.Count == 1 && selected[0].Video != null && selected[0].Video.Camera.PtzEnabled)
                video = selected[0].Video;
            if (_formCameraPtz.Video != video)
                _formCameraPtz.Video = video;
            Builder.PtzPanel.Video = video;
        }

        public void ShowPtzSequencesForm(Camera camera)
        {
            if (_formSequences == null || _formSequences.IsDisposed)
            {
                _formSequences = new Form { Width = 640, Height = 420, StartPosition = FormStartPosition.CenterParent };
                CameraPtzSequences created = new CameraPtzSequences { Dock = DockStyle.Fill };
                // The PTZ form's controls are off while a test of a sequence moves the camera.
                created.TestSequenceStarted += _formCameraPtz.CameraPtzControls_TestSequenceStarted;
                created.TestSequenceCompleted += _formCameraPtz.CameraPtzControls_TestSequenceCompleted;
                Button test = new Button { Text = "Test", AutoSize = true };
                test.Click += (s, e) => created.StartTestSequence();
                Button stop = new Button { Text = "Stop", AutoSize = true };
                stop.Click += (s, e) => created.StopTestSequences();
                FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
                buttons.Controls.AddRange(new Control[] { test, stop });
                _formSequences.Controls.Add(created);
                _formSequences.Controls.Add(buttons);
            }
            CameraPtzSequences sequences = (CameraPtzSequences)_formSequences.Controls[0];
            sequences.Camera = camera;
            _formSequences.Text = string.Format("{0} - {1}", camera.Device.Title, camera.Title);
            _formSequences.ShowDialog(Builder.FormMain);
            sequences.StopTestSequences();
            StopTestSequence();
        }

        /// <summary>
        /// A navigator menu item (Tag = camera, Text = sequence name) turns the sequence on or off.
        /// </summary>
        public void Navigator_CameraPtzSequenceClick(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            Camera camera = item == null ? null : item.Tag as Camera;
            if (camera == null)
                return;
            foreach (PtzSequence sequence in Builder.CoordinatorDataStore.PtzSequencesGet(camera))
            {
                if (sequence.Name != item.Text)
                    continue;
                bool enable = !sequence.Enabled;
                // Only one sequence of a camera runs at a time.
                if (enable)
                    DisableAllPtzSequences(camera);
                sequence.Enabled = enable;
                Builder.CoordinatorDataStore.PtzSequenceUpdate(sequence);
                item.Checked = enable;
            }
        }

        public void DisablePtzSequence(PtzSequence sequence)
        {
            if (sequence == null || !sequence.Enabled)
                return;
            sequence.Enabled = false;
            Builder.CoordinatorDataStore.PtzSequenceUpdate(sequence);
        }

        public void DisableAllPtzSequences(Camera camera)
        {
            foreach (PtzSequence sequence in Builder.CoordinatorDataStore.PtzSequencesGet(camera))
                DisablePtzSequence(sequence);
        }

        public void Delete(PtzSequence sequence)
        {
            DisablePtzSequence(sequence);
            Builder.CoordinatorDataStore.PtzSequenceDelete(sequence);
        }

        /// <summary>
        /// Runs through the presets of the sequence once, on a worker thread.
        /// </summary>
        public void CycleSequenceOnce(PtzSequence sequence)
        {
            StopTestSequence();
            Camera camera = Builder.CoordinatorDataStore.CameraGet(sequence.CameraId);
            if (camera == null)
                return;
            Video video = camera.Videos.Count > 0 ? camera.Videos[0] : new Video(camera);
            List<PtzSequencePreset> items = new List<PtzSequencePreset>(sequence.SequenceItems);
            _testThread = new Thread(() =>
            {
                try
                {
                    foreach (PtzSequencePreset item in items)
                    {
                        // The sequence counts its presets from 0 (its grid shows them from 1), the
                        // camera from 1 as the PTZ form sends them.
                        Builder.CoordinatorHal.PtzPresetGoto(video, item.PresetNumber + 1);
                        Thread.Sleep(Math.Max(1, item.DwellTime) * 1000);
                    }
                }
                catch (ThreadInterruptedException)
                {
                }
                catch (Exception ex)
                {
                    CoordinatorLogging.LogError(ex);
                }
            });
            _testThread.IsBackground = true;
            _testThread.Start();
        }

        public void StopTestSequence()
        {
            if (_testThread != null && _testThread.IsAlive)
                _testThread.Interrupt();
            _testThread = null;
        }
    }
}
