using System.Windows.Forms;

namespace FenvoBex.TruNav.ThumbnailViewer
{
    /// <summary>
    /// Panel for camera thumbnails that Builder creates; no job of the client shows it.
    /// </summary>
    public class ThumbnailViewer : UserControl
    {
    }
}
