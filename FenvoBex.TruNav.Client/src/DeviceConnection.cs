/*
 * A WinForms user control that shows and edits one device's connection settings: type, title,
 * address, port, streaming protocol, user name and password. Assigning Device builds the
 * device-type list the first time, then, for a non-null device, copies its values into the inputs
 * and sets their lengths and enablement from its capabilities. The public getters read the values
 * back from the controls, with the text values trimmed. When the user picks another type, the
 * protocol list is rebuilt, the port is reset to that type's default, and the credential inputs
 * are switched on or off. The test button only raises TestConnection, so a subscriber performs the
 * test and reads the values through the getters.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BindingSource=System.Windows.Forms.BindingSource;
using FenvoBex.Hal;
using FenvoBex.TruNav.Client.Properties;
using FenvoBex.TruNav.Common;
using Device=FenvoBex.Hal.Device;

#endregion

namespace FenvoBex.TruNav.Client
{
    public class DeviceConnection : UserControl
    {
        #region Constructor

        /// <summary>
        /// LocalizeControls must follow InitializeComponent because the labels and button it writes
        /// to are created there, and it replaces the designer's default texts.
        /// </summary>
        public DeviceConnection()
        {
            InitializeComponent();
            LocalizeControls();
        }

        #endregion

        #region Event & Delegate

        public delegate void UniversalHandler();

        /// <summary>
        /// Raised with no arguments, so a handler takes the settings from the public properties
        /// rather than from the event.
        /// </summary>
        public event UniversalHandler TestConnection;

        #endregion

        #region Fields

        /// <summary>
        /// The device being shown, or null when no device has been assigned; ReadOnly and
        /// PopulateDeviceTypes also consult it.
        /// </summary>
        private Device _device;
        private IContainer components;
        private Label labelDeviceType;
        private Panel panelPassword;
        private Label labelPassword;
        private Panel panelSeparator;
        private Panel panelUsername;
        private Label labelUsername;
        private Label labelDevicePort;
        private Label labelDeviceAddress;
        private Label labelStreamingType;
        private Label labelDeviceTitle;
        public Button buttonTestConnection;
        public ComboBox comboBoxDeviceType;
        public TextBox textBoxPassword;
        public TextBox textBoxUsername;
        public NumericUpDown numericUpDownPort;
        public TextBox textBoxDeviceAddress;
        public ComboBox comboBoxStreamingType;
        public TextBox textBoxDeviceTitle;
        public ErrorProvider errorProvider;

        #endregion

        #region Properties

        /// <summary>
        /// Each assignment re-runs Populate, but the type list is built only once because
        /// PopulateDeviceTypes returns early when it already has items, so that list follows the
        /// first device assigned.
        /// </summary>
        public Device Device
        {
            set
            {
                _device = value;
                Populate();
            }
        }


        public DeviceType DeviceType
        {
            // Returns default(DeviceType), the enum's zero value, when nothing is selected or the
            // selected value is not a DeviceType.
            get { return (comboBoxDeviceType.SelectedValue is DeviceType ? (DeviceType)comboBoxDeviceType.SelectedValue : default(DeviceType)); }
        }


        public string DeviceTitle
        {
            get { return textBoxDeviceTitle.Text.Trim(); }
        }


        public string DeviceAddress
        {
            get { return textBoxDeviceAddress.Text.Trim(); }
        }


        public int DevicePort
        {
            // The designer limits the control to 1..65535, so the cast to int cannot overflow.
            get { return (int)numericUpDownPort.Value; }
        }


        public VideoStreamingProtocol StreamingProtocol
        {
            // Yields (VideoStreamingProtocol)(-1) when nothing is selected, for example after
            // PopulateSupportedStreamingTypes cleared the list because no device type was
            // selected.
            get { return (comboBoxStreamingType.SelectedValue is VideoStreamingProtocol ? (VideoStreamingProtocol)comboBoxStreamingType.SelectedValue : (VideoStreamingProtocol)(-1)); }
        }


        [Browsable(false)]
        public bool ReadOnly
        {
            // A panoramic camera keeps its streaming combo disabled whatever the value. Setting
            // false also re-enables the credential text boxes that Populate may have disabled, but
            // their panels keep the state Populate gave them, and a disabled panel still blocks
            // its child.
            set
            {
                comboBoxDeviceType.Enabled =
                    textBoxDeviceTitle.Enabled =
                    textBoxDeviceAddress.Enabled =
                    numericUpDownPort.Enabled =
                        !value;
                comboBoxStreamingType.Enabled = ((_device is CameraPanoramic)) ? false : !value;
                textBoxUsername.Enabled = textBoxPassword.Enabled = buttonTestConnection.Enabled = !value;
            }
        }


        public string UserName
        {
            get { return textBoxUsername.Text.Trim(); }
        }


        public string Password
        {
            get { return textBoxPassword.Text.Trim(); }
        }

        #endregion

        #region Control Methods

        private void LocalizeControls()
        {
            labelDeviceType.Text = CoordinatorText.GetText(TextId.labelDeviceType);
            labelDeviceTitle.Text = CoordinatorText.GetText(TextId.labelDeviceTitle);
            labelDeviceAddress.Text = CoordinatorText.GetText(TextId.labelDeviceAddress);
            labelDevicePort.Text = CoordinatorText.GetText(TextId.labelDevicePort);
            labelStreamingType.Text = CoordinatorText.GetText(TextId.labelStreamingType);
            labelUsername.Text = CoordinatorText.GetText(TextId.Label_Username);
            labelPassword.Text = CoordinatorText.GetText(TextId.Label_Password);
            buttonTestConnection.Text = CoordinatorText.GetText(TextId.buttonTestConnection);
        }


        /// <summary>
        /// Order matters: the type list must exist before SelectedValue can match the device's
        /// type, and the protocol list is built only after that, because it reads DeviceType.
        /// Programmatic selection does not raise SelectionChangeCommitted, so the device's own port
        /// is kept rather than being reset to the default.
        /// </summary>
        private void Populate()
        {
            // Add device types
            PopulateDeviceTypes();

            // If Device is null then this control is used as the master template.
            if (_device == null)
                return;

            // Device type
            comboBoxDeviceType.SelectedValue = _device.Type;

            // Device title, address, port, streaming type, username, password
            textBoxDeviceTitle.Text = _device.Title;
            textBoxDeviceAddress.Text = _device.Address;
            // NumericUpDown throws if the device's port lies outside 1..65535.
            numericUpDownPort.Value = _device.Port;
            PopulateSupportedStreamingTypes();
            comboBoxStreamingType.SelectedValue = _device.StreamingProtocol;

            // Username
            textBoxUsername.Text = _device.UserName;
            // A capability length of 0 would leave the box with no length limit, which is why the
            // next two lines disable and empty it in that case.
            textBoxUsername.MaxLength = _device.Capabilities.MaxUserNameLength;
            textBoxUsername.Enabled = (_device.Capabilities.MaxUserNameLength > 0);
            textBoxUsername.Text = (textBoxUsername.Enabled ? _device.UserName : string.Empty);

            // Password
            textBoxPassword.Text = _device.Password;
            textBoxPassword.MaxLength = _device.Capabilities.MaxPasswordLength;
            textBoxPassword.Enabled = (_device.Capabilities.MaxPasswordLength > 0);
            textBoxPassword.Text = (textBoxPassword.Enabled ? _device.Password : string.Empty);

            // Restrict write operations to coordinator users with write priviledges
            textBoxDeviceTitle.Enabled = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Device, _device.Id, PermissionCodeEnum.Modify);

            // Maximum field lengths
            textBoxDeviceTitle.MaxLength = _device.Capabilities.MaxTitleLength;

            // Username & password input boxes are only enabled if this deivce supports their associated fields
            panelUsername.Enabled = (_device.Capabilities.MaxUserNameLength > 0);
            // Mirrors the text box enablement on the surrounding panels, so label and box are
            // dimmed together.
            panelPassword.Enabled = (_device.Capabilities.MaxPasswordLength > 0);
        }


        /// <summary>
        /// Sets up the list the first time it runs for this control.
        /// </summary>
        private void PopulateDeviceTypes()
        {
            // If the device type combo box is populated already then nothing to do here
            if (comboBoxDeviceType.Items.Count > 0)
                return;

            List<DeviceType> deviceTypes = new List<DeviceType>();
            deviceTypes.AddRange(Builder.CoordinatorHal.SupportedDeviceTypes);
            if (_device is CameraPanoramic) // DEV_PANORAMIC is not in SupportedDeviceTypes, so we need to add it
                deviceTypes.Add(DeviceType.CameraPanoramic);
            // Encoder devices use the combined device-and-encoder list instead, which drops the
            // panoramic entry added above.
            DeviceType[] allDevices = ((_device != null && _device.Capabilities.IsEncoder) ? Builder.CoordinatorHal.SupportedDeviceAndEncoderTypes : deviceTypes.ToArray());

            SortByDeviceType sorter = new SortByDeviceType();
            // Sorts by enum name, ignoring case, not by the displayed text.
            Array.Sort(allDevices, sorter);

            var setList = new List<KeyValuePair<DeviceType, string>>();

            foreach (DeviceType dev in allDevices)
                setList.Add(new KeyValuePair<DeviceType, string>(dev, DeviceTypeConverter.GetDisplayText(dev)));

            // Binding key/value pairs lets SelectedValue return the DeviceType itself while the
            // combo shows the display text.
            comboBoxDeviceType.DataSource = new BindingSource(setList, null);
            comboBoxDeviceType.DisplayMember = "Value";
            comboBoxDeviceType.ValueMember = "Key";

            // A single choice leaves the combo disabled, because there is nothing to pick.
            comboBoxDeviceType.Enabled = (comboBoxDeviceType.Items.Count > 1);
            // The first entry is a default; Populate then selects the device's own type when a
            // device is set.
            if (comboBoxDeviceType.Items.Count > 0)
                comboBoxDeviceType.SelectedIndex = 0;
        }


        // Populates device streaming types
        private void PopulateSupportedStreamingTypes()
        {
            // Cleared first so that the old protocols disappear even when the method returns early
            // below.
            comboBoxStreamingType.DataSource = null;

            if (comboBoxDeviceType.SelectedValue == null)
                return;

            // Dictionary.Add throws if the HAL reports the same protocol twice.
            var setList = new Dictionary<VideoStreamingProtocol, string>();
            VideoStreamingProtocol[] protocols = Builder.CoordinatorHal.SupportedStreamingProtocols(DeviceType);
            foreach (VideoStreamingProtocol protocol in protocols)
                setList.Add(protocol, VideoStreamingProtocolConverter.GetDisplayText(protocol));
            comboBoxStreamingType.DisplayMember = "Value";
            comboBoxStreamingType.ValueMember = "Key";
            // The dictionary is wrapped in a BindingSource because ComboBox.DataSource needs an
            // IList or IListSource, and Dictionary is neither.
            var source = new System.Windows.Forms.BindingSource();
            source.DataSource = setList;
            comboBoxStreamingType.DataSource = source;

            comboBoxStreamingType.Enabled = (comboBoxStreamingType.Items.Count > 1);
            // Index 0 is only a default; Populate overrides it with the device's protocol.
            if (comboBoxStreamingType.Items.Count > 0)
                comboBoxStreamingType.SelectedIndex = 0;
            comboBoxStreamingType.Enabled = (comboBoxStreamingType.Items.Count > 1);
        }

        #endregion

        #region Control Events

        /// <summary>
        /// Fires only for a choice made by the user. The protocol list is rebuilt first, then the
        /// capabilities for the newly selected type set the port and the credential inputs,
        /// discarding any credentials the new type cannot hold.
        /// </summary>
        private void comboBoxDeviceType_SelectionChangeCommitted(object sender, EventArgs e)
        {
            PopulateSupportedStreamingTypes();


            Hal.DeviceCapabilities capabilities = Builder.CoordinatorHal.GetDeviceCapabilities(DeviceType);

            // The assignment throws if the type's default port is outside the control's 1..65535
            // range.
            numericUpDownPort.Value = capabilities.DefaultPort;

            // Username & password input boxes are only enabled if this device supports their associated fields
            panelUsername.Enabled = (capabilities.MaxUserNameLength > 0);
            panelPassword.Enabled = (capabilities.MaxPasswordLength > 0);

            textBoxUsername.Enabled = panelUsername.Enabled;
            textBoxPassword.Enabled = panelPassword.Enabled;

            if (!textBoxUsername.Enabled)
                textBoxUsername.Text = string.Empty;

            if (!textBoxPassword.Enabled)
                textBoxPassword.Text = string.Empty;
        }


        private void buttonTestConnection_Click(object sender, EventArgs e)
        {
            FireTestConnection();
        }

        #endregion

        #region Event Methods

        private void FireTestConnection()
        {
            // With no subscribers the event is null, and invoking it would throw.
            if (TestConnection == null)
                return;

            TestConnection();
        }

        #endregion

        #region Dipose, Components, InitializeComponent

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// The designer's fixed text lengths and default texts are placeholders that Populate and
        /// LocalizeControls overwrite at run time.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.buttonTestConnection = new System.Windows.Forms.Button();
            this.labelDeviceType = new System.Windows.Forms.Label();
            this.comboBoxDeviceType = new System.Windows.Forms.ComboBox();
            this.panelPassword = new System.Windows.Forms.Panel();
            this.labelPassword = new System.Windows.Forms.Label();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.panelSeparator = new System.Windows.Forms.Panel();
            this.panelUsername = new System.Windows.Forms.Panel();
            this.textBoxUsername = new System.Windows.Forms.TextBox();
            this.labelUsername = new System.Windows.Forms.Label();
            this.numericUpDownPort = new System.Windows.Forms.NumericUpDown();
            this.textBoxDeviceAddress = new System.Windows.Forms.TextBox();
            this.comboBoxStreamingType = new System.Windows.Forms.ComboBox();
            this.textBoxDeviceTitle = new System.Windows.Forms.TextBox();
            this.labelDevicePort = new System.Windows.Forms.Label();
            this.labelDeviceAddress = new System.Windows.Forms.Label();
            this.labelStreamingType = new System.Windows.Forms.Label();
            this.labelDeviceTitle = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.panelPassword.SuspendLayout();
            this.panelUsername.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPort)).BeginInit();
            this.SuspendLayout();
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // buttonTestConnection
            // 
            this.buttonTestConnection.BackColor = System.Drawing.SystemColors.Control;
            this.buttonTestConnection.Location = new System.Drawing.Point(103, 233);
            this.buttonTestConnection.Name = "buttonTestConnection";
            this.buttonTestConnection.Size = new System.Drawing.Size(121, 21);
            this.buttonTestConnection.TabIndex = 14;
            this.buttonTestConnection.Text = "Test Connection";
            this.buttonTestConnection.UseVisualStyleBackColor = false;
            this.buttonTestConnection.Click += new System.EventHandler(this.buttonTestConnection_Click);
            // 
            // labelDeviceType
            // 
            this.labelDeviceType.Location = new System.Drawing.Point(12, 9);
            this.labelDeviceType.Name = "labelDeviceType";
            this.labelDeviceType.Size = new System.Drawing.Size(115, 13);
            this.labelDeviceType.TabIndex = 0;
            this.labelDeviceType.Text = "Device Type";
            // 
            // comboBoxDeviceType
            // 
            this.comboBoxDeviceType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDeviceType.FormattingEnabled = true;
            this.comboBoxDeviceType.Location = new System.Drawing.Point(133, 6);
            this.comboBoxDeviceType.Name = "comboBoxDeviceType";
            this.comboBoxDeviceType.Size = new System.Drawing.Size(156, 21);
            this.comboBoxDeviceType.TabIndex = 1;
            this.comboBoxDeviceType.SelectionChangeCommitted += new System.EventHandler(this.comboBoxDeviceType_SelectionChangeCommitted);
            // 
            // panelPassword
            // 
            this.panelPassword.BackColor = System.Drawing.Color.Transparent;
            this.panelPassword.Controls.Add(this.labelPassword);
            this.panelPassword.Controls.Add(this.textBoxPassword);
            this.panelPassword.Location = new System.Drawing.Point(15, 194);
            this.panelPassword.Name = "panelPassword";
            this.panelPassword.Size = new System.Drawing.Size(296, 24);
            this.panelPassword.TabIndex = 13;
            // 
            // labelPassword
            // 
            this.labelPassword.BackColor = System.Drawing.Color.Transparent;
            this.labelPassword.Location = new System.Drawing.Point(-3, 3);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new System.Drawing.Size(115, 13);
            this.labelPassword.TabIndex = 0;
            this.labelPassword.Text = "Password";
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.Location = new System.Drawing.Point(118, 0);
            this.textBoxPassword.MaxLength = 20;
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.PasswordChar = '*';
            this.textBoxPassword.Size = new System.Drawing.Size(156, 20);
            this.textBoxPassword.TabIndex = 1;
            // 
            // panelSeparator
            // 
            this.panelSeparator.BackColor = System.Drawing.Color.Transparent;
            this.panelSeparator.BackgroundImage = global::FenvoBex.TruNav.Client.Properties.Resources.LineHorizontal;
            this.panelSeparator.Location = new System.Drawing.Point(15, 154);
            this.panelSeparator.Name = "panelSeparator";
            this.panelSeparator.Size = new System.Drawing.Size(284, 2);
            this.panelSeparator.TabIndex = 15;
            // 
            // panelUsername
            // 
            this.panelUsername.BackColor = System.Drawing.Color.Transparent;
            this.panelUsername.Controls.Add(this.textBoxUsername);
            this.panelUsername.Controls.Add(this.labelUsername);
            this.panelUsername.Location = new System.Drawing.Point(15, 168);
            this.panelUsername.Name = "panelUsername";
            this.panelUsername.Size = new System.Drawing.Size(296, 24);
            this.panelUsername.TabIndex = 12;
            // 
            // textBoxUsername
            // 
            this.textBoxUsername.Location = new System.Drawing.Point(118, 0);
            this.textBoxUsername.MaxLength = 20;
            this.textBoxUsername.Name = "textBoxUsername";
            this.textBoxUsername.Size = new System.Drawing.Size(156, 20);
            this.textBoxUsername.TabIndex = 1;
            // 
            // labelUsername
            // 
            this.labelUsername.BackColor = System.Drawing.Color.Transparent;
            this.labelUsername.Location = new System.Drawing.Point(-3, 3);
            this.labelUsername.Name = "labelUsername";
            this.labelUsername.Size = new System.Drawing.Size(115, 13);
            this.labelUsername.TabIndex = 0;
            this.labelUsername.Text = "Username";
            // 
            // numericUpDownPort
            // 
            this.numericUpDownPort.Location = new System.Drawing.Point(133, 96);
            this.numericUpDownPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numericUpDownPort.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownPort.Name = "numericUpDownPort";
            this.numericUpDownPort.Size = new System.Drawing.Size(156, 20);
            this.numericUpDownPort.TabIndex = 11;
            this.numericUpDownPort.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // textBoxDeviceAddress
            // 
            this.textBoxDeviceAddress.Location = new System.Drawing.Point(133, 67);
            this.textBoxDeviceAddress.MaxLength = 250;
            this.textBoxDeviceAddress.Name = "textBoxDeviceAddress";
            this.textBoxDeviceAddress.Size = new System.Drawing.Size(156, 20);
            this.textBoxDeviceAddress.TabIndex = 9;
            // 
            // comboBoxStreamingType
            // 
            this.comboBoxStreamingType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxStreamingType.FormattingEnabled = true;
            this.comboBoxStreamingType.Location = new System.Drawing.Point(133, 122);
            this.comboBoxStreamingType.Name = "comboBoxStreamingType";
            this.comboBoxStreamingType.Size = new System.Drawing.Size(156, 21);
            this.comboBoxStreamingType.TabIndex = 7;
            // 
            // textBoxDeviceTitle
            // 
            this.textBoxDeviceTitle.Location = new System.Drawing.Point(133, 35);
            this.textBoxDeviceTitle.MaxLength = 50;
            this.textBoxDeviceTitle.Name = "textBoxDeviceTitle";
            this.textBoxDeviceTitle.Size = new System.Drawing.Size(156, 20);
            this.textBoxDeviceTitle.TabIndex = 3;
            // 
            // labelDevicePort
            // 
            this.labelDevicePort.BackColor = System.Drawing.Color.Transparent;
            this.labelDevicePort.Location = new System.Drawing.Point(12, 98);
            this.labelDevicePort.Name = "labelDevicePort";
            this.labelDevicePort.Size = new System.Drawing.Size(115, 13);
            this.labelDevicePort.TabIndex = 10;
            this.labelDevicePort.Text = "Device Port";
            // 
            // labelDeviceAddress
            // 
            this.labelDeviceAddress.BackColor = System.Drawing.Color.Transparent;
            this.labelDeviceAddress.Location = new System.Drawing.Point(12, 70);
            this.labelDeviceAddress.Name = "labelDeviceAddress";
            this.labelDeviceAddress.Size = new System.Drawing.Size(115, 13);
            this.labelDeviceAddress.TabIndex = 8;
            this.labelDeviceAddress.Text = "Device Address";
            // 
            // labelStreamingType
            // 
            this.labelStreamingType.BackColor = System.Drawing.Color.Transparent;
            this.labelStreamingType.Location = new System.Drawing.Point(12, 125);
            this.labelStreamingType.Name = "labelStreamingType";
            this.labelStreamingType.Size = new System.Drawing.Size(115, 13);
            this.labelStreamingType.TabIndex = 6;
            this.labelStreamingType.Text = "Streaming Type";
            // 
            // labelDeviceTitle
            // 
            this.labelDeviceTitle.BackColor = System.Drawing.Color.Transparent;
            this.labelDeviceTitle.Location = new System.Drawing.Point(12, 38);
            this.labelDeviceTitle.Name = "labelDeviceTitle";
            this.labelDeviceTitle.Size = new System.Drawing.Size(115, 13);
            this.labelDeviceTitle.TabIndex = 2;
            this.labelDeviceTitle.Text = "Device Title";
            // 
            // DeviceConnection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.panelPassword);
            this.Controls.Add(this.panelSeparator);
            this.Controls.Add(this.panelUsername);
            this.Controls.Add(this.numericUpDownPort);
            this.Controls.Add(this.textBoxDeviceAddress);
            this.Controls.Add(this.comboBoxStreamingType);
            this.Controls.Add(this.textBoxDeviceTitle);
            this.Controls.Add(this.labelDevicePort);
            this.Controls.Add(this.labelDeviceAddress);
            this.Controls.Add(this.labelStreamingType);
            this.Controls.Add(this.labelDeviceTitle);
            this.Controls.Add(this.comboBoxDeviceType);
            this.Controls.Add(this.labelDeviceType);
            this.Controls.Add(this.buttonTestConnection);
            this.Name = "DeviceConnection";
            this.Size = new System.Drawing.Size(322, 271);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.panelPassword.ResumeLayout(false);
            this.panelPassword.PerformLayout();
            this.panelUsername.ResumeLayout(false);
            this.panelUsername.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPort)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Nested Type: SortByDeviceType

        /// <summary>
        /// Orders device types by their enum names, compared without regard to case, so the list
        /// order does not depend on the enum's numeric values.
        /// </summary>
        private class SortByDeviceType : IComparer<DeviceType>
        {
            #region IComparer<DeviceType> Members

            public int Compare(DeviceType type1, DeviceType type2)
            {
                return string.Compare(type1.ToString(), type2.ToString(), true);
            }

            #endregion
        }

        #endregion
    }
}
