using System.Drawing;
using System.Windows.Forms;

namespace FenvoBex.TruNav.Client
{
    partial class FormCpuThresholdExceeded
    {
        private TableLayoutPanel tableLayoutPanel;
        private FlowLayoutPanel panelButtons;
        public Button buttonOk;

        private TextBox textBoxMessage;

        private void InitializeComponent()
        {
            this.tableLayoutPanel = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoSize = true, Padding = new Padding(8) };
            this.panelButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            this.buttonOk = new Button { Text = "OK", DialogResult = DialogResult.OK };
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            this.panelButtons.Controls.Add(this.buttonOk);
            this.AcceptButton = this.buttonOk;
            this.textBoxMessage = new TextBox(); this.textBoxMessage.Multiline = true; this.textBoxMessage.Height = 60;
            AddRow("Message", this.textBoxMessage);
            this.Controls.Add(this.tableLayoutPanel);
            this.Controls.Add(this.panelButtons);
            this.Text = "CpuThresholdExceeded";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ClientSize = new Size(420, 60 + 30 * this.tableLayoutPanel.RowCount);
        }

        private void AddRow(string label, Control control)
        {
            control.Dock = DockStyle.Fill;
            this.tableLayoutPanel.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left }, 0, this.tableLayoutPanel.RowCount);
            this.tableLayoutPanel.Controls.Add(control, 1, this.tableLayoutPanel.RowCount);
            this.tableLayoutPanel.RowCount++;
        }
    }
}
