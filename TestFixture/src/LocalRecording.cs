/*
 * Records the assigned Video through the HalFacade and hands local files to the main form for
 * playback. Start passes the video and the path in textBoxFile to the HAL, and Stop ends that
 * recording; both show the result or any exception message in labelStatus. Browse only fills in
 * the path. Play checks that the file exists, mapping drive-letter paths under Mono, then raises
 * PlayLocalFile. Hal and Video must be set before recording; Device and Navigator are only stored
 * here.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using FenvoBex.Hal;

namespace TestFixture
{
    /// <summary>
    /// Records the selected video to a local file, and hands a local file to the main form to
    /// play.
    /// </summary>
    public partial class LocalRecording : UserControl
    {
        private HalFacade _hal;

        public delegate void StringHandler(string text);

        /// <summary>
        /// Asks the main form to play the file at this path.
        /// </summary>
        [Browsable(true)]
        public event StringHandler PlayLocalFile;

        public LocalRecording()
        {
            InitializeComponent();
        }

        public HalFacade Hal
        {
            get { return _hal; }
            set
            {
                // A null value is ignored, so once a facade is set it cannot be cleared.
                if (value == null) return;
                _hal = value;
            }
        }

        public Video Video { get; set; }

        public Device Device { get; set; }

        public Navigator Navigator { get; set; }

        private void buttonStart_Click(object sender, EventArgs e)
        {
            if (Video == null)
            {
                labelStatus.Text = "Select a video first.";
                return;
            }
            try
            {
                _hal.LocalRecordingStart(Video, textBoxFile.Text);
                labelStatus.Text = string.Format("Recording camera {0} to {1}", Video.Camera.Title, textBoxFile.Text);
            }
            catch (Exception ex)
            {
                labelStatus.Text = ex.Message;
            }
        }

        private void buttonStop_Click(object sender, EventArgs e)
        {
            // Without a video, Stop does nothing and, unlike Start, shows no message.
            if (Video == null) return;
            try
            {
                _hal.LocalRecordingStop(Video);
                labelStatus.Text = "Recording stopped";
            }
            catch (Exception ex)
            {
                labelStatus.Text = ex.Message;
            }
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            using (var dialog = new SaveFileDialog())
            {
                // Existing files can be picked without a warning.
                dialog.OverwritePrompt = false;
                dialog.FileName = textBoxFile.Text;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    textBoxFile.Text = dialog.FileName;
                }
            }
        }

        /// <summary>
        /// Under Mono a path with a drive letter (c:\temp\x.vid) is that path from the root
        /// (/temp/x.vid), as the HAL writes it.
        /// </summary>
        internal static string LocalPath(string path)
        {
            // Only applies where the separator is '/'. For example, "c:\temp\x.vid" loses "c:" to
            // become "\temp\x.vid", then "/temp/x.vid". Paths shorter than two characters, or with
            // no colon at index 1, are returned unchanged.
            if (Path.DirectorySeparatorChar == '/' && path.Length > 1 && path[1] == ':') path = path.Substring(2).Replace('\\', '/');
            return path;
        }

        private void buttonPlay_Click(object sender, EventArgs e)
        {
            if (!File.Exists(LocalPath(textBoxFile.Text)))
            {
                labelStatus.Text = "File not found: " + textBoxFile.Text;
                return;
            }
            // The path is passed as typed, not mapped by LocalPath. With no subscriber, nothing
            // happens.
            if (PlayLocalFile != null) PlayLocalFile(textBoxFile.Text);
        }
    }
}
