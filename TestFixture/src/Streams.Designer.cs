namespace TestFixture
{
    partial class Streams
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonStreamOpen = new System.Windows.Forms.Button();
            this.dateTimePickerPlayback = new System.Windows.Forms.DateTimePicker();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.radioButtonStreamPlayback = new System.Windows.Forms.RadioButton();
            this.radioButtonStreamLive = new System.Windows.Forms.RadioButton();
            this.panelStream = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.buttonStreamPacketEnable = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonStreamVideoEnable = new System.Windows.Forms.Button();
            this.dataGridViewVideoData = new System.Windows.Forms.DataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.button1 = new System.Windows.Forms.Button();
            this.label26 = new System.Windows.Forms.Label();
            this.label27 = new System.Windows.Forms.Label();
            this.buttonStreamAudioEnable = new System.Windows.Forms.Button();
            this.label28 = new System.Windows.Forms.Label();
            this.buttonStreamMetaDataEnable = new System.Windows.Forms.Button();
            this.labelStatus = new System.Windows.Forms.Label();
            this.textBoxFilePath = new System.Windows.Forms.TextBox();
            this.checkBoxSaveToFile = new System.Windows.Forms.CheckBox();
            this.groupBox4.SuspendLayout();
            this.panelStream.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewVideoData)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonStreamOpen
            // 
            this.buttonStreamOpen.Location = new System.Drawing.Point(62, 124);
            this.buttonStreamOpen.Name = "buttonStreamOpen";
            this.buttonStreamOpen.Size = new System.Drawing.Size(80, 23);
            this.buttonStreamOpen.TabIndex = 14;
            this.buttonStreamOpen.Text = "Open";
            this.buttonStreamOpen.UseVisualStyleBackColor = true;
            this.buttonStreamOpen.Click += new System.EventHandler(this.buttonStreamOpen_Click);
            // 
            // dateTimePickerPlayback
            // 
            this.dateTimePickerPlayback.CustomFormat = "MM/dd/yy H:mm:ss";
            this.dateTimePickerPlayback.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePickerPlayback.Location = new System.Drawing.Point(39, 75);
            this.dateTimePickerPlayback.Name = "dateTimePickerPlayback";
            this.dateTimePickerPlayback.Size = new System.Drawing.Size(132, 20);
            this.dateTimePickerPlayback.TabIndex = 19;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.radioButtonStreamPlayback);
            this.groupBox4.Controls.Add(this.dateTimePickerPlayback);
            this.groupBox4.Controls.Add(this.radioButtonStreamLive);
            this.groupBox4.Controls.Add(this.buttonStreamOpen);
            this.groupBox4.Location = new System.Drawing.Point(20, 5);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(228, 171);
            this.groupBox4.TabIndex = 19;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Open Stream";
            // 
            // radioButtonStreamPlayback
            // 
            this.radioButtonStreamPlayback.AutoSize = true;
            this.radioButtonStreamPlayback.Location = new System.Drawing.Point(21, 48);
            this.radioButtonStreamPlayback.Name = "radioButtonStreamPlayback";
            this.radioButtonStreamPlayback.Size = new System.Drawing.Size(69, 17);
            this.radioButtonStreamPlayback.TabIndex = 24;
            this.radioButtonStreamPlayback.TabStop = true;
            this.radioButtonStreamPlayback.Text = "Playback";
            this.radioButtonStreamPlayback.UseVisualStyleBackColor = true;
            // 
            // radioButtonStreamLive
            // 
            this.radioButtonStreamLive.AutoSize = true;
            this.radioButtonStreamLive.Checked = true;
            this.radioButtonStreamLive.Location = new System.Drawing.Point(21, 20);
            this.radioButtonStreamLive.Name = "radioButtonStreamLive";
            this.radioButtonStreamLive.Size = new System.Drawing.Size(45, 17);
            this.radioButtonStreamLive.TabIndex = 23;
            this.radioButtonStreamLive.TabStop = true;
            this.radioButtonStreamLive.Text = "Live";
            this.radioButtonStreamLive.UseVisualStyleBackColor = true;
            // 
            // panelStream
            // 
            this.panelStream.Controls.Add(this.checkBoxSaveToFile);
            this.panelStream.Controls.Add(this.label2);
            this.panelStream.Controls.Add(this.buttonStreamPacketEnable);
            this.panelStream.Controls.Add(this.label1);
            this.panelStream.Controls.Add(this.buttonStreamVideoEnable);
            this.panelStream.Controls.Add(this.dataGridViewVideoData);
            this.panelStream.Controls.Add(this.button1);
            this.panelStream.Controls.Add(this.label26);
            this.panelStream.Controls.Add(this.label27);
            this.panelStream.Controls.Add(this.buttonStreamAudioEnable);
            this.panelStream.Controls.Add(this.label28);
            this.panelStream.Controls.Add(this.buttonStreamMetaDataEnable);
            this.panelStream.Controls.Add(this.labelStatus);
            this.panelStream.Controls.Add(this.textBoxFilePath);
            this.panelStream.Location = new System.Drawing.Point(254, 0);
            this.panelStream.Name = "panelStream";
            this.panelStream.Size = new System.Drawing.Size(760, 183);
            this.panelStream.TabIndex = 20;
            this.panelStream.Visible = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(26, 28);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(77, 13);
            this.label2.TabIndex = 31;
            this.label2.Text = "Packet Stream";
            // 
            // buttonStreamPacketEnable
            // 
            this.buttonStreamPacketEnable.Location = new System.Drawing.Point(132, 21);
            this.buttonStreamPacketEnable.Name = "buttonStreamPacketEnable";
            this.buttonStreamPacketEnable.Size = new System.Drawing.Size(75, 23);
            this.buttonStreamPacketEnable.TabIndex = 30;
            this.buttonStreamPacketEnable.Text = "Enable";
            this.buttonStreamPacketEnable.UseVisualStyleBackColor = true;
            this.buttonStreamPacketEnable.Click += new System.EventHandler(this.buttonStreamPacketEnable_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(26, 61);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(70, 13);
            this.label1.TabIndex = 29;
            this.label1.Text = "Video Stream";
            // 
            // buttonStreamVideoEnable
            // 
            this.buttonStreamVideoEnable.Location = new System.Drawing.Point(132, 54);
            this.buttonStreamVideoEnable.Name = "buttonStreamVideoEnable";
            this.buttonStreamVideoEnable.Size = new System.Drawing.Size(75, 23);
            this.buttonStreamVideoEnable.TabIndex = 3;
            this.buttonStreamVideoEnable.Text = "Enable";
            this.buttonStreamVideoEnable.UseVisualStyleBackColor = true;
            this.buttonStreamVideoEnable.Click += new System.EventHandler(this.buttonStreamVideoEnable_Click);
            // 
            // dataGridViewVideoData
            // 
            this.dataGridViewVideoData.AllowUserToAddRows = false;
            this.dataGridViewVideoData.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridViewVideoData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewVideoData.ColumnHeadersVisible = false;
            this.dataGridViewVideoData.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2});
            this.dataGridViewVideoData.Location = new System.Drawing.Point(258, 8);
            this.dataGridViewVideoData.Name = "dataGridViewVideoData";
            this.dataGridViewVideoData.ReadOnly = true;
            this.dataGridViewVideoData.RowHeadersVisible = false;
            this.dataGridViewVideoData.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.dataGridViewVideoData.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewVideoData.Size = new System.Drawing.Size(257, 164);
            this.dataGridViewVideoData.TabIndex = 21;
            // 
            // Column1
            // 
            this.Column1.HeaderText = "Column1";
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            // 
            // Column2
            // 
            this.Column2.HeaderText = "Column2";
            this.Column2.Name = "Column2";
            this.Column2.ReadOnly = true;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(622, 65);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(92, 23);
            this.button1.TabIndex = 3;
            this.button1.Text = "Get Snapshot";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.buttonGetSnapshot_Click);
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(534, 70);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(82, 13);
            this.label26.TabIndex = 28;
            this.label26.Text = "Video Snapshot";
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Location = new System.Drawing.Point(26, 93);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(70, 13);
            this.label27.TabIndex = 27;
            this.label27.Text = "Audio Stream";
            // 
            // buttonStreamAudioEnable
            // 
            this.buttonStreamAudioEnable.Location = new System.Drawing.Point(132, 88);
            this.buttonStreamAudioEnable.Name = "buttonStreamAudioEnable";
            this.buttonStreamAudioEnable.Size = new System.Drawing.Size(75, 23);
            this.buttonStreamAudioEnable.TabIndex = 3;
            this.buttonStreamAudioEnable.Text = "Enable";
            this.buttonStreamAudioEnable.UseVisualStyleBackColor = true;
            this.buttonStreamAudioEnable.Click += new System.EventHandler(this.buttonStreamAudioEnable_Click);
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Location = new System.Drawing.Point(26, 129);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(88, 13);
            this.label28.TabIndex = 26;
            this.label28.Text = "Metadata Stream";
            // 
            // buttonStreamMetaDataEnable
            // 
            this.buttonStreamMetaDataEnable.Location = new System.Drawing.Point(132, 124);
            this.buttonStreamMetaDataEnable.Name = "buttonStreamMetaDataEnable";
            this.buttonStreamMetaDataEnable.Size = new System.Drawing.Size(75, 23);
            this.buttonStreamMetaDataEnable.TabIndex = 3;
            this.buttonStreamMetaDataEnable.Text = "Enable";
            this.buttonStreamMetaDataEnable.UseVisualStyleBackColor = true;
            this.buttonStreamMetaDataEnable.Click += new System.EventHandler(this.buttonStreamMetaDataEnable_Click);
            // 
            // labelStatus
            // 
            this.labelStatus.AutoSize = true;
            this.labelStatus.Location = new System.Drawing.Point(534, 15);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(71, 13);
            this.labelStatus.TabIndex = 20;
            this.labelStatus.Text = "Output Folder";
            // 
            // textBoxFilePath
            // 
            this.textBoxFilePath.Location = new System.Drawing.Point(537, 31);
            this.textBoxFilePath.Name = "textBoxFilePath";
            this.textBoxFilePath.Size = new System.Drawing.Size(177, 20);
            this.textBoxFilePath.TabIndex = 23;
            this.textBoxFilePath.Text = "c:\\temp";
            // 
            // checkBoxSaveToFile
            // 
            this.checkBoxSaveToFile.AutoSize = true;
            this.checkBoxSaveToFile.Location = new System.Drawing.Point(29, 155);
            this.checkBoxSaveToFile.Name = "checkBoxSaveToFile";
            this.checkBoxSaveToFile.Size = new System.Drawing.Size(229, 17);
            this.checkBoxSaveToFile.TabIndex = 32;
            this.checkBoxSaveToFile.Text = "Save to File ( Video, Audio, and Metadata )";
            this.checkBoxSaveToFile.UseVisualStyleBackColor = true;
            // 
            // Streams
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.panelStream);
            this.Name = "TabStream";
            this.Size = new System.Drawing.Size(1200, 276);
            this.Load += new System.EventHandler(this.Streams_Load);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.panelStream.ResumeLayout(false);
            this.panelStream.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewVideoData)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button buttonStreamOpen;
        private System.Windows.Forms.DateTimePicker dateTimePickerPlayback;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.RadioButton radioButtonStreamPlayback;
        private System.Windows.Forms.RadioButton radioButtonStreamLive;
        private System.Windows.Forms.Panel panelStream;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.Button buttonStreamAudioEnable;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Button buttonStreamMetaDataEnable;
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.TextBox textBoxFilePath;
        private System.Windows.Forms.Button buttonStreamVideoEnable;
        private System.Windows.Forms.DataGridView dataGridViewVideoData;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button buttonStreamPacketEnable;
        private System.Windows.Forms.CheckBox checkBoxSaveToFile;
    }
}
