// Part of the simulated recorder: draws a channel's picture (its number and title, the time, live or
// recorded, motion, the PTZ position, a bar that moves with the seconds) as a JPEG.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace SimRecorder
{
    public static class FramePainter
    {
        private static readonly ImageCodecInfo Jpeg = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);

        public static byte[] Paint(int number, string title, DateTime time, bool live, bool motion, string ptz, bool sub)
        {
            int width = sub ? 352 : 704;
            int height = sub ? 240 : 480;
            float scale = sub ? 0.5f : 1f;
            using (Bitmap bitmap = new Bitmap(width, height))
            using (Graphics g = Graphics.FromImage(bitmap))
            using (Font big = new Font(FontFamily.GenericSansSerif, 40 * scale, FontStyle.Bold))
            using (Font small = new Font(FontFamily.GenericSansSerif, 16 * scale))
            {
                Color background = Color.FromArgb(40 + (number * 53) % 120, 40 + (number * 97) % 120, 40 + (number * 31) % 120);
                using (LinearGradientBrush brush = new LinearGradientBrush(new Rectangle(0, 0, width, height), background, Color.Black, 90f))
                {
                    g.FillRectangle(brush, 0, 0, width, height);
                }
                float x = (float)((time.Second * 1000 + time.Millisecond) / 60000.0 * (width - 40 * scale));
                g.FillRectangle(Brushes.Gold, x, height - 30 * scale, 40 * scale, 12 * scale);
                g.DrawString(string.Format("Camera {0:D2}", number + 1), big, Brushes.White, 20 * scale, 60 * scale);
                g.DrawString(title, small, Brushes.White, 24 * scale, 130 * scale);
                g.DrawString(time.ToString("yyyy-MM-dd HH:mm:ss.f"), big, Brushes.White, 20 * scale, 200 * scale);
                g.DrawString(live ? "LIVE" : "PLAYBACK", small, live ? Brushes.LightGreen : Brushes.LightSkyBlue, 24 * scale, 280 * scale);
                if (motion)
                {
                    g.DrawString("MOTION", small, Brushes.OrangeRed, 160 * scale, 280 * scale);
                }
                g.DrawString(ptz, small, Brushes.White, 24 * scale, 330 * scale);
                using (MemoryStream stream = new MemoryStream())
                using (EncoderParameters parameters = new EncoderParameters(1))
                {
                    parameters.Param[0] = new EncoderParameter(Encoder.Quality, 60L);
                    bitmap.Save(stream, Jpeg, parameters);
                    return stream.ToArray();
                }
            }
        }
    }
}
