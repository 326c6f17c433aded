/*
 * Hosts the wizard's single window: a caption label and two panels, one for the current page's
 * content and one for its navigation buttons. Each panel holds at most one child; the getters
 * return that child, or null when the panel is empty.
 */
using System.Drawing;
using System.Windows.Forms;
using CustomActionLibrary;

namespace SetupUi
{
    /// <summary>
    /// The one window of the wizard: a caption, the current page's content and its navigation
    /// buttons, which CoordinatorMain.ShowScreen swaps in.
    /// </summary>
    public partial class FormMain : Form
    {
        public FormMain()
        {
            InitializeComponent();
            this.Text = CoordinatorText.GetText(TextId.Common_ApplicationName);
        }

        public void ShowCaption(string caption, Color color)
        {
            this.labelCaption.Text = caption;
            this.labelCaption.ForeColor = color;
        }

        public Control Content
        {
            get { return this.panelContent.Controls.Count > 0 ? this.panelContent.Controls[0] : null; }
            set { SetChild(this.panelContent, value); }
        }

        public Control NavigationButtons
        {
            get { return this.panelNavigation.Controls.Count > 0 ? this.panelNavigation.Controls[0] : null; }
            set { SetChild(this.panelNavigation, value); }
        }

        private static void SetChild(Panel panel, Control child)
        {
            // Clearing the panel first keeps exactly one child in it, and Fill docking sizes the
            // page to the panel.
            panel.Controls.Clear();
            child.Dock = DockStyle.Fill;
            panel.Controls.Add(child);
        }
    }
}
