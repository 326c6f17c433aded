/*
 * Opens a live or playback stream for one camera through a HalFacade and shows what arrives. Up to
 * four feeds can run: packet, video, audio and metadata. Each incoming buffer has its fields shown
 * in a grid, and the buffer itself is rendered with Direct3D (video), played through waveOut
 * (audio), or written to a raw file in the output folder. The Hal setter wires the HAL events to
 * the receive handlers. The open button runs StreamOpen or StreamClose, and the enable buttons set
 * per-feed flags that the handlers check before doing any work. Writers, the renderer and the wave
 * device are all created lazily on the first buffer that needs them. Hal must be assigned before
 * the open button is used; otherwise the null reference inside StreamOpen lands in its error
 * message.
 */
#region Using Directives

using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using FenvoBex.Hal;

using ListViewItem = System.Windows.Forms.ListViewItem;
using TextBox = System.Windows.Forms.TextBox;
using Taygeta.Core;

#endregion

namespace TestFixture
{
    public partial class Streams : UserControl
    {
        public Streams()
        {
            InitializeComponent();

            // A DateTimePicker starts at the current time, so playback by default begins one hour
            // back.
            dateTimePickerPlayback.Value = dateTimePickerPlayback.Value.AddHours(-1);
        }

        public Video Video
        {
            get { return _video; }
            set { _video = value; }
        }

        /// <summary>
        /// StreamClose returns at once when no stream is open, so this can be called at any time.
        /// </summary>
        public void Shutdown()
        {
            StreamClose();
        }

        /// <summary>
        /// Zeroes only the shared packet and video byte count; the audio and metadata counts are
        /// left alone. It also closes all four writers, not just the one for the feed being
        /// disabled. Any feed still enabled opens a new file, with a new time in its name, on its
        /// next buffer.
        /// </summary>
        public void Reset()
        {
            _streamVideoByteCount = 0;
            labelStatus.Text = string.Format("Received {0} KB", _streamVideoByteCount/1000);

            if (_packetFile != null)
            {
                _packetFile.Close();
                _packetFile = null;
            }

            if (_videoFile != null)
            {
                _videoFile.Close();
                _videoFile = null;
            }

            if (_audioFile != null)
            {
                _audioFile.Close();
                _audioFile = null;
            }

            if (_metaDataFile != null)
            {
                _metaDataFile.Close();
                _metaDataFile = null;
            }
        }

        #region Hal Properties

        public HalFacade Hal
        {
            get { return _hal; }
            set
            {
                // A null value is ignored and leaves the current facade and its subscriptions in
                // place.
                if (value != null)
                {
                    _hal = value;
                    _hal.CommandCompleted += Hal_CommandCompleted;
                    _hal.Exception += Hal_Exception;
                    _hal.StreamPacketReceived += Hal_StreamPacketReceived;
                    _hal.StreamVideoReceived += Hal_StreamVideoReceived;
                    _hal.StreamAudioReceived += Hal_StreamAudioReceived;
                    _hal.StreamMetadataReceived += Hal_StreamMetadataReceived;
                }
            }
        }

        private void Hal_CommandCompleted(Device device, Command command)
        {
            Cursor = Cursors.Default;
        }

