/*
 * Wraps the designer-built timeline controls in a panel and passes theme requests straight through
 * to them.
 */
using System.Windows.Forms;

namespace FenvoBex.TruNav.Client
{
    public partial class ControllerPanel : UserControl
    {
        public ControllerPanel()
        {
            InitializeComponent();
            this.Height = 110;
        }
        public void ApplyTheme()
        {
            timeLineControls.ApplyTheme();
        }
    }
}
