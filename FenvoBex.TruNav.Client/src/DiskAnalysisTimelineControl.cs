using System.Windows.Forms;
using FenvoBex.Hal;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// One camera's row in the disk analysis: its title and a timeline of its recordings.
    /// </summary>
    public class DiskAnalysisTimelineControl : TimelineTrackBar
    {
        public DiskAnalysisTimelineControl(Camera camera)
        {
            Camera = camera;
            Dock = DockStyle.Top;
            Height = 36;
        }

        public Camera Camera { get; private set; }

        public bool IsSelected { get; set; }
    }
}
