using System.Windows.Forms;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// A ListView painted through a back buffer, so lists that fill while devices are discovered
    /// don't flicker.
    /// </summary>
    public class ListViewDoubleBuffered : ListView
    {
        public ListViewDoubleBuffered()
        {
            DoubleBuffered = true;
        }
    }
}
