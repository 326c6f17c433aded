// Part of the FenvoBex.Hal stand-in: the video file that export and local recording write and
// PlaybackLocalFileOpen reads. A header of "key=value" lines after "SIMV1" and up to an empty line,
// then frames: the frame's time (DateTime ticks, 8 bytes), its JPEG's length (4 bytes), the JPEG.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace FenvoBex.Hal
{
    internal class SimVideoFile : IDisposable
    {
        private const string Magic = "SIMV1";
        private readonly FileStream _stream;
        private readonly List<long> _times = new List<long>();
        private readonly List<long> _offsets = new List<long>();

        private SimVideoFile(FileStream stream)
        {
            _stream = stream;
            Header = new Dictionary<string, string>();
        }

        public Dictionary<string, string> Header { get; private set; }

        public DateTime StartTime
        {
            get { return new DateTime(_times[0]); }
        }

        public DateTime EndTime
        {
            get { return new DateTime(_times[_times.Count - 1]); }
        }

        /// <summary>
        /// Starts a file for the camera's video.
        /// </summary>
        /// <summary>
        /// A Windows path with a drive letter (c:\temp\x.vid) is that path from the root here
        /// (/temp/x.vid), as the TestFixture reads it; any other path is used as it is.
        /// </summary>
        private static string LocalPath(string path)
        {
            if (Path.DirectorySeparatorChar != '/' || path.Length < 2 || path[1] != ':') return path;
            return path.Substring(2).Replace('\\', '/');
        }

        public static SimVideoFile Create(string path, Camera camera)
        {
            path = LocalPath(path);
            string folder = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(folder);
            SimVideoFile file = new SimVideoFile(new FileStream(path, FileMode.Create, FileAccess.ReadWrite, FileShare.Read));
            StringBuilder header = new StringBuilder(Magic).Append('\n');
            header.Append("camera=").Append(camera.Number).Append('\n');
            header.Append("title=").Append(camera.Title).Append('\n');
            header.Append("device=").Append(camera.Device.Title).Append('\n');
            header.Append("type=").Append(camera.Device.Type).Append('\n');
            header.Append('\n');
            byte[] bytes = Encoding.UTF8.GetBytes(header.ToString());
            file._stream.Write(bytes, 0, bytes.Length);
            return file;
        }

        public static SimVideoFile Open(string path)
        {
            path = LocalPath(path);
            SimVideoFile file = new SimVideoFile(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
            try
            {
                file.ReadIndex();
            }
            catch
            {
                file.Dispose();
                throw;
            }
            return file;
        }

        public void Append(DateTime time, byte[] jpeg)
        {
            lock (_stream)
            {
                _stream.Seek(0, SeekOrigin.End);
                _times.Add(time.Ticks);
                _offsets.Add(_stream.Position);
                _stream.Write(BitConverter.GetBytes(time.Ticks), 0, 8);
                _stream.Write(BitConverter.GetBytes(jpeg.Length), 0, 4);
                _stream.Write(jpeg, 0, jpeg.Length);
                _stream.Flush();
            }
        }

        /// <summary>
        /// The frame shown at the time: the last one taken at or before it (the first before the
        /// start); its time is returned through frameTime.
        /// </summary>
        public byte[] FrameAt(DateTime time, out DateTime frameTime)
        {
            lock (_stream)
            {
                int index = _times.BinarySearch(time.Ticks);
                if (index < 0)
                {
                    index = Math.Max(0, ~index - 1);
                }
                frameTime = new DateTime(_times[index]);
                _stream.Seek(_offsets[index] + 8, SeekOrigin.Begin);
                byte[] length = ReadExactly(4);
                return ReadExactly(BitConverter.ToInt32(length, 0));
            }
        }

        /// <summary>
        /// The time of the frame next to the one at the time, one step forward or back.
        /// </summary>
        public DateTime Step(DateTime time, int step)
        {
            int index = _times.BinarySearch(time.Ticks);
            if (index < 0)
            {
                index = Math.Max(0, ~index - 1);
            }
            index = Math.Max(0, Math.Min(_times.Count - 1, index + step));
            return new DateTime(_times[index]);
        }

        public void Dispose()
        {
            _stream.Dispose();
        }

        private void ReadIndex()
        {
            if (ReadLine() != Magic)
            {
                throw new InvalidDataException("Not a video file of this program.");
            }
            string line;
            while (!string.IsNullOrEmpty(line = ReadLine()))
            {
                int equals = line.IndexOf('=');
                Header[line.Substring(0, equals)] = line.Substring(equals + 1);
            }
            while (_stream.Position + 12 <= _stream.Length)
            {
                long offset = _stream.Position;
                long ticks = BitConverter.ToInt64(ReadExactly(8), 0);
                int length = BitConverter.ToInt32(ReadExactly(4), 0);
                if (_stream.Position + length > _stream.Length)
                {
                    break;
                }
                _times.Add(ticks);
                _offsets.Add(offset);
                _stream.Seek(length, SeekOrigin.Current);
            }
            if (_times.Count == 0)
            {
                throw new InvalidDataException("The video file holds no frames.");
            }
        }

        private string ReadLine()
        {
            List<byte> line = new List<byte>();
            int b;
            while ((b = _stream.ReadByte()) >= 0 && b != '\n')
            {
                line.Add((byte)b);
            }
            return Encoding.UTF8.GetString(line.ToArray());
        }

        private byte[] ReadExactly(int count)
        {
            byte[] buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = _stream.Read(buffer, read, count - read);
                if (n <= 0)
                {
                    throw new EndOfStreamException();
                }
                read += n;
            }
            return buffer;
        }
    }
}
