// Stand-in for the device layer FenvoBex.Hal's FormRegionOfInterest: shows the picture a search's
// region of interest is chosen on.
using System.Drawing;
using System.Windows.Forms;

namespace FenvoBex.Hal
{
    public class FormRegionOfInterest : Form
    {
        public FormRegionOfInterest(Image picture, byte[] regionOfInterest)
        {
            Text = "Region of Interest";
            ClientSize = new Size(352, 240);
            Controls.Add(new PictureBox { Image = picture, Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.StretchImage });
            RegionOfInterest = regionOfInterest;
        }

        public byte[] RegionOfInterest { get; private set; }
    }
}
