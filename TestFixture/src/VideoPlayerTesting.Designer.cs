namespace TestFixture
{
    partial class VideoPlayerTesting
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
            this.checkBoxCaptionBar = new System.Windows.Forms.CheckBox();
            this.checkBoxStatusBar = new System.Windows.Forms.CheckBox();
            this.checkBoxCloseButtonOnCaptionBar = new System.Windows.Forms.CheckBox();
            this.checkBoxCloseButtonOnStatusBar = new System.Windows.Forms.CheckBox();
            this.checkBoxInstantPlaybackButton = new System.Windows.Forms.CheckBox();
            this.checkBoxSelectionCheckbox = new System.Windows.Forms.CheckBox();
            this.checkBoxRecordingLocally = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxPosMode = new System.Windows.Forms.ComboBox();
            this.textBoxPosText = new System.Windows.Forms.TextBox();
            this.buttonShowPosText = new System.Windows.Forms.Button();
            this.buttonSelectedColor = new System.Windows.Forms.Button();
            this.buttonUnselectedColor = new System.Windows.Forms.Button();
            this.labelMouse = new System.Windows.Forms.Label();
            this.colorDialog = new System.Windows.Forms.ColorDialog();
            this.SuspendLayout();
            // 
            // checkBoxCaptionBar
            // 
            this.checkBoxCaptionBar.AutoSize = true;
            this.checkBoxCaptionBar.Checked = true;
            this.checkBoxCaptionBar.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxCaptionBar.Location = new System.Drawing.Point(12, 8);
            this.checkBoxCaptionBar.Name = "checkBoxCaptionBar";
            this.checkBoxCaptionBar.Text = "Show Caption Bar";
            this.checkBoxCaptionBar.CheckedChanged += new System.EventHandler(this.checkBoxCaptionBar_CheckedChanged);
            // 
            // checkBoxStatusBar
            // 
            this.checkBoxStatusBar.AutoSize = true;
            this.checkBoxStatusBar.Checked = true;
            this.checkBoxStatusBar.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxStatusBar.Location = new System.Drawing.Point(12, 32);
            this.checkBoxStatusBar.Name = "checkBoxStatusBar";
            this.checkBoxStatusBar.Text = "Show Status Bar";
            this.checkBoxStatusBar.CheckedChanged += new System.EventHandler(this.checkBoxStatusBar_CheckedChanged);
            // 
            // checkBoxCloseButtonOnCaptionBar
            // 
            this.checkBoxCloseButtonOnCaptionBar.AutoSize = true;
            this.checkBoxCloseButtonOnCaptionBar.Checked = true;
            this.checkBoxCloseButtonOnCaptionBar.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxCloseButtonOnCaptionBar.Location = new System.Drawing.Point(12, 56);
            this.checkBoxCloseButtonOnCaptionBar.Name = "checkBoxCloseButtonOnCaptionBar";
            this.checkBoxCloseButtonOnCaptionBar.Text = "Close Button on Caption Bar";
            this.checkBoxCloseButtonOnCaptionBar.CheckedChanged += new System.EventHandler(this.checkBoxCloseButtonOnCaptionBar_CheckedChanged);
            // 
            // checkBoxCloseButtonOnStatusBar
            // 
            this.checkBoxCloseButtonOnStatusBar.AutoSize = true;
            this.checkBoxCloseButtonOnStatusBar.Checked = true;
            this.checkBoxCloseButtonOnStatusBar.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxCloseButtonOnStatusBar.Location = new System.Drawing.Point(12, 80);
            this.checkBoxCloseButtonOnStatusBar.Name = "checkBoxCloseButtonOnStatusBar";
            this.checkBoxCloseButtonOnStatusBar.Text = "Close Button on Status Bar";
            this.checkBoxCloseButtonOnStatusBar.CheckedChanged += new System.EventHandler(this.checkBoxCloseButtonOnStatusBar_CheckedChanged);
            // 
            // checkBoxInstantPlaybackButton
            // 
            this.checkBoxInstantPlaybackButton.AutoSize = true;
            this.checkBoxInstantPlaybackButton.Checked = true;
            this.checkBoxInstantPlaybackButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxInstantPlaybackButton.Location = new System.Drawing.Point(12, 104);
            this.checkBoxInstantPlaybackButton.Name = "checkBoxInstantPlaybackButton";
            this.checkBoxInstantPlaybackButton.Text = "Instant Playback Button";
            this.checkBoxInstantPlaybackButton.CheckedChanged += new System.EventHandler(this.checkBoxInstantPlaybackButton_CheckedChanged);
            // 
            // checkBoxSelectionCheckbox
            // 
            this.checkBoxSelectionCheckbox.AutoSize = true;
            this.checkBoxSelectionCheckbox.Checked = true;
            this.checkBoxSelectionCheckbox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxSelectionCheckbox.Location = new System.Drawing.Point(12, 128);
            this.checkBoxSelectionCheckbox.Name = "checkBoxSelectionCheckbox";
            this.checkBoxSelectionCheckbox.Text = "Selection Checkbox";
            this.checkBoxSelectionCheckbox.CheckedChanged += new System.EventHandler(this.checkBoxSelectionCheckbox_CheckedChanged);
            // 
            // checkBoxRecordingLocally
            // 
            this.checkBoxRecordingLocally.AutoSize = true;
            this.checkBoxRecordingLocally.Checked = true;
            this.checkBoxRecordingLocally.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxRecordingLocally.Location = new System.Drawing.Point(12, 152);
            this.checkBoxRecordingLocally.Name = "checkBoxRecordingLocally";
            this.checkBoxRecordingLocally.Text = "Recording Locally Indicator";
            this.checkBoxRecordingLocally.CheckedChanged += new System.EventHandler(this.checkBoxRecordingLocally_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(240, 12);
            this.label1.Name = "label1";
            this.label1.Text = "POS Mode:";
            // 
            // comboBoxPosMode
            // 
            this.comboBoxPosMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPosMode.Location = new System.Drawing.Point(310, 8);
            this.comboBoxPosMode.Name = "comboBoxPosMode";
            this.comboBoxPosMode.Size = new System.Drawing.Size(150, 21);
            // 
            // textBoxPosText
            // 
            this.textBoxPosText.Location = new System.Drawing.Point(240, 40);
            this.textBoxPosText.Name = "textBoxPosText";
            this.textBoxPosText.Size = new System.Drawing.Size(220, 20);
            // 
            // buttonShowPosText
            // 
            this.buttonShowPosText.Location = new System.Drawing.Point(466, 38);
            this.buttonShowPosText.Name = "buttonShowPosText";
            this.buttonShowPosText.Size = new System.Drawing.Size(110, 23);
            this.buttonShowPosText.Text = "Show POS Text";
            this.buttonShowPosText.Click += new System.EventHandler(this.buttonShowPosText_Click);
            // 
            // buttonSelectedColor
            // 
            this.buttonSelectedColor.Location = new System.Drawing.Point(240, 72);
            this.buttonSelectedColor.Name = "buttonSelectedColor";
            this.buttonSelectedColor.Size = new System.Drawing.Size(110, 23);
            this.buttonSelectedColor.Text = "Selected Color...";
            this.buttonSelectedColor.Click += new System.EventHandler(this.buttonSelectedColor_Click);
            // 
            // buttonUnselectedColor
            // 
            this.buttonUnselectedColor.Location = new System.Drawing.Point(356, 72);
            this.buttonUnselectedColor.Name = "buttonUnselectedColor";
            this.buttonUnselectedColor.Size = new System.Drawing.Size(120, 23);
            this.buttonUnselectedColor.Text = "Unselected Color...";
            this.buttonUnselectedColor.Click += new System.EventHandler(this.buttonUnselectedColor_Click);
            // 
            // labelMouse
            // 
            this.labelMouse.Location = new System.Drawing.Point(240, 110);
            this.labelMouse.Name = "labelMouse";
            this.labelMouse.Size = new System.Drawing.Size(560, 16);
            // 
            // VideoPlayerTesting
            // 
            this.Controls.Add(this.checkBoxCaptionBar);
            this.Controls.Add(this.checkBoxStatusBar);
            this.Controls.Add(this.checkBoxCloseButtonOnCaptionBar);
            this.Controls.Add(this.checkBoxCloseButtonOnStatusBar);
            this.Controls.Add(this.checkBoxInstantPlaybackButton);
            this.Controls.Add(this.checkBoxSelectionCheckbox);
            this.Controls.Add(this.checkBoxRecordingLocally);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.comboBoxPosMode);
            this.Controls.Add(this.textBoxPosText);
            this.Controls.Add(this.buttonShowPosText);
            this.Controls.Add(this.buttonSelectedColor);
            this.Controls.Add(this.buttonUnselectedColor);
            this.Controls.Add(this.labelMouse);
            this.Name = "VideoPlayerTesting";
            this.Size = new System.Drawing.Size(854, 213);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.CheckBox checkBoxCaptionBar;
        private System.Windows.Forms.CheckBox checkBoxStatusBar;
        private System.Windows.Forms.CheckBox checkBoxCloseButtonOnCaptionBar;
        private System.Windows.Forms.CheckBox checkBoxCloseButtonOnStatusBar;
        private System.Windows.Forms.CheckBox checkBoxInstantPlaybackButton;
        private System.Windows.Forms.CheckBox checkBoxSelectionCheckbox;
        private System.Windows.Forms.CheckBox checkBoxRecordingLocally;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBoxPosMode;
        private System.Windows.Forms.TextBox textBoxPosText;
        private System.Windows.Forms.Button buttonShowPosText;
        private System.Windows.Forms.Button buttonSelectedColor;
        private System.Windows.Forms.Button buttonUnselectedColor;
        private System.Windows.Forms.Label labelMouse;
        private System.Windows.Forms.ColorDialog colorDialog;
    }
}
