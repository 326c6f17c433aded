/*
 * Hosts the main application window. The designer layout reserves placeholder panels for the
 * navigator, viewer, controller, notifier and collector, and Initialize then moves the shared
 * controls held by Builder into them and sets up the status bar, title, language and joystick.
 * Initialize has to run after construction, and in server mode it may log out and stop before any
 * panel is placed. Load restores the splitter state from user settings. Load, Resize and the
 * collector toggle keep the notifier and collector sharing the right column's height. KeyPreview
 * is on, so keyboard shortcuts reach the form first.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using FenvoBex.TruNav.Common;
using Panel = System.Windows.Forms.Panel;

namespace FenvoBex.TruNav.Client
{
    public class FormMain : Form
    {
        /// <summary>
        /// These are placeholder hosts; each starts with a designer label (label2 to label6) that
        /// Initialize clears away before adding the real control.
        /// </summary>
        private Panel panelMiddle;
        private Panel panelCollector;
        private Panel panelViewer;
        private Label label3;
        private Label label4;
        private Panel panelNotifer;
        private Label label6;
        private Label label5;
        private Label label2;
        public Panel panelNavigator;
        public Panel panelRight;
        public Panel panelMain;
        public Panel panelController;
        public Panel panelStatusBar;
        /// <summary>
        /// These are the left and right pane splitters; Load restores their collapse state and
        /// width from user settings.
        /// </summary>
        public CustomSplitterVertical splitterRight;
        public CustomSplitterVertical splitterLeft;
        /// <summary>
        /// Separates the notifier, docked at the top of panelRight, from the collector that fills
        /// the space below it.
        /// </summary>
        private Splitter splitterPtz;

        public FormMain()
        {
            InitializeComponent();
        }

        public void Initialize()
        {
            // Standalone machines skip every server check; otherwise the status bar and the
            // add-folder and add-device buttons follow whether the data store sees a server.
            if (!Builder.CoordinatorSettings.Machine.IsStandaloneMode)
            {
                Builder.StatusBar.ServerOnline = Builder.CoordinatorDataStore.IsServerPresent;

                Builder.NavigatorPanel.toolStripButtonAddFolder.Enabled =
                    Builder.CoordinatorDataStore.IsServerPresent;
                Builder.NavigatorPanel.toolStripDropDownAddDevice.Enabled =
                    Builder.CoordinatorDataStore.IsServerPresent;

                if (Builder.CoordinatorDataStore.IsServerPresent == false)
                {
                    // When no server is present, a permanent or non-region licence only warns and
                    // carries on; any other licence shows an error and logs out before the UI is
                    // built.
                    if (Builder.CoordinatorLicensingUi.License.IsPermanent ||
                        Builder.CoordinatorLicensingUi.License.IsLicenseRegion == false)
                    {
                        MessageBox.Show(CoordinatorText.GetText(TextId.CnfNoServerConnection),
                            CoordinatorText.GetText(TextId.CaptionDialogWarning),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                    }
                    else
                    {
                        MessageBox.Show(CoordinatorText.GetText(TextId.ErrInvalidBmcLicense),
                            CoordinatorText.GetText(TextId.CaptionMainTitle),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);

                        // Returning here leaves every placeholder showing its designer label,
                        // because the panels below are never attached.
                        Builder.CoordinatorLogin.Logout();
                        return;
                    }
                }
            }

            //--------------------------------------------------------------------------------
            // Iniitalize Status Bar
            //--------------------------------------------------------------------------------
            var statusBar = Builder.StatusBar;
            statusBar.Dock = DockStyle.Fill;
            panelStatusBar.Controls.Add(statusBar);
            statusBar.ShowUserName();

            //--------------------------------------------------------------------------------
            // Initialize Navigator and Navigator Button Panel
            //--------------------------------------------------------------------------------
            Builder.Navigator.Dock = DockStyle.Fill;
            // The navigator tree goes into the navigator panel's tree area before that panel is
            // hosted, and CoordinatorNavigator.Initialize runs only once both are in place.
            Builder.NavigatorPanel.panelTreeView.Controls.Add(Builder.Navigator);
            var navigatorPanel = Builder.NavigatorPanel;
            navigatorPanel.Dock = DockStyle.Fill;
            panelNavigator.Controls.Clear();
            panelNavigator.Controls.Add(navigatorPanel);
            Builder.CoordinatorNavigator.Initialize();

            //--------------------------------------------------------------------------------
            // Iniitalize Viewer Panel
            //--------------------------------------------------------------------------------
            var viewerPanel = Builder.ViewerPanel;
            viewerPanel.Dock = DockStyle.Fill;
            panelViewer.Controls.Clear();
            panelViewer.Controls.Add(viewerPanel);
            Builder.CoordinatorViewer.PopulateCustomViews();

            //--------------------------------------------------------------------------------
            // Iniitalize Controller Panel
            //--------------------------------------------------------------------------------
            var controllerPanel = Builder.ControllerPanel;
            controllerPanel.Dock = DockStyle.Fill;
            panelController.Controls.Clear();
            panelController.Controls.Add(controllerPanel);
            Builder.CoordinatorController.UpdateControls();

            //--------------------------------------------------------------------------------
            // Iniitalize Collector Panel
            //--------------------------------------------------------------------------------
            var collectorPanel = Builder.CollectorPanel;
            collectorPanel.Dock = DockStyle.Fill;
            panelCollector.Controls.Clear();
            panelCollector.Controls.Add(collectorPanel);

            //--------------------------------------------------------------------------------
            // Iniitalize Notifier Panel
            //--------------------------------------------------------------------------------
            var notifierPanel = Builder.Notifier;
            notifierPanel.Dock = DockStyle.Fill;
            panelNotifer.Controls.Clear();
            panelNotifer.Controls.Add(notifierPanel);

            //--------------------------------------------------------------------------------
            // Set Title with version
            //--------------------------------------------------------------------------------
            var master = typeof (User).Assembly;
            var appVersion = FileVersionInfo.GetVersionInfo(master.Location);
            var productVersion = string.Format("{0}.{1}", appVersion.FileMajorPart, appVersion.FileMinorPart);

            // Reset Title and AboutBox if active
            if (Builder.CoordinatorTheme.HasTheme)
            {
                // A theme replaces the whole title, version included.
                Text = Builder.CoordinatorTheme.Theme.ApplicationName;
            }
            else
            {
                Text = Application.ProductName + " " + productVersion;
            }


            //Initilizing Language now as it needs text from other application to get translated
            Builder.CoordinatorMain.LanguageConfigure();

            //--------------------------------------------------------------------------------
            // Initialize Joystick
            //--------------------------------------------------------------------------------
            Builder.StatusBar.JoystickConnected = Builder.CoordinatorJoystick.Connect();
        }

        public void ShowStatusMessage(string message)
        {
            Builder.StatusBar.Message = message;
        }

        /// <summary>
        /// CoordinatorMain strips vendor details before the text reaches the status bar, whereas
        /// ShowStatusMessage passes its text through unchanged.
        /// </summary>
        public void ShowStatusMessageError(string message)
        {
            message = Builder.CoordinatorMain.RemoveVendorInformation(message);
            Builder.StatusBar.ErrorMessage = message;
        }

        private void FormMain_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Escape:
                    // Escape only leaves a maximized viewer and is ignored otherwise, whereas F11
                    // toggles in both directions.
                    if (!Builder.ViewerPanel.IsMaximized)
                    {
                        return;
                    }

                    Builder.CoordinatorMain.ViewerPanelMaximizeClicked();
                    break;
                case Keys.F11:
                    Builder.CoordinatorMain.ViewerPanelMaximizeClicked();
                    break;
                case Keys.F1:
                    Builder.CoordinatorMain.FormHelp_ShowHelp();
                    break;
                // Delete closes the selected viewer tiles; e.Handled stays false, so the focused
                // control still receives the key as well.
                case Keys.Delete:
                    Builder.CoordinatorViewer.SelectedViewerTilesClose();
                    break;
            }
        }

        /// <summary>
        /// For each splitter, the collapse state is applied before the saved width. The notifier
        /// starts at the form height minus the collector's collapsed height, so a 700-pixel form
        /// with a 40-pixel collapsed height gives it 660 and squeezes the collector below it.
        /// </summary>
        private void FormMain_Load(object sender, System.EventArgs e)
        {
            Builder.CpuMonitor.Start();

            splitterLeft.IsCollapsed = Builder.CoordinatorSettings.User.LeftPaneIsCollapsed;
            splitterLeft.SplitPosition = Builder.CoordinatorSettings.User.LeftPaneWidth;

            splitterRight.IsCollapsed = Builder.CoordinatorSettings.User.RightPaneIsCollapsed;
            splitterRight.SplitPosition = Builder.CoordinatorSettings.User.RightPaneWidth;

            panelNotifer.Height = Height - Builder.CollectorPanel.CollapsedHeight;
        }

        /// <summary>
        /// The test here is the reverse of the one in FormMain_Resize: an expanded collector sets
        /// the notifier to the form height minus the collapsed height, and a collapsed one sets it
        /// to half the form height.
        /// </summary>
        public void FormMain_ToggleCollectorPanel()
        {
            if (!Builder.CollectorPanel.IsCollapsed)
            {
                panelNotifer.Height = Height - Builder.CollectorPanel.CollapsedHeight;
            }
            else
            {
                panelNotifer.Height = Height/2;
            }
        }

        /// <summary>
        /// Skipped while the form is hidden. The notifier is docked to the top of panelRight and
        /// the collector fills the space below the splitter, so the notifier height decides the
        /// collector's share; when the collector is expanded, a 700-pixel form gives the notifier
        /// 350.
        /// </summary>
        private void FormMain_Resize(object sender, System.EventArgs e)
        {
            if (Visible == false)
            {
                return;
            }

            if (Builder.CollectorPanel.IsCollapsed)
            {
                panelNotifer.Height = Height - Builder.CollectorPanel.CollapsedHeight;
            }
            else
            {
                panelNotifer.Height = Height/2;
            }

            // The context menu is repositioned after both resizing and moving, so it follows the
            // window.
            Builder.Notifier.UpdateContextMenuLocation();
        }

        private void FormMain_Move(object sender, System.EventArgs e)
        {
            Builder.Notifier.UpdateContextMenuLocation();
        }

        /// <summary>
        /// WinForms docks the last-added control first. In panelMain, the navigator therefore takes
        /// the left edge and panelRight the right edge, the splitters sit beside them, and
        /// panelMiddle, added first, fills the rest. The same rule stacks the notifier, splitter
        /// and collector in panelRight. The sizes here only apply at design time, since the form
        /// opens maximized.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof (FormMain));
            this.panelMain = new Panel();
            this.panelMiddle = new Panel();
            this.panelViewer = new Panel();
            this.label3 = new Label();
            this.panelController = new Panel();
            this.label4 = new Label();
            this.splitterRight = new CustomSplitterVertical();
            this.panelRight = new Panel();
            this.panelCollector = new Panel();
            this.label5 = new Label();
            this.splitterPtz = new Splitter();
            this.panelNotifer = new Panel();
            this.label6 = new Label();
            this.splitterLeft = new CustomSplitterVertical();
            this.panelNavigator = new Panel();
            this.label2 = new Label();
            this.panelStatusBar = new Panel();
            this.panelMain.SuspendLayout();
            this.panelMiddle.SuspendLayout();
            this.panelViewer.SuspendLayout();
            this.panelController.SuspendLayout();
            this.panelRight.SuspendLayout();
            this.panelCollector.SuspendLayout();
            this.panelNotifer.SuspendLayout();
            this.panelNavigator.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.panelMiddle);
            this.panelMain.Controls.Add(this.splitterRight);
            this.panelMain.Controls.Add(this.panelRight);
            this.panelMain.Controls.Add(this.splitterLeft);
            this.panelMain.Controls.Add(this.panelNavigator);
            this.panelMain.Dock = DockStyle.Fill;
            this.panelMain.Location = new Point(0, 0);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new Size(913, 633);
            this.panelMain.TabIndex = 2;
            // 
            // panelMiddle
            // 
            this.panelMiddle.Controls.Add(this.panelViewer);
            this.panelMiddle.Controls.Add(this.panelController);
            this.panelMiddle.Dock = DockStyle.Fill;
            this.panelMiddle.Location = new Point(236, 0);
            this.panelMiddle.Margin = new Padding(0);
            this.panelMiddle.Name = "panelMiddle";
            this.panelMiddle.Size = new Size(468, 633);
            this.panelMiddle.TabIndex = 7;
            // 
            // panelViewer
            // 
            this.panelViewer.Controls.Add(this.label3);
            this.panelViewer.Dock = DockStyle.Fill;
            this.panelViewer.Location = new Point(0, 0);
            this.panelViewer.Name = "panelViewer";
            this.panelViewer.Size = new Size(468, 515);
            this.panelViewer.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.Dock = DockStyle.Fill;
            this.label3.ForeColor = Color.Teal;
            this.label3.Location = new Point(0, 0);
            this.label3.Name = "label3";
            this.label3.Size = new Size(468, 515);
            this.label3.TabIndex = 0;
            this.label3.Text = "Viewer";
            this.label3.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // panelController
            // 
            this.panelController.Controls.Add(this.label4);
            this.panelController.Dock = DockStyle.Bottom;
            this.panelController.Location = new Point(0, 515);
            this.panelController.MinimumSize = new Size(100, 0);
            this.panelController.Name = "panelController";
            this.panelController.Size = new Size(468, 118);
            this.panelController.TabIndex = 0;
            // 
            // label4
            // 
            this.label4.Dock = DockStyle.Fill;
            this.label4.ForeColor = Color.Teal;
            this.label4.Location = new Point(0, 0);
            this.label4.Margin = new Padding(3, 0, 3, 3);
            this.label4.Name = "label4";
            this.label4.Size = new Size(468, 118);
            this.label4.TabIndex = 0;
            this.label4.Text = "Controller";
            this.label4.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // splitterRight
            // 
            this.splitterRight.BackColor = Builder.TruNavDarkGray;
            this.splitterRight.Dock = DockStyle.Right;
            this.splitterRight.IsCollapsed = false;
            this.splitterRight.Location = new Point(704, 0);
            this.splitterRight.MinExtra = 285;
            this.splitterRight.MinSize = 100;
            this.splitterRight.Name = "splitterRight";
            this.splitterRight.PositionBeforeCollapsing = 0;
            this.splitterRight.Size = new Size(6, 633);
            this.splitterRight.TabIndex = 6;
            this.splitterRight.TabStop = false;
            // 
            // panelRight
            // 
            this.panelRight.Controls.Add(this.panelCollector);
            this.panelRight.Controls.Add(this.splitterPtz);
            this.panelRight.Controls.Add(this.panelNotifer);
            this.panelRight.Dock = DockStyle.Right;
            this.panelRight.Location = new Point(710, 0);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new Size(203, 633);
            this.panelRight.TabIndex = 5;
            // 
            // panelCollector
            // 
            this.panelCollector.BackColor = SystemColors.Control;
            this.panelCollector.BorderStyle = BorderStyle.FixedSingle;
            this.panelCollector.Controls.Add(this.label5);
            this.panelCollector.Dock = DockStyle.Fill;
            this.panelCollector.Location = new Point(0, 594);
            this.panelCollector.Name = "panelCollector";
            this.panelCollector.Size = new Size(203, 39);
            this.panelCollector.TabIndex = 0;
            // 
            // label5
            // 
            this.label5.BackColor = SystemColors.Control;
            this.label5.Dock = DockStyle.Fill;
            this.label5.ForeColor = Color.Teal;
            this.label5.Location = new Point(0, 0);
            this.label5.Name = "label5";
            this.label5.Size = new Size(201, 37);
            this.label5.TabIndex = 0;
            this.label5.Text = "Collector";
            this.label5.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // splitterPtz
            // 
            this.splitterPtz.BackColor = Color.Black;
            this.splitterPtz.Dock = DockStyle.Top;
            this.splitterPtz.Location = new Point(0, 589);
            this.splitterPtz.MinSize = 200;
            this.splitterPtz.Name = "splitterPtz";
            this.splitterPtz.Size = new Size(203, 5);
            this.splitterPtz.TabIndex = 4;
            this.splitterPtz.TabStop = false;
            // 
            // panelNotifer
            // 
            this.panelNotifer.BackColor = SystemColors.Control;
            this.panelNotifer.BorderStyle = BorderStyle.FixedSingle;
            this.panelNotifer.Controls.Add(this.label6);
            this.panelNotifer.Dock = DockStyle.Top;
            this.panelNotifer.Location = new Point(0, 0);
            this.panelNotifer.MinimumSize = new Size(0, 50);
            this.panelNotifer.Name = "panelNotifer";
            this.panelNotifer.Size = new Size(203, 589);
            this.panelNotifer.TabIndex = 2;
            // 
            // label6
            // 
            this.label6.Dock = DockStyle.Fill;
            this.label6.ForeColor = Color.Teal;
            this.label6.Location = new Point(0, 0);
            this.label6.Name = "label6";
            this.label6.Size = new Size(201, 587);
            this.label6.TabIndex = 2;
            this.label6.Text = "Notifier";
            this.label6.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // splitterLeft
            // 
            this.splitterLeft.BackColor = Builder.TruNavDarkGray;
            this.splitterLeft.IsCollapsed = false;
            this.splitterLeft.Location = new Point(230, 0);
            this.splitterLeft.Margin = new Padding(0);
            this.splitterLeft.MinExtra = 285;
            this.splitterLeft.MinSize = 150;
            this.splitterLeft.Name = "splitterLeft";
            this.splitterLeft.PositionBeforeCollapsing = 0;
            this.splitterLeft.Size = new Size(6, 633);
            this.splitterLeft.TabIndex = 4;
            this.splitterLeft.TabStop = false;
            // 
            // panelNavigator
            // 
            this.panelNavigator.Controls.Add(this.label2);
            this.panelNavigator.Dock = DockStyle.Left;
            this.panelNavigator.Location = new Point(0, 0);
            this.panelNavigator.Name = "panelNavigator";
            this.panelNavigator.Size = new Size(230, 633);
            this.panelNavigator.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.Dock = DockStyle.Fill;
            this.label2.ForeColor = Color.Teal;
            this.label2.Location = new Point(0, 0);
            this.label2.Margin = new Padding(0);
            this.label2.Name = "label2";
            this.label2.Size = new Size(230, 633);
            this.label2.TabIndex = 1;
            this.label2.Text = "Navigator";
            this.label2.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // panelStatusBar
            // 
            this.panelStatusBar.Dock = DockStyle.Bottom;
            this.panelStatusBar.Location = new Point(0, 633);
            this.panelStatusBar.Name = "panelStatusBar";
            this.panelStatusBar.Size = new Size(913, 25);
            this.panelStatusBar.TabIndex = 3;
            // 
            // FormMain
            // 
            this.ClientSize = new Size(913, 658);
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.panelStatusBar);
            this.Icon = (Icon) resources.GetObject("$this.Icon");
            this.KeyPreview = true;
            this.MinimumSize = new Size(725, 250);
            this.Name = "FormMain";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "TruVision Navigator";
            this.WindowState = FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.KeyDown += new KeyEventHandler(this.FormMain_KeyDown);
            this.Move += new System.EventHandler(this.FormMain_Move);
            this.Resize += new System.EventHandler(this.FormMain_Resize);
            this.panelMain.ResumeLayout(false);
            this.panelMiddle.ResumeLayout(false);
            this.panelViewer.ResumeLayout(false);
            this.panelController.ResumeLayout(false);
            this.panelRight.ResumeLayout(false);
            this.panelCollector.ResumeLayout(false);
            this.panelNotifer.ResumeLayout(false);
            this.panelNavigator.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
