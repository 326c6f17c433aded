// Stand-in for Taygeta.Core's D3D9Renderer (Direct3D 9, which this machine lacks): it converts the
// I420 frames it is handed to RGB and draws them, scaled, onto the control whose handle it was given.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Taygeta.Core
{
    public class D3D9Renderer
    {
        private readonly IntPtr _handle;
        private int _width;
        private int _height;

        public D3D9Renderer(IntPtr handle)
        {
            _handle = handle;
        }

        public bool CheckFormatConversion(PixelFormat format)
        {
            return format == PixelFormat.I420;
        }

        public void CreateVideoSurface(int width, int height, PixelFormat format)
        {
            _width = width;
            _height = height;
        }

        /// <summary>
        /// Draws one frame from its Y, U and V planes; nothing is drawn before a surface exists.
        /// The frame is drawn once, as Direct3D presents it; the control's next paint replaces it.
        /// </summary>
        public void Display(IntPtr y, IntPtr u, IntPtr v, bool flip)
        {
            var control = Control.FromHandle(_handle);
            if (control == null || _width == 0 || _height == 0)
                return;
            var bitmap = ToBitmap(y, u, v);
            if (flip)
                bitmap.RotateFlip(RotateFlipType.RotateNoneFlipY);
            Action show = () =>
            {
                using (var g = control.CreateGraphics())
                    g.DrawImage(bitmap, control.ClientRectangle);
                bitmap.Dispose();
            };
            if (control.InvokeRequired)
                control.BeginInvoke(show);
            else
                show();
        }

        private Bitmap ToBitmap(IntPtr y, IntPtr u, IntPtr v)
        {
            var yPlane = new byte[_width * _height];
            var uPlane = new byte[_width * _height / 4];
            var vPlane = new byte[uPlane.Length];
            Marshal.Copy(y, yPlane, 0, yPlane.Length);
            Marshal.Copy(u, uPlane, 0, uPlane.Length);
            Marshal.Copy(v, vPlane, 0, vPlane.Length);
            var rgb = new int[_width * _height];
            for (int row = 0; row < _height; row++)
            {
                for (int column = 0; column < _width; column++)
                {
                    int c = yPlane[row * _width + column] - 16;
                    int index = (row / 2) * (_width / 2) + column / 2;
                    int d = uPlane[index] - 128;
                    int e = vPlane[index] - 128;
                    int r = Clamp((298 * c + 409 * e + 128) >> 8);
                    int g = Clamp((298 * c - 100 * d - 208 * e + 128) >> 8);
                    int b = Clamp((298 * c + 516 * d + 128) >> 8);
                    rgb[row * _width + column] = (255 << 24) | (r << 16) | (g << 8) | b;
                }
            }
            var bitmap = new Bitmap(_width, _height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            var data = bitmap.LockBits(new Rectangle(0, 0, _width, _height), ImageLockMode.WriteOnly, bitmap.PixelFormat);
            for (int row = 0; row < _height; row++)
                Marshal.Copy(rgb, row * _width, data.Scan0 + row * data.Stride, _width);
            bitmap.UnlockBits(data);
            return bitmap;
        }

        private static int Clamp(int value)
        {
            return value < 0 ? 0 : value > 255 ? 255 : value;
        }
    }
}
