// Stand-in for the device layer FenvoBex.Hal's FormDiskAnalysis: what a device holds on its disks, one
// track per camera over the recorded time; double-clicking a track asks for playback of that camera
// at that time (TracksDoubleClicked).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace FenvoBex.Hal
{
    public class FormDiskAnalysis : Form
    {
        public delegate void TracksDoubleClickedHandler(Device device, DateTime time, List<int> cameraNumbers);

        public event TracksDoubleClickedHandler TracksDoubleClicked;

        private const int TitleWidth = 120;
        private const int TrackHeight = 22;
        private readonly Device _device;
        private readonly List<SearchResult> _results;
        private readonly List<int> _cameraNumbers;
        private readonly DateTime _start;
        private readonly DateTime _end;
        private readonly Panel _tracks = new DoubleBufferedPanel { Dock = DockStyle.Fill, BackColor = Color.White };

        public FormDiskAnalysis(Device device, List<SearchResult> results)
        {
            _device = device;
            _results = results;
            _cameraNumbers = device.Cameras.Select(c => c.Number).Union(results.Select(r => r.CameraNumber)).OrderBy(n => n).ToList();
            _start = results.Count == 0 ? DateTime.Now.Date : results.Min(r => r.StartTime);
            _end = results.Count == 0 ? DateTime.Now : results.Max(r => r.EndTime);
            Text = "Disk Analysis - " + device.Title;
            ClientSize = new Size(800, Math.Max(120, (_cameraNumbers.Count + 1) * TrackHeight + 8));
            Label range = new Label { Dock = DockStyle.Top, Height = 20, Text = string.Format("{0:yyyy-MM-dd HH:mm} - {1:yyyy-MM-dd HH:mm}", _start, _end) };
            _tracks.Paint += Tracks_Paint;
            _tracks.Resize += (sender, e) => _tracks.Invalidate();
            _tracks.MouseDoubleClick += Tracks_MouseDoubleClick;
            Controls.Add(_tracks);
            Controls.Add(range);
        }

        private float X(DateTime time)
        {
            double span = Math.Max(1, (_end - _start).TotalSeconds);
            return TitleWidth + (float)((time - _start).TotalSeconds / span * (_tracks.ClientSize.Width - TitleWidth - 4));
        }

        private void Tracks_Paint(object sender, PaintEventArgs e)
        {
            for (int i = 0; i < _cameraNumbers.Count; i++)
            {
                int number = _cameraNumbers[i];
                int y = i * TrackHeight + 2;
                Camera camera = _device.Cameras.FirstOrDefault(c => c.Number == number);
                e.Graphics.DrawString(camera == null ? "Camera " + number : camera.Title, Font, Brushes.Black, 2, y + 4);
                e.Graphics.FillRectangle(Brushes.Gainsboro, TitleWidth, y, _tracks.ClientSize.Width - TitleWidth - 4, TrackHeight - 4);
                foreach (SearchResult result in _results.Where(r => r.CameraNumber == number))
                {
                    Brush brush = result.Type == NotificationType.ContinuousRecordingStart ? Brushes.SteelBlue : Brushes.OrangeRed;
                    float x = X(result.StartTime);
                    e.Graphics.FillRectangle(brush, x, y, Math.Max(1f, X(result.EndTime) - x), TrackHeight - 4);
                }
            }
        }

        private void Tracks_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            int track = (e.Y - 2) / TrackHeight;
            if (e.X < TitleWidth || track < 0 || track >= _cameraNumbers.Count || TracksDoubleClicked == null)
            {
                return;
            }
            double fraction = (e.X - TitleWidth) / (double)Math.Max(1, _tracks.ClientSize.Width - TitleWidth - 4);
            DateTime time = _start.AddSeconds(fraction * (_end - _start).TotalSeconds);
            TracksDoubleClicked(_device, time, new List<int> { _cameraNumbers[track] });
        }

        private class DoubleBufferedPanel : Panel
        {
            public DoubleBufferedPanel()
            {
                DoubleBuffered = true;
            }
        }
    }
}
