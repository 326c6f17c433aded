using System.Drawing;
using System.Windows.Forms;

namespace FenvoBex.TruNav.Client
{
    partial class FormCustomViewSave
    {
        private TableLayoutPanel tableLayoutPanel;
        private FlowLayoutPanel panelButtons;
        public Button buttonOk;
        public Button buttonCancel;
        private TextBox textBoxTitle;
        private CheckBox checkBoxIsCameraSequence;
        private NumericUpDown numericUpDownDwellTime;

        private void InitializeComponent()
        {
            this.tableLayoutPanel = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoSize = true, Padding = new Padding(8) };
            this.panelButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            this.buttonOk = new Button { Text = "OK" };
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            this.panelButtons.Controls.Add(this.buttonOk);
            this.AcceptButton = this.buttonOk;
            this.buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            this.panelButtons.Controls.Add(this.buttonCancel);
            this.CancelButton = this.buttonCancel;
            this.textBoxTitle = new TextBox();
            AddRow("Title", this.textBoxTitle);
            this.checkBoxIsCameraSequence = new CheckBox();
            AddRow("IsCameraSequence", this.checkBoxIsCameraSequence);
            this.numericUpDownDwellTime = new NumericUpDown(); this.numericUpDownDwellTime.Maximum = int.MaxValue;
            AddRow("DwellTime", this.numericUpDownDwellTime);
            this.Controls.Add(this.tableLayoutPanel);
            this.Controls.Add(this.panelButtons);
            this.Text = "CustomViewSave";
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
