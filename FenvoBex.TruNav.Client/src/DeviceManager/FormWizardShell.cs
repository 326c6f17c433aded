/*
 * Runs a multi-step device setup wizard in one window by swapping user controls into the top cell
 * of baseLayout while the fixed bottom row holds the status label and the Previous and Next
 * buttons. Each Load* method shows one screen, and SetLayout records the matching WizardState in
 * currentState. The click handlers branch on currentState to choose the next or previous screen.
 * The selected recorder, the camera list and the two lists of devices that still need activation
 * or a password are kept in fields across steps. They are cleared when the user goes back to
 * device selection or closes the form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using FenvoBex.TruNav.Common;

namespace DeviceManager
{
    public partial class FormWizardShell : Form
    {
        #region Private
        
		// Current wizard state
        private WizardState currentState;
        
		// Sub Forms
        private StorageCalculatorControl storageCalc;
        private SummaryPage wizardSummary;
        private SystemBuilder systemBuilder;
        private DeviceActivate activateDevice;
        private DeviceChangeIp changeIp;
        private Complete completeScreen;
        /// <summary>
        /// Both click handlers act only when this equals WizardOption.SelectDevices; for any other
        /// value, Next and Previous do nothing.
        /// </summary>
        private WizardOption currentWizard;
        /// <summary>
        /// Set from systemBuilder.Recorder when the user leaves the selection screen. It is set to
        /// null when going back to selection or on close, and LoadStorageCalc tests it for null.
        /// </summary>
        private Device recorder;
        private List<Device> cameras;

		// Devices which has not been activated
        private List<Device> devicesNeedsActivation = new List<Device>();
        
		// Devices which has been activated but still needs to enter credentials (password)
		private List<Device> devicesNeedsCredentials = new List<Device>();

        /// <summary>
        /// Created unsignaled. It is Set by the EnableNext, ActivateComplete and ChangeIpComplete
        /// handlers, and an AutoResetEvent releases a single waiter per Set.
        /// </summary>
        private AutoResetEvent waitEvent;

        #endregion

        #region Public Functions
        /// <summary>
        /// Builds each child screen once and wires its events here, so each Load* call reuses the
        /// same instance; only the storage calculator is rebuilt later. The coordinator starts
        /// listening before any screen is shown.
        /// </summary>
        public FormWizardShell()
        {
            InitializeComponent();

            waitEvent = new AutoResetEvent(false);
            cameras = new List<Device>();
            
			// Initial Storage Calculation control
			storageCalc = new StorageCalculatorControl();
            storageCalc.Dock = DockStyle.Fill;

            // Initial wizard summary
            wizardSummary = new SummaryPage();
            wizardSummary.Dock = DockStyle.Fill;

            // Initial system builder
            systemBuilder = new SystemBuilder();
            systemBuilder.Dock = DockStyle.Fill;
            systemBuilder.EnableNext += new SystemBuilder.EnableNextHandler(Wizard_EnableNext);

            changeIp = new DeviceChangeIp();
            changeIp.Dock = DockStyle.Fill;
            changeIp.ChangeIpComplete += new EventHandler(ChangeIp_ChangeIpComplete);
            changeIp.Busy += new DeviceChangeIp.BusytHandler(Device_Busy);
            changeIp.EnableNext += new DeviceChangeIp.EnableNextHandler(Wizard_EnableNext);

            completeScreen = new Complete();
            completeScreen.Dock = DockStyle.Fill;
            completeScreen.Busy += new Complete.BusytHandler(Device_Busy);

            activateDevice = new DeviceActivate();
            activateDevice.Dock = DockStyle.Fill;
            activateDevice.ActivateComplete += new EventHandler(ActivateDevice_ActivateComplete);
            activateDevice.EnableNext += new DeviceActivate.EnableNextHandler(Wizard_EnableNext);
            activateDevice.Busy += new DeviceActivate.BusytHandler(Device_Busy);

            Builder.CoordinatorDeviceManager.StartListening();
            LoadGraphics();
            LocalizeControls();
        }
        #endregion

        #region Ctrl Layout and wizard logic

        /// <summary>
        /// The state argument is not read. When busy ends, the status text is chosen from
        /// currentState, so callers must update the state before clearing busy. For example,
        /// HandleSummary calls LoadComplete before Device_Busy(..., false), so the label ends up
        /// empty.
        /// </summary>
        private void Device_Busy(WizardState state, bool isBusy)
        {
            if (isBusy)
            {
                labelStatusMessage.Text = CoordinatorText.GetText(TextId.DeviceSearchInProgressMessage);
                labelStatusMessage.Visible = true;
                this.Cursor = Cursors.WaitCursor;
            }
            else
            {
                switch (currentState)
                {
                    case WizardState.DeviceSelection:
                        labelStatusMessage.Text = CoordinatorText.GetText(TextId.WizardStatusMessageDeviceSelection);
                        break;

                    case WizardState.ActivateDevice:
                        labelStatusMessage.Text = CoordinatorText.GetText(TextId.WizardStatusMessageActivateDevice);
                        break;

                    case WizardState.DeviceCredentials:
                        labelStatusMessage.Text = CoordinatorText.GetText(TextId.WizardStatusMessageDeviceCredentials);
                        break;

                    case WizardState.ChangeIpDevice:
                        labelStatusMessage.Text = CoordinatorText.GetText(TextId.WizardStatusMessageChangeIp);
                        break;

                    case WizardState.Summary:
                        labelStatusMessage.Text = CoordinatorText.GetText(TextId.WizardStatusMessageSummary);
                        break;
                    
                    case WizardState.SetupParameters:
                    case WizardState.Complete:
                        labelStatusMessage.Text = string.Empty;
                        break;

                    default:
                        break;
                }

                this.Cursor = Cursors.Default;
            }
        }
        
		/// <summary>
		/// Shared by the builder, activation and IP-change screens, so any of them can toggle the
		/// Next button directly.
		/// </summary>
		private void Wizard_EnableNext(WizardState state, bool enableNext)
        {
            EnableNextButton(enableNext);
            waitEvent.Set();
        }

        /// <summary>
        /// Enabled and disabled looks differ by both background image and colour; the disabled
        /// colour matches the designer default of 40,40,40.
        /// </summary>
        private void EnableNextButton(bool enable)
        {
            if (enable)
            {
                buttonNext.BackgroundImage = Builder.CoordinatorDeviceManager.GetBitMapImage("ButtonBackground.PNG");
                buttonNext.BackColor = Color.ForestGreen;
            }
            else
            {
                buttonNext.BackgroundImage = Builder.CoordinatorDeviceManager.GetBitMapImage("ButtonBackgroundGray.PNG");
                buttonNext.BackColor = Color.FromArgb(40, 40, 40);
            }

            buttonNext.Enabled = enable;
        }

        private void ActivateDevice_ActivateComplete(object sender, EventArgs e)
        {
            waitEvent.Set();
        }
        
        private void ChangeIp_ChangeIpComplete(object sender, EventArgs e)
        {
            waitEvent.Set();
        }

        private void DeviceSelection_NavigateHome()
        {
            currentState = WizardState.Start;
            this.Visible = false;
        }

		// Load some bitmap pictures which will be used.
        private void LoadGraphics()
        {
            Icon = Builder.CoordinatorDeviceManager.GetIcon("Icon.ico");
            buttonNext.BackgroundImage = Builder.CoordinatorDeviceManager.GetBitMapImage("ButtonBackgroundGray.PNG");
            buttonPrevious.BackgroundImage = Builder.CoordinatorDeviceManager.GetBitMapImage("ButtonBackground.PNG");
        }

		// Localize texts which will be shown
        private void LocalizeControls()
        {
            Text = CoordinatorText.GetText(TextId.WizardTitle);
            buttonNext.Text = CoordinatorText.GetText(TextId.WizardNext);
            buttonPrevious.Text = CoordinatorText.GetText(TextId.WizardPrevious);
        }

		// Load Recorder selection screen and disable next button
        private void LoadSelectRecorder()
        {
            EnableNextButton(false);
            systemBuilder.LoadDevices();
            // SetLayout runs after LoadDevices so the screen is filled before it is put in place
            // and currentState becomes DeviceSelection.
            SetLayout(systemBuilder, WizardState.DeviceSelection, false);
            buttonPrevious.Visible = false;
            buttonNext.Text = CoordinatorText.GetText(TextId.WizardNext);
            labelStatusMessage.Text = CoordinatorText.GetText(TextId.WizardStatusMessageDeviceSelection);
        }

		// Load Device (Recorders/Cameras) IP change screen
        private void LoadChangeIpAddress()
        {
            changeIp.Activate = false;
            labelStatusMessage.Text = CoordinatorText.GetText(TextId.WizardStatusMessageChangeIp);
            changeIp.UpdateDeviceList();
            SetLayout(changeIp, WizardState.ChangeIpDevice, false);
            buttonNext.Text = CoordinatorText.GetText(TextId.WizardNext);
            // Sizes the form to the child's minimum size plus 20 pixels of width and 80 of height;
            // the other Load* methods use the same margins.
            Width = changeIp.MinimumSize.Width + 20;
            Height = changeIp.MinimumSize.Height + 80;
            // Pinging happens after SetLayout, so the IP screen is already shown while the devices
            // are checked.
            changeIp.PingAllDevices();
            CenterToScreen();
        }

		// Show DeviceActivate in DevicesNeedActivate  
        private void LoadActivateDevice()
        {
            EnableNextButton(false);
            labelStatusMessage.Text = CoordinatorText.GetText(TextId.WizardStatusMessageActivateDevice);
            // The same DeviceActivate control serves two steps: true here for activation, false in
            // LoadDeviceCredentials for password entry. Only the state passed to SetLayout tells
            // them apart.
            activateDevice.Init(true);
            activateDevice.UpdateDeviceList();
            SetLayout(activateDevice, WizardState.ActivateDevice, false);
            Width = activateDevice.MinimumSize.Width + 20;
            Height = activateDevice.MinimumSize.Height + 80;
        }

		
        private void LoadDeviceCredentials()
        {
            EnableNextButton(false);
            labelStatusMessage.Text = CoordinatorText.GetText(TextId.WizardStatusMessageDeviceCredentials);
            activateDevice.Init(false);
            activateDevice.UpdateDeviceList();
            SetLayout(activateDevice, WizardState.DeviceCredentials, false);
            Width = activateDevice.MinimumSize.Width + 20;
            Height = activateDevice.MinimumSize.Height + 80;
        }

        // Load Storage Calculator screen 
        private void LoadStorageCalc()
        {
            labelStatusMessage.Text = string.Empty;
            // The previous calculator is disposed and replaced, so parameters entered on an
            // earlier visit are dropped whenever this screen is loaded again, including from
            // Previous on the summary.
            storageCalc.Dispose();
            storageCalc = null;
            // Initial Storage Calculation control
            storageCalc = new StorageCalculatorControl();
            storageCalc.Dock = DockStyle.Fill;

            // LoadData only if a device has been selected
			if (recorder != null && currentWizard != WizardOption.BuildBlankSystem)
            {
				// Data comes from the builder's recorder and selected cameras, not from the
				// recorder and cameras fields.
				storageCalc.LoadData(systemBuilder.Recorder, systemBuilder.CamerasSelected);
                storageCalc.LoadThumbnails();
            }
            else
            {
                // The cast picks the LoadData overload that takes a device list, with null meaning
                // no devices.
                storageCalc.LoadData((List<Device>)null);
            }

            // This is the only screen shown with auto-size on, which maximizes the form and lets
            // it scroll.
            SetLayout(storageCalc, WizardState.SetupParameters, true);
            Width = storageCalc.MinimumSize.Width + 20;
            Height = storageCalc.MinimumSize.Height + 80;
            buttonNext.Text = CoordinatorText.GetText(TextId.WizardNext);
            CenterToScreen();
        }
        
		// Create and show open file dialog to select device setting file
		private string LoadSelectFileDlg()
        {
            // Returns the chosen path, or string.Empty if the dialog closes with anything but OK.
            // The dialog is owned by Builder.FormMain and opens in the user's Personal folder.
            OpenFileDialog dlg = new OpenFileDialog();

            dlg.Title = "Select IP Camera Settings File";
            dlg.Filter = "IPC File | *.xls";
            dlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            if (dlg.ShowDialog(Builder.FormMain) == DialogResult.OK)
            {
                return dlg.FileName;
            }

            return string.Empty;
        }

        // Load the summary screen which shows which devices will be added to the system
        private void LoadSummary()
        {
            labelStatusMessage.Text = CoordinatorText.GetText(TextId.WizardStatusMessageSummary);
            labelStatusMessage.Visible = true;
            SetLayout(wizardSummary, WizardState.Summary, false);
            Width = wizardSummary.MinimumSize.Width + 20;
            Height = wizardSummary.MinimumSize.Height + 80;
            buttonNext.Text = CoordinatorText.GetText(TextId.WizardNext);
            CenterToScreen();
        }

        private void LoadComplete()
        {
            SetLayout(completeScreen, WizardState.Complete, false);
            Width = completeScreen.MinimumSize.Width + 20;
            Height = completeScreen.MinimumSize.Height + 80;
            buttonNext.Visible = false;
            CenterToScreen();
        }

        // Call this when switch to other UC
        private void SetLayout(Control control, WizardState state, bool isAutoSize)
        {
            // Whatever control sits in cell 0,0 is removed before the new one is added, so only
            // one screen is hosted at a time.
            baseLayout.Controls.Remove(baseLayout.GetControlFromPosition(0, 0));
            baseLayout.ColumnStyles.Clear();
            AutoSize = isAutoSize;
            AutoScroll = isAutoSize;
            baseLayout.AutoScroll = isAutoSize;
            
			// Auto-size uses a default ColumnStyle so the column fits its content and the window
			// is maximized. Otherwise the column fills 100% and the window state is Normal.
			if (isAutoSize)
            {
                baseLayout.ColumnStyles.Add(new ColumnStyle());
                WindowState = FormWindowState.Maximized;
            }
            else
            {
                baseLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
                WindowState = FormWindowState.Normal;
            }
            
            baseLayout.Controls.Add(control, 0, 0);
            // Every Load* method sets the wizard state through this assignment, and both click
            // handlers rely on it.
            currentState = state;
            CenterToScreen();
        }

        private void buttonNext_Click(object sender, EventArgs e)
        {
            // Next path: DeviceSelection, then ActivateDevice, then DeviceCredentials, then
            // ChangeIpDevice, then SetupParameters, then Summary, then Complete, which closes the
            // form. The handlers may skip the activation or credentials screen when no device
            // needs it.
            if (currentWizard == WizardOption.SelectDevices)
            {
                switch (currentState)
                {
                    case WizardState.DeviceSelection:
                        HandleDeviceActivate();
                        break;

                    case WizardState.ActivateDevice:
                        HandleDeviceCredentials();
                        break;

                    case WizardState.DeviceCredentials:
                        HandleChangIpAddress();
                        break;

                    case WizardState.ChangeIpDevice:
                        {
                            //After assigning the device IP, Pinging the device
                            //Pinging after assigning will wait until getting all status otherwise ping procedure takes too long.
                            bool IsDeviceOnline = true;
                            // Each device is pinged in turn with a 5000 argument while the busy
                            // cursor shows. One failure blocks moving on, but the remaining
                            // devices are still pinged.
                            Device_Busy(WizardState.ChangeIpDevice, true);
                            foreach (Device d in changeIp.Devices)
                            {
                                if (!Builder.CoordinatorDeviceManager.TestPing(d, 5000))
                                {
                                    IsDeviceOnline = false;
                                }
                            }

                            // Check if all device is online (to the new IP) then load storage calculator screen.
                            if (IsDeviceOnline)
                                LoadStorageCalc();
                            else
                            {
                                labelStatusMessage.Text = CoordinatorText.GetText(TextId.WizardStatusMessagePingFailed);
                                labelStatusMessage.Visible = true;
                                EnableNextButton(false);
                            }

                            // Clearing busy rewrites the status label from currentState. After a
                            // ping failure the state is still ChangeIpDevice, so the ping-failed
                            // text set above is replaced by the IP-change message.
                            Device_Busy(WizardState.ChangeIpDevice, false);
                            break;
                        }
                    case WizardState.SetupParameters:
                        HandleSetupParameters();
                        break;

                    case WizardState.Summary:
                        HandleSummary();
                        break;

					case WizardState.Complete:
						Close();
						break;
                }
            }
        }

        private void HandleSummary()
        {
            // Answering No leaves the wizard on the summary screen with nothing uploaded.
            if (DialogResult.No == MessageBox.Show(CoordinatorText.GetText(TextId.SummaryMessage), CoordinatorText.GetText(TextId.SummaryMessageTitle), MessageBoxButtons.YesNo))
                return;          

            Device_Busy(WizardState.Summary, true);
            completeScreen.labelWizardTitle.Text = CoordinatorText.GetText(TextId.SyncIpCameraInfoTitle);

            // A null result means no final answer. The coordinator's error text then tells a
            // reboot apart from an upload still in progress; true or false are handled by
            // SetStatusMessageForUploadExcelFile.
            bool? result = Builder.CoordinatorDeviceManager.DeviceUploadIpCameraInfo(recorder, wizardSummary.CameraConfigPath, true);
            completeScreen.pictureBox.BackgroundImage = Builder.CoordinatorDeviceManager.GetBitMapImage("sync.png");

            if (!result.HasValue && Builder.CoordinatorDeviceManager.GetErrorMessage() == "Reboot")
            {
                completeScreen.labelStatus.Text = string.Format(CoordinatorText.GetText(TextId.ApplySettingsReboot), recorder.IPAddress);
                // The Reboot marker is reset to an empty string so a later check does not see it
                // again.
                Builder.CoordinatorDeviceManager.SetErrorMessage("");
            }
            else if (!result.HasValue)
            {
                completeScreen.labelStatus.Text = string.Format(CoordinatorText.GetText(TextId.ApplySettingsInprogress), recorder.IPAddress);
            }
            else
            {
                SetStatusMessageForUploadExcelFile(result.Value, recorder.IPAddress);
            }

            // LoadComplete hides Next, so the next lines show it again with the Complete caption.
            // On the Complete state, Next then closes the form.
            LoadComplete();
            buttonPrevious.Visible = false;
            buttonNext.Text = CoordinatorText.GetText(TextId.WizardComplete);
            buttonNext.Visible = true;
            Device_Busy(WizardState.Complete, false);
        }

        private void HandleSetupParameters()
        {
            // Save recorder project name and pass along to summary screen.
			if (recorder != null)
            {
	            recorder.Title = storageCalc.ProjectName;
	            if (string.IsNullOrEmpty(recorder.Title))
				{
					recorder.Title = string.Format("{0}-{1}", recorder.Model, recorder.IPAddress);
				}

				//Assign Tag here for export config file on recorder
				wizardSummary.Recorder = recorder;
			}
			//Assign tag as CameraParameters for export config file on cameras
			if (storageCalc.Cameras.Count > 0)
				wizardSummary.CameraParameters = storageCalc.CameraParameters;

			// Create Excel Workbook
			string saveExcelFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), recorder.SerialNumber + ".xls");
			// The workbook is saved as the recorder's serial number plus .xls in the Personal
			// folder. The summary keeps whatever path SaveToExcelFile returns, and HandleSummary
			// later uploads it.
			wizardSummary.CameraConfigPath = storageCalc.SaveToExcelFile(saveExcelFilePath);

            LoadSummary();
        }

        private void HandleDeviceCredentials()
        {
            // When no selected device needs a password, the credentials screen is skipped and the
            // wizard goes straight to the IP step.
            if (devicesNeedsCredentials.Count > 0)
            {
                activateDevice.Devices = devicesNeedsCredentials;
                LoadDeviceCredentials();
            }
            else
            {
                HandleChangIpAddress();
            }
        }

        private void HandleChangIpAddress()
        {
            // Next stays disabled until the IP screen raises EnableNext.
            EnableNextButton(false);
            changeIp.Devices.Clear();
            List<string> assignedIp = new List<string>();

            // Select ip conflict one only
            foreach (Device item in devicesNeedsActivation)
            {
                item.IsSelected = true;
				if (assignedIp.Contains(item.IPAddress))
				{
					item.Status = DeviceStatus.IpConflict;
				}
				else
				{
				    assignedIp.Add(item.IPAddress);
				}
            }

            foreach (Device item in devicesNeedsCredentials)
            {
                item.IsSelected = true;
				if (assignedIp.Contains(item.IPAddress))
				{
					item.Status = DeviceStatus.IpConflict;
				}
				else
				{
				    assignedIp.Add(item.IPAddress);
				}
            }

            // The IP screen lists devices that needed activation, followed by those that needed
            // credentials. Devices that already had a password are not listed.
            if (devicesNeedsActivation.Count > 0)
            {
                changeIp.Devices.AddRange(devicesNeedsActivation);
            }

            if (devicesNeedsCredentials.Count > 0)
            {
                changeIp.Devices.AddRange(devicesNeedsCredentials);
            }
            
			LoadChangeIpAddress();
         }

        private void HandleDeviceActivate()
        {
            // If the builder does not save its state, the wizard stays on the selection screen.
            if ( !systemBuilder.SaveState() )
                return;

            EnableNextButton(false);
            devicesNeedsActivation.Clear();
            devicesNeedsCredentials.Clear();
            // Recorder and cameras get the fixed user name admin and are marked selected. Each is
            // then sorted: not activated goes to the activation list; activated with an empty
            // password goes to the credentials list; otherwise to neither.
            recorder = systemBuilder.Recorder;
            recorder.Username = "admin";
            recorder.IsSelected = true;
            cameras = systemBuilder.SelectedCameras;

            // Determine if the recorder needs to be activated or still requires credentials.
            if (!recorder.Activated)
            {
                devicesNeedsActivation.Add(recorder);
            }
            else if (string.IsNullOrEmpty(recorder.Password))
            {
                devicesNeedsCredentials.Add(recorder);
            }

			//Assign device and camera into different list
            foreach (Device item in cameras)
            {
                item.IsSelected = true;
                item.Username = "admin";
				
                if (!item.Activated)
                {
                    devicesNeedsActivation.Add(item);
                }
                else if (string.IsNullOrEmpty(item.Password))
                {
                    devicesNeedsCredentials.Add(item);
                }
            }

            // Activation takes precedence. If nothing needs activation, the credentials screen is
            // shown even when that list is empty.
            if (devicesNeedsActivation.Count > 0)
            {
                activateDevice.Devices = devicesNeedsActivation;
                LoadActivateDevice();
            }
            else
            {
                activateDevice.Devices = devicesNeedsCredentials;
                LoadDeviceCredentials();
            }
            buttonPrevious.Visible = true;
        }

        public delegate void DeviceHandler(Device d);
        public event DeviceHandler RecorderAdded;

        /// <summary>
        /// Raises RecorderAdded with the device only when at least one handler is attached.
        /// </summary>
        public void FireRecorderAdded(Device d)
        {
            if (RecorderAdded != null)
            {
                RecorderAdded(d);
            }
        }

        /// <summary>
        /// On success it sets the complete-screen texts and image and shows Next. On failure it
        /// compares the coordinator's error message, ignoring case, with two localized texts to
        /// choose the status message, falling back to ApplySettingsFail with the address.
        /// </summary>
        public void SetStatusMessageForUploadExcelFile(bool response, string IPAddress)
        {
            if (response)
            {
                completeScreen.labelWizardTitle.Text = CoordinatorText.GetText(TextId.UploadDeviceConfigSuccessTitle);
                completeScreen.labelStatus.Text = CoordinatorText.GetText(TextId.UploadDeviceConfigSuccess);
                buttonNext.Text = CoordinatorText.GetText(TextId.WizardComplete);
                completeScreen.pictureBox.BackgroundImage = Builder.CoordinatorDeviceManager.GetBitMapImage("complete.png");
                buttonNext.Visible = true;
                Device_Busy(WizardState.Complete, false);
            }
            else
            {
				if (Builder.CoordinatorDeviceManager.GetErrorMessage().Equals(CoordinatorText.GetText(TextId.ProgramOptionsFileInvalid), StringComparison.InvariantCultureIgnoreCase))
				{
					completeScreen.labelStatus.Text = CoordinatorText.GetText(TextId.ProgramOptionsFileInvalidMsg);
				}
                else if (Builder.CoordinatorDeviceManager.GetErrorMessage().Equals(CoordinatorText.GetText(TextId.ExcelFileInvalidMessage), StringComparison.InvariantCultureIgnoreCase))
                {
                    completeScreen.labelStatus.Text = CoordinatorText.GetText(TextId.ExcelFileInvalidMessageComplete);
                }
                else
                {
                    completeScreen.labelStatus.Text = string.Format(CoordinatorText.GetText(TextId.ApplySettingsFail), IPAddress);
                }
            }
        }

        private void buttonPrevious_Click(object sender, EventArgs e)
        {
            if (currentWizard == WizardOption.SelectDevices)
            {
                switch (currentState)
                {
                    // Going back from activation or credentials drops all selections and device
                    // lists and restarts at device selection.
                    case WizardState.ActivateDevice:
                    case WizardState.DeviceCredentials:
                        recorder = null;
                        cameras.Clear();
                        changeIp.Devices.Clear();
                        activateDevice.Devices.Clear();
                        devicesNeedsCredentials.Clear();
                        devicesNeedsActivation.Clear();
                        LoadSelectRecorder();
                        break;

                    // Always returns to the credentials screen, even if that step was skipped
                    // going forward.
                    case WizardState.ChangeIpDevice:
                        LoadDeviceCredentials();
                        break;

                    case WizardState.SetupParameters:
                        LoadChangeIpAddress();
                        break;

                    case WizardState.Summary:
                        LoadStorageCalc();
                        break;
                }
            }
        }

        /// <summary>
        /// Resets all wizard data and sets the state to Start, so the Shown handler restarts at
        /// device selection. The storage calculator is disposed here and rebuilt by
        /// LoadStorageCalc.
        /// </summary>
        private void FormWizardShell_FormClosing(object sender, FormClosingEventArgs e)
        {
            cameras.Clear();
            if (recorder != null)
            {
                recorder = null;
            }
            changeIp.Devices.Clear();
            activateDevice.Devices.Clear();
            devicesNeedsActivation.Clear();
            devicesNeedsCredentials.Clear();

            if (systemBuilder.Recorder != null)
            {
                systemBuilder.Recorder = null;
            }

            storageCalc.Cameras.Clear();
            wizardSummary.CameraParameters.Clear();
            storageCalc.Dispose();

            currentState = WizardState.Start;
            this.Visible = false;
        }

        private void FormWizardShell_Shown(object sender, EventArgs e)
        {
            // Only the Start state loads the first screen. Any other state keeps the screen that
            // is already hosted.
            if (currentState == WizardState.Start)
            {
                LoadSelectRecorder();
            }
        }
        #endregion
    }
}
