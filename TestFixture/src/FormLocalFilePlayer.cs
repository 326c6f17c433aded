/*
 * Plays a set of Video objects handed in by the caller, giving each its own black 352 by 240 panel
 * as drawing surface in a flow layout. Play, Pause and Frame Advance each apply one hal call to
 * every video at once through Run. Playback starts as soon as the form loads.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FenvoBex.Hal;

namespace TestFixture
{
    /// <summary>
    /// Plays the videos of a local file, one panel each, through the hal. The caller closes the
    /// videos once the dialog is closed.
    /// </summary>
    public partial class FormLocalFilePlayer : Form
    {
        private readonly HalFacade _hal;
        private readonly Video[] _videos;

        public FormLocalFilePlayer(HalFacade hal, Video[] videos)
        {
            InitializeComponent();
            _hal = hal;
            _videos = videos;
        }

        private void FormLocalFilePlayer_Load(object sender, EventArgs e)
        {
            foreach (var video in _videos)
            {
                var panel = new Panel();
                panel.BackColor = Color.Black;
                panel.Size = new Size(352, 240);
                flowLayoutPanelVideos.Controls.Add(panel);
                // Each video draws into the panel created for it, so the panel count equals the
                // video count.
                video.DrawingSurface = panel;
            }
            // Reuses the Play handler so all videos start without a click.
            buttonPlay_Click(sender, e);
        }

        private void buttonPlay_Click(object sender, EventArgs e)
        {
            Run(video => _hal.PlaybackPlay(video));
        }

        private void buttonPause_Click(object sender, EventArgs e)
        {
            Run(video => _hal.PlaybackPause(video));
        }

        private void buttonFrameAdvance_Click(object sender, EventArgs e)
        {
            Run(video => _hal.PlaybackFrameNext(video));
        }

        /// <summary>
        /// Applies the command to each video in array order; the first exception stops the loop, so
        /// later videos miss that command, and its message goes to labelStatus, while a full run
        /// clears the label.
        /// </summary>
        private void Run(Action<Video> command)
        {
            try
            {
                foreach (var video in _videos)
                {
                    command(video);
                }
                labelStatus.Text = string.Empty;
            }
            catch (Exception ex)
            {
                labelStatus.Text = ex.Message;
            }
        }
    }
}
