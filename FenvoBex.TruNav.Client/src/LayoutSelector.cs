/*
 * A fixed 200 by 28 strip that pairs a left-docked layout button with a title label. Callers reach
 * the button and the image list directly through public fields, and set the title with
 * ShowLayoutTitle.
 */
using System.Drawing;
using System.Windows.Forms;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// The viewer's layout button and the title of the custom view shown.
    /// </summary>
    public class LayoutSelector : UserControl
    {
        public BitmapButton buttonLayoutImage;
        public ImageList imageList;
        private Label labelTitle;

        public LayoutSelector()
        {
            imageList = new ImageList { ImageSize = new Size(16, 16) };
            buttonLayoutImage = new BitmapButton { Dock = DockStyle.Left, Width = 56, Text = "Layout" };
            labelTitle = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft };
            // Docking lays out the last-added control first, so the fill label is added before the
            // button and takes only the space the 56-pixel button leaves.
            Controls.Add(labelTitle);
            Controls.Add(buttonLayoutImage);
            Size = new Size(200, 28);
        }

        public void ShowLayoutTitle(string title)
        {
            labelTitle.Text = title;
        }
    }
}
