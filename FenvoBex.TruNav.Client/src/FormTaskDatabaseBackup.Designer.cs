using System.Drawing;
using System.Windows.Forms;

namespace FenvoBex.TruNav.Client
{
    partial class FormTaskDatabaseBackup
    {
        private TableLayoutPanel tableLayoutPanel;
        private FlowLayoutPanel panelButtons;

        public Button buttonCancel;
        private TextBox textBoxNotes;
        private TextBox textBoxDatabaseFilename;

        private void InitializeComponent()
        {
            this.tableLayoutPanel = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoSize = true, Padding = new Padding(8) };
            this.panelButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            this.buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            this.panelButtons.Controls.Add(this.buttonCancel);
            this.CancelButton = this.buttonCancel;
            this.textBoxNotes = new TextBox(); this.textBoxNotes.Multiline = true; this.textBoxNotes.Height = 60;
            AddRow("Notes", this.textBoxNotes);
            this.textBoxDatabaseFilename = new TextBox();
            AddRow("DatabaseFilename", this.textBoxDatabaseFilename);
            this.Controls.Add(this.tableLayoutPanel);
            this.Controls.Add(this.panelButtons);
            this.Text = "TaskDatabaseBackup";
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
