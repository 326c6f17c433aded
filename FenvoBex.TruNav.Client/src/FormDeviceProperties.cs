/*
 * Edits one Device in a modal, tabbed dialog whose four child controls (connection, details,
 * capabilities, IP cameras) all receive the same Device through the Device property. The caller
 * must set Device before the form loads, because the Load handler, the validators and the OK
 * button all read it. OK and a connection-test request follow the same path: swap in the
 * capabilities of the device type chosen in the combo box, validate through IsValid and the
 * details control, then restore the original capabilities. A passing test raises TestConnection
 * for the host, and a passing OK sets DialogResult.OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Dialog for editing the properties of a device.
    /// </summary>
    public class FormDeviceProperties : Form
    {
        /// <summary>
        /// Backing store for Device. It is null until the caller assigns it, and every handler and
        /// validator below dereferences it.
        /// </summary>
        private Device _device;

        /// <summary>
        /// The device whose connection and details are to be edited.
        /// </summary>
        public Device Device 
        { 
            get
            {
                return _device;
            }
            set
            {
                // The setter hands the same instance to every child control, so edits made on any
                // tab land on one shared object.
                _device = value;
                deviceConnection.Device = value;
                deviceDetails.Device = value;
                deviceCapabilities.Device = value;
                deviceSupportedIpCameras.Device = value;
            }
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Button buttonCancel;
        private Button buttonOk;
        private TabControl tabControlMain;
        private TabPage tabPageConnection;
        private TabPage tabPageDetails;
        private TabPage tabPageCapabilities;
        private DeviceCapabilities deviceCapabilities;
        private TabPage tabPageCameras;
        private DeviceIpCameras deviceSupportedIpCameras;
        public DeviceConnection deviceConnection;
        public DeviceDetails deviceDetails;

        /// <summary>
        /// Constructor.
        /// </summary>
        public FormDeviceProperties()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // initialize all text not already initialized
            Text = CoordinatorText.GetText(TextId.DeviceProperties);
            // Replaces the designer's fixed English captions with text looked up through
            // CoordinatorText.
            buttonOk.Text = CoordinatorText.GetText(TextId.ButtonOK);
            buttonCancel.Text = CoordinatorText.GetText(TextId.ButtonCancel);
            tabPageConnection.Text = CoordinatorText.GetText(TextId.TabConnection);
            tabPageDetails.Text = CoordinatorText.GetText(TextId.TabDetails);
            tabPageCapabilities.Text = CoordinatorText.GetText(TextId.TabCapabilities);
            tabPageCameras.Text = CoordinatorText.GetText(TextId.TabDeviceCameras);
        }

        /// <summary>
        /// Sets all controls to read-only.
        /// </summary>
        public bool ReadOnly
        {
            // Write-only. It reaches only the connection and details controls; the capabilities
            // and cameras controls are not touched by it.
            set 
            { 
                deviceConnection.ReadOnly = value;
                deviceDetails.ReadOnly = value;
            }
        }

        /// <summary>
        /// Leaves the dialog showing only the connection tab, read-only, by removing the other
        /// three pages.
        /// </summary>
        public void SetRemoteOffline()
        {
            deviceConnection.ReadOnly = true;

            tabControlMain.TabPages.Remove(tabPageCameras);
            tabControlMain.TabPages.Remove(tabPageDetails);
            tabControlMain.TabPages.Remove(tabPageCapabilities);
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // Keeps the current capabilities so that every branch below can put them back after
            // validating against a newly chosen type.
            FenvoBex.Hal.DeviceCapabilities previousCapabilities = new FenvoBex.Hal.DeviceCapabilities();
            previousCapabilities = _device.Capabilities;

            DeviceInfo di = (DeviceInfo)_device.Tag; 
            // Marks the DeviceInfo held in Tag as verified exactly when the device is connected,
            // before validation runs and whatever its outcome. Tag must hold a DeviceInfo or the
            // cast throws.
            di.IsVerified = _device.IsConnected;
            
            // When the user has picked a different device type, the validators read that type's
            // capabilities. For example, a type whose MaxPasswordLength is 0 lets an empty
            // password pass.
            if (_device.Type != deviceConnection.DeviceType)
            {
                _device.Capabilities = Builder.CoordinatorHal.GetDeviceCapabilities(deviceConnection.DeviceType);
            }

            // IsValid checks the connection fields and deviceDetails.IsValid checks the details
            // tab. All three branches restore the original capabilities, so even on success the
            // device keeps them. The IP camera data view is saved afterwards whether or not
            // validation passed.
            if (!IsValid)
            {
                // Switches to the tab holding the error so its error icons are visible. The dialog
                // stays open because DialogResult is left unset.
                tabControlMain.SelectedTab = tabPageConnection;
                _device.Capabilities = previousCapabilities;
            }
            else if (!deviceDetails.IsValid)
            {
                tabControlMain.SelectedTab = tabPageDetails;
                _device.Capabilities = previousCapabilities;
            }
            else 
            {
                // FB 25383
                _device.Capabilities = previousCapabilities;

                // return the settings the user entered
                DialogResult = DialogResult.OK;
            }

            // save the changes to supported IP cameras data view
            deviceSupportedIpCameras.SaveDataView(_device);
        }

        private void FormDeviceProperties_Load(object sender, EventArgs e)
        {
            // Panoramic cameras get neither the cameras tab nor the details tab.
            if (_device is CameraPanoramic)
            {
                tabControlMain.TabPages.Remove(tabPageCameras);
                tabControlMain.TabPages.Remove(tabPageDetails);
            }

            // Encoders and panoramic cameras cannot change their device type in this dialog.
            if ((_device.Capabilities.IsEncoder) || (_device is CameraPanoramic))
            {
                deviceConnection.comboBoxDeviceType.Enabled = false;
            }

            // FB 20648: isolate the number of cameras question if not online
            if (!_device.IsConnected)
            {
                // A device that is not connected loses the cameras tab.
                tabControlMain.TabPages.Remove(tabPageCameras);
            }

            // FB 25383
            if (_device.Capabilities.ConfigurationByWebPageOnly)
            {
                // Devices configured only through their web page get no capabilities tab.
                tabControlMain.TabPages.Remove(tabPageCapabilities);
            }
        }

        /// <summary>
        /// Test the device connection, but be sure to assess the capabilities of 
        /// the selected device type.
        /// </summary>
        private void deviceConnection_TestConnection()
        {
            // FB 23390: store away the previous capabilities
            FenvoBex.Hal.DeviceCapabilities previousCapabilities = _device.Capabilities;

            // Uses the same capability swap as the OK button, so a test validates against the type
            // now selected rather than the saved one.
            if (_device.Type != deviceConnection.DeviceType)
            {
                _device.Capabilities = Builder.CoordinatorHal.GetDeviceCapabilities(deviceConnection.DeviceType);
            }

            if (!IsValid)
            {
                tabControlMain.SelectedTab = tabPageConnection;
                _device.Capabilities = previousCapabilities;
            }
            else if (!deviceDetails.IsValid)
            {
                _device.Capabilities = previousCapabilities;
                tabControlMain.SelectedTab = tabPageDetails;
            }
            else
            {
                // The TestConnection handler runs while the swapped-in capabilities are still on
                // the device; they are restored only after it returns.
                FireTestConnection(_device);

                // FB 23390: restore previous capabilities
                _device.Capabilities = previousCapabilities;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool IsValid
        {
            // Each validator returns 1 on error and 0 otherwise. Summing with + instead of &&
            // makes all four run, so every bad field is flagged in one pass. For example, an empty
            // title and an empty password give 1+0+0+1 = 2, which is not 0, so the getter returns
            // false.
            get
            {
                // Clears old error icons first, so only the results of this pass are shown.
                deviceConnection.errorProvider.Clear();

                // OR the responses (or AND the booleans) - if errors are found in any, don't fall through
                return ValidateDeviceTitle() + ValidateDeviceAddress() + ValidateUserName() + ValidatePassword() == 0;
            }
        }


		/// <summary>
		/// Validates the title of the device.
		/// </summary>
        private int ValidateDeviceTitle()
        {
            // Replace any / with _ 
            deviceConnection.textBoxDeviceTitle.Text = deviceConnection.textBoxDeviceTitle.Text.Replace('/', '_');

            // The slash replacement is written back to the text box itself, so "Lobby/East"
            // appears to the user as "Lobby_East". Only the trimmed copy is checked.
            string deviceTitle = deviceConnection.textBoxDeviceTitle.Text.Trim();

            // A device title is required.
            if (deviceTitle.Length == 0)
            {
                // Fails when the title is empty or contains only whitespace.
                deviceConnection.errorProvider.SetError(deviceConnection.textBoxDeviceTitle, CoordinatorText.GetText(TextId.DevicePropertiesEnterDeviceTitle));
                return 1;
            }

            // A device title may not have a comma.
            if (deviceTitle.Contains(","))
            {
                deviceConnection.errorProvider.SetError(deviceConnection.textBoxDeviceTitle, CoordinatorText.GetText(TextId.IssueCommaWarning));
                return 1;
            }

            // Device titles must be unique in the tree.
            Device device = Device;
            // The uniqueness lookup is given the device being edited along with the trimmed title.
            if (Builder.CoordinatorDataStore.DeviceTitleExists(device, deviceTitle))
            {
                string errorMessage = string.Format(CoordinatorText.GetText(TextId.WarningDeviceTitleExists), deviceTitle);
                deviceConnection.errorProvider.SetError(deviceConnection.textBoxDeviceTitle, errorMessage);
                return 1;
            }

            return 0;
        }

		/// <summary>
		/// Validates the device address.
		/// </summary>
        private int ValidateDeviceAddress()
        {
            // A valid device address is an IP address or a DNS name.
            string strAddress = deviceConnection.textBoxDeviceAddress.Text.Trim();
            // The port comes from the numeric box, not from the address text. Both the port and
            // the selected device type take part in every duplicate lookup.
            int port = (int)deviceConnection.numericUpDownPort.Value;
            DeviceType deviceType = (DeviceType)deviceConnection.comboBoxDeviceType.SelectedValue;

            Uri uri;
            IPAddress ipaddress;
            // An address that parses as an IP address or an absolute URI, and has no duplicate,
            // passes at once. Otherwise, including when a duplicate was found, control falls to
            // the last branch, which checks the format and duplicates again.
            if (IPAddress.TryParse(strAddress, out ipaddress) && !CheckForDuplicateDeviceAddress(Device, strAddress, port, deviceType))
            {
                return 0;
            }
            else if (Uri.TryCreate(strAddress, UriKind.Absolute, out uri) && !CheckForDuplicateDeviceAddress(Device, strAddress, port, deviceType))
            {
                return 0;
            }
            else 
            {
                // A trailing ":number" is cut off before the pattern test, so "host:8080" becomes
                // "host". Text after the last colon that is not an integer is left in place.
                if (strAddress.Contains(":"))
                {
                    int lastcolon = strAddress.LastIndexOf(":");
                    int testport;
                    if (int.TryParse(strAddress.Substring(lastcolon + 1, strAddress.Length - lastcolon - 1), out testport))
                    {
                        strAddress = strAddress.Substring(0, lastcolon);
                    }
                }
                
                // The IpAddressOrDns pattern decides whether what remains is an acceptable
                // address. On a mismatch the address box gets the invalid-address warning and the
                // validator returns 1.
                string regex = RegularExpressions.IpAddressOrDns;
                if (!(System.Text.RegularExpressions.Regex.Match(strAddress, regex).Success))
                {
                    string warningMsg = CoordinatorText.GetText(TextId.WarningInvalidIpOrDnsAddress);

                    deviceConnection.errorProvider.SetError(deviceConnection.textBoxDeviceAddress, warningMsg);

                    return 1;
                }

                // This duplicate lookup uses the address with any port suffix removed.
                if (CheckForDuplicateDeviceAddress(Device, strAddress, port, deviceType))
                {
                    return 1;
                }
            }

            return 0;
        }

        private bool CheckForDuplicateDeviceAddress(Device device, string address, int port, DeviceType deviceType)
        {
            // A null message means no clash. Otherwise the same message is set on both the address
            // box and the port box, so the user sees both fields involved.
            string msg = Builder.CoordinatorNavigator.GetDuplicateAddressErrorMessage(device, address, port, deviceType);
            if (msg != null)
            {
                deviceConnection.errorProvider.SetError(deviceConnection.textBoxDeviceAddress, msg);
                deviceConnection.errorProvider.SetError(deviceConnection.numericUpDownPort, msg);

                return true;
            }

            return false;
        }

		/// <summary>
		/// Validates the username of the device.
		/// </summary>
        private int ValidateUserName()
        {
            // Optional usernames pass without the text being examined.
            if (Device.Capabilities.UsernameIsOptional)
            {
                return 0;
            }

            string username = deviceConnection.textBoxUsername.Text.Trim();

            // A valid username is only required on devices that support usernames
            if (Device.Capabilities.MaxUserNameLength == 0)
            {
                return 0;
            }
            else if (username != string.Empty) // FB 25383
            {
                // The text is trimmed first, so a username of only spaces counts as empty and
                // fails.
                return 0;
            }
            else
            {
                deviceConnection.errorProvider.SetError(deviceConnection.textBoxUsername, CoordinatorText.GetText(TextId.DevicePropertiesEnterUsername));
                return 1;
            }
        }

		/// <summary>
		/// Validate the password of device.
		/// </summary>
        private int ValidatePassword()
        {
            // Follows the same order as ValidateUserName: optional, then no password support (a
            // MaxPasswordLength of 0), then a non-blank trimmed entry.
            if (Device.Capabilities.PasswordIsOptional)
            {
                return 0;
            }

            // A valid password is only required on devices that support passwords
            if (Device.Capabilities.MaxPasswordLength == 0)
            {
                return 0;
            }
            else if (deviceConnection.textBoxPassword.Text.Trim() != string.Empty) // FB 25383
            {
                return 0;
            }
            else
            {
                deviceConnection.errorProvider.SetError(deviceConnection.textBoxPassword, CoordinatorText.GetText(TextId.DevicePropertiesEnterPassword));
                return 1;
            }
        }
        private void FormDeviceProperties_VisibleChanged(object sender, EventArgs e)
        {
            // Drops error icons left from an earlier showing each time the form's visibility
            // changes.
            deviceConnection.errorProvider.Clear();
        }

        #region events

        /// <summary>
        /// Defines an event firer type for status messages.
        /// </summary>
        public delegate void StringHandler(string message);

        /// <summary>
        /// FireStatusMessage event, fired when a status message is to be written.
        /// </summary>
        public event StringHandler StatusMessage;

        /// <summary>
        /// Fires the StatusMessage event.
        /// </summary>
        /// <param name="message">Message to be displayed.</param>
        private void FireStatusMessage(string message)
        {
            // With no subscribers the message is silently dropped.
            if (StatusMessage != null)
            {
                StatusMessage(message);
            }
        }

        /// <summary>
        /// FireStatusMessage event, fired when a status error message is to be written.
        /// </summary>
        public event StringHandler StatusMessageError;

        /// <summary>
        /// Fires the StatusMessageError event.
        /// </summary>
        /// <param name="message">Message to be displayed.</param>
        private void FireStatusMessageError(string message)
        {
            // As with StatusMessage, nothing happens when no handler is attached.
            if (StatusMessageError != null)
            {
                StatusMessageError(message);
            }
        }

        /// <summary>
        /// Defines an event firer type for Universal handler.
        /// </summary>
        public delegate void UniversalHandler(Device device);

        /// <summary>
        /// TestConnection event, fired when the connection to a device is to be tested.
        /// </summary>
        public event UniversalHandler TestConnection;

        /// <summary>
        /// Fires the TestConnection event.
        /// </summary>
        /// <param name="device">Device to be tested.</param>
        private void FireTestConnection(Device device)
        {
            // With no subscriber a test request does nothing beyond the validation and capability
            // swap already done by the caller.
            if (TestConnection != null)
            {
                TestConnection(device);
            }
        }

        #endregion events

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The designer's components container is freed only when disposing is true; the base
            // Form handles the rest.
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDeviceProperties));
        	this.buttonCancel = new System.Windows.Forms.Button();
        	this.buttonOk = new System.Windows.Forms.Button();
        	this.tabControlMain = new System.Windows.Forms.TabControl();
        	this.tabPageConnection = new System.Windows.Forms.TabPage();
        	this.deviceConnection = new FenvoBex.TruNav.Client.DeviceConnection();
        	this.tabPageDetails = new System.Windows.Forms.TabPage();
        	this.deviceDetails = new FenvoBex.TruNav.Client.DeviceDetails();
        	this.tabPageCapabilities = new System.Windows.Forms.TabPage();
        	this.deviceCapabilities = new FenvoBex.TruNav.Client.DeviceCapabilities();
        	this.tabPageCameras = new System.Windows.Forms.TabPage();
        	this.deviceSupportedIpCameras = new FenvoBex.TruNav.Client.DeviceIpCameras();
        	this.tabControlMain.SuspendLayout();
        	this.tabPageConnection.SuspendLayout();
        	this.tabPageDetails.SuspendLayout();
        	this.tabPageCapabilities.SuspendLayout();
        	this.tabPageCameras.SuspendLayout();
        	this.SuspendLayout();
        	// 
        	// buttonCancel
        	// 
        	this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        	this.buttonCancel.BackColor = System.Drawing.SystemColors.Control;
        	this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        	this.buttonCancel.Location = new System.Drawing.Point(340, 407);
        	this.buttonCancel.Name = "buttonCancel";
        	this.buttonCancel.Size = new System.Drawing.Size(75, 21);
        	this.buttonCancel.TabIndex = 1;
        	this.buttonCancel.Text = "Cancel";
        	this.buttonCancel.UseVisualStyleBackColor = true;
        	// 
        	// buttonOk
        	// 
        	this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        	this.buttonOk.BackColor = System.Drawing.SystemColors.Control;
        	this.buttonOk.Location = new System.Drawing.Point(259, 407);
        	this.buttonOk.Name = "buttonOk";
        	this.buttonOk.Size = new System.Drawing.Size(75, 21);
        	this.buttonOk.TabIndex = 0;
        	this.buttonOk.Text = "OK";
        	this.buttonOk.UseVisualStyleBackColor = true;
        	this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
        	// 
        	// tabControlMain
        	// 
        	this.tabControlMain.Controls.Add(this.tabPageConnection);
        	this.tabControlMain.Controls.Add(this.tabPageDetails);
        	this.tabControlMain.Controls.Add(this.tabPageCapabilities);
        	this.tabControlMain.Controls.Add(this.tabPageCameras);
        	this.tabControlMain.Location = new System.Drawing.Point(6, 6);
        	this.tabControlMain.Name = "tabControlMain";
        	this.tabControlMain.SelectedIndex = 0;
        	this.tabControlMain.Size = new System.Drawing.Size(409, 388);
        	this.tabControlMain.TabIndex = 0;
        	// 
        	// tabPageConnection
        	// 
        	this.tabPageConnection.BackColor = System.Drawing.SystemColors.Window;
        	this.tabPageConnection.Controls.Add(this.deviceConnection);
        	this.tabPageConnection.Location = new System.Drawing.Point(4, 22);
        	this.tabPageConnection.Name = "tabPageConnection";
        	this.tabPageConnection.Padding = new System.Windows.Forms.Padding(3);
        	this.tabPageConnection.Size = new System.Drawing.Size(401, 362);
        	this.tabPageConnection.TabIndex = 0;
        	this.tabPageConnection.Text = "Connection";
        	// 
        	// deviceConnection
        	// 
        	this.deviceConnection.BackColor = System.Drawing.Color.Transparent;
        	this.deviceConnection.Location = new System.Drawing.Point(-4, 0);
        	this.deviceConnection.Name = "deviceConnection";
        	this.deviceConnection.Size = new System.Drawing.Size(409, 284);
        	this.deviceConnection.TabIndex = 0;
        	this.deviceConnection.Tag = "Connection";
        	this.deviceConnection.TestConnection += new FenvoBex.TruNav.Client.DeviceConnection.UniversalHandler(this.deviceConnection_TestConnection);
        	// 
        	// tabPageDetails
        	// 
        	this.tabPageDetails.BackColor = System.Drawing.SystemColors.Window;
        	this.tabPageDetails.Controls.Add(this.deviceDetails);
        	this.tabPageDetails.Location = new System.Drawing.Point(4, 22);
        	this.tabPageDetails.Name = "tabPageDetails";
        	this.tabPageDetails.Padding = new System.Windows.Forms.Padding(3);
        	this.tabPageDetails.Size = new System.Drawing.Size(401, 424);
        	this.tabPageDetails.TabIndex = 0;
        	this.tabPageDetails.Text = "Details";
        	// 
        	// deviceDetails
        	// 
        	this.deviceDetails.BackColor = System.Drawing.Color.Transparent;
        	this.deviceDetails.CameraCount = 0;
        	this.deviceDetails.ContactCity = "";
        	this.deviceDetails.ContactName = "";
        	this.deviceDetails.ContactPhone = "";
        	this.deviceDetails.ContactRegionOrCountry = "";
        	this.deviceDetails.ContactStateOrProvince = "";
        	this.deviceDetails.ContactStreet = "";
        	this.deviceDetails.ContactZipOrPostalCode = "";
        	this.deviceDetails.DeviceTitle = "";
        	this.deviceDetails.Location = new System.Drawing.Point(-4, 0);
        	this.deviceDetails.Name = "deviceDetails";
        	this.deviceDetails.Notes = "";
        	this.deviceDetails.Size = new System.Drawing.Size(409, 424);
        	this.deviceDetails.TabIndex = 0;
        	this.deviceDetails.Tag = "Details";
        	// 
        	// tabPageCapabilities
        	// 
        	this.tabPageCapabilities.BackColor = System.Drawing.SystemColors.Window;
        	this.tabPageCapabilities.Controls.Add(this.deviceCapabilities);
        	this.tabPageCapabilities.Location = new System.Drawing.Point(4, 22);
        	this.tabPageCapabilities.Name = "tabPageCapabilities";
        	this.tabPageCapabilities.Padding = new System.Windows.Forms.Padding(3);
        	this.tabPageCapabilities.Size = new System.Drawing.Size(401, 424);
        	this.tabPageCapabilities.TabIndex = 1;
        	this.tabPageCapabilities.Text = "Capabilities";
        	// 
        	// deviceCapabilities
        	// 
        	this.deviceCapabilities.AutoScroll = true;
        	this.deviceCapabilities.BackColor = System.Drawing.Color.Transparent;
        	this.deviceCapabilities.ForeColor = System.Drawing.SystemColors.ControlText;
        	this.deviceCapabilities.Location = new System.Drawing.Point(5, 8);
        	this.deviceCapabilities.Name = "deviceCapabilities";
        	this.deviceCapabilities.Padding = new System.Windows.Forms.Padding(6);
        	this.deviceCapabilities.Size = new System.Drawing.Size(389, 409);
        	this.deviceCapabilities.TabIndex = 0;
        	this.deviceCapabilities.Tag = "Capabilities";
        	// 
        	// tabPageCameras
        	// 
        	this.tabPageCameras.Controls.Add(this.deviceSupportedIpCameras);
        	this.tabPageCameras.Location = new System.Drawing.Point(4, 22);
        	this.tabPageCameras.Name = "tabPageCameras";
        	this.tabPageCameras.Padding = new System.Windows.Forms.Padding(3);
        	this.tabPageCameras.Size = new System.Drawing.Size(401, 424);
        	this.tabPageCameras.TabIndex = 2;
        	this.tabPageCameras.Text = "Cameras";
        	this.tabPageCameras.UseVisualStyleBackColor = true;
        	// 
        	// deviceSupportedIpCameras
        	// 
        	this.deviceSupportedIpCameras.Dock = System.Windows.Forms.DockStyle.Fill;
        	this.deviceSupportedIpCameras.Location = new System.Drawing.Point(3, 3);
        	this.deviceSupportedIpCameras.Name = "deviceSupportedIpCameras";
        	this.deviceSupportedIpCameras.Size = new System.Drawing.Size(395, 418);
        	this.deviceSupportedIpCameras.TabIndex = 0;
        	// 
        	// FormDeviceProperties
        	// 
        	this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        	this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        	this.BackColor = System.Drawing.SystemColors.Control;
        	this.CancelButton = this.buttonCancel;
        	this.ClientSize = new System.Drawing.Size(421, 435);
        	this.Controls.Add(this.buttonCancel);
        	this.Controls.Add(this.buttonOk);
        	this.Controls.Add(this.tabControlMain);
        	this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        	this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
        	this.MaximizeBox = false;
        	this.MinimizeBox = false;
        	this.Name = "FormDeviceProperties";
        	this.ShowIcon = false;
        	this.ShowInTaskbar = false;
        	this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        	this.Text = "Device Properties";
        	this.Load += new System.EventHandler(this.FormDeviceProperties_Load);
        	this.VisibleChanged += new System.EventHandler(this.FormDeviceProperties_VisibleChanged);
        	this.tabControlMain.ResumeLayout(false);
        	this.tabPageConnection.ResumeLayout(false);
        	this.tabPageDetails.ResumeLayout(false);
        	this.tabPageCapabilities.ResumeLayout(false);
        	this.tabPageCameras.ResumeLayout(false);
        	this.ResumeLayout(false);

		}
        #endregion
    }
}
