/*
 * Camera check snapshot: title, address, online and PTZ flags, make and model, plus a reference
 * image and a live image, each with its own time and held both as a Bitmap and as raw bytes.
 */
using System;
using System.Drawing;

namespace FenvoBex.TruNav.Common
{
    public class CameraCheckInfo
    {
        public string Title { get; set; }
        public string Address { get; set; }
        public bool IsOnline { get; set; }
        public bool IsPtz { get; set; }
        public string Model { get; set; }
        public string Manufacturer { get; set; }
        public Bitmap ReferenceImage { get; set; }
        public DateTime ReferenceImageTime { get; set; }
        public Bitmap LiveImage { get; set; }
        public DateTime LiveImageTime { get; set; }
        public byte[] ReferenceImageBytes { get; set; }
        public byte[] LiveImageBytes { get; set; }
    }
}