        private void Hal_Exception(Exception ex)
        {
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Packets are written to file whether or not the save check box is ticked. They add to the
        /// same counter as video, and the count is shown in thousands with integer division: 2,500
        /// bytes shows as 2 KB.
        /// </summary>
        private void Hal_StreamPacketReceived(Video video, StreamPacketData packetData)
        {
            if (_streamOpen == false)
                return;
            if (_packetEnabled == false)
                return;

            DataGridPopulate(packetData);
            StreamPacketSaveToFile(video, packetData);

            // Display the number of H264 bytes received
            _streamVideoByteCount += (int)packetData.BufferLength;
            labelStatus.Text = string.Format("Received {0} KB", _streamVideoByteCount / 1000);

            FireStatusMessage("Hal_StreamPacketReceived");
        }

        /// <summary>
        /// The handler does nothing unless the stream is open and the video feed is enabled. It
        /// then fills the grid, draws the frame, and optionally saves the raw YUV bytes.
        /// </summary>
        private void Hal_StreamVideoReceived(Video video, StreamVideoData videoData)
        {
            if (_streamOpen == false)
                return;
            if (_videoEnabled == false)
                return;

            DataGridPopulate(videoData);
            StreamVideoRenderDirect3D(video, videoData);
            if (checkBoxSaveToFile.Checked)
                StreamVideoSaveToFile(video, videoData);

            // Display the number of YUV bytes received
            _streamVideoByteCount += (int)videoData.BufferLength;
            labelStatus.Text = string.Format("Received {0} KB", _streamVideoByteCount / 1000);

            // TimeStamp is passed to an Int64 parameter elsewhere, so this division is integral
            // and drops the milliseconds before the conversion to double: 1,500 ms gives 1 second.
            double seconds = (videoData.TimeStamp / 1000);
            // Seconds after 1970-01-01 with no time zone applied; the TimeZoneOffset shown in the
            // grid is not used here.
            DateTime dt = new DateTime(1970, 1, 1);
            dt = dt.AddSeconds(seconds);

            FireStatusMessage("Hal_StreamVideoReceived - " + dt.ToString());
        }

        /// <summary>
        /// Uses its own byte counter, so the status label switches between the audio total and the
        /// video total depending on which buffer arrived last.
        /// </summary>
        private void Hal_StreamAudioReceived(Video video, StreamAudioData audioData)
        {
            if (_streamOpen == false)
                return;
            if (_audioEnabled == false)
                return;
                
            DataGridPopulate(audioData);
            StreamAudioPlayWave(video, audioData);
            if (checkBoxSaveToFile.Checked)
                StreamAudioSaveToFile(video, audioData);

            // Display the number of audio bytes received
            _audioByteCount += (int)audioData.BufferLength;
            labelStatus.Text = string.Format("Received {0} KB", _audioByteCount / 1000);

            double seconds = (audioData.TimeStamp / 1000);
            DateTime dt = new DateTime(1970, 1, 1);
            dt = dt.AddSeconds(seconds);

            FireStatusMessage("Hal_AudioStreamReceived - " + dt.ToString());
        }

        /// <summary>
        /// Metadata is never shown in the grid. It is written to file whether or not the save check
        /// box is ticked.
        /// </summary>
        private void Hal_StreamMetadataReceived(Video video, StreamMetadata metadata)
        {
            if (_streamOpen == false)
                return;
            if (_metaDataEnabled == false)
                return;

            StreamMetdataSaveToFile(video, metadata);

            // Display the number of metadata bytes received
            _metaDataByteCount += (int)metadata.BufferLength;
            labelStatus.Text = string.Format("Received {0} KB", _metaDataByteCount / 1000);

            FireStatusMessage("Hal_StreamMetaDataReceived - ");
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// The grid rows must exist before any DataGridPopulate overload runs, because those
        /// overloads index rows 0 to 8 directly.
        /// </summary>
        private void Streams_Load(object sender, EventArgs e)
        {
            DataGridInit();
        }

        /// <summary>
        /// StreamOpen can fail and StreamClose can throw partway through; either way _streamOpen
        /// keeps its old value. WaveInit and CreateOutputFile also call this handler with null
        /// arguments to shut the stream.
        /// </summary>
        private void buttonStreamOpen_Click(object sender, EventArgs e)
        {
            if (_streamOpen == false)
                StreamOpen();
            else
                StreamClose();

            // After this the button caption follows the open flag. The feed controls are only
            // visible while it reads open.
            if (ButtonOpenToggle(buttonStreamOpen) != _streamOpen)
                ButtonOpenToggle(buttonStreamOpen);
            // Worked case: StreamOpen fails, so _streamOpen stays false. The first toggle turns
            // "Open" into "Close" and returns true, which does not match, so the second toggle
            // restores "Open" and the panel stays hidden.
            panelStream.Visible = _streamOpen;
        }

        /// <summary>
        /// The button caption holds the enabled state. The flag is flipped even if the HAL call
        /// throws; in that case only a status message reports the failure. StreamClose also calls
        /// this with null arguments to turn the feed off.
        /// </summary>
        private void buttonStreamPacketEnable_Click(object sender, EventArgs e)
        {
            if (_streamOpen == false)
                return;

            _packetEnabled = ButtonEnableToggle(buttonStreamPacketEnable);

            try
            {
                _hal.StreamPacketEnable(_video, _packetEnabled);
            }
            catch(Exception ex)
            {
                FireStatusMessage(ex.Message);
            }

            // Disabling the feed runs Reset, which closes every output file and zeroes the shared
            // counter.
            if (_packetEnabled == false)
                Reset();
        }

        /// <summary>
        /// Same pattern as the packet button: the caption flips, the flag follows the caption, a
        /// HAL failure is only reported, and disabling runs Reset.
        /// </summary>
        private void buttonStreamVideoEnable_Click(object sender, EventArgs e)
        {
            if (_streamOpen == false)
                return;

            _videoEnabled = ButtonEnableToggle(buttonStreamVideoEnable);

            try
            {
                _hal.StreamVideoEnable(_video, _videoEnabled);
            }
            catch (Exception ex)
            {
                FireStatusMessage(ex.Message);
            }

            if (_videoEnabled == false)
                Reset();
        }

        /// <summary>
        /// Disabling audio here leaves the wave device open; only StreamClose unprepares and closes
        /// it.
        /// </summary>
        private void buttonStreamAudioEnable_Click(object sender, EventArgs e)
        {
            if (_streamOpen == false)
                return;

            _audioEnabled = ButtonEnableToggle(buttonStreamAudioEnable);

            try
            {
                _hal.StreamAudioEnable(_video, _audioEnabled);
            }
            catch (Exception ex)
            {
                FireStatusMessage(ex.Message);
            }

            if (_audioEnabled == false)
                Reset();
        }

        /// <summary>
        /// Same pattern as the other feed buttons; metadata buffers are then saved by the metadata
        /// handler.
        /// </summary>
        private void buttonStreamMetaDataEnable_Click(object sender, EventArgs e)
        {
            if (_streamOpen == false)
                return;

            _metaDataEnabled = ButtonEnableToggle(buttonStreamMetaDataEnable);

            try
            {
                _hal.StreamMetadataEnable(_video, _metaDataEnabled);
            }
            catch (Exception ex)
            {
                FireStatusMessage(ex.Message);
            }

            if (_metaDataEnabled == false)
                Reset();
        }

        /// <summary>
        /// The file name has no time in it, so each snapshot for the same camera replaces the last
        /// one. File.Create overwrites an existing file.
        /// </summary>
        private void buttonGetSnapshot_Click(object sender, EventArgs e)
        {
            if (_streamOpen == false)
                return;

            // This is an example of how to export an image
            try
            {
                // This function exports an RGB color Bitmap
                Bitmap bitmap = _hal.ExportSnapshot(_video);

                string path = String.Format("{0}\\Snapshot {1} {2}.{3}", textBoxFilePath.Text, _video.Camera.Device.Model, _video.Camera.Title, "bmp");

                // Saved through a file stream, since Mono's GDI+ takes the path as written.
                using (var file = File.Create(LocalRecording.LocalPath(path))) bitmap.Save(file, System.Drawing.Imaging.ImageFormat.Bmp);

                FireStatusMessage("Snapshot Successful");
            }
            catch (Exception ex)
            {
                FireStatusMessage(ex.Message);
            }
        }
        #endregion

        #region Other Functions

        /// <summary>
        /// Exactly nine rows are created because the populate overloads write rows 0 to 8. Every
        /// row starts with an empty first cell.
        /// </summary>
        private void DataGridInit()
        {
            // initialize demonstration object 
            for (int i = 0; i < 9; i++)
            {
                dataGridViewVideoData.Rows.Add(new object[] { "" });
            }

            // set row height and column width
            dataGridViewVideoData.Columns[0].Width = 100;
            foreach (DataGridViewRow row in dataGridViewVideoData.Rows)
            {
                row.Height = 18;
            }
            
            // Making the selection colours match the normal colours hides the row highlight in
            // this read-only display.
            dataGridViewVideoData.DefaultCellStyle.SelectionBackColor = dataGridViewVideoData.DefaultCellStyle.BackColor;
            dataGridViewVideoData.DefaultCellStyle.SelectionForeColor = dataGridViewVideoData.DefaultCellStyle.ForeColor;
        }

        /// <summary>
        /// Rows 3 to 8 are blanked so that values left by an earlier video or audio buffer do not
        /// stay on screen. The camera number is shown one higher than the stored value, so 0 shows
        /// as 1.
        /// </summary>
        private void DataGridPopulate(StreamPacketData packetData)
        {
            dataGridViewVideoData.Rows[0].SetValues(new object[] { "Format Type", packetData.FormatType });
            dataGridViewVideoData.Rows[1].SetValues(new object[] { "IP Address : Port", string.Format("{0} : {1}", packetData.IpAddress, packetData.Port) });
            dataGridViewVideoData.Rows[2].SetValues(new object[] { "Camera Number", packetData.CameraNumber + 1 });
            dataGridViewVideoData.Rows[3].SetValues(new object[] { "", "" });
            dataGridViewVideoData.Rows[4].SetValues(new object[] { "", "" });
            dataGridViewVideoData.Rows[5].SetValues(new object[] { "", "" });
            dataGridViewVideoData.Rows[6].SetValues(new object[] { "", "" });
            dataGridViewVideoData.Rows[7].SetValues(new object[] { "", "" });
            dataGridViewVideoData.Rows[8].SetValues(new object[] { "", "" });
        }

        /// <summary>
        /// Uses all nine rows, so each video buffer fully replaces the grid contents.
        /// </summary>
        private void DataGridPopulate(StreamVideoData videoData)
        {
            dataGridViewVideoData.Rows[0].SetValues(new object[] { "Timestamp", videoData.TimeStamp });
            dataGridViewVideoData.Rows[1].SetValues(new object[] { "TimeZoneOffset", videoData.TimeZoneOffset });
            dataGridViewVideoData.Rows[2].SetValues(new object[] { "Format Type", videoData.ColorSpace });
            dataGridViewVideoData.Rows[3].SetValues(new object[] { "Frame Type", videoData.FrameType });
            dataGridViewVideoData.Rows[4].SetValues(new object[] { "Width x Height", string.Format("{0} x {1}", videoData.Width, videoData.Height) });
            dataGridViewVideoData.Rows[5].SetValues(new object[] { "FPS", videoData.Fps });
            dataGridViewVideoData.Rows[6].SetValues(new object[] { "Event Flags", videoData.EventFlags });
            dataGridViewVideoData.Rows[7].SetValues(new object[] { "IP Address : Port", string.Format("{0} : {1}", videoData.IpAddress, videoData.Port) });
            dataGridViewVideoData.Rows[8].SetValues(new object[] { "Camera Number", videoData.CameraNumber + 1 });
        }

        /// <summary>
        /// Only eight fields exist for audio, so the last row is cleared.
        /// </summary>
        private void DataGridPopulate(StreamAudioData audioData)
        {
            dataGridViewVideoData.Rows[0].SetValues(new object[] { "Timestamp", audioData.TimeStamp });
            dataGridViewVideoData.Rows[1].SetValues(new object[] { "TimeZoneOffset", audioData.TimeZoneOffset });	
            dataGridViewVideoData.Rows[2].SetValues(new object[] { "Format Type", audioData.FormatType });
            dataGridViewVideoData.Rows[3].SetValues(new object[] { "Audio Channels", audioData.AudioChannels });
            dataGridViewVideoData.Rows[4].SetValues(new object[] { "BitsPerSample", audioData.BitsPerSample });        

            dataGridViewVideoData.Rows[5].SetValues(new object[] { "SamplesRate", audioData.SampleRate });        
            dataGridViewVideoData.Rows[6].SetValues(new object[] { "IP Address : Port", string.Format("{0} : {1}", audioData.IpAddress, audioData.Port) });
            dataGridViewVideoData.Rows[7].SetValues(new object[] { "Camera Number", audioData.CameraNumber + 1 });

            dataGridViewVideoData.Rows[8].SetValues(new object[] { "", "" });
        }

        /// <summary>
        /// The file is created on the first packet and kept until Reset or StreamClose closes it.
        /// The name uses the wall-clock time in "Hmmss" form, so 9:05:07 becomes "90507".
        /// </summary>
        private void StreamPacketSaveToFile(Video video, StreamPacketData packetData)
        {
            // Create output file
            if (_packetFile == null)
            {
                string path = String.Format("{0}\\Packet {1} {2} {3}.{4}", textBoxFilePath.Text, video.Camera.Device.Model, video.Camera.Title, DateTime.Now.ToString("Hmmss"), "h264");
                _packetFile = CreateOutputFile(path);
            }

            // CreateOutputFile returns null when the output folder does not exist, and by then it
            // has already asked to close the stream.
            if (_packetFile == null)
                return;

            // The HAL buffer is unmanaged memory, so it is copied into a managed array before
            // BinaryWriter can write it.
            byte[] bufferPacket = new byte[packetData.BufferLength];
            Marshal.Copy(packetData.Buffer, bufferPacket, 0, (int)packetData.BufferLength);
            try
            {
                _packetFile.Write(bufferPacket);
            }
            catch (IOException)
            {
                // An exception occurs if the user closes the stream by clicking File->Close Stream
                // in the middle of a Hal_StreamVideoReceived event, so just close the file
                _packetFile.Close();
                _packetFile = null;
            }
        }

        /// <summary>
        /// The renderer is created only once, so its surface keeps the width and height of the
        /// first frame. If the renderer cannot convert I420, no surface is created at all.
        /// </summary>
        private void Direct3DInit(Video video, StreamVideoData videoData)
        {
            if (_renderer != null)
                return;

            _renderer = new D3D9Renderer(video.DisplayHandle);
            if (_renderer.CheckFormatConversion(Taygeta.Core.PixelFormat.I420))
                _renderer.CreateVideoSurface((int)videoData.Width, (int)videoData.Height, Taygeta.Core.PixelFormat.I420);
        }

        /// <summary>
        /// Render Video Stream using the DirectX Renderer
        /// </summary>
        private void StreamVideoRenderDirect3D(Video video, StreamVideoData videoData)
        {
            // The three I420 planes sit back to back in one buffer. The Y plane holds W*H bytes,
            // and U and V each hold W*H/4. For 640x480, U starts at byte 307200 and V starts at
            // byte 384000.
            IntPtr p0 = ((IntPtr)(videoData.Buffer));
            IntPtr p1 = ((IntPtr)(videoData.Buffer.ToInt64() + (videoData.Width * videoData.Height))); // I420
            IntPtr p2 = ((IntPtr)(videoData.Buffer.ToInt64() + (videoData.Width * videoData.Height * 5 / 4)));      // I420

            // Set-up runs just before drawing, so the first frame both creates the renderer and is
            // drawn by it.
            this.Direct3DInit(video, videoData);
            _renderer.Display(p0, p1, p2, false);
        }

        /// <summary>
        /// The device is opened once, with the format of the first audio buffer; later buffers are
        /// assumed to share that format.
        /// </summary>
        private void WaveInit(Video video, StreamAudioData audioData)
        {
            if (_waveOutHandle != IntPtr.Zero)
                return;

            uint  sampleRate       = (uint)audioData.SampleRate;
            ushort wChannels        = ((ushort)audioData.AudioChannels);
            ushort wBitsPerSample   = ((ushort)audioData.BitsPerSample);

            // Make a WAVEFORMATEX instance to open the wave device.
            WAVEFORMATEX waveFormat = new WAVEFORMATEX();
            waveFormat.wFormatTag = 1; // PCM
            waveFormat.nChannels = wChannels;
            waveFormat.nSamplesPerSec = sampleRate;
            // Block size is channels times bytes per sample. For example, 2 channels at 16 bits
            // give 4 bytes; at 8000 Hz that makes 32000 bytes per second.
            waveFormat.nBlockAlign = (ushort)(wChannels * (wBitsPerSample / 8));
            waveFormat.wBitsPerSample = wBitsPerSample;
            waveFormat.cbSize = 0;
            waveFormat.nAvgBytesPerSec = sampleRate * waveFormat.nBlockAlign;

            // Open a wave device.
            WaveInterop.waveOutOpen(ref _waveOutHandle, -1, ref waveFormat, null, IntPtr.Zero, 0);

            if (_waveOutHandle == IntPtr.Zero)
            {
                MessageBox.Show("Could not Open WaveOut device", "WaveInit", MessageBoxButtons.OK, MessageBoxIcon.Error);
                
                // The stream is shut through the open button handler, so the caption and panel
                // visibility stay in step with it.
                buttonStreamOpen_Click(null, null);
                return;
            }
        }

        /// <summary>
        /// The header points straight at the HAL buffer without copying it. The field keeps only
        /// the latest header, and that header is the one StreamClose unprepares.
        /// </summary>
        private void StreamAudioPlayWave(Video video, StreamAudioData audioData)
        {
            WaveInit(video, audioData);

            //  Make WAVEHDR instance and fill the lpData.
            _waveHdr = new WaveInterop.WAVEHDR();
            _waveHdr.lpData = audioData.Buffer;
            _waveHdr.dwBufferLength = audioData.BufferLength;

            WaveInterop.waveOutPrepareHeader(_waveOutHandle, ref _waveHdr, Marshal.SizeOf(_waveHdr));
            WaveInterop.waveOutWrite(_waveOutHandle, ref _waveHdr, Marshal.SizeOf(_waveHdr));
        }

        /// <summary>
        /// Unlike the packet and audio files, the time in this file name comes from the first
        /// frame's timestamp, converted by DateTimeFromTimeStamp.
        /// </summary>
        private void StreamVideoSaveToFile(Video video, StreamVideoData videoData)
        {
			// Create output file
			if (_videoFile == null)
			{
                string path = String.Format("{0}\\Video {1} {2} {3}.{4}", textBoxFilePath.Text, video.Camera.Device.Model, video.Camera.Title, DateTimeFromTimeStamp(videoData.TimeStamp).ToString("Hmmss"), "yuv");
                _videoFile = CreateOutputFile(path);
			}

			if (_videoFile == null)
				return;

			byte[] bufferVideo = new byte[videoData.BufferLength];
			Marshal.Copy(videoData.Buffer, bufferVideo, 0, (int)videoData.BufferLength);
			try
			{
				_videoFile.Write(bufferVideo);
			}
			catch (IOException)
			{
				// An exception occurs if the user closes the stream by clicking File->Close Stream
				// in the middle of a Hal_StreamVideoReceived event, so just close the file
				_videoFile.Close();
				_videoFile = null;
			}
		}

        /// <summary>
        /// The audio file name uses the wall-clock time, like the packet file, and the file holds
        /// raw samples with no WAV header.
        /// </summary>
        private void StreamAudioSaveToFile(Video video, StreamAudioData audioData)
        {
			// Create output file
			if (_audioFile == null)
			{
                string path = String.Format("{0}\\Audio {1} {2} {3}.{4}", textBoxFilePath.Text, video.Camera.Device.Model, video.Camera.Title, DateTime.Now.ToString("Hmmss"), "pcm");
                _audioFile = CreateOutputFile(path);
			}

			if (_audioFile == null)
				return;

			byte[] bufferAudio = new byte[audioData.BufferLength];
			Marshal.Copy(audioData.Buffer, bufferAudio, 0, (int)audioData.BufferLength);
			try
			{
				_audioFile.Write(bufferAudio);
			}
			catch (IOException)
			{
				// An exception occurs if the user closes the stream by clicking File->Close Stream
				// in the middle of a Hal_StreamVideoReceived event, so just close the file
				_audioFile.Close();
				_audioFile = null;
			}
		}

        /// <summary>
        /// The file name time comes from the first metadata buffer's timestamp, and the bytes are
        /// written exactly as received.
        /// </summary>
        private void StreamMetdataSaveToFile(Video video, StreamMetadata metaData)
        {
			// Create output file
			if (_metaDataFile == null)
			{
				string path = String.Format("{0}\\Metadata {1} {2} {3}.{4}", textBoxFilePath.Text, video.Camera.Device.Model, video.Camera.Title, DateTimeFromTimeStamp(metaData.TimeStamp).ToString("Hmmss"), "bin");
				_metaDataFile = CreateOutputFile(path);
			}

			if (_metaDataFile == null)
				return;

			byte[] bufferMetaData = new byte[metaData.BufferLength];
			Marshal.Copy(metaData.Buffer, bufferMetaData, 0, (int)metaData.BufferLength);
			try
			{
				_metaDataFile.Write(bufferMetaData);
			}
			catch (IOException)
			{
				// An exception occurs if the user closes the stream by clicking File->Close Stream
				// in the middle of a Hal_StreamVideoReceived event, so just close the file
				_metaDataFile.Close();
				_metaDataFile = null;
			}
		}

        /// <summary>
        /// The mode controls are locked only after the HAL call succeeds. On any exception a fixed
        /// message is shown and _streamOpen stays false.
        /// </summary>
        private void StreamOpen()
        {
            try
            {
                if (radioButtonStreamLive.Checked == true)
                {
                    _hal.StreamOpen(_video);
                }
                else
                {
                    _hal.StreamOpen(_video, dateTimePickerPlayback.Value);
                }

                radioButtonStreamLive.Enabled = false;
                radioButtonStreamPlayback.Enabled = false;
                dateTimePickerPlayback.Enabled = false;

                _streamOpen = true;

                FireStatusMessage("Stream Opened");
            }
            catch
            {
                string message = "ERROR: Please connect to a device and open a camera.";

                MessageBox.Show(message, "Stream Open", MessageBoxButtons.OK, MessageBoxIcon.Hand);

                FireStatusMessage(message);
            }
        }

        private void StreamClose()
        {
            try
            {
                // This return sits inside the try, so a closed stream produces no status message.
                if (_streamOpen == false)
                    return;

                // Each enabled feed is turned off through its own button handler, which flips the
                // caption, tells the HAL and runs Reset. This must happen while _streamOpen is
                // still true, because those handlers return early otherwise.
                if (_packetEnabled == true)
                    buttonStreamPacketEnable_Click(null, null);

                if (_videoEnabled == true)
                    buttonStreamVideoEnable_Click(null, null);

                if (_audioEnabled == true)
                {
                    buttonStreamAudioEnable_Click(null, null);
                    // The wave device is closed only when audio was enabled at close time.
                    if (_waveOutHandle != IntPtr.Zero)
                    {
                        WaveInterop.waveOutUnprepareHeader(_waveOutHandle, ref _waveHdr, Marshal.SizeOf(_waveHdr));
                        WaveInterop.waveOutClose(_waveOutHandle);
                        _waveOutHandle = IntPtr.Zero;
                    }
                }

                if (_metaDataEnabled == true)
                    buttonStreamMetaDataEnable_Click(null, null);

                radioButtonStreamLive.Enabled = true;
                radioButtonStreamPlayback.Enabled = true;
                dateTimePickerPlayback.Enabled = true;

                if (_videoFile != null)
				{
					_videoFile.Close();
					_videoFile = null;
				}

				if (_audioFile != null)
				{
					_audioFile.Close();
					_audioFile = null;
				}

				if (_metaDataFile != null)
				{
					_metaDataFile.Close();
					_metaDataFile = null;
				}

                // Resets all three counters, which Reset alone does not do.
                _streamVideoByteCount = 0;
                _audioByteCount = 0;
                _metaDataByteCount = 0;

                _hal.StreamClose(_video);

                // If any step above throws, the catch reports the message and the flag stays true,
                // so the open button keeps reading "Close".
                _streamOpen = false;

                FireStatusMessage("Stream Closed");
            }
            catch (Exception exception)
            {
                FireStatusMessage(exception.Message);
            }
        }

        /// <summary>
        /// The caption itself is the state. Returns true when the new caption is "Close", meaning
        /// the stream should now read as open.
        /// </summary>
        private bool ButtonOpenToggle(Button button)
        {
            if (button.Text == "Open")
            {
                button.Text = "Close";
                return true;
            }
            else
            {
                button.Text = "Open";
                return false;
            }
        }

        /// <summary>
        /// Returns true when the new caption is "Disable", meaning the feed is now on.
        /// </summary>
        private bool ButtonEnableToggle(Button button)
        {
            if (button.Text == "Enable")
            {
                button.Text = "Disable";
                return true;
            }
            else
            {
                button.Text = "Enable";
                return false;
            }
        }

        /// <summary>
        /// Treats the value as milliseconds after 1970-01-01, with no time zone applied: 86,400,000
        /// gives 1970-01-02 00:00:00.
        /// </summary>
        private DateTime DateTimeFromTimeStamp(Int64 timeStamp)
        {
			return new DateTime(1970, 1, 1).AddMilliseconds(timeStamp);
        }
		
        /// <summary>
        /// FileMode.Create replaces any existing file with the same name. Only a missing directory
        /// is caught; in that case this returns null and closes the stream. Any other open failure
        /// propagates to the caller.
        /// </summary>
        private BinaryWriter CreateOutputFile(string filePath)
		{
			var fileStream = default(System.IO.BinaryWriter);
            try
            {
				fileStream = new BinaryWriter(System.IO.File.Open(LocalRecording.LocalPath(filePath), System.IO.FileMode.Create));
            }
			catch (System.IO.DirectoryNotFoundException)
			{
				string message = String.Format("Error: Output directory '{0}' does not exist.\n\n", textBoxFilePath.Text) +
					String.Format("Stream will be closed.\nPlease choose a valid output directory.");
				MessageBox.Show(message, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);

                buttonStreamOpen_Click(null, null);
			}

			return fileStream;
		}
		#endregion

        #region Events

        public delegate void StringHandler(string text);

        public event StringHandler StatusMessage;

        /// <summary>
        /// Handlers run on the caller's thread before this returns. With no subscribers the message
        /// is simply dropped.
        /// </summary>
        private void FireStatusMessage(string message)
        {
            if (StatusMessage != null)
                StatusMessage(message);
        }

        #endregion

        private Video                   _video;
        private HalFacade               _hal;

        /// <summary>
        /// Created lazily by the save methods and set back to null when closed, so a null writer
        /// means the next buffer opens a new file.
        /// </summary>
        private BinaryWriter            _packetFile = null;
        private BinaryWriter            _videoFile  = null;
        private BinaryWriter            _audioFile  = null;
        private BinaryWriter            _metaDataFile = null;

        /// <summary>
        /// IntPtr.Zero means no wave device is open. WaveInit opens one and StreamClose closes it.
        /// </summary>
        private IntPtr                  _waveOutHandle = IntPtr.Zero;

        /// <summary>
        /// Shared by the packet and video handlers, and cleared by both Reset and StreamClose.
        /// </summary>
        private int                     _streamVideoByteCount;
        private int                     _audioByteCount;
        private int                     _metaDataByteCount;

        /// <summary>
        /// The receive handlers and feed buttons test these flags first. Each feed flag mirrors its
        /// button caption.
        /// </summary>
        private bool                    _streamOpen     = false;
        private bool                    _packetEnabled  = false;
        private bool                    _videoEnabled   = false;
        private bool                    _audioEnabled   = false;
        private bool                    _metaDataEnabled = false;

        /// <summary>
        /// Created on the first video frame and never replaced afterwards.
        /// </summary>
        D3D9Renderer                    _renderer = null;
        WaveInterop.WAVEHDR             _waveHdr;
    }
}
