using System.Windows.Forms;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// A small window that asks the user to wait while a long operation runs; its owner closes it.
    /// </summary>
    public partial class FormWait : Form
    {
        public FormWait()
        {
            InitializeComponent();
        }
    }
}
