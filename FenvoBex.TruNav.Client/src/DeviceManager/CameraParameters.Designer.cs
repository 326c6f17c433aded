namespace DeviceManager
{
    partial class CameraParameters
    {
        private System.ComponentModel.IContainer components;
        internal System.Windows.Forms.CheckBox CheckBoxSubStream;
        internal System.Windows.Forms.ComboBox ComboBoxResolutionSubStream;
        internal System.Windows.Forms.ComboBox ComboBoxFrameRateSubStream;
        internal System.Windows.Forms.NumericUpDown NumericUpDownMotion;
        internal System.Windows.Forms.Label LabelStoragePerDay;
        internal System.Windows.Forms.Button ButtonClear;
        internal System.Windows.Forms.ComboBox ComboBoxResolutionMain;
        internal System.Windows.Forms.TextBox TextBoxCameraName;
        internal System.Windows.Forms.Label LabelChannelNumber;
        internal System.Windows.Forms.ComboBox ComboBoxFrameRateMain;
        internal System.Windows.Forms.ErrorProvider ErrorProvider;
        internal System.Windows.Forms.NumericUpDown NumericUpDownBitRateSubStream;
        internal System.Windows.Forms.NumericUpDown NumericUpDownBitRateMain;
        internal System.Windows.Forms.ComboBox ComboBoxVideoEncodingSubStream;
        internal System.Windows.Forms.ComboBox ComboBoxVideoEncodingMain;
        internal System.Windows.Forms.ComboBox ComboBoxQuality;
        internal System.Windows.Forms.TextBox textBoxIpAddress;
        internal System.Windows.Forms.TextBox textBoxPassword;
        internal System.Windows.Forms.TextBox textBoxUsername;
        internal System.Windows.Forms.TextBox textBoxPort;
        private System.Windows.Forms.ToolTip toolTipMessage;
        private System.Windows.Forms.PictureBox pictureBoxThumbnail;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.CheckBoxSubStream = new System.Windows.Forms.CheckBox();
            this.ComboBoxResolutionSubStream = new System.Windows.Forms.ComboBox();
            this.ComboBoxFrameRateSubStream = new System.Windows.Forms.ComboBox();
            this.NumericUpDownMotion = new System.Windows.Forms.NumericUpDown();
            this.LabelStoragePerDay = new System.Windows.Forms.Label();
            this.ButtonClear = new System.Windows.Forms.Button();
            this.ComboBoxResolutionMain = new System.Windows.Forms.ComboBox();
            this.TextBoxCameraName = new System.Windows.Forms.TextBox();
            this.LabelChannelNumber = new System.Windows.Forms.Label();
            this.ComboBoxFrameRateMain = new System.Windows.Forms.ComboBox();
            this.ErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.NumericUpDownBitRateSubStream = new System.Windows.Forms.NumericUpDown();
            this.NumericUpDownBitRateMain = new System.Windows.Forms.NumericUpDown();
            this.ComboBoxVideoEncodingMain = new System.Windows.Forms.ComboBox();
            this.ComboBoxVideoEncodingSubStream = new System.Windows.Forms.ComboBox();
            this.ComboBoxQuality = new System.Windows.Forms.ComboBox();
            this.textBoxIpAddress = new System.Windows.Forms.TextBox();
            this.textBoxPort = new System.Windows.Forms.TextBox();
            this.textBoxUsername = new System.Windows.Forms.TextBox();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.toolTipMessage = new System.Windows.Forms.ToolTip(this.components);
            this.pictureBoxThumbnail = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.NumericUpDownMotion)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NumericUpDownBitRateSubStream)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NumericUpDownBitRateMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxThumbnail)).BeginInit();
            this.SuspendLayout();
            // 
            // CheckBoxSubStream
            // 
            this.CheckBoxSubStream.AutoEllipsis = true;
            this.CheckBoxSubStream.ForeColor = System.Drawing.Color.White;
            this.CheckBoxSubStream.Location = new System.Drawing.Point(879, 5);
            this.CheckBoxSubStream.Name = "CheckBoxSubStream";
            this.CheckBoxSubStream.Size = new System.Drawing.Size(119, 17);
            this.CheckBoxSubStream.TabIndex = 540;
            this.CheckBoxSubStream.Text = "Include SubStream";
            this.CheckBoxSubStream.UseVisualStyleBackColor = true;
            this.CheckBoxSubStream.CheckedChanged += new System.EventHandler(this.CheckBoxSubStream_CheckedChanged);
            // 
            // ComboBoxResolutionSubStream
            // 
            this.ComboBoxResolutionSubStream.BackColor = System.Drawing.Color.FromArgb(60, 60, 60);
            this.ComboBoxResolutionSubStream.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboBoxResolutionSubStream.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ComboBoxResolutionSubStream.ForeColor = System.Drawing.Color.White;
            this.ComboBoxResolutionSubStream.FormattingEnabled = true;
            this.ComboBoxResolutionSubStream.Items.AddRange(new object[] {
            "4CIF(704×576)",
            "352×288",
            " "});
            this.ComboBoxResolutionSubStream.Location = new System.Drawing.Point(1065, 3);
            this.ComboBoxResolutionSubStream.Name = "ComboBoxResolutionSubStream";
            this.ComboBoxResolutionSubStream.Size = new System.Drawing.Size(100, 22);
            this.ComboBoxResolutionSubStream.TabIndex = 541;
            this.ComboBoxResolutionSubStream.SelectedIndexChanged += new System.EventHandler(this.ComboBoxResolutionSubStream_SelectedIndexChanged);
            // 
            // ComboBoxFrameRateSubStream
            // 
            this.ComboBoxFrameRateSubStream.BackColor = System.Drawing.Color.FromArgb(60, 60, 60);
            this.ComboBoxFrameRateSubStream.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboBoxFrameRateSubStream.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ComboBoxFrameRateSubStream.ForeColor = System.Drawing.Color.White;
            this.ComboBoxFrameRateSubStream.FormattingEnabled = true;
            this.ComboBoxFrameRateSubStream.Items.AddRange(new object[] {
            "25/30",
            "24",
            "23",
            "22",
            "20",
            "18",
            "16",
            "15",
            "13",
            "12",
            "10",
            "9",
            "8",
            "7.5",
            "7",
            "6",
            "5",
            "4",
            "3.5",
            "3",
            "2",
            "1",
            " "});
            this.ComboBoxFrameRateSubStream.Location = new System.Drawing.Point(1166, 3);
            this.ComboBoxFrameRateSubStream.Name = "ComboBoxFrameRateSubStream";
            this.ComboBoxFrameRateSubStream.Size = new System.Drawing.Size(49, 22);
            this.ComboBoxFrameRateSubStream.TabIndex = 542;
            this.ComboBoxFrameRateSubStream.SelectedIndexChanged += new System.EventHandler(this.ComboBoxFrameRateSubStream_SelectedIndexChanged);
            // 
            // NumericUpDownMotion
            // 
            this.NumericUpDownMotion.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.NumericUpDownMotion.Location = new System.Drawing.Point(757, 3);
            this.NumericUpDownMotion.Name = "NumericUpDownMotion";
            this.NumericUpDownMotion.Size = new System.Drawing.Size(43, 20);
            this.NumericUpDownMotion.TabIndex = 539;
            this.NumericUpDownMotion.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.NumericUpDownMotion.ValueChanged += new System.EventHandler(this.NumericUpDownMotion_ValueChanged);
            // 
            // LabelStoragePerDay
            // 
            this.LabelStoragePerDay.AutoEllipsis = true;
            this.LabelStoragePerDay.ForeColor = System.Drawing.Color.White;
            this.LabelStoragePerDay.Location = new System.Drawing.Point(1284, 5);
            this.LabelStoragePerDay.Name = "LabelStoragePerDay";
            this.LabelStoragePerDay.Size = new System.Drawing.Size(62, 19);
            this.LabelStoragePerDay.TabIndex = 544;
            this.LabelStoragePerDay.Text = "<GBytes>";
            this.LabelStoragePerDay.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ButtonClear
            // 
            this.ButtonClear.BackColor = System.Drawing.Color.Transparent;
            this.ButtonClear.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.ButtonClear.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ButtonClear.ForeColor = System.Drawing.Color.Red;
            this.ButtonClear.Location = new System.Drawing.Point(1347, 4);
            this.ButtonClear.Name = "ButtonClear";
            this.ButtonClear.Size = new System.Drawing.Size(28, 22);
            this.ButtonClear.TabIndex = 545;
            this.ButtonClear.Text = "X";
            this.ButtonClear.UseVisualStyleBackColor = false;
            this.ButtonClear.Click += new System.EventHandler(this.ButtonClear_Click);
            // 
            // ComboBoxResolutionMain
            // 
            this.ComboBoxResolutionMain.BackColor = System.Drawing.Color.FromArgb(60, 60, 60);
            this.ComboBoxResolutionMain.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboBoxResolutionMain.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ComboBoxResolutionMain.ForeColor = System.Drawing.Color.White;
            this.ComboBoxResolutionMain.FormattingEnabled = true;
            this.ComboBoxResolutionMain.Items.AddRange(new object[] {
            "2560×1920",
            "QXGA(2048×1536)",
            "1080P(1920×1080)",
            "UXGA(1600×1200)",
            "1600×912",
            "SXGA(1280x1024)",
            "1280x800",
            "960P(1280×960)",
            "HD720P",
            "720P(1280×720)",
            "XGA(1024x768)",
            "VGA(640×480)",
            "D1(720x576)",
            "4CIF(704×576)",
            "DCIF(528x284)",
            "2CIF(704×288)",
            "1/2VGA(480x320)",
            "CIF(352×288)",
            "QVGA(320x240)",
            "QCIF(176×144)",
            " "});
            this.ComboBoxResolutionMain.Location = new System.Drawing.Point(497, 3);
            this.ComboBoxResolutionMain.Name = "ComboBoxResolutionMain";
            this.ComboBoxResolutionMain.Size = new System.Drawing.Size(122, 22);
            this.ComboBoxResolutionMain.TabIndex = 536;
            this.ComboBoxResolutionMain.SelectedIndexChanged += new System.EventHandler(this.ComboBoxResolution_SelectedIndexChanged);
            // 
            // TextBoxCameraName
            // 
            this.TextBoxCameraName.BackColor = System.Drawing.Color.Gainsboro;
            this.TextBoxCameraName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.TextBoxCameraName.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TextBoxCameraName.ForeColor = System.Drawing.Color.Black;
            this.TextBoxCameraName.Location = new System.Drawing.Point(102, 3);
            this.TextBoxCameraName.Name = "TextBoxCameraName";
            this.TextBoxCameraName.Size = new System.Drawing.Size(87, 20);
            this.TextBoxCameraName.TabIndex = 535;
            this.TextBoxCameraName.Text = "Camera 1";
            // 
            // LabelChannelNumber
            // 
            this.LabelChannelNumber.AutoEllipsis = true;
            this.LabelChannelNumber.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LabelChannelNumber.ForeColor = System.Drawing.Color.White;
            this.LabelChannelNumber.Location = new System.Drawing.Point(44, 7);
            this.LabelChannelNumber.Name = "LabelChannelNumber";
            this.LabelChannelNumber.Size = new System.Drawing.Size(71, 18);
            this.LabelChannelNumber.TabIndex = 534;
            this.LabelChannelNumber.Text = "Channel 1";
            // 
            // ComboBoxFrameRateMain
            // 
            this.ComboBoxFrameRateMain.BackColor = System.Drawing.Color.FromArgb(60, 60, 60);
            this.ComboBoxFrameRateMain.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboBoxFrameRateMain.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ComboBoxFrameRateMain.ForeColor = System.Drawing.Color.White;
            this.ComboBoxFrameRateMain.FormattingEnabled = true;
            this.ComboBoxFrameRateMain.Items.AddRange(new object[] {
            "25/30",
            "24",
            "23",
            "22",
            "20",
            "18",
            "16",
            "15",
            "13",
            "12",
            "10",
            "9",
            "8",
            "7.5",
            "7",
            "6",
            "5",
            "4",
            "3.5",
            "3",
            "2",
            "1",
            " "});
            this.ComboBoxFrameRateMain.Location = new System.Drawing.Point(620, 3);
            this.ComboBoxFrameRateMain.Name = "ComboBoxFrameRateMain";
            this.ComboBoxFrameRateMain.Size = new System.Drawing.Size(53, 22);
            this.ComboBoxFrameRateMain.TabIndex = 537;
            this.ComboBoxFrameRateMain.SelectedIndexChanged += new System.EventHandler(this.ComboBoxFrameRate_SelectedIndexChanged);
            // 
            // ErrorProvider
            // 
            this.ErrorProvider.ContainerControl = this;
            // 
            // NumericUpDownBitRateSubStream
            // 
            this.NumericUpDownBitRateSubStream.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.NumericUpDownBitRateSubStream.Location = new System.Drawing.Point(1217, 4);
            this.NumericUpDownBitRateSubStream.Maximum = new decimal(new int[] {
            50000,
            0,
            0,
            0});
            this.NumericUpDownBitRateSubStream.Name = "NumericUpDownBitRateSubStream";
            this.NumericUpDownBitRateSubStream.Size = new System.Drawing.Size(58, 20);
            this.NumericUpDownBitRateSubStream.TabIndex = 543;
            this.NumericUpDownBitRateSubStream.ValueChanged += new System.EventHandler(this.NumericUpDownBitRateSubStream_ValueChanged);
            // 
            // NumericUpDownBitRateMain
            // 
            this.NumericUpDownBitRateMain.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.NumericUpDownBitRateMain.Location = new System.Drawing.Point(681, 4);
            this.NumericUpDownBitRateMain.Maximum = new decimal(new int[] {
            70000,
            0,
            0,
            0});
            this.NumericUpDownBitRateMain.Name = "NumericUpDownBitRateMain";
            this.NumericUpDownBitRateMain.Size = new System.Drawing.Size(58, 20);
            this.NumericUpDownBitRateMain.TabIndex = 538;
            this.NumericUpDownBitRateMain.ValueChanged += new System.EventHandler(this.NumericUpDownBitRateMain_ValueChanged);
            // 
            // ComboBoxVideoEncodingMain
            // 
            this.ComboBoxVideoEncodingMain.BackColor = System.Drawing.Color.FromArgb(60, 60, 60);
            this.ComboBoxVideoEncodingMain.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboBoxVideoEncodingMain.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ComboBoxVideoEncodingMain.ForeColor = System.Drawing.Color.White;
            this.ComboBoxVideoEncodingMain.FormattingEnabled = true;
            this.ComboBoxVideoEncodingMain.Location = new System.Drawing.Point(441, 3);
            this.ComboBoxVideoEncodingMain.Name = "ComboBoxVideoEncodingMain";
            this.ComboBoxVideoEncodingMain.Size = new System.Drawing.Size(55, 22);
            this.ComboBoxVideoEncodingMain.TabIndex = 546;
            this.ComboBoxVideoEncodingMain.SelectedIndexChanged += new System.EventHandler(this.ComboBoxVideoEncodingMain_SelectedIndexChanged);
            // 
            // ComboBoxVideoEncodingSubStream
            // 
            this.ComboBoxVideoEncodingSubStream.BackColor = System.Drawing.Color.FromArgb(60, 60, 60);
            this.ComboBoxVideoEncodingSubStream.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboBoxVideoEncodingSubStream.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ComboBoxVideoEncodingSubStream.ForeColor = System.Drawing.Color.White;
            this.ComboBoxVideoEncodingSubStream.FormattingEnabled = true;
            this.ComboBoxVideoEncodingSubStream.Location = new System.Drawing.Point(1009, 3);
            this.ComboBoxVideoEncodingSubStream.Name = "ComboBoxVideoEncodingSubStream";
            this.ComboBoxVideoEncodingSubStream.Size = new System.Drawing.Size(55, 22);
            this.ComboBoxVideoEncodingSubStream.TabIndex = 547;
            this.ComboBoxVideoEncodingSubStream.SelectedIndexChanged += new System.EventHandler(this.ComboBoxVideoEncodingSubStream_SelectedIndexChanged);
            // 
            // ComboBoxQuality
            // 
            this.ComboBoxQuality.BackColor = System.Drawing.Color.FromArgb(60, 60, 60);
            this.ComboBoxQuality.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboBoxQuality.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ComboBoxQuality.ForeColor = System.Drawing.Color.White;
            this.ComboBoxQuality.FormattingEnabled = true;
            this.ComboBoxQuality.Items.AddRange(new object[] {
            "Medium",
            "Highest"});
            this.ComboBoxQuality.Location = new System.Drawing.Point(805, 3);
            this.ComboBoxQuality.Name = "ComboBoxQuality";
            this.ComboBoxQuality.Size = new System.Drawing.Size(66, 22);
            this.ComboBoxQuality.TabIndex = 548;
            this.ComboBoxQuality.SelectedIndexChanged += new System.EventHandler(this.ComboBoxQuality_SelectedIndexChanged);
            // 
            // textBoxIpAddress
            // 
            this.textBoxIpAddress.BackColor = System.Drawing.Color.Gainsboro;
            this.textBoxIpAddress.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxIpAddress.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxIpAddress.ForeColor = System.Drawing.Color.Black;
            this.textBoxIpAddress.Location = new System.Drawing.Point(187, 3);
            this.textBoxIpAddress.Name = "textBoxIpAddress";
            this.textBoxIpAddress.Size = new System.Drawing.Size(84, 20);
            this.textBoxIpAddress.TabIndex = 549;
            // 
            // textBoxPort
            // 
            this.textBoxPort.BackColor = System.Drawing.Color.Gainsboro;
            this.textBoxPort.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxPort.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxPort.ForeColor = System.Drawing.Color.Black;
            this.textBoxPort.Location = new System.Drawing.Point(270, 3);
            this.textBoxPort.Name = "textBoxPort";
            this.textBoxPort.Size = new System.Drawing.Size(50, 20);
            this.textBoxPort.TabIndex = 550;
            // 
            // textBoxUsername
            // 
            this.textBoxUsername.BackColor = System.Drawing.Color.Gainsboro;
            this.textBoxUsername.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxUsername.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxUsername.ForeColor = System.Drawing.Color.Black;
            this.textBoxUsername.Location = new System.Drawing.Point(319, 3);
            this.textBoxUsername.Name = "textBoxUsername";
            this.textBoxUsername.Size = new System.Drawing.Size(60, 20);
            this.textBoxUsername.TabIndex = 551;
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.BackColor = System.Drawing.Color.Gainsboro;
            this.textBoxPassword.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxPassword.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxPassword.ForeColor = System.Drawing.Color.Black;
            this.textBoxPassword.Location = new System.Drawing.Point(378, 3);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.PasswordChar = '*';
            this.textBoxPassword.Size = new System.Drawing.Size(60, 20);
            this.textBoxPassword.TabIndex = 552;
            // 
            // pictureBoxThumbnail
            // 
            this.pictureBoxThumbnail.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxThumbnail.Location = new System.Drawing.Point(3, 5);
            this.pictureBoxThumbnail.Name = "pictureBoxThumbnail";
            this.pictureBoxThumbnail.Size = new System.Drawing.Size(33, 18);
            this.pictureBoxThumbnail.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxThumbnail.TabIndex = 554;
            this.pictureBoxThumbnail.TabStop = false;
            this.pictureBoxThumbnail.MouseHover += new System.EventHandler(this.pictureBoxThumbnail_MouseHover);
            // 
            // CameraParameters
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.Controls.Add(this.pictureBoxThumbnail);
            this.Controls.Add(this.textBoxPassword);
            this.Controls.Add(this.textBoxUsername);
            this.Controls.Add(this.textBoxPort);
            this.Controls.Add(this.textBoxIpAddress);
            this.Controls.Add(this.ComboBoxQuality);
            this.Controls.Add(this.ComboBoxVideoEncodingSubStream);
            this.Controls.Add(this.ComboBoxVideoEncodingMain);
            this.Controls.Add(this.CheckBoxSubStream);
            this.Controls.Add(this.ComboBoxResolutionSubStream);
            this.Controls.Add(this.ComboBoxFrameRateSubStream);
            this.Controls.Add(this.NumericUpDownMotion);
            this.Controls.Add(this.LabelStoragePerDay);
            this.Controls.Add(this.ButtonClear);
            this.Controls.Add(this.ComboBoxResolutionMain);
            this.Controls.Add(this.TextBoxCameraName);
            this.Controls.Add(this.LabelChannelNumber);
            this.Controls.Add(this.ComboBoxFrameRateMain);
            this.Controls.Add(this.NumericUpDownBitRateSubStream);
            this.Controls.Add(this.NumericUpDownBitRateMain);
            this.DoubleBuffered = true;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "CameraParameters";
            this.Size = new System.Drawing.Size(1415, 74);
            ((System.ComponentModel.ISupportInitialize)(this.NumericUpDownMotion)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NumericUpDownBitRateSubStream)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NumericUpDownBitRateMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxThumbnail)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
