/*
 * Runs a dialog where the user picks a device type and a source device, sees that device's
 * configuration control in the middle panel, and checks destination devices on the right. Choosing
 * a type selects the first connected device of that type. On a one-millisecond timer tick it then
 * asks the coordinator for a blank configuration control. Choosing a node in the source tree
 * instead asks the coordinator to retrieve that device's configuration, which comes back through
 * the ConfigurationDeviceBulkRetrieved event and is shown with its settings. _isBulkBlank decides
 * whether the control is requested with or without the device's settings, and
 * _retrievingDeviceConfiguration limits handling of the coordinator's Exception event to a pending
 * retrieval. The action buttons follow IsValid, and SourceDevice and CheckedDestinationDevices
 * expose the result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Hal = FenvoBex.Hal;
using Common = FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// The coordinator handlers subscribed in the constructor are removed in OnFormClosed, so a
    /// closed form stops reacting to coordinator events.
    /// </summary>
    public class FormDevicesConfigureBulk : Form
    {
        #region fields

        // Device types offered for bulk configuration.
        private Dictionary<int, string> _supportedDeviceTypes;
        /// <summary>
        /// When true, ShowConfigurationUi requests the control with null settings instead of the
        /// device's SettingsObject. Choosing a type or clicking Clear sets it; selecting a source
        /// node or a completed retrieval resets it.
        /// </summary>
        private bool _isBulkBlank = false;
        /// <summary>
        /// Set just before ConfigurationDeviceBulkRetrieve and cleared by the retrieved event or
        /// the exception handler. While false, exceptions raised by the coordinator are ignored by
        /// this form.
        /// </summary>
        private bool _retrievingDeviceConfiguration = false;
        /// <summary>
        /// One label reused by ShowMessage in place of the configuration control. Because it is not
        /// a UserControl, IsValid returns false while it is shown.
        /// </summary>
        private Label _labelMessage;

        #endregion

        #region properties

        /// <summary>
        /// Reading this property has a side effect. It passes the device and the panel's first
        /// control to ConfigurationDeviceBulkSaveState before returning the device, so each read
        /// repeats that call.
        /// </summary>
        public Hal.Device SourceDevice
        {
            get
            {
                // Null when no source device is set or the settings panel is empty, in which case
                // no save call is made.
                if (sourceTree.Device == null || panelMiddleBottom.Controls.Count == 0)
                {
                    return null;
                }

                // The as cast gives null when the panel's first control is the message label
                // rather than a configuration control.
                Builder.CoordinatorHal.ConfigurationDeviceBulkSaveState(sourceTree.Device, panelMiddleBottom.Controls[0] as UserControl);

                return sourceTree.Device;
            }
        }

        public List<Hal.Device> CheckedDestinationDevices
        {
            get { return destinationTree.DevicesChecked; }
        }

        #endregion

        #region constructor

        /// <summary>
        /// InitializeComponent must run first because LocalizeControls and the event wiring below
        /// all touch designer-created controls.
        /// </summary>
        public FormDevicesConfigureBulk()
            : base()
        {
            InitializeComponent();

            LocalizeControls();

            // Docked to fill so the message is centred across the whole settings panel when
            // ShowMessage adds it there.
            _labelMessage = new Label();
            _labelMessage.TextAlign = ContentAlignment.MiddleCenter;
            _labelMessage.Dock = DockStyle.Fill;

            _supportedDeviceTypes = new Dictionary<int, string>();

            sourceTree.Navigator.NodesSelectionChanged += new Navigator.NodesSelectionHandler(SourceNavigator_AfterSelect);
            // These subscriptions are on the shared coordinator, not on a child control, which is
            // why OnFormClosed removes them.
            Builder.CoordinatorHal.ConfigurationDeviceBulkRetrieved += new CoordinatorHal.DeviceHandler(CoordinatorHal_BulkConfigurationDeviceRetrieved);
            Builder.CoordinatorHal.Exception += new CoordinatorHal.ExceptionHandler(CoordinatorHal_Exception);

            destinationTree.CheckBoxChanged += new DeviceBrowser.NodeHandler(DestinationTree_CheckBoxChanged);

            // Set the destination device browser up for bulk configuration.
            destinationTree.Action = DeviceBrowser.ActionType.BulkConfiguration;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Runs after InitializeComponent, so these localized texts replace the designer's default
        /// captions.
        /// </summary>
        private void LocalizeControls()
        {
            Text = Common.CoordinatorText.GetText(Common.TextId.BulkConfigForm_Title);
            buttonConfigureNow.Text = Common.CoordinatorText.GetText(Common.TextId.BulkConfigForm_ButtonRunNow);
            buttonSchedule.Text = Common.CoordinatorText.GetText(Common.TextId.BulkConfigForm_ButtonSchedule);
            buttonCancel.Text = Common.CoordinatorText.GetText(Common.TextId.BulkConfigForm_ButtonCancel);
            buttonClear.Text = Common.CoordinatorText.GetText(Common.TextId.BulkConfigForm_ButtonClear);
            labelInstructions.Text = Common.CoordinatorText.GetText(Common.TextId.BulkConfigForm_Instructions);
            labelDeviceType.Text = Common.CoordinatorText.GetText(Common.TextId.BulkConfigForm_LabelDeviceType);
            groupBoxSource.Text = Common.CoordinatorText.GetText(Common.TextId.BulkConfigForm_GroupBoxSource);
            groupBoxSettings.Text = Common.CoordinatorText.GetText(Common.TextId.BulkConfigForm_GroupBoxSettings);
            groupBoxDestination.Text = Common.CoordinatorText.GetText(Common.TextId.BulkConfigForm_GroupBoxDestination);
        }


        /// <summary>
        /// InitializeComponent attaches this handler to both the form's Load and destinationTree's
        /// Load, which is why the count guard below is needed.
        /// </summary>
        private void FormDeviceConfigureBulk_Load(object sender, EventArgs e)
        {
            // This function is called more than once; only populate the first time.
            if (_supportedDeviceTypes.Count > 0)
            {
                return;
            }

            // Do not probe for supported device type here any longer to allow
            // bulk configuration to be called without connecting to device first.
            _supportedDeviceTypes.Add(-1, "All");
            // The "All" entry with key -1 is always added first, so it sits at index 0 in the
            // combo.
            foreach (Hal.DeviceType deviceType in Builder.CoordinatorHal.SupportedDeviceTypes)
            {
                // A type is kept only if it is not listed yet, has both configuration get and set,
                // and appears in the data store. Example: a type with get but no set is skipped,
                // and so is a type whose only stored device is disconnected.
                if (_supportedDeviceTypes.ContainsKey((int)deviceType) == false &&
                    DeviceTypeSupportsConfiguration(deviceType) == true &&
                    DataStoreContainsDeviceType(deviceType) == true)
                {
                    foreach (Hal.Device device in Builder.CoordinatorDataStore.Devices)
                    {
                        // Add a title for display formatting, and setup for bulk configuration.
                        if (device.Type == deviceType &&
                            _supportedDeviceTypes.ContainsValue(Hal.DeviceTypeConverter.GetDisplayText(deviceType)) == false && device.IsConnected)
                        {
                            // ContainsValue stops a second connected device of the same type from
                            // adding the display text again. It also skips a type whose display
                            // text is already listed under another key.
                            _supportedDeviceTypes.Add((int)deviceType, Hal.DeviceTypeConverter.GetDisplayText(deviceType));
                        }
                    }
                }
            }

            // Populate the combobox, primer it with the first available device type.
            comboBoxDeviceType.BeginUpdate();
            // The BindingSource enumerates the dictionary's key/value pairs, so the combo shows
            // Value and SelectedValue returns the int Key.
            comboBoxDeviceType.DataSource = new BindingSource(_supportedDeviceTypes, null);
            comboBoxDeviceType.DisplayMember = "Value";
            comboBoxDeviceType.ValueMember = "Key";
            // With only the "All" entry, Items.Count is 1 and the combo is disabled.
            comboBoxDeviceType.Enabled = comboBoxDeviceType.Items.Count > 1;
            comboBoxDeviceType.EndUpdate();
            // Setting SelectedIndex in code does not raise SelectionChangeCommitted, hence the
            // direct call below. With index 0 the value is -1, so that handler returns at once.
            comboBoxDeviceType.SelectedIndex = 0;

            // Load the first device.
            comboBoxDeviceType_SelectionChangeCommitted(null, EventArgs.Empty);

            // The settings panel is still empty here, so IsValid disables both action buttons.
            EnableControls();
        }

        // Check to see if a device type supports configuration
        private bool DeviceTypeSupportsConfiguration(Hal.DeviceType deviceType)
        {
            // Both get and set must be true. A device type that can only be read is left out of
            // the type list.
            Hal.DeviceCapabilities deviceCapabilities = Builder.CoordinatorHal.GetDeviceCapabilities(deviceType);
            
            // Check to see if the device supports configuration get/set.
            if (deviceCapabilities.ConfigurationGet == true &&
                deviceCapabilities.ConfigurationSet == true)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        // Check to see if the device configuration exists in the datastore
        private bool DataStoreContainsDeviceType(Hal.DeviceType deviceType)
        {
            // Connection state is not checked here; the Load loop checks IsConnected separately.
            foreach (Hal.Device device in Builder.CoordinatorDataStore.Devices)
            {
                if (device.Type == deviceType)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The retrieved configuration arrives through the ConfigurationDeviceBulkRetrieved event.
        /// If the call itself throws, the error message replaces the retrieving message and the
        /// failure is logged.
        /// </summary>
        private void LoadConfigurationFromSourceDevice(Hal.Device device)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                ShowMessage(Common.CoordinatorText.GetText(Common.TextId.BulkConfigForm_RetrievingSettings));
                Builder.FormMain.ShowStatusMessage(Common.CoordinatorText.GetText(Common.TextId.BulkConfigForm_QueryingDeviceForConfig));
                // The flag is set before the call, so a coordinator Exception event raised during
                // it is already handled by CoordinatorHal_Exception.
                _retrievingDeviceConfiguration = true;
                Builder.CoordinatorHal.ConfigurationDeviceBulkRetrieve(device);
            }
            catch (Exception exception)
            {
                ShowMessage(Common.CoordinatorText.GetText(Common.TextId.BulkConfigForm_ErrorRetrievingSettings));
                Common.CoordinatorLogging.LogError("ConfigurationDeviceBulkRetrieve call failed", exception);
                Cursor.Current = Cursors.Default;
            }

        }

        /// <summary>
        /// Handles every ConfigurationDeviceBulkRetrieved the coordinator raises while subscribed,
        /// with no check that the device is the current source.
        /// </summary>
        private void CoordinatorHal_BulkConfigurationDeviceRetrieved(Hal.Device device)
        {
            Cursor.Current = Cursors.Default;
            Builder.FormMain.ShowStatusMessage("");
            // ShowConfigurationUi reads _isBulkBlank as it stands now; the reset to false comes
            // after it.
            ShowConfigurationUi(device);

            _isBulkBlank = false;
            _retrievingDeviceConfiguration = false;
        }

        // Handle exceptions raised while retrieving the configuration
        private void CoordinatorHal_Exception(Exception exception)
        {
            // The coordinator is shared, so exceptions unrelated to a retrieval from this form are
            // ignored here.
            if (_retrievingDeviceConfiguration == false)
            {
                return;
            }

            _retrievingDeviceConfiguration = false;
            Cursor.Current = Cursors.Default;
            ShowMessage(Common.CoordinatorText.GetText(Common.TextId.BulkConfigForm_ErrorRetrievingSettings));
        }

        // Clear the configuration panel and show a message
        private void ShowMessage(string message)
        {
            // Clearing first makes the label the only control, so panelMiddleBottom.Controls[0] is
            // the label afterwards.
            panelMiddleBottom.Controls.Clear();

            _labelMessage.Text = message;
            panelMiddleBottom.Controls.Add(_labelMessage);
            // Update paints the label right away, before the caller continues its work on the UI
            // thread.
            this.Update();
        }

        // Show the configuration UI from a device.
        private void ShowConfigurationUi(Hal.Device device)
        {
            // The loading label stays in the panel if no control comes back, which keeps IsValid
            // false.
            ShowMessage(Common.CoordinatorText.GetText(Common.TextId.BulkConfigForm_Loading));

            // Retrieve the device configuration UI, without settings in bulk blank mode.
            UserControl ui;
            if (_isBulkBlank == true)
            {
                // Null settings give a control with no values taken from the device.
                ui = Builder.CoordinatorHal.ConfigurationDeviceBulkGetUi(device, null);
            }
            else
            {
                ui = Builder.CoordinatorHal.ConfigurationDeviceBulkGetUi(device, device.SettingsObject);
            }

            Cursor.Current = Cursors.Default;

            // Device does not support configuration.
            if (ui == null)
            {
                // Returning after the message box leaves the loading label in the panel and does
                // not re-enable the buttons.
                MessageBox.Show(
                    string.Format(Common.CoordinatorText.GetText(Common.TextId.BulkConfigForm_NotSupported), device.Title), 
                    Common.CoordinatorText.GetText(Common.TextId.Main_Title));

                return;
            }

            // Configuration retrieved from source device. Add it to the panel.
            panelMiddleBottom.Controls.Clear();
            panelMiddleBottom.Controls.Add(ui);
            // The buttons were disabled while the message label was shown.
            EnableControls();
        }

        /// <summary>
        /// SelectedValue is the boxed int key, cast to the device type. The "All" key of -1 returns
        /// before touching the source, destination or panel.
        /// </summary>
        private void comboBoxDeviceType_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Retrieve the device from the data store.
            Hal.DeviceType deviceType = (Hal.DeviceType)comboBoxDeviceType.SelectedValue;

            if ((int)deviceType < 0)
            {
                return;
            }

            // This is null when no connected device of the type is in the data store. The timer
            // tick then returns without loading a control.
            sourceTree.Device = GetFirstDeviceByType(deviceType);

            // Clear the settings panel when a new source type is chosen.
            panelMiddleBottom.Controls.Clear();
            if (comboBoxDeviceType.SelectedIndex == 0)
            {
                destinationTree.Navigator.TreeNodeDevices.Nodes.Clear();
                EnableControls();
                return;
            }

            // Blank config. Will default for send all globals.
            _isBulkBlank = true;
            // The destination browser is given the same device the source tree now holds.
            destinationTree.Device = sourceTree.Device;

            EnableControls();

            // Force a timer event to load the UI. This gives it a chance to fully render before the
            // config comes in, and makes the UI more responsive.
            timerDeviceSelection.Start();
        }

        /// <summary>
        /// Stopping first makes the one-millisecond timer fire once per Start.
        /// </summary>
        private void timerDeviceSelection_Tick(object sender, EventArgs e)
        {
            timerDeviceSelection.Stop();

            if (sourceTree.Device == null)
            {
                return;
            }

            // Set the cursor to busy from now on until the call to show the UI is done.
            Application.UseWaitCursor = true;
            // DoEvents processes pending messages, so the wait cursor shows before
            // ShowConfigurationUi blocks the UI thread.
            Application.DoEvents();

            ShowConfigurationUi(sourceTree.Device);

            Application.UseWaitCursor = false;
        }

        /// <summary>
        /// Populate rebuilds the destination tree. The timer then reloads the control for
        /// sourceTree.Device with null settings, because _isBulkBlank is set to true.
        /// </summary>
        private void buttonClear_Click(object sender, EventArgs e)
        {
            destinationTree.Populate();
            EnableControls();

            _isBulkBlank = true;
            timerDeviceSelection.Start();
        }

        /// <summary>
        /// Only the first selected node is used, and nodes whose Tag is not a device are ignored.
        /// </summary>
        private void SourceNavigator_AfterSelect(List<TreeNode> selectedNodes)
        {
            try
            {
                if (selectedNodes.Count == 0)
                {
                    return;
                }

                if (selectedNodes[0].Tag is Hal.Device)
                {
                    Hal.Device device = selectedNodes[0].Tag as Hal.Device;
                    if (device == null)
                    {
                        return;
                    }

                    destinationTree.Device = device;
                    destinationTree.Update();

                    // Cleared before the retrieval so the retrieved control is built with the
                    // device's own settings.
                    _isBulkBlank = false;

                    // Retrieve the configuration of the selected source device.
                    LoadConfigurationFromSourceDevice(device);

                    Cursor.Current = Cursors.WaitCursor;
                    Builder.FormMain.ShowStatusMessage(Common.CoordinatorText.GetText(Common.TextId.BulkConfigForm_QueryingSourceDevice));
                    Builder.FormMain.ShowStatusMessage("");

                    EnableControls();
                }
            }
            catch
            {
                // Any exception in this handler ends here and is reported only on the main form's
                // status bar.
                Builder.FormMain.ShowStatusMessageError(Common.CoordinatorText.GetText(Common.TextId.BulkConfigForm_ErrorQueryingSourceDevice));
            }
            finally
            {
                // This runs on every path, so the cursor returns to default even after the wait
                // cursor set above.
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Checking or unchecking a destination changes DevicesChecked, which IsValid depends on.
        /// </summary>
        private void DestinationTree_CheckBoxChanged(TreeNode node)
        {
            EnableControls();
        }

        // Retrieve the first device of the specified type
        private Hal.Device GetFirstDeviceByType(Hal.DeviceType deviceType)
        {
            // Takes the first match in data store order that is both of the requested type and
            // connected.
            foreach (Hal.Device device in Builder.CoordinatorDataStore.Devices)
            {
                if (device.Type == deviceType && device.IsConnected)
                {
                    return device;
                }
            }

            // Device wasn't found
            return null;
        }

        /// <summary>
        /// IsValid is read twice, and each read clears the error provider and may set its icon
        /// again.
        /// </summary>
        private void EnableControls()
        {
            buttonConfigureNow.Enabled = IsValid;
            buttonSchedule.Enabled = IsValid;
        }

        #endregion

        #region accessors

        /// <summary>
        /// Reading this clears the error provider and, when invalid, sets an icon on
        /// buttonConfigureNow. Example: one destination checked but the loading label shown gives
        /// false, with the no-destinations text.
        /// </summary>
        public bool IsValid
        {
            get
            {
                errorProvider.Clear();

                // At least one device must be selected (checked) for bulk upload.
                if (destinationTree.DevicesChecked.Count == 0 || panelMiddleBottom.Controls.Count == 0 || !(panelMiddleBottom.Controls[0] is UserControl))
                {
                    errorProvider.SetError(buttonConfigureNow, Common.CoordinatorText.GetText(Common.TextId.BulkConfigForm_NoDestinations));
                    errorProvider.SetIconAlignment(buttonConfigureNow, ErrorIconAlignment.TopLeft);

                    return false;
                }

                return true;
            }
        }

        #endregion

        #region windows form designer auto controls

        /// <summary>
        /// Owns the error provider and the timer, so Dispose releases both through it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Panel panelLeft;
        private ComboBox comboBoxDeviceType;
        private Panel panelTop;
        private Panel panelMiddleBottom;
        private Panel panelMiddleTop;
        private Button buttonClear;
        private Label labelDeviceType;
        private Label labelInstructions;
        private GroupBox groupBoxSource;
        private Panel panelMiddle;
        private GroupBox groupBoxSettings;
        private Panel panelRight;
        private GroupBox groupBoxDestination;
        private Panel panelLeftBottom;
        private Panel panelLeftTop;
        private Panel panelMiddleTopRight;
        private Splitter splitterLeft;
        private Splitter splitterRight;
        private DeviceBrowser sourceTree;
        private DeviceBrowser destinationTree;
        private Button buttonCancel;
        private Panel panelBottom;
        private Panel dialogPanelBorder;
        public Button buttonSchedule;
        public Button buttonConfigureNow;

        private ErrorProvider errorProvider;
        // Timer to force a short delay before the configuration UI is loaded. This lets the form
        // render first, and makes the UI more responsive.
        private Timer timerDeviceSelection;

        /// <summary>
        /// Disposing the container also disposes the timer, so no tick can reach a disposed form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // The dialog is shown modally and not disposed by its caller, so the coordinator's
        // handlers are removed when it closes.
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Removing works with a new delegate because delegate equality compares the target and
            // the method, not the instance.
            Builder.CoordinatorHal.ConfigurationDeviceBulkRetrieved -= new CoordinatorHal.DeviceHandler(CoordinatorHal_BulkConfigurationDeviceRetrieved);
            Builder.CoordinatorHal.Exception -= new CoordinatorHal.ExceptionHandler(CoordinatorHal_Exception);
            base.OnFormClosed(e);
        }

        /// <summary>
        /// Attaches FormDeviceConfigureBulk_Load to both the form and destinationTree's Load. It
        /// sets the timer interval to 1 ms and shows checkboxes only in the destination tree.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDevicesConfigureBulk));
            this.comboBoxDeviceType = new System.Windows.Forms.ComboBox();
            this.labelDeviceType = new System.Windows.Forms.Label();
            this.panelLeft = new System.Windows.Forms.Panel();
            this.groupBoxSource = new System.Windows.Forms.GroupBox();
            this.panelLeftBottom = new System.Windows.Forms.Panel();
            this.panelLeftTop = new System.Windows.Forms.Panel();
            this.panelMiddleBottom = new System.Windows.Forms.Panel();
            this.panelMiddleTop = new System.Windows.Forms.Panel();
            this.labelInstructions = new System.Windows.Forms.Label();
            this.panelMiddleTopRight = new System.Windows.Forms.Panel();
            this.buttonClear = new System.Windows.Forms.Button();
            this.panelTop = new System.Windows.Forms.Panel();
            this.panelMiddle = new System.Windows.Forms.Panel();
            this.groupBoxSettings = new System.Windows.Forms.GroupBox();
            this.splitterRight = new System.Windows.Forms.Splitter();
            this.panelRight = new System.Windows.Forms.Panel();
            this.groupBoxDestination = new System.Windows.Forms.GroupBox();
            this.splitterLeft = new System.Windows.Forms.Splitter();
            this.buttonSchedule = new System.Windows.Forms.Button();
            this.buttonConfigureNow = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.dialogPanelBorder = new System.Windows.Forms.Panel();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.timerDeviceSelection = new System.Windows.Forms.Timer(this.components);
            this.destinationTree = new FenvoBex.TruNav.Client.DeviceBrowser();
            this.sourceTree = new FenvoBex.TruNav.Client.DeviceBrowser();
            this.panelLeft.SuspendLayout();
            this.groupBoxSource.SuspendLayout();
            this.panelLeftBottom.SuspendLayout();
            this.panelLeftTop.SuspendLayout();
            this.panelMiddleTop.SuspendLayout();
            this.panelMiddleTopRight.SuspendLayout();
            this.panelTop.SuspendLayout();
            this.panelMiddle.SuspendLayout();
            this.groupBoxSettings.SuspendLayout();
            this.panelRight.SuspendLayout();
            this.groupBoxDestination.SuspendLayout();
            this.panelBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // comboBoxDeviceType
            // 
            this.comboBoxDeviceType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDeviceType.FormattingEnabled = true;
            this.comboBoxDeviceType.Location = new System.Drawing.Point(79, 5);
            this.comboBoxDeviceType.Name = "comboBoxDeviceType";
            this.comboBoxDeviceType.Size = new System.Drawing.Size(121, 21);
            this.comboBoxDeviceType.TabIndex = 0;
            this.comboBoxDeviceType.SelectionChangeCommitted += new System.EventHandler(this.comboBoxDeviceType_SelectionChangeCommitted);
            // 
            // labelDeviceType
            // 
            this.labelDeviceType.AutoSize = true;
            this.labelDeviceType.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelDeviceType.Location = new System.Drawing.Point(6, 8);
            this.labelDeviceType.Name = "labelDeviceType";
            this.labelDeviceType.Size = new System.Drawing.Size(68, 13);
            this.labelDeviceType.TabIndex = 15;
            this.labelDeviceType.Text = "Device Type";
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.groupBoxSource);
            this.panelLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelLeft.Location = new System.Drawing.Point(10, 10);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(214, 599);
            this.panelLeft.TabIndex = 12;
            // 
            // groupBoxSource
            // 
            this.groupBoxSource.Controls.Add(this.panelLeftBottom);
            this.groupBoxSource.Controls.Add(this.panelLeftTop);
            this.groupBoxSource.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxSource.Location = new System.Drawing.Point(0, 0);
            this.groupBoxSource.Name = "groupBoxSource";
            this.groupBoxSource.Size = new System.Drawing.Size(214, 599);
            this.groupBoxSource.TabIndex = 0;
            this.groupBoxSource.TabStop = false;
            this.groupBoxSource.Text = "Source";
            // 
            // panelLeftBottom
            // 
            this.panelLeftBottom.Controls.Add(this.sourceTree);
            this.panelLeftBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelLeftBottom.Location = new System.Drawing.Point(3, 47);
            this.panelLeftBottom.Name = "panelLeftBottom";
            this.panelLeftBottom.Size = new System.Drawing.Size(208, 549);
            this.panelLeftBottom.TabIndex = 17;
            // 
            // panelLeftTop
            // 
            this.panelLeftTop.Controls.Add(this.comboBoxDeviceType);
            this.panelLeftTop.Controls.Add(this.labelDeviceType);
            this.panelLeftTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelLeftTop.Location = new System.Drawing.Point(3, 16);
            this.panelLeftTop.Name = "panelLeftTop";
            this.panelLeftTop.Size = new System.Drawing.Size(208, 31);
            this.panelLeftTop.TabIndex = 16;
            // 
            // panelMiddleBottom
            // 
            this.panelMiddleBottom.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelMiddleBottom.AutoScroll = true;
            this.panelMiddleBottom.AutoScrollMargin = new System.Drawing.Size(5, 5);
            this.panelMiddleBottom.Location = new System.Drawing.Point(3, 76);
            this.panelMiddleBottom.Name = "panelMiddleBottom";
            this.panelMiddleBottom.Size = new System.Drawing.Size(539, 520);
            this.panelMiddleBottom.TabIndex = 1;
            // 
            // panelMiddleTop
            // 
            this.panelMiddleTop.Controls.Add(this.labelInstructions);
            this.panelMiddleTop.Controls.Add(this.panelMiddleTopRight);
            this.panelMiddleTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelMiddleTop.Location = new System.Drawing.Point(3, 16);
            this.panelMiddleTop.Name = "panelMiddleTop";
            this.panelMiddleTop.Size = new System.Drawing.Size(539, 60);
            this.panelMiddleTop.TabIndex = 0;
            // 
            // labelInstructions
            // 
            this.labelInstructions.AutoEllipsis = true;
            this.labelInstructions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelInstructions.ForeColor = System.Drawing.Color.Teal;
            this.labelInstructions.Location = new System.Drawing.Point(0, 0);
            this.labelInstructions.Name = "labelInstructions";
            this.labelInstructions.Size = new System.Drawing.Size(444, 60);
            this.labelInstructions.TabIndex = 12;
            this.labelInstructions.Text = resources.GetString("labelInstructions.Text");
            this.labelInstructions.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelMiddleTopRight
            // 
            this.panelMiddleTopRight.Controls.Add(this.buttonClear);
            this.panelMiddleTopRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelMiddleTopRight.Location = new System.Drawing.Point(444, 0);
            this.panelMiddleTopRight.Name = "panelMiddleTopRight";
            this.panelMiddleTopRight.Size = new System.Drawing.Size(95, 60);
            this.panelMiddleTopRight.TabIndex = 13;
            // 
            // buttonClear
            // 
            this.buttonClear.BackColor = System.Drawing.SystemColors.Control;
            this.buttonClear.Location = new System.Drawing.Point(13, 20);
            this.buttonClear.Name = "buttonClear";
            this.buttonClear.Size = new System.Drawing.Size(75, 21);
            this.buttonClear.TabIndex = 4;
            this.buttonClear.Text = "Clear";
            this.buttonClear.UseVisualStyleBackColor = true;
            this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.panelMiddle);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(984, 619);
            this.panelTop.TabIndex = 13;
            // 
            // panelMiddle
            // 
            this.panelMiddle.Controls.Add(this.groupBoxSettings);
            this.panelMiddle.Controls.Add(this.splitterRight);
            this.panelMiddle.Controls.Add(this.panelRight);
            this.panelMiddle.Controls.Add(this.splitterLeft);
            this.panelMiddle.Controls.Add(this.panelLeft);
            this.panelMiddle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMiddle.Location = new System.Drawing.Point(0, 0);
            this.panelMiddle.MinimumSize = new System.Drawing.Size(100, 100);
            this.panelMiddle.Name = "panelMiddle";
            this.panelMiddle.Padding = new System.Windows.Forms.Padding(10);
            this.panelMiddle.Size = new System.Drawing.Size(984, 619);
            this.panelMiddle.TabIndex = 15;
            // 
            // groupBoxSettings
            // 
            this.groupBoxSettings.Controls.Add(this.panelMiddleBottom);
            this.groupBoxSettings.Controls.Add(this.panelMiddleTop);
            this.groupBoxSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxSettings.Location = new System.Drawing.Point(229, 10);
            this.groupBoxSettings.Name = "groupBoxSettings";
            this.groupBoxSettings.Size = new System.Drawing.Size(545, 599);
            this.groupBoxSettings.TabIndex = 0;
            this.groupBoxSettings.TabStop = false;
            this.groupBoxSettings.Text = "Settings";
            // 
            // splitterRight
            // 
            this.splitterRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.splitterRight.Location = new System.Drawing.Point(774, 10);
            this.splitterRight.Name = "splitterRight";
            this.splitterRight.Size = new System.Drawing.Size(5, 599);
            this.splitterRight.TabIndex = 17;
            this.splitterRight.TabStop = false;
            // 
            // panelRight
            // 
            this.panelRight.Controls.Add(this.groupBoxDestination);
            this.panelRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelRight.Location = new System.Drawing.Point(779, 10);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(195, 599);
            this.panelRight.TabIndex = 16;
            // 
            // groupBoxDestination
            // 
            this.groupBoxDestination.Controls.Add(this.destinationTree);
            this.groupBoxDestination.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxDestination.Location = new System.Drawing.Point(0, 0);
            this.groupBoxDestination.Name = "groupBoxDestination";
            this.groupBoxDestination.Size = new System.Drawing.Size(195, 599);
            this.groupBoxDestination.TabIndex = 0;
            this.groupBoxDestination.TabStop = false;
            this.groupBoxDestination.Text = "Destination";
            // 
            // splitterLeft
            // 
            this.splitterLeft.Location = new System.Drawing.Point(224, 10);
            this.splitterLeft.Name = "splitterLeft";
            this.splitterLeft.Size = new System.Drawing.Size(5, 599);
            this.splitterLeft.TabIndex = 13;
            this.splitterLeft.TabStop = false;
            // 
            // buttonSchedule
            // 
            this.buttonSchedule.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSchedule.Location = new System.Drawing.Point(818, 12);
            this.buttonSchedule.Name = "buttonSchedule";
            this.buttonSchedule.Size = new System.Drawing.Size(75, 21);
            this.buttonSchedule.TabIndex = 2;
            this.buttonSchedule.Text = "Schedule";
            this.buttonSchedule.UseVisualStyleBackColor = true;
            // 
            // buttonConfigureNow
            // 
            this.buttonConfigureNow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonConfigureNow.Location = new System.Drawing.Point(707, 12);
            this.buttonConfigureNow.Name = "buttonConfigureNow";
            this.buttonConfigureNow.Size = new System.Drawing.Size(105, 21);
            this.buttonConfigureNow.TabIndex = 1;
            this.buttonConfigureNow.Text = "Configure Now";
            this.buttonConfigureNow.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(899, 12);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 21);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // panelBottom
            // 
            this.panelBottom.BackColor = System.Drawing.SystemColors.Control;
            this.panelBottom.Controls.Add(this.dialogPanelBorder);
            this.panelBottom.Controls.Add(this.buttonCancel);
            this.panelBottom.Controls.Add(this.buttonConfigureNow);
            this.panelBottom.Controls.Add(this.buttonSchedule);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 619);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(984, 43);
            this.panelBottom.TabIndex = 12;
            // 
            // dialogPanelBorder
            // 
            this.dialogPanelBorder.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.dialogPanelBorder.Dock = System.Windows.Forms.DockStyle.Top;
            this.dialogPanelBorder.Location = new System.Drawing.Point(0, 0);
            this.dialogPanelBorder.Name = "dialogPanelBorder";
            this.dialogPanelBorder.Size = new System.Drawing.Size(984, 1);
            this.dialogPanelBorder.TabIndex = 4;
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // timerDeviceSelection
            // 
            this.timerDeviceSelection.Interval = 1;
            this.timerDeviceSelection.Tick += new System.EventHandler(this.timerDeviceSelection_Tick);
            // 
            // destinationTree
            // 
            this.destinationTree.Device = null;
            this.destinationTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.destinationTree.Location = new System.Drawing.Point(3, 16);
            this.destinationTree.Name = "destinationTree";
            this.destinationTree.PreventMultipleDevicesChecked = false;
            this.destinationTree.ShowCheckBoxes = true;
            this.destinationTree.Size = new System.Drawing.Size(189, 580);
            this.destinationTree.TabIndex = 0;
            this.destinationTree.Load += new System.EventHandler(this.FormDeviceConfigureBulk_Load);
            // 
            // sourceTree
            // 
            this.sourceTree.Device = null;
            this.sourceTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sourceTree.Location = new System.Drawing.Point(0, 0);
            this.sourceTree.Name = "sourceTree";
            this.sourceTree.PreventMultipleDevicesChecked = true;
            this.sourceTree.ShowCheckBoxes = false;
            this.sourceTree.Size = new System.Drawing.Size(208, 549);
            this.sourceTree.TabIndex = 0;
            // 
            // FormDevicesConfigureBulk
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(984, 662);
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.panelBottom);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(700, 500);
            this.Name = "FormDevicesConfigureBulk";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Bulk Configuration";
            this.Load += new System.EventHandler(this.FormDeviceConfigureBulk_Load);
            this.panelLeft.ResumeLayout(false);
            this.groupBoxSource.ResumeLayout(false);
            this.panelLeftBottom.ResumeLayout(false);
            this.panelLeftTop.ResumeLayout(false);
            this.panelLeftTop.PerformLayout();
            this.panelMiddleTop.ResumeLayout(false);
            this.panelMiddleTopRight.ResumeLayout(false);
            this.panelTop.ResumeLayout(false);
            this.panelMiddle.ResumeLayout(false);
            this.groupBoxSettings.ResumeLayout(false);
            this.panelRight.ResumeLayout(false);
            this.groupBoxDestination.ResumeLayout(false);
            this.panelBottom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
