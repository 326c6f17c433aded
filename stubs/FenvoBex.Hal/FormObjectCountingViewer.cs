// Stand-in for the device layer FenvoBex.Hal's FormObjectCountingViewer: a camera's object counts;
// the simulated cameras count none.
using System.Windows.Forms;

namespace FenvoBex.Hal
{
    public class FormObjectCountingViewer : Form
    {
        public FormObjectCountingViewer(Camera camera)
        {
            Text = "Object Counting - " + camera.Title;
            Controls.Add(new Label { Text = camera.Title + " counts no objects.", Dock = DockStyle.Fill });
        }
    }
}
