using System.Windows.Forms;

namespace DeviceManager
{
    /// <summary>
    /// The wizard's last page: a title, a picture and the status of the settings applied.
    /// </summary>
    public partial class Complete : UserControl
    {
        public delegate void BusytHandler(WizardState state, bool isBusy);

        public event BusytHandler Busy;

        public Complete()
        {
            InitializeComponent();
        }
    }
}
