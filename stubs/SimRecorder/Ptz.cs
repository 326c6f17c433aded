// Part of the simulated recorder: a channel's pan, tilt, zoom, iris and focus, moving at the speeds
// commanded until stopped, with presets and tours (the presets recorded between tourstart and
// tourstop, visited five seconds each).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace SimRecorder
{
    public class Ptz
    {
        private const double DegreesPerSecondPerSpeed = 5;
        private const double TourStepSeconds = 5;

        private readonly Dictionary<int, double[]> _presets = new Dictionary<int, double[]>();
        private readonly Dictionary<int, List<int>> _tours = new Dictionary<int, List<int>>();
        private double _pan;
        private double _tilt;
        private double _zoom = 1;
        private int _iris = 50;
        private int _focus = 50;
        private double _panSpeed;
        private double _tiltSpeed;
        private double _zoomSpeed;
        private DateTime _since = DateTime.Now;
        private int? _recordingTour;
        private int? _touring;
        private DateTime _tourStart;

        public void Command(string action, string value, DateTime now)
        {
            Settle(now);
            if (action != "presetgoto" || _recordingTour == null)
            {
                _touring = null;
            }
            int n = action == "move" ? 0 : int.Parse(value, CultureInfo.InvariantCulture);
            switch (action)
            {
                case "pan": _panSpeed = n; break;
                case "tilt": _tiltSpeed = n; break;
                case "zoom": _zoomSpeed = n; break;
                case "move":
                    double[] speeds = value.Split(',').Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                    _panSpeed = speeds[0];
                    _tiltSpeed = speeds[1];
                    _zoomSpeed = speeds[2];
                    break;
                case "iris": _iris = Math.Max(0, Math.Min(100, _iris + n)); break;
                case "focus": _focus = Math.Max(0, Math.Min(100, _focus + n)); break;
                case "autofocus": _focus = 50; break;
                case "stop": _panSpeed = _tiltSpeed = _zoomSpeed = 0; break;
                case "presetset": _presets[n] = new double[] { _pan, _tilt, _zoom }; break;
                case "presetgoto":
                    Goto(n);
                    if (_recordingTour.HasValue)
                    {
                        _tours[_recordingTour.Value].Add(n);
                    }
                    break;
                case "tourstart":
                    _recordingTour = n;
                    _tours[n] = new List<int>();
                    break;
                case "tourstop": _recordingTour = null; break;
                case "tourgoto":
                    List<int> tour;
                    if (!_tours.TryGetValue(n, out tour) || tour.Count == 0)
                    {
                        throw new InvalidOperationException("Tour " + n + " has no presets.");
                    }
                    _touring = n;
                    _tourStart = now;
                    break;
                default: throw new InvalidOperationException("Unknown PTZ action " + action + ".");
            }
        }

        /// <summary>
        /// The position at the time, as the picture shows it.
        /// </summary>
        public string Describe(DateTime now)
        {
            Settle(now);
            return string.Format(CultureInfo.InvariantCulture, "P {0:0} T {1:0} Z {2:0.0}x  Iris {3} Focus {4}{5}", _pan, _tilt, _zoom, _iris, _focus, _touring.HasValue ? "  Tour " + _touring : string.Empty);
        }

        private void Settle(DateTime now)
        {
            double seconds = Math.Max(0, (now - _since).TotalSeconds);
            _since = now;
            _pan = ((_pan + _panSpeed * DegreesPerSecondPerSpeed * seconds) % 360 + 360) % 360;
            _tilt = Math.Max(-90, Math.Min(0, _tilt + _tiltSpeed * DegreesPerSecondPerSpeed * seconds));
            _zoom = Math.Max(1, Math.Min(30, _zoom + _zoomSpeed * 0.2 * seconds));
            if (_touring.HasValue)
            {
                List<int> tour = _tours[_touring.Value];
                Goto(tour[(int)((now - _tourStart).TotalSeconds / TourStepSeconds) % tour.Count]);
            }
        }

        private void Goto(int preset)
        {
            double[] position;
            if (!_presets.TryGetValue(preset, out position))
            {
                throw new InvalidOperationException("Preset " + preset + " is not set.");
            }
            _pan = position[0];
            _tilt = position[1];
            _zoom = position[2];
            _panSpeed = _tiltSpeed = _zoomSpeed = 0;
        }
    }
}
