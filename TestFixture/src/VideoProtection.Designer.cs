namespace TestFixture
{
    partial class VideoProtection
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.checkedListBoxCameras = new System.Windows.Forms.CheckedListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.dateTimePickerFrom = new System.Windows.Forms.DateTimePicker();
            this.label2 = new System.Windows.Forms.Label();
            this.dateTimePickerTo = new System.Windows.Forms.DateTimePicker();
            this.buttonProtect = new System.Windows.Forms.Button();
            this.buttonUnprotect = new System.Windows.Forms.Button();
            this.buttonAbort = new System.Windows.Forms.Button();
            this.listViewResults = new System.Windows.Forms.ListView();
            this.columnHeaderResult = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderCameras = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderStart = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderEnd = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // checkedListBoxCameras
            // 
            this.checkedListBoxCameras.CheckOnClick = true;
            this.checkedListBoxCameras.Location = new System.Drawing.Point(8, 8);
            this.checkedListBoxCameras.Name = "checkedListBoxCameras";
            this.checkedListBoxCameras.Size = new System.Drawing.Size(150, 184);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(170, 12);
            this.label1.Name = "label1";
            this.label1.Text = "From:";
            // 
            // dateTimePickerFrom
            // 
            this.dateTimePickerFrom.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            this.dateTimePickerFrom.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePickerFrom.Location = new System.Drawing.Point(210, 8);
            this.dateTimePickerFrom.Name = "dateTimePickerFrom";
            this.dateTimePickerFrom.Size = new System.Drawing.Size(150, 20);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(170, 40);
            this.label2.Name = "label2";
            this.label2.Text = "To:";
            // 
            // dateTimePickerTo
            // 
            this.dateTimePickerTo.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            this.dateTimePickerTo.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePickerTo.Location = new System.Drawing.Point(210, 36);
            this.dateTimePickerTo.Name = "dateTimePickerTo";
            this.dateTimePickerTo.Size = new System.Drawing.Size(150, 20);
            // 
            // buttonProtect
            // 
            this.buttonProtect.Location = new System.Drawing.Point(170, 68);
            this.buttonProtect.Name = "buttonProtect";
            this.buttonProtect.Size = new System.Drawing.Size(90, 23);
            this.buttonProtect.Text = "Protect";
            this.buttonProtect.Click += new System.EventHandler(this.buttonProtect_Click);
            // 
            // buttonUnprotect
            // 
            this.buttonUnprotect.Location = new System.Drawing.Point(270, 68);
            this.buttonUnprotect.Name = "buttonUnprotect";
            this.buttonUnprotect.Size = new System.Drawing.Size(90, 23);
            this.buttonUnprotect.Text = "Unprotect";
            this.buttonUnprotect.Click += new System.EventHandler(this.buttonUnprotect_Click);
            // 
            // buttonAbort
            // 
            this.buttonAbort.Location = new System.Drawing.Point(170, 97);
            this.buttonAbort.Name = "buttonAbort";
            this.buttonAbort.Size = new System.Drawing.Size(90, 23);
            this.buttonAbort.Text = "Abort";
            this.buttonAbort.Click += new System.EventHandler(this.buttonAbort_Click);
            // 
            // listViewResults
            // 
            this.listViewResults.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderResult,
            this.columnHeaderCameras,
            this.columnHeaderStart,
            this.columnHeaderEnd});
            this.listViewResults.FullRowSelect = true;
            this.listViewResults.Location = new System.Drawing.Point(372, 8);
            this.listViewResults.Name = "listViewResults";
            this.listViewResults.Size = new System.Drawing.Size(470, 184);
            this.listViewResults.View = System.Windows.Forms.View.Details;
            // 
            // columnHeaders
            // 
            this.columnHeaderResult.Text = "Result";
            this.columnHeaderResult.Width = 110;
            this.columnHeaderCameras.Text = "Cameras";
            this.columnHeaderCameras.Width = 100;
            this.columnHeaderStart.Text = "Start";
            this.columnHeaderStart.Width = 120;
            this.columnHeaderEnd.Text = "End";
            this.columnHeaderEnd.Width = 120;
            // 
            // VideoProtection
            // 
            this.Controls.Add(this.checkedListBoxCameras);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.dateTimePickerFrom);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.dateTimePickerTo);
            this.Controls.Add(this.buttonProtect);
            this.Controls.Add(this.buttonUnprotect);
            this.Controls.Add(this.buttonAbort);
            this.Controls.Add(this.listViewResults);
            this.Name = "VideoProtection";
            this.Size = new System.Drawing.Size(854, 213);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.CheckedListBox checkedListBoxCameras;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DateTimePicker dateTimePickerFrom;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.DateTimePicker dateTimePickerTo;
        private System.Windows.Forms.Button buttonProtect;
        private System.Windows.Forms.Button buttonUnprotect;
        private System.Windows.Forms.Button buttonAbort;
        private System.Windows.Forms.ListView listViewResults;
        private System.Windows.Forms.ColumnHeader columnHeaderResult;
        private System.Windows.Forms.ColumnHeader columnHeaderCameras;
        private System.Windows.Forms.ColumnHeader columnHeaderStart;
        private System.Windows.Forms.ColumnHeader columnHeaderEnd;
    }
}
