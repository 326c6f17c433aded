/*
 * Creates a HalFacade of its own, subscribes to its metadata event at construction and disposes it
 * when the form closes. Play closes any current video, opens the file named in the text box, takes
 * the first video found, draws it into panelVideo, starts playback and enables metadata on its
 * stream. Each metadata event for the current video adds a line at the top of the list box.
 */
using System;
using System.Windows.Forms;
using FenvoBex.Hal;

namespace TestFixture
{
    /// <summary>
    /// Plays a local video file of an MV7000 through a hal of its own and lists the metadata
    /// buffers that come with it.
    /// </summary>
    public partial class FormMetadataPlayerTest : Form
    {
        private readonly HalFacade _hal = new HalFacade();
        private Video _video;

        public FormMetadataPlayerTest()
        {
            InitializeComponent();
            _hal.StreamMetadataReceived += Hal_StreamMetadataReceived;
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog())
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    textBoxFile.Text = dialog.FileName;
                }
            }
        }

        private void buttonPlay_Click(object sender, EventArgs e)
        {
            try
            {
                // Closing the previous video and emptying the list first keeps one video at a time
                // and leaves only entries of the new file.
                Close(_video);
                listBoxMetadata.Items.Clear();
                var videos = _hal.PlaybackLocalFileOpen(textBoxFile.Text);
                // On a null or empty result _video stays null after Close, so later metadata
                // events are ignored.
                if (videos == null || videos.Length == 0)
                {
                    labelStatus.Text = "No videos found in file";
                    return;
                }
                // Only the first video of the file is played.
                _video = videos[0];
                _video.DrawingSurface = panelVideo;
                _hal.PlaybackPlay(_video);
                _hal.StreamOpen(_video);
                _hal.StreamMetadataEnable(_video, true);
                labelStatus.Text = "Playing " + textBoxFile.Text;
            }
            catch (Exception ex)
            {
                labelStatus.Text = ex.Message;
            }
        }

        private void Hal_StreamMetadataReceived(Video video, StreamMetadata metadata)
        {
            // Events for any other video, or any after Close has cleared _video, are skipped.
            if (video != _video) return;
            // TimeStamp is read as milliseconds after 1970-01-01, so 1500 shows as 1970-01-01
            // 00:00:01.500; inserting at index 0 keeps the newest entry on top.
            listBoxMetadata.Items.Insert(0, string.Format("{0:yyyy-MM-dd HH:mm:ss.fff}  {1} bytes",
                new DateTime(1970, 1, 1).AddMilliseconds(metadata.TimeStamp), metadata.BufferLength));
        }

        private void Close(Video video)
        {
            // A null video is a no-op, so the first Play needs no special case.
            if (video == null) return;
            _hal.StreamClose(video);
            _hal.VideoClose(video);
            _video = null;
        }

        private void FormMetadataPlayerTest_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The hal belongs to this form alone, so it is disposed here.
            _hal.Dispose();
        }
    }
}
