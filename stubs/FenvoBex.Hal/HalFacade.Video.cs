// Part of the HalFacade stand-in: live video, playback, local files and recordings, snapshots.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;

namespace FenvoBex.Hal
{
    public partial class HalFacade
    {
        private readonly Dictionary<Video, AnalyticsDisplayRule> _analyticsRules = new Dictionary<Video, AnalyticsDisplayRule>();

        public void LiveVideoShow(Video video)
        {
            VideoPump pump = Open(video, ConnectionType.Live);
            if (pump == null)
            {
                return;
            }
            pump.Live = true;
            pump.Paused = false;
            SetState(video, RunningState(video, pump));
            pump.Refresh();
        }

        public void LiveVideoPause(Video video)
        {
            VideoPump pump = video.Pump;
            if (pump != null && pump.Live)
            {
                pump.Paused = true;
                SetState(video, VideoState.LiveVideoPause);
            }
        }

        public void VideoClose(Video video)
        {
            VideoPump pump = video.Pump;
            if (pump == null)
            {
                return;
            }
            if (pump.Recording != null)
            {
                LocalRecordingStop(video);
            }
            video.Pump = null;
            pump.Dispose();
            bool wasOpen;
            lock (_videos)
            {
                wasOpen = _videos.Remove(video);
            }
            video.IsLive = video.IsPlayback = video.IsPaused = false;
            SetState(video, VideoState.Closed);
            Raise(VideoClosed, video, ConnectionOf(pump));
            if (wasOpen && !video.IsLocalFilePlayback && VideosOf(video.Camera.Device).Count == 0)
            {
                Raise(DeviceDisconnected, video.Camera.Device, ConnectionType.ReadProductAndVideoInformation);
            }
        }

        public void PlaybackSeek(Video video, DateTime time)
        {
            VideoPump pump = Playback(video, time);
            if (pump != null)
            {
                pump.Position = time;
                pump.Refresh();
            }
        }

        public void PlaybackPlay(Video video)
        {
            float[] speeds = video.Camera.Device.Capabilities.PlaybackPlaySpeeds;
            PlaybackPlay(video, speeds.Length == 0 ? 1f : speeds[Math.Max(0, Math.Min(speeds.Length - 1, video.PlaybackSpeedIndex))]);
        }

        public void PlaybackPlay(Video video, float speed)
        {
            Run(video, speed, VideoState.Playback);
        }

        public void PlaybackResume(Video video)
        {
            PlaybackPlay(video);
        }

        public void PlaybackPause(Video video)
        {
            VideoPump pump = Playback(video, null);
            if (pump != null)
            {
                pump.Paused = true;
                SetState(video, VideoState.PlaybackPause);
            }
        }

        public void PlaybackFastForward(Video video, float speed)
        {
            Run(video, Math.Abs(speed), VideoState.PlaybackFastForward);
        }

        public void PlaybackRewind(Video video, float speed)
        {
            Run(video, -Math.Abs(speed), VideoState.PlaybackRewind);
        }

        public void PlaybackFrameNext(Video video)
        {
            Step(video, 1);
        }

        public void PlaybackFramePrevious(Video video)
        {
            Step(video, -1);
        }

        public void PlaybackDecodeIFrameOnly(Video video, bool enable)
        {
        }

        public void PlaybackDigitalZoom(Video video, Rectangle area)
        {
        }

        /// <summary>
        /// The videos a file of this stand-in holds (one: the camera it was recorded from).
        /// </summary>
        public Video[] PlaybackLocalFileOpen(string path)
        {
            SimVideoFile file = SimVideoFile.Open(path);
            Device device = new Device
            {
                Title = file.Header["device"],
                Type = EnumText.Parse(file.Header["type"], DeviceType.Unknown),
                IsConnected = true,
            };
            Camera camera = new Camera
            {
                Number = int.Parse(file.Header["camera"], CultureInfo.InvariantCulture),
                Title = file.Header["title"],
                Device = device,
                ResolutionWidth = 704,
                ResolutionHeight = 480,
            };
            device.Cameras.Add(camera);
            Video video = new Video(camera)
            {
                LocalFilePlayback = new LocalFileInfo { FileName = path, StartTime = file.StartTime, EndTime = file.EndTime },
            };
            video.Pump = new VideoPump(this, video, file) { Position = file.StartTime, Paused = true };
            return new Video[] { video };
        }

