/*
 * A WinForms user control that lists notifications raised by a HalFacade, newest first, and lets
 * the user start or stop notifications for every device or for the device behind the current
 * Video. Assigning Hal subscribes the control to the facade's command, exception and notification
 * events, and each notification becomes one list row. The radio-button handlers call
 * NotificationsStart or NotificationsStop on that same facade without a null check, so Hal must be
 * assigned before the user checks any of them; the selected-device pair also returns early until
 * Video is set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using FenvoBex.Hal;
using System.Collections.Generic;

namespace TestFixture
{
	public class Notifications : System.Windows.Forms.UserControl
	{
		#region Events / Handlers
		public delegate void StringHandler(string text);
		[Browsable(true)]
		public event StringHandler StatusMessage;
		/// <summary>
		/// Returns silently when nothing is subscribed, so raising a status message with no
		/// listeners does nothing.
		/// </summary>
		private void FireStatusMessage(string message)
		{
			// Check for listeners
			if (null == StatusMessage)
				return;

			StatusMessage(message);
		}
		#endregion

		#region Properties
		private FenvoBex.Hal.HalFacade _hal = null;
		public FenvoBex.Hal.HalFacade Hal
		{
			get { return _hal; }
			// A null value is ignored and the previous facade stays in place; handlers are added
			// on every non-null assignment and none are removed here.
			set
			{
				// Reject null values
				if (null == value)
					return;

				// Save reference
				_hal = value;

				// Register for events
				_hal.CommandCompleted += new FenvoBex.Hal.HalFacade.CommandHandler(Hal_CommandCompleted);
				_hal.Exception += new FenvoBex.Hal.HalFacade.ExceptionHandler(Hall_Exception);
				_hal.NotificationReceived += new HalFacade.NotificationHandler(Hal_Notification);
			}
		}

		private FenvoBex.Hal.Video _video = null;
		public FenvoBex.Hal.Video Video
		{
			get { return _video; }
			set { _video = value; }
		}
		#endregion

		#region Constructor
		public Notifications()
		{
			InitializeComponent();
		}
		#endregion

		#region Events
		/// <summary>
		/// Puts the cursor back to the default once a facade command finishes or fails.
		/// </summary>
		private void Hal_CommandCompleted(Device device, Command command)
		{
			Cursor = Cursors.Default;
		}
		private void Hall_Exception(Exception ex)
		{
			Cursor = Cursors.Default;
		}
		private void Hal_Notification(Notification notification)
		{
			AddNotificationToList(notification);
		}
		/// <summary>
		/// Cells are added in the same order as the listView columns: timestamp, device, MAC
		/// address, cameras, input ports, output ports, type. Inserting at index 0 keeps the newest
		/// notification on top.
		/// </summary>
		private void AddNotificationToList(Notification notification)
		{
			// Timestamp device camera
			ListViewItem item = new ListViewItem(notification.Timestamp.ToString("yyyy-MM-dd HH:mm:ss.fff"));
			item.Tag = notification;
			item.SubItems.Add(notification.DeviceAddress);
			item.SubItems.Add(notification.MacAddress);
			string text = GetCommaSeparatedList(notification.CameraNumbers);
			item.SubItems.Add(text);            
            text = GetCommaSeparatedList(notification.PortInputs);
            item.SubItems.Add(text);
            text = GetCommaSeparatedList(notification.PortOutputs);
            item.SubItems.Add(text);
			// Type + message
			string type = notification.Type.ToString();
			// Only Message notifications carry text, shown in parentheses after the type name.
			if (notification.Type == NotificationType.Message)
				type += string.Format(" ({0})", notification.Message);
			item.SubItems.Add(type.Trim());
            
			// Add to list
			listView.Items.Insert(0, item);
            listView.Update();

			// Update count
			labelItems.Text = listView.Items.Count.ToString();

			// Autosize
			columnHeaderType.Width = -2;
			labelItems.Update();
		}
		/// <summary>
		/// Numbers are shown one-based, for example [0, 2, 5] becomes "1,3,6," and the trim drops
		/// the trailing comma to give "1,3,6". A null or empty list gives an empty string. The same
		/// method formats port inputs and outputs.
		/// </summary>
		private string GetCommaSeparatedList(List<int> cameraNumbers)
		{
			if (null == cameraNumbers)
				return string.Empty;

			StringBuilder sb = new StringBuilder();
			foreach (int cameraNumber in cameraNumbers)
				sb.AppendFormat("{0},", cameraNumber + 1);

			return sb.ToString().Trim(",".ToCharArray());
		}
		private void Notifications_Load(object sender, EventArgs e)
		{
			// AutoSize
			columnHeaderType.Width = -2;
		}

		private void Notifications_Resize(object sender, System.EventArgs e)
		{
			// AutoSize
			columnHeaderType.Width = -2;
		}

		private void linkLabelClearList_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			listView.Items.Clear();
			labelItems.Text = "0";
		}
		#endregion

		private void radioButtonEnableAllNotifications_CheckedChanged(object sender, EventArgs e)
		{
            if (!radioButtonEnableAllNotifications.Checked)
                return;
            // Each CheckedChanged fires for both the button being checked and the one being
            // cleared, so the early return keeps only the newly checked button acting.
            _hal.NotificationsStart(Program.FormMain.navigator.AllDevices);
		}

		private void radioButtonDisableAllNotifications_CheckedChanged(object sender, EventArgs e)
		{
            if (!radioButtonDisableAllNotifications.Checked)
                return;
            _hal.NotificationsStop(Program.FormMain.navigator.AllDevices);
		}

		private void radioButtonEnableNotificationsForSelectedDeviceType_CheckedChanged(object sender, EventArgs e)
		{
            if (!radioButtonEnableNotificationsForSelectedDeviceType.Checked)
                return;
            if (null == _video)
                return;
            // The port is written only when the custom port is enabled; otherwise the device keeps
            // its current NotificationPort. The up-down allows 0 to 10000 and starts at 1030.
            if (checkBoxEnablePort.Checked)
                _video.Camera.Device.NotificationPort = (int)numericUpDownPort.Value;
            _hal.NotificationsStart(_video.Camera.Device);
		}

		private void radioButtonDisableNotificationsForSelectedDeviceType_CheckedChanged(object sender, EventArgs e)
		{
            if (!radioButtonDisableNotificationsForSelectedDeviceType.Checked)
                return;
            if (null == _video)
                return;
            _hal.NotificationsStop(_video.Camera.Device);
		}

		/// <summary>
		/// A custom port only applies to the selected-device path, so the all-devices buttons are
		/// disabled while it is on.
		/// </summary>
		private void checkBoxEnablePort_CheckedChanged(object sender, EventArgs e)
		{
            labelNotificationsPort.Enabled = checkBoxEnablePort.Checked;
            numericUpDownPort.Enabled = checkBoxEnablePort.Checked;
            radioButtonEnableAllNotifications.Enabled = !checkBoxEnablePort.Checked;
            radioButtonDisableAllNotifications.Enabled = !checkBoxEnablePort.Checked;   
		}

        #region Component Designer generated code
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Disable-all is marked checked before its CheckedChanged handler is attached, so loading
		/// the control does not call NotificationsStop.
		/// </summary>
		private void InitializeComponent()
		{
            panelTop = new System.Windows.Forms.Panel();
            label2 = new System.Windows.Forms.Label();
            numericUpDownPort = new System.Windows.Forms.NumericUpDown();
            checkBoxEnablePort = new System.Windows.Forms.CheckBox();
            labelNotificationsPort = new System.Windows.Forms.Label();
            radioButtonDisableNotificationsForSelectedDeviceType = new System.Windows.Forms.RadioButton();
            radioButtonEnableNotificationsForSelectedDeviceType = new System.Windows.Forms.RadioButton();
            radioButtonDisableAllNotifications = new System.Windows.Forms.RadioButton();
            radioButtonEnableAllNotifications = new System.Windows.Forms.RadioButton();
            labelItems = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            linkLabelClearList = new System.Windows.Forms.LinkLabel();
            panelMiddle = new System.Windows.Forms.Panel();
            listView = new System.Windows.Forms.ListView();
            columnHeaderTimestamp = new System.Windows.Forms.ColumnHeader();
            columnHeaderDevice = new System.Windows.Forms.ColumnHeader();
            columnHeaderCameras = new System.Windows.Forms.ColumnHeader();
            columnHeaderPortInputs = new System.Windows.Forms.ColumnHeader();
            columnHeaderPortOutputs = new System.Windows.Forms.ColumnHeader();
            columnHeaderType = new System.Windows.Forms.ColumnHeader();
            columnHeaderMacAddr = new System.Windows.Forms.ColumnHeader();
            panelTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPort)).BeginInit();
            panelMiddle.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            panelTop.Controls.Add(this.label2);
            panelTop.Controls.Add(this.numericUpDownPort);
            panelTop.Controls.Add(this.checkBoxEnablePort);
            panelTop.Controls.Add(this.labelNotificationsPort);
            panelTop.Controls.Add(this.radioButtonDisableNotificationsForSelectedDeviceType);
            panelTop.Controls.Add(this.radioButtonEnableNotificationsForSelectedDeviceType);
            panelTop.Controls.Add(this.radioButtonDisableAllNotifications);
            panelTop.Controls.Add(this.radioButtonEnableAllNotifications);
            panelTop.Controls.Add(this.labelItems);
            panelTop.Controls.Add(this.label1);
            panelTop.Controls.Add(this.linkLabelClearList);
            panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            panelTop.Location = new System.Drawing.Point(0, 0);
            panelTop.Name = "panelTop";
            panelTop.Size = new System.Drawing.Size(614, 71);
            panelTop.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.ForeColor = System.Drawing.Color.Teal;
            this.label2.Location = new System.Drawing.Point(10, 53);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(531, 18);
            this.label2.TabIndex = 19;
            this.label2.Text = "*Enabling all notifcations will not use a custom port, instead it will use each d" +
                "evice\'s default notification port.";
            // 
            // numericUpDownPort
            // 
            this.numericUpDownPort.Enabled = false;
            this.numericUpDownPort.Location = new System.Drawing.Point(41, 27);
            this.numericUpDownPort.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numericUpDownPort.Name = "numericUpDownPort";
            this.numericUpDownPort.Size = new System.Drawing.Size(58, 20);
            this.numericUpDownPort.TabIndex = 7;
            this.numericUpDownPort.Value = new decimal(new int[] {
            1030,
            0,
            0,
            0});
            // 
            // checkBoxEnablePort
            // 
            this.checkBoxEnablePort.AutoSize = true;
            this.checkBoxEnablePort.Location = new System.Drawing.Point(13, 6);
            this.checkBoxEnablePort.Name = "checkBoxEnablePort";
            this.checkBoxEnablePort.Size = new System.Drawing.Size(103, 17);
            this.checkBoxEnablePort.TabIndex = 9;
            this.checkBoxEnablePort.Text = "Use custom port";
            this.checkBoxEnablePort.UseVisualStyleBackColor = true;
            this.checkBoxEnablePort.CheckedChanged += new System.EventHandler(this.checkBoxEnablePort_CheckedChanged);
            // 
            // labelNotificationsPort
            // 
            this.labelNotificationsPort.AutoSize = true;
            this.labelNotificationsPort.Enabled = false;
            this.labelNotificationsPort.Location = new System.Drawing.Point(13, 31);
            this.labelNotificationsPort.Name = "labelNotificationsPort";
            this.labelNotificationsPort.Size = new System.Drawing.Size(29, 13);
            this.labelNotificationsPort.TabIndex = 8;
            this.labelNotificationsPort.Text = "Port:";
            // 
            // radioButtonDisableNotificationsForSelectedDeviceType
            // 
            this.radioButtonDisableNotificationsForSelectedDeviceType.AutoSize = true;
            this.radioButtonDisableNotificationsForSelectedDeviceType.Location = new System.Drawing.Point(293, 29);
            this.radioButtonDisableNotificationsForSelectedDeviceType.Name = "radioButtonDisableNotificationsForSelectedDeviceType";
            this.radioButtonDisableNotificationsForSelectedDeviceType.Size = new System.Drawing.Size(235, 17);
            this.radioButtonDisableNotificationsForSelectedDeviceType.TabIndex = 6;
            this.radioButtonDisableNotificationsForSelectedDeviceType.Text = "Disable notifications for selected device type";
            this.radioButtonDisableNotificationsForSelectedDeviceType.UseVisualStyleBackColor = true;
            this.radioButtonDisableNotificationsForSelectedDeviceType.CheckedChanged += new System.EventHandler(this.radioButtonDisableNotificationsForSelectedDeviceType_CheckedChanged);
            // 
            // radioButtonEnableNotificationsForSelectedDeviceType
            // 
            this.radioButtonEnableNotificationsForSelectedDeviceType.AutoSize = true;
            this.radioButtonEnableNotificationsForSelectedDeviceType.Location = new System.Drawing.Point(293, 6);
            this.radioButtonEnableNotificationsForSelectedDeviceType.Name = "radioButtonEnableNotificationsForSelectedDeviceType";
            this.radioButtonEnableNotificationsForSelectedDeviceType.Size = new System.Drawing.Size(233, 17);
            this.radioButtonEnableNotificationsForSelectedDeviceType.TabIndex = 5;
            this.radioButtonEnableNotificationsForSelectedDeviceType.Text = "Enable notifications for selected device type";
            this.radioButtonEnableNotificationsForSelectedDeviceType.UseVisualStyleBackColor = true;
            this.radioButtonEnableNotificationsForSelectedDeviceType.CheckedChanged += new System.EventHandler(this.radioButtonEnableNotificationsForSelectedDeviceType_CheckedChanged);
            // 
            // radioButtonDisableAllNotifications
            // 
            this.radioButtonDisableAllNotifications.AutoSize = true;
            this.radioButtonDisableAllNotifications.Checked = true;
            this.radioButtonDisableAllNotifications.Location = new System.Drawing.Point(137, 29);
            this.radioButtonDisableAllNotifications.Name = "radioButtonDisableAllNotifications";
            this.radioButtonDisableAllNotifications.Size = new System.Drawing.Size(132, 17);
            this.radioButtonDisableAllNotifications.TabIndex = 4;
            this.radioButtonDisableAllNotifications.TabStop = true;
            this.radioButtonDisableAllNotifications.Text = "Disable all notifications";
            this.radioButtonDisableAllNotifications.UseVisualStyleBackColor = true;
            this.radioButtonDisableAllNotifications.CheckedChanged += new System.EventHandler(this.radioButtonDisableAllNotifications_CheckedChanged);
            // 
            // radioButtonEnableAllNotifications
            // 
            this.radioButtonEnableAllNotifications.AutoSize = true;
            this.radioButtonEnableAllNotifications.Location = new System.Drawing.Point(137, 6);
            this.radioButtonEnableAllNotifications.Name = "radioButtonEnableAllNotifications";
            this.radioButtonEnableAllNotifications.Size = new System.Drawing.Size(134, 17);
            this.radioButtonEnableAllNotifications.TabIndex = 3;
            this.radioButtonEnableAllNotifications.Text = "Enable all notifications*";
            this.radioButtonEnableAllNotifications.UseVisualStyleBackColor = true;
            this.radioButtonEnableAllNotifications.CheckedChanged += new System.EventHandler(this.radioButtonEnableAllNotifications_CheckedChanged);
            // 
            // labelItems
            // 
            labelItems.AutoSize = true;
            labelItems.Location = new System.Drawing.Point(580, 31);
            labelItems.Name = "labelItems";
            labelItems.Size = new System.Drawing.Size(13, 13);
            labelItems.TabIndex = 1;
            labelItems.Text = "0";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(544, 31);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(35, 13);
            label1.TabIndex = 0;
            label1.Text = "Items:";
            // 
            // linkLabelClearList
            // 
            this.linkLabelClearList.AutoSize = true;
            this.linkLabelClearList.Location = new System.Drawing.Point(544, 8);
            this.linkLabelClearList.Name = "linkLabelClearList";
            this.linkLabelClearList.Size = new System.Drawing.Size(50, 13);
            this.linkLabelClearList.TabIndex = 2;
            this.linkLabelClearList.TabStop = true;
            this.linkLabelClearList.Text = "Clear List";
            this.linkLabelClearList.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelClearList_LinkClicked);
            // 
            // panelMiddle
            // 
            panelMiddle.Controls.Add(this.listView);
            panelMiddle.Dock = System.Windows.Forms.DockStyle.Fill;
            panelMiddle.Location = new System.Drawing.Point(0, 71);
            panelMiddle.Name = "panelMiddle";
            panelMiddle.Size = new System.Drawing.Size(614, 127);
            panelMiddle.TabIndex = 3;
            // 
            // listView
            // 
            this.listView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderTimestamp,
            this.columnHeaderDevice,
            this.columnHeaderMacAddr,
            this.columnHeaderCameras,
            this.columnHeaderPortInputs,
            this.columnHeaderPortOutputs,
            this.columnHeaderType});
            this.listView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView.FullRowSelect = true;
            this.listView.Location = new System.Drawing.Point(0, 0);
            this.listView.Name = "listView";
            this.listView.Size = new System.Drawing.Size(614, 127);
            this.listView.TabIndex = 0;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            // 
            // columnHeaderTimestamp
            // 
            this.columnHeaderTimestamp.Text = "Timestamp";
            this.columnHeaderTimestamp.Width = 116;
            // 
            // columnHeaderDevice
            // 
            this.columnHeaderDevice.Text = "Device";
            this.columnHeaderDevice.Width = 87;
            // 
            // columnHeaderCameras
            // 
            this.columnHeaderCameras.DisplayIndex = 2;
            this.columnHeaderCameras.Text = "Cameras";
            this.columnHeaderCameras.Width = 101;
            // 
            // columnHeaderPortInputs
            // 
            this.columnHeaderPortInputs.DisplayIndex = 3;
            this.columnHeaderPortInputs.Text = "Input Ports";
            this.columnHeaderPortInputs.Width = 102;
            // 
            // columnHeaderPortOutputs
            // 
            this.columnHeaderPortOutputs.DisplayIndex = 4;
            this.columnHeaderPortOutputs.Text = "Output Ports";
            this.columnHeaderPortOutputs.Width = 97;
            // 
            // columnHeaderType
            // 
            this.columnHeaderType.DisplayIndex = 5;
            this.columnHeaderType.Text = "Type";
            this.columnHeaderType.Width = 155;
            // 
            // columnHeaderMacAddr
            // 
            this.columnHeaderMacAddr.Text = "MacAddress";
            this.columnHeaderMacAddr.Width = 90;
            // 
            // Notifications
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(panelMiddle);
            this.Controls.Add(panelTop);
            this.Name = "Notifications";
            this.Size = new System.Drawing.Size(614, 198);
            this.Load += new System.EventHandler(this.Notifications_Load);
            this.Resize += new System.EventHandler(this.Notifications_Resize);
            panelTop.ResumeLayout(false);
            panelTop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPort)).EndInit();
            panelMiddle.ResumeLayout(false);
            this.ResumeLayout(false);
		}
		#endregion

		#region Fields
		private IContainer components;
		private Panel panelTop;
		private Panel panelMiddle;
		private RadioButton radioButtonEnableAllNotifications;
		private RadioButton radioButtonDisableAllNotifications;
        private RadioButton radioButtonDisableNotificationsForSelectedDeviceType;
        private RadioButton radioButtonEnableNotificationsForSelectedDeviceType;
		private ListView listView;
		private ColumnHeader columnHeaderTimestamp;
		private ColumnHeader columnHeaderDevice;
		private ColumnHeader columnHeaderCameras;
		private ColumnHeader columnHeaderType;
		private Label label1;
		private Label labelItems;
        private LinkLabel linkLabelClearList;
		private ColumnHeader columnHeaderPortInputs;
		private ColumnHeader columnHeaderPortOutputs;
        private Label labelNotificationsPort;
        private NumericUpDown numericUpDownPort;
        private CheckBox checkBoxEnablePort;
        private Label label2;
        private ColumnHeader columnHeaderMacAddr;
		#endregion
	}
}
