namespace FenvoBex.TruNav.Client
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using FenvoBex.TruNav.Common;
    using License = FenvoBex.TruNav.Common.License;

    /// <summary>
    /// The NavigatorPanel is responsible of displaying a treeview of nodes representing camera boxes and directory nodes.
    /// </summary>             
    public partial class NavigatorPanel : UserControl
    {        
        /// <summary>
        /// Starts false, so the first search starts from the currently selected node.
        /// </summary>
        private bool _searchTextChanged;
              
        Font normalFont;
        Font italicFont;
        /// <summary>
        /// The field initializer runs before the constructor body, so the placeholder text is ready
        /// before InitializeComponent and the text box setup.
        /// </summary>
        string SearchText = CoordinatorText.GetText(TextId.SearchDotDotDot);

        /// <summary>         
        /// Sets an initial width to the toolstrip which is large enough to hold the text of the add folder tool strip button
        /// As the toolstrip gets resized it will be checked to see when the toolstrip width has grown to enough to hold
        /// the text of the add folder tool strip button, at which point this text will be redisplayed.  
        /// It is done this way as trying to determine the button text width solely as an unknown string in terms of widths
        /// isn't reliable
        /// </summary>
        private int _toolStripButtonsMinWidthNoOverflow = int.MaxValue;     

        /// <summary>
        /// Initializes a new instance of the <see cref="NavigatorPanel"/> class. 
        /// </summary>
        public NavigatorPanel()
        {
            this.InitializeComponent();
      
            // normalFont is the control's font at construction time. Both fonts keep these values
            // if Font changes later.
            normalFont = Font;
            italicFont = new Font(normalFont, FontStyle.Italic);

            Text = CoordinatorText.GetText(TextId.NavigatorCaption);

            textBoxSearch.Font = italicFont;
            textBoxSearch.Text = SearchText;
            textBoxSearch.ForeColor = Color.Gray;

            logOffToolStripMenuItem.Text = CoordinatorText.GetText(TextId.MenuLogoff);
            settingsToolStripMenuItem.Text = CoordinatorText.GetText(TextId.MenuSystemSettings);
            tasksToolStripMenuItem.Text = CoordinatorText.GetText(TextId.MenuTasks);
            helpToolStripMenuItem.Text = CoordinatorText.GetText(TextId.MenuHelp);
            licensingtoolStripMenuItem.Text = CoordinatorText.GetText(TextId.MenuLicenseFeature);
            storageCalculatorToolStripMenuItem.Text = CoordinatorText.GetText(TextId.MenuStorageCalculator);
            deviceManagerToolStripMenuItem.Text = CoordinatorText.GetText(TextId.MenuDeviceManager);
            bookmarkManagerToolStripMenuItem.Text = CoordinatorText.GetText(TextId.MenuBookmarkManager);
            playRecordedFileToolStripMenuItem.Text = CoordinatorText.GetText(TextId.MenuReplayRecordedFile);

            toolStripMenuItemAddDeviceManually.Text = CoordinatorText.GetText(TextId.MenuAddDeviceManually);
            toolStripMenuItemAddDeviceViaDiscoveryTool.Text = CoordinatorText.GetText(TextId.MenuAddDeviceFromList);
            toolStripDropDownAddDevice.ToolTipText = CoordinatorText.GetText(TextId.TooltipAddDeviceDropDown);
            toolStripButtonAddFolder.ToolTipText = CoordinatorText.GetText(TextId.TooltipAddFolder);

            toolTip.SetToolTip(labelSearch, SearchText);
            labelCaption.Text = CoordinatorText.GetText(TextId.NavigatorCaption);
            // ApplyTheme overwrites this color.
            panelTop.BackColor = Builder.LorreriaGreen;
        }

        public void ApplyTheme()
        {
            panelTop.BackColor = Builder.CoordinatorTheme.Theme.NavigatorHighlightColor.Color;

            // Clears the stretched caption image so the theme background color shows through.
            pictureBoxCaptionBar.BackgroundImage = null;
            pictureBoxCaptionBar.BackColor = Builder.CoordinatorTheme.Theme.NavigatorPanelBackgroundColor.Color;

            toolStripButtons.BackColor = Builder.CoordinatorTheme.Theme.NavigatorPanelBackgroundColor.Color;

            this.contextMenuStripNavigator.BackColor = Builder.CoordinatorTheme.Theme.NavigatorPanelBackgroundColor.Color;
        }

        #region Controls events

           
        private void textBoxSearch_Enter(object sender, EventArgs e)
        {
            // The gray italic prompt is a placeholder stored as real text, so it is cleared on
            // entry. A typed term identical to the prompt is cleared as well.
            if (textBoxSearch.Text == SearchText)
            {
                //_searchTextChanged should be false, thus it will start from the currently selected tree node
                textBoxSearch.Text = string.Empty;
            }

            textBoxSearch.Font = normalFont;
            textBoxSearch.ForeColor = Color.Black;
        }

        /// <summary>
        /// Event Handler for the Text Box losing focus
        /// </summary>
        private void textBoxSearch_Leave(object sender, EventArgs e)
        {
            // A blank or whitespace-only term puts the placeholder back.
            if (textBoxSearch.Text.Trim() == string.Empty)
            {
                //_searchTextChanged should be false, thus it will start from the currently selected tree node
                textBoxSearch.Text = SearchText;
                textBoxSearch.Font = italicFont;
                textBoxSearch.ForeColor = Color.Gray;
            }
        }

        /// <summary>         
        /// Event Handler for a key press
        /// </summary>
        private void textBoxSearch_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Enter)
            {
                // Keeps the Enter character out of the text box so it only triggers the search.
                e.Handled = true;   
             
                // The flag is passed as doStartSearchFromFromRootNode, so a term that was edited
                // since the last search starts from the root. Clearing it afterwards lets a
                // repeated Enter on the same term continue from the current position.
                FireSearch(textBoxSearch.Text.Trim(), _searchTextChanged);
                _searchTextChanged = false;
            }
            else
            {
                // Every other key, including Backspace, counts as an edit of the search term.
                _searchTextChanged = true;
            }
        }
      
        private void buttonLogout_Click(object sender, EventArgs e)
        {
            FireLogout();
        }

        private void buttonSettings_Click(object sender, EventArgs e)
        {
            FireShowSettings();
        }

        private void buttonTasks_Click(object sender, EventArgs e)
        {
            FireShowTasks();
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            FireShowHelp();
        }

        /// <summary>         
        /// Event Handler for the magnifying glass icon being clicked
        /// </summary>
        private void labelSearch_Click(object sender, EventArgs e)
        {            
            // Uses the same edited flag as the Enter key, so clicking the icon and pressing Enter
            // behave the same.
            FireSearch(textBoxSearch.Text.Trim(), _searchTextChanged);
            _searchTextChanged = false;
        }

        private void toolStripButtonAddDeviceManually_Click(object sender, EventArgs e)
        {
            FireAddDeviceManually();
        }

        private void toolStripMenuItemAddFromList_Click(object sender, EventArgs e)
        {
            FireAddDeviceFromList();
        }

        private void toolStripButtonAddFolder_Click(object sender, EventArgs e)
        {
            FireAddFolder();
        }

        /// <summary>
        /// Remembers the smallest toolstrip width seen while the add folder button still shows its
        /// text without overflowing. When the button overflows it drops to image only, and the text
        /// comes back once the width is at least that recorded minimum. For example, text fits at
        /// 200, so the minimum becomes 200; shrinking to 180 overflows and hides the text; widening
        /// back to 200 shows it again. While the minimum is still int.MaxValue the text is never
        /// restored.
        /// </summary>
        private void toolStripButtons_Resize(object sender, EventArgs e)
        {
            if (!toolStripButtonAddFolder.IsOnOverflow &&
                toolStripButtonAddFolder.DisplayStyle == ToolStripItemDisplayStyle.ImageAndText &&
                toolStripButtons.Width < _toolStripButtonsMinWidthNoOverflow)
            {
                _toolStripButtonsMinWidthNoOverflow = toolStripButtons.Width;
            }

            if (toolStripButtonAddFolder.IsOnOverflow && 
                toolStripButtonAddFolder.DisplayStyle == ToolStripItemDisplayStyle.ImageAndText)
            {
                toolStripButtonAddFolder.DisplayStyle = ToolStripItemDisplayStyle.Image;
                // Returns so the width check below cannot turn the text straight back on during
                // the same resize.
                return;
            }

            if (toolStripButtons.Width >= _toolStripButtonsMinWidthNoOverflow)
            {
                toolStripButtonAddFolder.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            }
        }

        private void settingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FireShowSettings();
        }

        private void tasksToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FireShowTasks();
        }

        private void licensingtoolStripMenuItem_Click(object sender, EventArgs e)
        {
            FireShowLicenseFeature();
        }              

        private void helpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FireShowHelp();
        }

        private void logOffToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FireLogout();
        }       

        /// <summary>
        /// Displays the Navigator's Menu based off of the permissions the user has.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void buttonNavigatorMenu_Click(object sender, EventArgs e)
        {
            License license = Builder.CoordinatorLicensingUi.License;

            //Toggle license web visibility
            this.licensingtoolStripMenuItem.Visible = license.IsLicenseRegion;

            //Display offset based off of button control width and height 
            int pointX = this.buttonNavigatorMenu.Width - this.contextMenuStripNavigator.Width;
            // The menu opens just below the button, with its right edge lined up with the button's
            // right edge. For example, a 30 wide button and a 179 wide menu give an X offset of
            // -149.
            int pointY = this.buttonNavigatorMenu.Height;

            //Display context menu based off of offset 
            this.contextMenuStripNavigator.Show(this.buttonNavigatorMenu, new Point(pointX, pointY));

            // The entries below are enabled after Show, so they take effect on the menu that is
            // already open. They are checked again each time the button is clicked.
            Builder.CoordinatorSettings.RefreshServerSetting();

            //Get current user permissions
            bool userHasSystemSettingsPermission = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Server, 0, PermissionCodeEnum.SystemSettings);
            bool userHasProvisioningPermission = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Server, 0, PermissionCodeEnum.EditProvisioning);

            //Enable settings menu button if user has one of the authorized permissions
            if (Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Server, 0, PermissionCodeEnum.UserSettings) == false
                && userHasSystemSettingsPermission == false
                && userHasProvisioningPermission == false)
            {
                this.settingsToolStripMenuItem.Enabled = false;
            }
            else
            {
                this.settingsToolStripMenuItem.Enabled = true;
            }

            //Enable Tasks menu button depending on status of offline server
            this.tasksToolStripMenuItem.Enabled = Builder.CoordinatorDataStore.IsServerOffline == false;

            // Enable license menu button depending on status of offline server
            this.licensingtoolStripMenuItem.Enabled = Builder.CoordinatorDataStore.IsServerOffline == false;

            // Device Manager needs both this permission and an online server.
            bool hasDeviceViewPermission = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Server, 0, PermissionCodeEnum.DeviceManager);

            //Enable Device Manager menu button if user has the authorized device view permission and the server is online
            deviceManagerToolStripMenuItem.Enabled = hasDeviceViewPermission && !Builder.CoordinatorDataStore.IsServerOffline;
        }      

        /// <summary>
        /// Used by CoordinatorLicense to refresh the bookmark toolbar depending if a new license was added
        /// </summary>
        /// <param name="enable">is setup with the license status</param>
        public void RefreshBookmarkManagerToolbarLicense(bool enable)
        {
            // The menu button click never sets this entry, so the state set here lasts across
            // openings until this method is called again.
            this.bookmarkManagerToolStripMenuItem.Enabled = enable;
        }

        private void storageCalculatorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FireStorageCalculator();
        }  

        private void deviceManagerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FireDeviceManager();
        }

        private void bookmarkManagerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FireBookmarkManager();
        }

        private void playRecordedFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FirePlayFile();
        }

        #endregion      
      
      

        #region Public properties
        /// <summary>
        /// Gets or sets the caption text of the navigator
        /// </summary>
        [Browsable(true)]
        public string Text 
        { 
            // Hides the base Text property, so setting Text through a Control reference does not
            // change the caption label.
            get
            { 
                return this.labelCaption.Text;
            }

            set
            {
                this.labelCaption.Text = value;
            }
        }
        #endregion Public properties

        #region Events

        public delegate void UniversalHandler();

        public delegate void StringHandler(string text, bool doStartSearchFromFromRootNode);

        public event UniversalHandler Logout;

        /// <summary>
        /// Each Fire method checks for null first, because raising an event that has no handlers
        /// throws NullReferenceException.
        /// </summary>
        private void FireLogout()
        {
            if (Logout == null)
            {
                return;
            }

            Logout();
        }

        public event UniversalHandler ShowSettings;

        private void FireShowSettings()
        {
            if (ShowSettings == null)
            {
                return;
            }

            ShowSettings();
        }

        public event UniversalHandler ShowTasks;

        private void FireShowTasks()
        {
            if (ShowTasks == null)
            {
                return;
            }

            ShowTasks();
        }

        public event UniversalHandler ShowHelp;

        private void FireShowHelp()
        {
            if (ShowHelp == null)
            {
                return;
            }

            ShowHelp();
        }

        public event UniversalHandler ShowStorageCalculator;

        private void FireStorageCalculator()
        {
            if (ShowStorageCalculator == null)
            {
                return;
            }

            ShowStorageCalculator();
        }

        public event UniversalHandler ShowDeviceManager;

        private void FireDeviceManager()
        {
            if (ShowDeviceManager == null)
            {
                return;
            }

            ShowDeviceManager();
        }

        public event UniversalHandler AddDeviceManually;

        private void FireAddDeviceManually()
        {
            if (AddDeviceManually == null)
            {
                return;
            }

            AddDeviceManually();
        }

        public event UniversalHandler AddDeviceFromList;

        private void FireAddDeviceFromList()
        {
            if (AddDeviceFromList == null)
            {
                return;
            }

            AddDeviceFromList();
        }

        public event UniversalHandler AddFolder;

        private void FireAddFolder()
        {
            if (AddFolder == null)
            {
                return;
            }

            AddFolder();
        }

        /// <summary>
        /// Event to show license feature window
        /// </summary>
        public event UniversalHandler ShowLicenseFeature;

        private void FireShowLicenseFeature()
        {
            if (ShowLicenseFeature == null)
            {
                return;
            }

            ShowLicenseFeature();
        }

        public event UniversalHandler ShowBoomarkManager;

        private void FireBookmarkManager()
        {
            if (ShowBoomarkManager == null)
            {
                return;
            }

            ShowBoomarkManager();
        }

        public event UniversalHandler PlayFile;

        private void FirePlayFile()
        {
            if (PlayFile == null)
            {
                return;
            }

            PlayFile();
        }

        public event StringHandler Search;

        private void FireSearch(string text, bool doStartSearchFromFromRootNode)
        {
            if (Search == null)
            {
                return;
            }

            Search(text, doStartSearchFromFromRootNode);
        }

        #endregion
    }
}