        public DateTime VideoGetTime(Video video)
        {
            VideoPump pump = video.Pump;
            if (pump == null)
            {
                return DateTime.MinValue;
            }
            return pump.Live ? pump.FrameTime : pump.Position;
        }

        /// <summary>
        /// The clock of the video's device (of the file's recording for a local file).
        /// </summary>
        public DateTime GetDeviceDateTime(Video video)
        {
            if (video.IsLocalFilePlayback)
            {
                return VideoGetTime(video);
            }
            Dictionary<string, string> info = ParseKeyValues(RecorderClient.RequestText(video.Camera.Device, "INFO"));
            return DateTime.ParseExact(info["time"], "yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The simulated cameras have no microphone or speaker: only the choice is kept.
        /// </summary>
        public void AudioInputEnable(Video video, bool isEnabled)
        {
            video.IsAudioInputEnabled = isEnabled;
        }

        public void AudioOutputEnable(Video video, bool isEnabled)
        {
            video.IsAudioOutputEnabled = isEnabled;
        }

        public void BandwidthSetHigh(Video video)
        {
            video.IsBandwidthHigh = true;
            Raise(BandwidthChanged, video);
        }

        public void BandwidthSetLow(Video video)
        {
            video.IsBandwidthHigh = false;
            Raise(BandwidthChanged, video);
        }

        public void StreamSetPrimary(Video video)
        {
            video.IsAlternateStream = false;
            Raise(StreamSelectedChanged, video);
        }

        public void StreamSetAlternate(Video video)
        {
            video.IsAlternateStream = true;
            Raise(StreamSelectedChanged, video);
        }

        /// <summary>
        /// Writes the frames the live video shows to the file until LocalRecordingStop.
        /// </summary>
        public void LocalRecordingStart(Video video, string path)
        {
            VideoPump pump = video.Pump;
            if (pump == null || !pump.Live)
            {
                throw new HalException("Local recording needs live video.");
            }
            pump.Recording = SimVideoFile.Create(path, video.Camera);
            video.LocalFileRecording = new LocalFileInfo { FileName = path, StartTime = DateTime.Now };
            SetState(video, VideoState.RecordingLocally);
        }

        public void LocalRecordingStop(Video video)
        {
            VideoPump pump = video.Pump;
            if (pump == null || pump.Recording == null)
            {
                return;
            }
            SimVideoFile recording = pump.Recording;
            pump.Recording = null;
            recording.Dispose();
            video.LocalFileRecording.EndTime = pump.FrameTime > video.LocalFileRecording.StartTime ? pump.FrameTime : DateTime.Now;
            SetState(video, RunningState(video, pump));
        }

        public void LocalRecordingExport(Video video, string fromPath, string toPath)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(toPath)));
            File.Copy(fromPath, toPath, true);
        }

        /// <summary>
        /// The picture the video shows now.
        /// </summary>
        public Bitmap ExportSnapshot(Video video)
        {
            VideoPump pump = video.Pump;
            if (pump == null || pump.FrameJpeg == null)
            {
                return null;
            }
            return Decode(pump.FrameJpeg);
        }

        /// <summary>
        /// The camera's live picture, taken now; time gets the moment.
        /// </summary>
        public Image ExportSnapshotLive(Camera camera, ref DateTime time)
        {
            byte[] frame = RecorderClient.Request(camera.Device, "FRAME", camera.Number, "LIVE", "main");
            time = DateTime.Now;
            return Decode(frame.Skip(1).ToArray());
        }

