using System.Windows.Forms;

namespace DeviceManager
{
    /// <summary>
    /// The device manager's list of companion applications. Nothing in the client shows it; the
    /// builder makes it with the other device manager windows.
    /// </summary>
    public class FormApps : Form
    {
        public FormApps()
        {
            Text = "Apps";
        }
    }
}
