using System.Windows.Forms;
using FenvoBex.Hal;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// The docked PTZ panel: the same controls as the PTZ form, for the selected video.
    /// </summary>
    public class PtzPanel : UserControl
    {
        private CameraPtzControls cameraPtzControls;

        public PtzPanel()
        {
            cameraPtzControls = new CameraPtzControls { Dock = DockStyle.Fill, SpeedMaximum = 7 };
            Controls.Add(cameraPtzControls);
        }

        public Video Video
        {
            get { return cameraPtzControls.Video; }
            set { cameraPtzControls.Video = value; }
        }
    }
}