        /// <summary>
        /// Raises ExportSnapshotRetrieved with the picture recorded at the time; none where
        /// nothing was recorded then.
        /// </summary>
        public void ExportSnapshotRetrieve(Video video, DateTime time)
        {
            Background(() =>
            {
                byte[] frame;
                try
                {
                    frame = RecorderClient.Request(video.Camera.Device, "FRAME", video.Camera.Number, time.Ticks, StreamOf(video));
                }
                catch (HalException ex) when (!(ex is CouldntConnectRecorderException))
                {
                    return;
                }
                Raise(ExportSnapshotRetrieved, video, Decode(frame.Skip(1).ToArray()), time);
            });
        }

        public void PosModeSet(Video video, PosMode mode)
        {
        }

        public void SetDisplayVideoAnalyticsRules(Video video, AnalyticsDisplayRule rule, bool show)
        {
            AnalyticsDisplayRule rules = GetDisplayAnalyticRules(video);
            _analyticsRules[video] = show ? rules | rule : rules & ~rule;
        }

        public AnalyticsDisplayRule GetDisplayAnalyticRules(Video video)
        {
            AnalyticsDisplayRule rules;
            return _analyticsRules.TryGetValue(video, out rules) ? rules : AnalyticsDisplayRule.Unknown;
        }

        internal void SetState(Video video, VideoState state)
        {
            if (video.State == state)
            {
                return;
            }
            video.State = state;
            VideoPump pump = video.Pump;
            video.IsLive = pump != null && pump.Live;
            video.IsPlayback = pump != null && !pump.Live;
            video.IsPaused = pump != null && pump.Paused;
            Raise(VideoStateChanged, video);
        }

        /// <summary>
        /// The state of a video that shows pictures as its clock says.
        /// </summary>
        internal VideoState RunningState(Video video, VideoPump pump)
        {
            if (pump.Live)
            {
                return pump.Recording != null ? VideoState.RecordingLocally : pump.Paused ? VideoState.LiveVideoPause : VideoState.LiveVideo;
            }
            if (pump.Paused)
            {
                return VideoState.PlaybackPause;
            }
            return pump.Speed < 0 ? VideoState.PlaybackRewind : pump.Speed > 1 ? VideoState.PlaybackFastForward : VideoState.Playback;
        }

        internal void ReportTime(Video video, DateTime time)
        {
            Raise(VideoTimeChanged, video, time);
        }

        internal void ReportException(Exception ex)
        {
            Raise(Exception, ex);
        }

        /// <summary>
        /// The picture at the pump's clock, from its file or its device; null where nothing was
        /// recorded. A device's picture also tells whether it shows motion (VideoIndicatorChanged
        /// when that changes).
        /// </summary>
        internal byte[] FetchFrame(Video video, VideoPump pump, out DateTime frameTime)
        {
            if (pump.LocalFile != null)
            {
                return pump.LocalFile.FrameAt(pump.Position, out frameTime);
            }
            frameTime = pump.Live ? DateTime.Now : pump.Position;
            try
            {
                byte[] frame = RecorderClient.Request(video.Camera.Device, "FRAME", video.Camera.Number, pump.Live ? "LIVE" : pump.Position.Ticks.ToString(CultureInfo.InvariantCulture), StreamOf(video));
                VideoIndicator indicators = frame[0] == 1 ? VideoIndicator.Video | VideoIndicator.Motion : VideoIndicator.Video;
                if (indicators != pump.Indicators)
                {
                    pump.Indicators = indicators;
                    Raise(VideoIndicatorChanged, video, indicators);
                }
                return frame.Skip(1).ToArray();
            }
            catch (HalException ex)
            {
                if (ex is CouldntConnectRecorderException)
                {
                    throw;
                }
                return null;
            }
        }

        private static string StreamOf(Video video)
        {
            return video.IsAlternateStream || !video.IsBandwidthHigh ? "sub" : "main";
        }

