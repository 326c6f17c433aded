// Part of the HalFacade stand-in: what a device recorded (search, camera and disk analysis) and
// video export into files of this stand-in.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace FenvoBex.Hal
{
    public partial class HalFacade
    {
        private const int ExportChunkSeconds = 60;
        private const int ExportFrameIntervalMs = 1000;
        private const long EstimatedFrameBytes = 30000;

        private readonly HashSet<object> _aborted = new HashSet<object>();

        public void Search(Device device, SearchRequest searchRequest)
        {
            Restart(device);
            Background(() =>
            {
                List<int> numbers = searchRequest.CameraNumbers.Count > 0 ? searchRequest.CameraNumbers : device.Cameras.Select(c => c.Number).ToList();
                List<SearchResult> results = new List<SearchResult>();
                for (int i = 0; i < numbers.Count; i++)
                {
                    if (Aborted(device, false))
                    {
                        Raise(SearchAborted, device, searchRequest);
                        return;
                    }
                    results.AddRange(Ranges(device, numbers[i], searchRequest.FromDate, searchRequest.ToDate));
                    Raise(SearchProgress, device, 100 * (i + 1) / numbers.Count);
                }
                Raise(SearchResultsRetrieved, device, results);
            });
        }

        public void SearchAbort(Device device)
        {
            Aborted(device, true);
        }

        /// <summary>
        /// The ranges the camera recorded in the request's time (CameraAnalysisRetrieved).
        /// </summary>
        public void CameraAnalysisRetrieve(Camera camera, SearchRequest searchRequest)
        {
            Restart(camera);
            Background(() =>
            {
                List<SearchResult> results = Ranges(camera.Device, camera.Number, searchRequest.FromDate, searchRequest.ToDate);
                if (!Aborted(camera, false))
                {
                    Raise(CameraAnalysisRetrieved, camera, results);
                }
            });
        }

        public void CameraAnalysisAbort(Camera camera)
        {
            Aborted(camera, true);
        }

        /// <summary>
        /// Everything the device holds on its disks, per camera (DiskAnalysisRetrieved).
        /// </summary>
        public void DiskAnalysisRetrieve(Device device)
        {
            Background(() =>
            {
                List<SearchResult> results = new List<SearchResult>();
                foreach (Camera camera in device.Cameras.ToList())
                {
                    results.AddRange(Ranges(device, camera.Number, DateTime.MinValue, DateTime.MaxValue));
                }
                Raise(DiskAnalysisRetrieved, device, results);
            });
        }

        public FormDiskAnalysis DiskAnalysisGetUi(Device device, List<SearchResult> results)
        {
            return new FormDiskAnalysis(device, results);
        }

        /// <summary>
        /// Writes what each video's camera recorded between the times into a file of this stand-in
        /// (the path given; for further videos the path with their camera number), one frame a
        /// second, with ExportProgress as it goes; ExportVideoAbort stops it.
        /// </summary>
        public void ExportVideo(List<Video> videos, string filepath, DateTime startTime, DateTime endTime)
        {
            for (int i = 0; i < videos.Count; i++)
            {
                Video video = videos[i];
                string path = i == 0 ? filepath : Path.Combine(Path.GetDirectoryName(filepath), string.Format("{0}_{1}{2}", Path.GetFileNameWithoutExtension(filepath), video.Camera.Number, Path.GetExtension(filepath)));
                Restart(video);
                Background(() => Export(video, path, startTime, endTime));
            }
        }

        public void ExportVideoAbort(Video video)
        {
            Aborted(video, true);
        }

        /// <summary>
        /// Locks (or unlocks) what the cameras recorded between the times against being
        /// overwritten, camera by camera (VideoProtectionStateChanged), then VideoProtectCompleted;
        /// VideoProtectAbort on their device stops it (VideoProtectAborted).
        /// </summary>
        public void VideoProtect(List<Camera> cameras, DateTime startTime, DateTime endTime, bool isProtected)
        {
            List<Camera> list = cameras.ToList();
            foreach (Device device in list.Select(c => c.Device).Distinct())
            {
                Restart(device);
            }
            Background(() =>
            {
                foreach (Camera camera in list)
                {
                    if (Aborted(camera.Device, false))
                    {
                        Raise(VideoProtectAborted, list, startTime, endTime, isProtected);
                        return;
                    }
                    RecorderClient.Request(camera.Device, "PROTECT", camera.Number, startTime.Ticks, endTime.Ticks, isProtected ? 1 : 0);
                    Raise(VideoProtectionStateChanged, camera, startTime, endTime, isProtected);
                }
                Raise(VideoProtectCompleted, list, startTime, endTime, isProtected);
            });
        }

        public void VideoProtectAbort(Device device)
        {
            Aborted(device, true);
        }

        public long ExportVideoEstimatedFileSize(Video video, DateTime startTime, DateTime endTime)
        {
            double seconds = Ranges(video.Camera.Device, video.Camera.Number, startTime, endTime).Sum(r => (r.EndTime - r.StartTime).TotalSeconds);
            return (long)(seconds * 1000 / ExportFrameIntervalMs) * EstimatedFrameBytes;
        }

        private void Export(Video video, string path, DateTime startTime, DateTime endTime)
        {
            Camera camera = video.Camera;
            int frames = 0;
            try
            {
                using (SimVideoFile file = SimVideoFile.Create(path, camera))
                {
                    for (DateTime from = startTime; from < endTime; from = from.AddSeconds(ExportChunkSeconds))
                    {
                        if (Aborted(video, false))
                        {
                            break;
                        }
                        DateTime to = from.AddSeconds(ExportChunkSeconds) < endTime ? from.AddSeconds(ExportChunkSeconds) : endTime;
                        byte[] chunk = RecorderClient.Request(camera.Device, "EXPORT", camera.Number, from.Ticks, to.Ticks, ExportFrameIntervalMs, StreamOf(video));
                        for (int offset = 0; offset < chunk.Length;)
                        {
                            DateTime time = new DateTime(BitConverter.ToInt64(chunk, offset));
                            int length = BitConverter.ToInt32(chunk, offset + 8);
                            byte[] jpeg = new byte[length];
                            Array.Copy(chunk, offset + 12, jpeg, 0, length);
                            file.Append(time, jpeg);
                            offset += 12 + length;
                            frames++;
                        }
                        int percent = (int)(100 * (to - startTime).Ticks / Math.Max(1, (endTime - startTime).Ticks));
                        if (percent < 100)
                        {
                            Raise(ExportProgress, video, percent);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                File.Delete(path);
                Raise(CommandVideoFailed, video, FenvoBex.Hal.Command.VideoExport, ex.Message);
                return;
            }
            if (Aborted(video, false))
            {
                File.Delete(path);
                Raise(CommandVideoCompleted, video, FenvoBex.Hal.Command.VideoStop);
                return;
            }
            if (frames == 0)
            {
                File.Delete(path);
                Raise(CommandVideoFailed, video, FenvoBex.Hal.Command.VideoExport, string.Format("{0} recorded nothing between {1} and {2}.", camera.Title, startTime, endTime));
                return;
            }
            Raise(ExportProgress, video, 100);
            Raise(CommandVideoCompleted, video, FenvoBex.Hal.Command.VideoExport);
        }

        /// <summary>
        /// The ranges the device recorded for the camera that meet the time between from and to.
        /// </summary>
        private static List<SearchResult> Ranges(Device device, int cameraNumber, DateTime from, DateTime to)
        {
            List<SearchResult> results = new List<SearchResult>();
            string text = RecorderClient.RequestText(device, "RANGES", cameraNumber, from.Ticks, to.Ticks);
            foreach (string line in text.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] fields = line.Split(' ');
                results.Add(new SearchResult
                {
                    CameraNumber = cameraNumber,
                    StartTime = new DateTime(long.Parse(fields[0], CultureInfo.InvariantCulture)),
                    EndTime = new DateTime(long.Parse(fields[1], CultureInfo.InvariantCulture)),
                    Type = EnumText.Parse(fields[2], NotificationType.ContinuousRecordingStart),
                });
            }
            return results;
        }

        private void Restart(object key)
        {
            lock (_aborted)
            {
                _aborted.Remove(key);
            }
        }

        /// <summary>
        /// Whether the operation on the key was aborted; abort true marks it so.
        /// </summary>
        private bool Aborted(object key, bool abort)
        {
            lock (_aborted)
            {
                if (abort)
                {
                    return _aborted.Add(key);
                }
                return _aborted.Contains(key);
            }
        }
    }
}
