/*
 * Fills an About dialog with the version of the running assembly and of the assembly that holds
 * HalFacade, set once at construction.
 */
using System.Reflection;
using System.Windows.Forms;

namespace TestFixture
{
    public partial class FormHelpAbout : Form
    {
        public FormHelpAbout()
        {
            InitializeComponent();
            labelVersion.Text = string.Format("Version {0}", Assembly.GetExecutingAssembly().GetName().Version);
            labelHal.Text = string.Format("Hal {0}", typeof(FenvoBex.Hal.HalFacade).Assembly.GetName().Version);
        }
    }
}
