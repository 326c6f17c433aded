using System.Drawing;
using System.Windows.Forms;

namespace FenvoBex.TruNav.Client
{
    partial class FormMapConfigure
    {
        private MapControl mapControl;
        private MapNavigator mapNavigator;
        private Splitter splitter;
        private FlowLayoutPanel panelButtons;
        public Button buttonOk;
        public Button buttonCancel;

        private void InitializeComponent()
        {
            this.mapControl = new MapControl();
            this.mapNavigator = new MapNavigator();
            this.splitter = new Splitter();
            this.panelButtons = new FlowLayoutPanel();
            this.buttonOk = new Button();
            this.buttonCancel = new Button();
            this.mapNavigator.Dock = DockStyle.Left;
            this.mapNavigator.Width = 240;
            this.splitter.Dock = DockStyle.Left;
            this.mapControl.Dock = DockStyle.Fill;
            this.panelButtons.Dock = DockStyle.Bottom;
            this.panelButtons.FlowDirection = FlowDirection.RightToLeft;
            this.panelButtons.Height = 36;
            this.buttonOk.Text = "OK";
            this.buttonOk.DialogResult = DialogResult.OK;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.panelButtons.Controls.Add(this.buttonCancel);
            this.panelButtons.Controls.Add(this.buttonOk);
            this.Controls.Add(this.mapControl);
            this.Controls.Add(this.splitter);
            this.Controls.Add(this.mapNavigator);
            this.Controls.Add(this.panelButtons);
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(1000, 700);
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Map";
        }
    }
}
