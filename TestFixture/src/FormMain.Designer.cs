namespace TestFixture
{
    partial class FormMain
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this.panelStatusBar = new System.Windows.Forms.Panel();
            this.labelStatusBar = new System.Windows.Forms.Label();
            this.panelControls = new System.Windows.Forms.Panel();
            this.tabControlMain = new System.Windows.Forms.TabControl();
            this.tabPagePlayback = new System.Windows.Forms.TabPage();
            this.playback = new TestFixture.Playback();
            this.tabPagePanTiltZoom = new System.Windows.Forms.TabPage();
            this.panTiltZoom = new TestFixture.PanTiltZoom();
            this.tabPageLocalRecording = new System.Windows.Forms.TabPage();
            this.localRecording = new TestFixture.LocalRecording();
            this.tabPageNotifications = new System.Windows.Forms.TabPage();
            this.notification = new TestFixture.Notifications();
            this.tabPageOther = new System.Windows.Forms.TabPage();
            this.MV7000MetadataTest = new System.Windows.Forms.Button();
            this.other = new TestFixture.Other();
            this.tabPageSearch = new System.Windows.Forms.TabPage();
            this.search = new TestFixture.Search();
            this.tabPageVideoPlayerTesting = new System.Windows.Forms.TabPage();
            this.videoPlayerTesting = new TestFixture.VideoPlayerTesting();
            this.tabPageConnections = new System.Windows.Forms.TabPage();
            this.connections = new TestFixture.Connections();
            this.tabPageTextOverlay = new System.Windows.Forms.TabPage();
            this.textOverlay = new TestFixture.TextOverlay();
            this.tabPageStreams = new System.Windows.Forms.TabPage();
            this.streams = new TestFixture.Streams();
            this.tabPageAutoDisovery = new System.Windows.Forms.TabPage();
            this.autoDiscovery = new TestFixture.Tabs.AutoDiscovery();
            this.tabPageVideoProtection = new System.Windows.Forms.TabPage();
            this.videoProtection = new TestFixture.VideoProtection();
            this.tabPageDewarp = new System.Windows.Forms.TabPage();
            this.fisheyeDewarp = new TestFixture.Tabs.FisheyeDewarp();
            this.panelTop = new System.Windows.Forms.Panel();
            this.panelRight = new System.Windows.Forms.Panel();
            this.videoTiledPanel = new TestFixture.VideoTiledPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panelLeft = new System.Windows.Forms.Panel();
            this.navigator = new TestFixture.Navigator();
            this.label1 = new System.Windows.Forms.Label();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deviceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.provisioningToolToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mV3PlusToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mV7000ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.logToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dVRDiscoverToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hDDDiscoverToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.configurationTrafficToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mobileViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addMv3PlusDvr2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addMv3PlusDvr177ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addMv3PlusCady1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.tabPageProtectVideo = new System.Windows.Forms.TabPage();
            this.panelStatusBar.SuspendLayout();
            this.panelControls.SuspendLayout();
            this.tabControlMain.SuspendLayout();
            this.tabPagePlayback.SuspendLayout();
            this.tabPagePanTiltZoom.SuspendLayout();
            this.tabPageLocalRecording.SuspendLayout();
            this.tabPageNotifications.SuspendLayout();
            this.tabPageOther.SuspendLayout();
            this.tabPageSearch.SuspendLayout();
            this.tabPageVideoPlayerTesting.SuspendLayout();
            this.tabPageConnections.SuspendLayout();
            this.tabPageTextOverlay.SuspendLayout();
            this.tabPageStreams.SuspendLayout();
            this.tabPageAutoDisovery.SuspendLayout();
            this.tabPageVideoProtection.SuspendLayout();
            this.tabPageDewarp.SuspendLayout();
            this.panelTop.SuspendLayout();
            this.panelRight.SuspendLayout();
            this.panelLeft.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelStatusBar
            // 
            this.panelStatusBar.Controls.Add(this.labelStatusBar);
            this.panelStatusBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelStatusBar.Location = new System.Drawing.Point(0, 539);
            this.panelStatusBar.Name = "panelStatusBar";
            this.panelStatusBar.Size = new System.Drawing.Size(1109, 20);
            this.panelStatusBar.TabIndex = 0;
            // 
            // labelStatusBar
            // 
            this.labelStatusBar.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelStatusBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelStatusBar.Location = new System.Drawing.Point(0, 0);
            this.labelStatusBar.Name = "labelStatusBar";
            this.labelStatusBar.Size = new System.Drawing.Size(1109, 20);
            this.labelStatusBar.TabIndex = 0;
            this.labelStatusBar.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelControls
            // 
            this.panelControls.Controls.Add(this.tabControlMain);
            this.panelControls.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelControls.Location = new System.Drawing.Point(0, 302);
            this.panelControls.Name = "panelControls";
            this.panelControls.Size = new System.Drawing.Size(1109, 237);
            this.panelControls.TabIndex = 1;
            // 
            // tabControlMain
            // 
            this.tabControlMain.Controls.Add(this.tabPagePlayback);
            this.tabControlMain.Controls.Add(this.tabPagePanTiltZoom);
            this.tabControlMain.Controls.Add(this.tabPageLocalRecording);
            this.tabControlMain.Controls.Add(this.tabPageNotifications);
            this.tabControlMain.Controls.Add(this.tabPageOther);
            this.tabControlMain.Controls.Add(this.tabPageSearch);
            this.tabControlMain.Controls.Add(this.tabPageVideoPlayerTesting);
            this.tabControlMain.Controls.Add(this.tabPageConnections);
            this.tabControlMain.Controls.Add(this.tabPageTextOverlay);
            this.tabControlMain.Controls.Add(this.tabPageStreams);
            this.tabControlMain.Controls.Add(this.tabPageAutoDisovery);
            this.tabControlMain.Controls.Add(this.tabPageVideoProtection);
            this.tabControlMain.Controls.Add(this.tabPageDewarp);
            this.tabControlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlMain.Location = new System.Drawing.Point(0, 0);
            this.tabControlMain.Name = "tabControlMain";
            this.tabControlMain.SelectedIndex = 0;
            this.tabControlMain.Size = new System.Drawing.Size(1109, 237);
            this.tabControlMain.TabIndex = 1;
            // 
            // tabPagePlayback
            // 
            this.tabPagePlayback.Controls.Add(this.playback);
            this.tabPagePlayback.Location = new System.Drawing.Point(4, 22);
            this.tabPagePlayback.Name = "tabPagePlayback";
            this.tabPagePlayback.Padding = new System.Windows.Forms.Padding(3);
            this.tabPagePlayback.Size = new System.Drawing.Size(1101, 211);
            this.tabPagePlayback.TabIndex = 0;
            this.tabPagePlayback.Text = "Playback";
            this.tabPagePlayback.UseVisualStyleBackColor = true;
            // 
            // playback
            // 
            this.playback.Dock = System.Windows.Forms.DockStyle.Fill;
            this.playback.Hal = null;
            this.playback.Location = new System.Drawing.Point(3, 3);
            this.playback.Name = "playback";
            this.playback.Size = new System.Drawing.Size(1095, 205);
            this.playback.TabIndex = 0;
            this.playback.Video = null;
            this.playback.StatusMessage += new TestFixture.Playback.StringHandler(this.StatusMessageSet);
            this.playback.UpdateVideoTime += new TestFixture.Playback.VideoHandler(this.videoControls_GetVideoTime);
            // 
            // tabPagePanTiltZoom
            // 
            this.tabPagePanTiltZoom.Controls.Add(this.panTiltZoom);
            this.tabPagePanTiltZoom.Location = new System.Drawing.Point(4, 22);
            this.tabPagePanTiltZoom.Name = "tabPagePanTiltZoom";
            this.tabPagePanTiltZoom.Padding = new System.Windows.Forms.Padding(3);
            this.tabPagePanTiltZoom.Size = new System.Drawing.Size(1101, 211);
            this.tabPagePanTiltZoom.TabIndex = 1;
            this.tabPagePanTiltZoom.Text = "Pan Tilt Zoom";
            this.tabPagePanTiltZoom.UseVisualStyleBackColor = true;
            // 
            // panTiltZoom
            // 
            this.panTiltZoom.Camera = null;
            this.panTiltZoom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panTiltZoom.Hal = null;
            this.panTiltZoom.Location = new System.Drawing.Point(3, 3);
            this.panTiltZoom.Name = "panTiltZoom";
            this.panTiltZoom.Size = new System.Drawing.Size(1095, 205);
            this.panTiltZoom.TabIndex = 0;
            this.panTiltZoom.Video = null;
            this.panTiltZoom.StatusMessage += new TestFixture.PanTiltZoom.StringHandler(this.StatusMessageSet);
            // 
            // tabPageLocalRecording
            // 
            this.tabPageLocalRecording.Controls.Add(this.localRecording);
            this.tabPageLocalRecording.Location = new System.Drawing.Point(4, 22);
            this.tabPageLocalRecording.Name = "tabPageLocalRecording";
            this.tabPageLocalRecording.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageLocalRecording.Size = new System.Drawing.Size(1101, 211);
            this.tabPageLocalRecording.TabIndex = 2;
            this.tabPageLocalRecording.Text = "Local Recording";
            this.tabPageLocalRecording.UseVisualStyleBackColor = true;
            // 
            // localRecording
            // 
            this.localRecording.Cursor = System.Windows.Forms.Cursors.Default;
            this.localRecording.Dock = System.Windows.Forms.DockStyle.Fill;
            this.localRecording.Hal = null;
            this.localRecording.Location = new System.Drawing.Point(3, 3);
            this.localRecording.Name = "localRecording";
            this.localRecording.Size = new System.Drawing.Size(1095, 205);
            this.localRecording.TabIndex = 0;
            this.localRecording.Video = null;
            this.localRecording.PlayLocalFile += new TestFixture.LocalRecording.StringHandler(this.localRecordingControls_PlayLocalFile);
            // 
            // tabPageNotifications
            // 
            this.tabPageNotifications.Controls.Add(this.notification);
            this.tabPageNotifications.Location = new System.Drawing.Point(4, 22);
            this.tabPageNotifications.Name = "tabPageNotifications";
            this.tabPageNotifications.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageNotifications.Size = new System.Drawing.Size(1101, 211);
            this.tabPageNotifications.TabIndex = 3;
            this.tabPageNotifications.Text = "Notifications";
            this.tabPageNotifications.UseVisualStyleBackColor = true;
            // 
            // notification
            // 
            this.notification.Dock = System.Windows.Forms.DockStyle.Fill;
            this.notification.Hal = null;
            this.notification.Location = new System.Drawing.Point(3, 3);
            this.notification.Name = "notification";
            this.notification.Size = new System.Drawing.Size(1095, 205);
            this.notification.TabIndex = 0;
            this.notification.Video = null;
            this.notification.StatusMessage += new TestFixture.Notifications.StringHandler(this.StatusMessageSet);
            // 
            // tabPageOther
            // 
            this.tabPageOther.Controls.Add(this.MV7000MetadataTest);
            this.tabPageOther.Controls.Add(this.other);
            this.tabPageOther.Location = new System.Drawing.Point(4, 22);
            this.tabPageOther.Name = "tabPageOther";
            this.tabPageOther.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageOther.Size = new System.Drawing.Size(1101, 211);
            this.tabPageOther.TabIndex = 4;
            this.tabPageOther.Text = "Other";
            this.tabPageOther.UseVisualStyleBackColor = true;
            // 
            // MV7000MetadataTest
            // 
            this.MV7000MetadataTest.Location = new System.Drawing.Point(809, 26);
            this.MV7000MetadataTest.Name = "MV7000MetadataTest";
            this.MV7000MetadataTest.Size = new System.Drawing.Size(132, 23);
            this.MV7000MetadataTest.TabIndex = 1;
            this.MV7000MetadataTest.Text = "MV7000 Metadata Test";
            this.MV7000MetadataTest.UseVisualStyleBackColor = true;
            this.MV7000MetadataTest.Click += new System.EventHandler(this.MV7000MetadataTest_Click);
            // 
            // other
            // 
            this.other.Camera = null;
            this.other.Device = null;
            this.other.Dock = System.Windows.Forms.DockStyle.Fill;
            this.other.Encoder = null;
            this.other.Hal = null;
            this.other.Location = new System.Drawing.Point(3, 3);
            this.other.Name = "other";
            this.other.Size = new System.Drawing.Size(1095, 205);
            this.other.TabIndex = 0;
            this.other.Video = null;
            this.other.StatusMessage += new TestFixture.Other.StringHandler(this.StatusMessageSet);
            // 
            // tabPageSearch
            // 
            this.tabPageSearch.Controls.Add(this.search);
            this.tabPageSearch.Location = new System.Drawing.Point(4, 22);
            this.tabPageSearch.Name = "tabPageSearch";
            this.tabPageSearch.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageSearch.Size = new System.Drawing.Size(1101, 211);
            this.tabPageSearch.TabIndex = 5;
            this.tabPageSearch.Text = "Search";
            this.tabPageSearch.UseVisualStyleBackColor = true;
            // 
            // search
            // 
            this.search.Dock = System.Windows.Forms.DockStyle.Fill;
            this.search.Hal = null;
            this.search.Location = new System.Drawing.Point(3, 3);
            this.search.Name = "search";
            this.search.Size = new System.Drawing.Size(1095, 205);
            this.search.TabIndex = 0;
            this.search.Video = null;
            this.search.StatusMessage += new TestFixture.Search.StringHandler(this.StatusMessageSet);
            // 
            // tabPageVideoPlayerTesting
            // 
            this.tabPageVideoPlayerTesting.Controls.Add(this.videoPlayerTesting);
            this.tabPageVideoPlayerTesting.Location = new System.Drawing.Point(4, 22);
            this.tabPageVideoPlayerTesting.Name = "tabPageVideoPlayerTesting";
            this.tabPageVideoPlayerTesting.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageVideoPlayerTesting.Size = new System.Drawing.Size(1101, 211);
            this.tabPageVideoPlayerTesting.TabIndex = 6;
            this.tabPageVideoPlayerTesting.Text = "Video Player Testing";
            this.tabPageVideoPlayerTesting.UseVisualStyleBackColor = true;
            // 
            // videoPlayerTesting
            // 
            this.videoPlayerTesting.Dock = System.Windows.Forms.DockStyle.Fill;
            this.videoPlayerTesting.Hal = null;
            this.videoPlayerTesting.Location = new System.Drawing.Point(3, 3);
            this.videoPlayerTesting.Name = "videoPlayerTesting";
            this.videoPlayerTesting.Size = new System.Drawing.Size(1095, 205);
            this.videoPlayerTesting.TabIndex = 0;
            this.videoPlayerTesting.Video = null;
            this.videoPlayerTesting.VideoPlayer = null;
            this.videoPlayerTesting.ShowPosText += new TestFixture.VideoPlayerTesting.VideoTextHandler(this.videoPlayerTesting_ShowPosText);
            this.videoPlayerTesting.PosModeChanged += new TestFixture.VideoPlayerTesting.PosModeHandler(this.videoPlayerTesting_PosModeChanged);
            this.videoPlayerTesting.ShowCaptionBar += new TestFixture.VideoPlayerTesting.BoolHandler(this.videoPlayerTesting_ShowCaptionBar);
            this.videoPlayerTesting.ShowStatusBar += new TestFixture.VideoPlayerTesting.BoolHandler(this.videoPlayerTesting_ShowStatusBar);
            this.videoPlayerTesting.ShowCloseButtonOnStatusBar += new TestFixture.VideoPlayerTesting.BoolHandler(this.videoPlayerTesting_ShowCloseButtonOnStatusBar);
            this.videoPlayerTesting.ShowCloseButtonOnCaptionBar += new TestFixture.VideoPlayerTesting.BoolHandler(this.videoPlayerTesting_ShowCloseButtonOnCaptionBar);
            this.videoPlayerTesting.ShowInstantPlaybackButton += new TestFixture.VideoPlayerTesting.BoolHandler(this.videoPlayerTesting_ShowInstantPlaybackButton);
            this.videoPlayerTesting.ShowSelectionCheckbox += new TestFixture.VideoPlayerTesting.BoolHandler(this.videoPlayerTesting_ShowSelectionCheckbox);
            this.videoPlayerTesting.ShowRecordingLocally += new TestFixture.VideoPlayerTesting.BoolHandler(this.videoPlayerTesting_ShowRecordingLocally);
            this.videoPlayerTesting.SelectedColorChanged += new TestFixture.VideoPlayerTesting.ColorChanged(this.videoPlayerTesting_SelectedColorChanged);
            this.videoPlayerTesting.UnselectedColorChanged += new TestFixture.VideoPlayerTesting.ColorChanged(this.videoPlayerTesting_UnselectedColorChanged);
            // 
            // tabPageConnections
            // 
            this.tabPageConnections.Controls.Add(this.connections);
            this.tabPageConnections.Location = new System.Drawing.Point(4, 22);
            this.tabPageConnections.Name = "tabPageConnections";
            this.tabPageConnections.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageConnections.Size = new System.Drawing.Size(1101, 211);
            this.tabPageConnections.TabIndex = 7;
            this.tabPageConnections.Text = "Connections";
            this.tabPageConnections.UseVisualStyleBackColor = true;
            // 
            // connections
            // 
            this.connections.Dock = System.Windows.Forms.DockStyle.Fill;
            this.connections.Hal = null;
            this.connections.Location = new System.Drawing.Point(3, 3);
            this.connections.Name = "connections";
            this.connections.Size = new System.Drawing.Size(1095, 205);
            this.connections.TabIndex = 0;
            this.connections.Video = null;
            this.connections.StatusMessage += new TestFixture.Connections.StringHandler(this.StatusMessageSet);
            // 
            // tabPageTextOverlay
            // 
            this.tabPageTextOverlay.Controls.Add(this.textOverlay);
            this.tabPageTextOverlay.Location = new System.Drawing.Point(4, 22);
            this.tabPageTextOverlay.Name = "tabPageTextOverlay";
            this.tabPageTextOverlay.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageTextOverlay.Size = new System.Drawing.Size(1101, 211);
            this.tabPageTextOverlay.TabIndex = 8;
            this.tabPageTextOverlay.Text = "Text Overlay";
            this.tabPageTextOverlay.UseVisualStyleBackColor = true;
            // 
            // textOverlay
            // 
            this.textOverlay.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textOverlay.Hal = null;
            this.textOverlay.Location = new System.Drawing.Point(3, 3);
            this.textOverlay.Name = "textOverlay";
            this.textOverlay.Size = new System.Drawing.Size(1095, 205);
            this.textOverlay.TabIndex = 0;
            this.textOverlay.Video = null;
            // 
            // tabPageStreams
            // 
            this.tabPageStreams.Controls.Add(this.streams);
            this.tabPageStreams.Location = new System.Drawing.Point(4, 22);
            this.tabPageStreams.Name = "tabPageStreams";
            this.tabPageStreams.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageStreams.Size = new System.Drawing.Size(1101, 211);
            this.tabPageStreams.TabIndex = 9;
            this.tabPageStreams.Text = "Streams";
            this.tabPageStreams.UseVisualStyleBackColor = true;
            // 
            // streams
            // 
            this.streams.Dock = System.Windows.Forms.DockStyle.Fill;
            this.streams.Hal = null;
            this.streams.Location = new System.Drawing.Point(3, 3);
            this.streams.Name = "streams";
            this.streams.Size = new System.Drawing.Size(1095, 205);
            this.streams.TabIndex = 0;
            this.streams.Video = null;
            this.streams.StatusMessage += new TestFixture.Streams.StringHandler(this.StatusMessageSet);
            // 
            // tabPageAutoDisovery
            // 
            this.tabPageAutoDisovery.Controls.Add(this.autoDiscovery);
            this.tabPageAutoDisovery.Location = new System.Drawing.Point(4, 22);
            this.tabPageAutoDisovery.Name = "tabPageAutoDisovery";
            this.tabPageAutoDisovery.Size = new System.Drawing.Size(1101, 211);
            this.tabPageAutoDisovery.TabIndex = 11;
            this.tabPageAutoDisovery.Text = "Auto Discovery";
            this.tabPageAutoDisovery.UseVisualStyleBackColor = true;
            // 
            // autoDiscovery
            // 
            this.autoDiscovery.Dock = System.Windows.Forms.DockStyle.Fill;
            this.autoDiscovery.Hal = null;
            this.autoDiscovery.Location = new System.Drawing.Point(0, 0);
            this.autoDiscovery.Name = "autoDiscovery";
            this.autoDiscovery.Size = new System.Drawing.Size(1101, 211);
            this.autoDiscovery.TabIndex = 0;
            this.autoDiscovery.StatusMessage += new TestFixture.Tabs.AutoDiscovery.StringHandler(this.StatusMessageSet);
            // 
            // tabPageVideoProtection
            // 
            this.tabPageVideoProtection.Controls.Add(this.videoProtection);
            this.tabPageVideoProtection.Location = new System.Drawing.Point(4, 22);
            this.tabPageVideoProtection.Name = "tabPageVideoProtection";
            this.tabPageVideoProtection.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageVideoProtection.Size = new System.Drawing.Size(1101, 211);
            this.tabPageVideoProtection.TabIndex = 12;
            this.tabPageVideoProtection.Text = "Video Protection";
            this.tabPageVideoProtection.UseVisualStyleBackColor = true;
            // 
            // videoProtection
            // 
            this.videoProtection.Dock = System.Windows.Forms.DockStyle.Fill;
            this.videoProtection.Hal = null;
            this.videoProtection.Location = new System.Drawing.Point(3, 3);
            this.videoProtection.Name = "videoProtection";
            this.videoProtection.Size = new System.Drawing.Size(1095, 205);
            this.videoProtection.TabIndex = 0;
            this.videoProtection.Video = null;
            this.videoProtection.StatusMessage += new TestFixture.VideoProtection.StringHandler(this.StatusMessageSet);
            // 
            // tabPageDewarp
            // 
            this.tabPageDewarp.Controls.Add(this.fisheyeDewarp);
            this.tabPageDewarp.Location = new System.Drawing.Point(4, 22);
            this.tabPageDewarp.Name = "tabPageDewarp";
            this.tabPageDewarp.Size = new System.Drawing.Size(1101, 211);
            this.tabPageDewarp.TabIndex = 13;
            this.tabPageDewarp.Text = "Fisheye - Dewarp";
            this.tabPageDewarp.UseVisualStyleBackColor = true;
            // 
            // fisheyeDewarp
            // 
            this.fisheyeDewarp.Location = new System.Drawing.Point(22, 13);
            this.fisheyeDewarp.Name = "fisheyeDewarp";
            this.fisheyeDewarp.Size = new System.Drawing.Size(911, 173);
            this.fisheyeDewarp.TabIndex = 0;
            this.fisheyeDewarp.Video = null;
            this.fisheyeDewarp.VideoOpen += new TestFixture.Tabs.FisheyeDewarp.VideoHandler(this.fisheyeDewarp_VideoOpen);
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.panelRight);
            this.panelTop.Controls.Add(this.splitter1);
            this.panelTop.Controls.Add(this.panelLeft);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelTop.Location = new System.Drawing.Point(0, 24);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(1109, 278);
            this.panelTop.TabIndex = 2;
            // 
            // panelRight
            // 
            this.panelRight.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelRight.Controls.Add(this.videoTiledPanel);
            this.panelRight.Controls.Add(this.label2);
            this.panelRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelRight.Location = new System.Drawing.Point(184, 0);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(925, 278);
            this.panelRight.TabIndex = 2;
            // 
            // videoTiledPanel
            // 
            this.videoTiledPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.videoTiledPanel.Location = new System.Drawing.Point(0, 18);
            this.videoTiledPanel.Name = "videoTiledPanel";
            this.videoTiledPanel.SelectedColor = System.Drawing.Color.Empty;
            this.videoTiledPanel.Size = new System.Drawing.Size(923, 258);
            this.videoTiledPanel.TabIndex = 4;
            this.videoTiledPanel.UnselectedColor = System.Drawing.Color.Empty;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Blue;
            this.label2.Dock = System.Windows.Forms.DockStyle.Top;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(0, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(923, 18);
            this.label2.TabIndex = 3;
            this.label2.Text = "Video";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(181, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 278);
            this.splitter1.TabIndex = 1;
            this.splitter1.TabStop = false;
            // 
            // panelLeft
            // 
            this.panelLeft.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelLeft.Controls.Add(this.navigator);
            this.panelLeft.Controls.Add(this.label1);
            this.panelLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelLeft.Location = new System.Drawing.Point(0, 0);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(181, 278);
            this.panelLeft.TabIndex = 0;
            // 
            // navigator
            // 
            this.navigator.Dock = System.Windows.Forms.DockStyle.Fill;
            this.navigator.Location = new System.Drawing.Point(0, 18);
            this.navigator.Name = "navigator";
            this.navigator.Size = new System.Drawing.Size(179, 258);
            this.navigator.TabIndex = 3;
            this.navigator.CameraDoubleClicked += new TestFixture.Navigator.CameraHandler(this.Navigator_CameraDoubleClicked);
            this.navigator.CameraClicked += new TestFixture.Navigator.CameraHandler(this.Navigator_CameraClicked);
            this.navigator.CameraClosed += new TestFixture.Navigator.CameraHandler(this.Navigator_CameraClosed);
            this.navigator.ConnectionClosed += new TestFixture.Navigator.DeviceHandler(this.Navigator_ConnectionClosed);
            this.navigator.EncoderSelected += new TestFixture.Navigator.EncoderHandler(this.Navigator_EncoderSelected);
            this.navigator.DeviceSelected += new TestFixture.Navigator.DeviceHandler(this.Navigator_DeviceSelected);
            this.navigator.CloseAllVideosForDevice += new TestFixture.Navigator.DeviceHandler(this.Navigator_DeviceCloseAllVideos);
            this.navigator.OpenAllLiveVideosForDevice += new TestFixture.Navigator.DeviceHandler(this.Navigator_DeviceLiveVideoAllCameras);
            this.navigator.OpenAllRecordedVideosForDevice += new TestFixture.Navigator.DeviceHandler(this.Navigator_DevicePlaybackVideoAllCameras);
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Blue;
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(179, 18);
            this.label1.TabIndex = 2;
            this.label1.Text = "Devices";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.deviceToolStripMenuItem,
            this.provisioningToolToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1109, 24);
            this.menuStrip1.TabIndex = 3;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(92, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // deviceToolStripMenuItem
            // 
            this.deviceToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addToolStripMenuItem});
            this.deviceToolStripMenuItem.Name = "deviceToolStripMenuItem";
            this.deviceToolStripMenuItem.Size = new System.Drawing.Size(54, 20);
            this.deviceToolStripMenuItem.Text = "&Device";
            this.deviceToolStripMenuItem.ToolTipText = "Use this device for testing command and event timing";
            // 
            // addToolStripMenuItem
            // 
            this.addToolStripMenuItem.Name = "addToolStripMenuItem";
            this.addToolStripMenuItem.Size = new System.Drawing.Size(105, 22);
            this.addToolStripMenuItem.Text = "Add...";
            this.addToolStripMenuItem.Click += new System.EventHandler(this.addToolStripMenuItem_Click);
            // 
            // provisioningToolToolStripMenuItem
            // 
            this.provisioningToolToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mV3PlusToolStripMenuItem,
            this.mV7000ToolStripMenuItem});
            this.provisioningToolToolStripMenuItem.Name = "provisioningToolToolStripMenuItem";
            this.provisioningToolToolStripMenuItem.Size = new System.Drawing.Size(106, 20);
            this.provisioningToolToolStripMenuItem.Text = "Provision Device";
            // 
            // mV3PlusToolStripMenuItem
            // 
            this.mV3PlusToolStripMenuItem.Name = "mV3PlusToolStripMenuItem";
            this.mV3PlusToolStripMenuItem.Size = new System.Drawing.Size(116, 22);
            this.mV3PlusToolStripMenuItem.Text = "MV3000";
            this.mV3PlusToolStripMenuItem.Click += new System.EventHandler(this.mV3PlusToolStripMenuItem_Click);
            // 
            // mV7000ToolStripMenuItem
            // 
            this.mV7000ToolStripMenuItem.Name = "mV7000ToolStripMenuItem";
            this.mV7000ToolStripMenuItem.Size = new System.Drawing.Size(116, 22);
            this.mV7000ToolStripMenuItem.Text = "MV7001";
            this.mV7000ToolStripMenuItem.Click += new System.EventHandler(this.mV7000ToolStripMenuItem_Click);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.logToolStripMenuItem,
            this.dVRDiscoverToolStripMenuItem,
            this.hDDDiscoverToolStripMenuItem,
            this.configurationTrafficToolStripMenuItem});
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.viewToolStripMenuItem.Text = "View";
            // 
            // logToolStripMenuItem
            // 
            this.logToolStripMenuItem.Name = "logToolStripMenuItem";
            this.logToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this.logToolStripMenuItem.Text = "Log";
            this.logToolStripMenuItem.Click += new System.EventHandler(this.logToolStripMenuItem_Click);
            // 
            // dVRDiscoverToolStripMenuItem
            // 
            this.dVRDiscoverToolStripMenuItem.Name = "dVRDiscoverToolStripMenuItem";
            this.dVRDiscoverToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this.dVRDiscoverToolStripMenuItem.Text = "DVR - Discover";
            // 
            // hDDDiscoverToolStripMenuItem
            // 
            this.hDDDiscoverToolStripMenuItem.Name = "hDDDiscoverToolStripMenuItem";
            this.hDDDiscoverToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this.hDDDiscoverToolStripMenuItem.Text = "HDD - Discover";
            // 
            // configurationTrafficToolStripMenuItem
            // 
            this.configurationTrafficToolStripMenuItem.Name = "configurationTrafficToolStripMenuItem";
            this.configurationTrafficToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this.configurationTrafficToolStripMenuItem.Text = "Configuration Traffic";
            this.configurationTrafficToolStripMenuItem.Click += new System.EventHandler(this.configurationTrafficToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.helpToolStripMenuItem.Text = "Help";
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(116, 22);
            this.aboutToolStripMenuItem.Text = "About...";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // mobileViewToolStripMenuItem
            // 
            this.mobileViewToolStripMenuItem.Name = "mobileViewToolStripMenuItem";
            this.mobileViewToolStripMenuItem.Size = new System.Drawing.Size(32, 19);
            // 
            // addMv3PlusDvr2ToolStripMenuItem
            // 
            this.addMv3PlusDvr2ToolStripMenuItem.Name = "addMv3PlusDvr2ToolStripMenuItem";
            this.addMv3PlusDvr2ToolStripMenuItem.Size = new System.Drawing.Size(32, 19);
            // 
            // addMv3PlusDvr177ToolStripMenuItem
            // 
            this.addMv3PlusDvr177ToolStripMenuItem.Name = "addMv3PlusDvr177ToolStripMenuItem";
            this.addMv3PlusDvr177ToolStripMenuItem.Size = new System.Drawing.Size(32, 19);
            // 
            // addMv3PlusCady1ToolStripMenuItem
            // 
            this.addMv3PlusCady1ToolStripMenuItem.Name = "addMv3PlusCady1ToolStripMenuItem";
            this.addMv3PlusCady1ToolStripMenuItem.Size = new System.Drawing.Size(32, 19);
            // 
            // tabPage5
            // 
            this.tabPage5.Location = new System.Drawing.Point(4, 22);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage5.Size = new System.Drawing.Size(1101, 211);
            this.tabPage5.TabIndex = 12;
            this.tabPage5.Text = "Protect Video";
            this.tabPage5.UseVisualStyleBackColor = true;
            // 
            // tabPageProtectVideo
            // 
            this.tabPageProtectVideo.Location = new System.Drawing.Point(4, 22);
            this.tabPageProtectVideo.Name = "tabPageProtectVideo";
            this.tabPageProtectVideo.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageProtectVideo.Size = new System.Drawing.Size(1101, 211);
            this.tabPageProtectVideo.TabIndex = 12;
            this.tabPageProtectVideo.Text = "Protect Video";
            this.tabPageProtectVideo.UseVisualStyleBackColor = true;
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1109, 559);
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.panelControls);
            this.Controls.Add(this.panelStatusBar);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "HAL Test Fixture";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMain_FormClosing);
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.panelStatusBar.ResumeLayout(false);
            this.panelControls.ResumeLayout(false);
            this.tabControlMain.ResumeLayout(false);
            this.tabPagePlayback.ResumeLayout(false);
            this.tabPagePanTiltZoom.ResumeLayout(false);
            this.tabPageLocalRecording.ResumeLayout(false);
            this.tabPageNotifications.ResumeLayout(false);
            this.tabPageOther.ResumeLayout(false);
            this.tabPageSearch.ResumeLayout(false);
            this.tabPageVideoPlayerTesting.ResumeLayout(false);
            this.tabPageConnections.ResumeLayout(false);
            this.tabPageTextOverlay.ResumeLayout(false);
            this.tabPageStreams.ResumeLayout(false);
            this.tabPageAutoDisovery.ResumeLayout(false);
            this.tabPageVideoProtection.ResumeLayout(false);
            this.tabPageDewarp.ResumeLayout(false);
            this.panelTop.ResumeLayout(false);
            this.panelRight.ResumeLayout(false);
            this.panelLeft.ResumeLayout(false);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel panelStatusBar;
        private System.Windows.Forms.Panel panelControls;
        private System.Windows.Forms.Label labelStatusBar;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Panel panelRight;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Panel panelLeft;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem deviceToolStripMenuItem;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        public Navigator navigator;
        public VideoTiledPanel videoTiledPanel;
        private System.Windows.Forms.TabControl tabControlMain;
        private System.Windows.Forms.TabPage tabPagePlayback;
        private Playback playback;
        private System.Windows.Forms.TabPage tabPagePanTiltZoom;
        private PanTiltZoom panTiltZoom;
        private System.Windows.Forms.TabPage tabPageLocalRecording;
        private LocalRecording localRecording;
        private System.Windows.Forms.TabPage tabPageNotifications;
        private Notifications notification;
        private System.Windows.Forms.TabPage tabPageOther;
        private Other other;
        private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem logToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.TabPage tabPageSearch;
        private Search search;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.TabPage tabPageVideoPlayerTesting;
        private VideoPlayerTesting videoPlayerTesting;
        private System.Windows.Forms.TabPage tabPageConnections;
        private Connections connections;
        private System.Windows.Forms.TabPage tabPageTextOverlay;
        private TextOverlay textOverlay;
        private System.Windows.Forms.TabPage tabPageStreams;
        private Streams streams;
        private System.Windows.Forms.ToolStripMenuItem addToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem dVRDiscoverToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem hDDDiscoverToolStripMenuItem;
        private System.Windows.Forms.TabPage tabPageAutoDisovery;
        private Tabs.AutoDiscovery autoDiscovery;
        private System.Windows.Forms.ToolStripMenuItem mobileViewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addMv3PlusDvr2ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addMv3PlusDvr177ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addMv3PlusCady1ToolStripMenuItem;
        private System.Windows.Forms.TabPage tabPageVideoProtection;
        private System.Windows.Forms.TabPage tabPage5;
        private VideoProtection videoProtection;
        private System.Windows.Forms.TabPage tabPageProtectVideo;
        private System.Windows.Forms.ToolStripMenuItem configurationTrafficToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem provisioningToolToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mV3PlusToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mV7000ToolStripMenuItem;
        private System.Windows.Forms.Button MV7000MetadataTest;
        private System.Windows.Forms.TabPage tabPageDewarp;
        private Tabs.FisheyeDewarp fisheyeDewarp;
    }
}
