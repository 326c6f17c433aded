/*
 * Draws a flat button by hand: a fill of BackColor, then the pressed colour or, while the pointer
 * is over it, a vertical hover gradient, then the centred image with one colour keyed out, or the
 * text when there is no image. Mouse handlers set the hover and pressed flags and repaint. Clicks
 * flip the toggled flag only while Toggle is set, and that flag swaps in ToggleImage.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// A flat button that shows an image: a hover gradient and a pressed colour behind it, and,
    /// when Toggle is set, ToggleImage while it is toggled on. DrawSelection draws a border of
    /// BorderShape in SelectedBorderColor while it has the focus.
    /// </summary>
    public class BitmapButton : Button
    {
        private bool _hover;
        private bool _pressed;
        private bool _toggled;

        public BitmapButton()
        {
            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderSize = 0;
            ImageHoverGradientStartColor = Color.White;
            ImageHoverGradientEndColor = Color.LightGray;
            ImagePressedColor = Color.Gray;
            // Magenta pixels of the image are left transparent unless ImageTransparentColor is
            // changed.
            ImageTransparentColor = Color.Magenta;
            SelectedBorderColor = Color.White;
        }

        public Image ToggleImage { get; set; }
        public bool Toggle { get; set; }
        public bool DrawSelection { get; set; }
        public BorderShapes BorderShape { get; set; }
        public Color ImageHoverGradientStartColor { get; set; }
        public Color ImageHoverGradientEndColor { get; set; }
        public Color ImagePressedColor { get; set; }
        public Color ImageTransparentColor { get; set; }
        public Color SelectedBorderColor { get; set; }

        /// <summary>
        /// The control that shows the image, for tooltips.
        /// </summary>
        public Control PictureBox
        {
            get { return this; }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            _hover = true;
            Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            _hover = false;
            Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            _pressed = true;
            Invalidate();
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            _pressed = false;
            Invalidate();
            base.OnMouseUp(e);
        }

        protected override void OnClick(EventArgs e)
        {
            if (Toggle)
            {
                // Flipped before base.OnClick raises Click; with Toggle off the flag is left as it
                // is.
                _toggled = !_toggled;
            }
            base.OnClick(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var bounds = ClientRectangle;
            using (var background = new SolidBrush(BackColor))
            {
                e.Graphics.FillRectangle(background, bounds);
            }
            // Pressed is checked first, so a held button shows the pressed colour even while hover
            // is also true.
            if (_pressed)
            {
                using (var brush = new SolidBrush(ImagePressedColor))
                {
                    e.Graphics.FillRectangle(brush, bounds);
                }
            }
            else if (_hover && bounds.Width > 0 && bounds.Height > 0)
            {
                // The size check guards the gradient brush, which cannot be built from an empty
                // rectangle, as when the button is collapsed to zero width or height.
                using (var brush = new LinearGradientBrush(bounds, ImageHoverGradientStartColor, ImageHoverGradientEndColor, LinearGradientMode.Vertical))
                {
                    e.Graphics.FillRectangle(brush, bounds);
                }
            }

            // A toggled button without a ToggleImage falls back to Image.
            var image = Toggle && _toggled && ToggleImage != null ? ToggleImage : Image;
            if (image != null)
            {
                // Centres the image: for a 40x30 button and a 24x24 image the top-left is (8, 3);
                // an image larger than the button gets a negative offset and is clipped evenly on
                // both sides.
                var location = new Point((bounds.Width - image.Width) / 2, (bounds.Height - image.Height) / 2);
                var attributes = new System.Drawing.Imaging.ImageAttributes();
                // Low and high key are the same colour, so only pixels of exactly
                // ImageTransparentColor are skipped.
                attributes.SetColorKey(ImageTransparentColor, ImageTransparentColor);
                e.Graphics.DrawImage(image, new Rectangle(location, image.Size), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
            }
            else if (!string.IsNullOrEmpty(Text))
            {
                TextRenderer.DrawText(e.Graphics, Text, Font, bounds, ForeColor);
            }

            if (DrawSelection && Focused)
            {
                // Width and height are one less so the right and bottom edges of the pen fall
                // inside the client area: on a 32x32 button the border runs from pixel 0 to 31.
                var border = new Rectangle(0, 0, bounds.Width - 1, bounds.Height - 1);
                using (var pen = new Pen(SelectedBorderColor))
                {
                    if (BorderShape == BorderShapes.Ellipse)
                    {
                        e.Graphics.DrawEllipse(pen, border);
                    }
                    else
                    {
                        e.Graphics.DrawRectangle(pen, border);
                    }
                }
            }
        }
    }
}
