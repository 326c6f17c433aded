using System.Windows.Forms;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// The map editor: navigator items are dragged onto the map to become markers.
    /// </summary>
    public partial class FormMapConfigure : Form
    {
        public FormMapConfigure()
        {
            InitializeComponent();
            MapControl.AllowDrop = true;
            MapControl.panelMain.AllowDrop = true;
        }

        public MapControl MapControl
        {
            get { return mapControl; }
        }

        public MapNavigator Navigator
        {
            get { return mapNavigator; }
        }
    }
}