        private static Bitmap Decode(byte[] jpeg)
        {
            using (MemoryStream stream = new MemoryStream(jpeg))
            using (Image image = Image.FromStream(stream))
            {
                return new Bitmap(image);
            }
        }

        private List<Video> VideosOf(Device device)
        {
            lock (_videos)
            {
                return _videos.Where(v => v.Camera != null && v.Camera.Device == device).ToList();
            }
        }

        /// <summary>
        /// The video's pump, made and started when the video isn't open yet, or switched between
        /// live and playback (VideoClosed for the one, VideoOpened for the other), after
        /// VideoOpening, which may cancel it: then null. A device's first video connects it for
        /// video (DeviceConnecting, which may cancel it too, and DeviceConnected), its last one
        /// disconnects it (VideoClose).
        /// </summary>
        private VideoPump Open(Video video, ConnectionType connectionType)
        {
            Remember();
            bool wasOpen = video.Pump != null && IsOpen(video);
            if (wasOpen && ConnectionOf(video.Pump) == connectionType)
            {
                return video.Pump;
            }
            Device device = video.Camera.Device;
            bool connects = !wasOpen && !video.IsLocalFilePlayback && VideosOf(device).Count == 0;
            CancelEventArgs e = new CancelEventArgs();
            if (connects)
            {
                RaiseSync(DeviceConnecting, device, ConnectionType.ReadProductAndVideoInformation, e);
            }
            if (!e.Cancel)
            {
                RaiseSync(VideoOpening, video, connectionType, e);
            }
            if (e.Cancel)
            {
                return null;
            }
            if (wasOpen)
            {
                Raise(VideoClosed, video, ConnectionOf(video.Pump));
                Raise(VideoOpened, video, connectionType);
                return video.Pump;
            }
            if (video.Pump == null)
            {
                video.Pump = new VideoPump(this, video, null);
            }
            lock (_videos)
            {
                _videos.Add(video);
            }
            if (connects)
            {
                Raise(DeviceConnected, device, ConnectionType.ReadProductAndVideoInformation);
            }
            video.Pump.Start();
            Raise(VideoOpened, video, connectionType);
            return video.Pump;
        }

        private static ConnectionType ConnectionOf(VideoPump pump)
        {
            return pump.Live ? ConnectionType.Live : ConnectionType.Playback;
        }

        private bool IsOpen(Video video)
        {
            lock (_videos)
            {
                return _videos.Contains(video);
            }
        }

        /// <summary>
        /// The video's pump switched to playback, at the time given (else where it was: the start
        /// of a file, half a minute ago on a device).
        /// </summary>
        private VideoPump Playback(Video video, DateTime? time)
        {
            bool wasOpen = video.Pump != null && IsOpen(video);
            VideoPump pump = Open(video, ConnectionType.Playback);
            if (pump == null)
            {
                return null;
            }
            if (pump.Live || !wasOpen)
            {
                if (pump.Recording != null)
                {
                    LocalRecordingStop(video);
                }
                pump.Live = false;
                pump.Paused = false;
                pump.Speed = 1f;
                if (pump.LocalFile == null && pump.Position == DateTime.MinValue)
                {
                    pump.Position = time ?? DateTime.Now.AddSeconds(-30);
                }
                SetState(video, RunningState(video, pump));
            }
            return pump;
        }

        private void Run(Video video, float speed, VideoState state)
        {
            VideoPump pump = Playback(video, null);
            if (pump != null)
            {
                pump.Speed = speed;
                pump.Paused = false;
                SetState(video, state);
            }
        }

        private void Step(Video video, int step)
        {
            VideoPump pump = Playback(video, null);
            if (pump == null)
            {
                return;
            }
            pump.Paused = true;
            pump.Position = pump.LocalFile != null ? pump.LocalFile.Step(pump.Position, step) : pump.Position.AddMilliseconds(step * VideoPump.FrameIntervalMs);
            SetState(video, VideoState.PlaybackFrameStep);
            pump.Refresh();
        }
    }
}
