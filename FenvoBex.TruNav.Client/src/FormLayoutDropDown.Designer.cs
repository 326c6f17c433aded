namespace FenvoBex.TruNav.Client
{
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// Form for holding the layout drop down.
    /// </summary>
    public class FormLayoutDropDown : Form
    {
        /// <summary>
        /// A delegate for the LayoutChanged event.
        /// </summary>
        /// <param name="layout">The selected <see cref="LayoutMode"/>.</param>
        public delegate void LayoutHandler(Common.LayoutMode layout);

        /// <summary>
        /// A generic delegate with no parameters.
        /// </summary>
        public delegate void UniversalHandler();

        private int _fullHeight;
        private ListViewGroup _groupPrivate = new ListViewGroup();
        private ListViewGroup _groupPublic = new ListViewGroup();

        private IContainer components;
        private Panel panelMain;
        private ToolTip toolTip;
        private Splitter splitter1;
        private Panel panelBottom;
        private ColumnHeader ColumnLayout;
        private ColumnHeader ColumnTitle;
        public BitmapButton bitmapButtonGrid1x1;
        public BitmapButton bitmapButtonGrid2x2;
        public BitmapButton bitmapButtonGrid3x3;
        public BitmapButton bitmapButtonGrid4x4;
        public BitmapButton bitmapButtonGrid5x5;
        public BitmapButton bitmapButton02Tiles_1;
        public BitmapButton bitmapButton02Tiles_2;
        public BitmapButton bitmapButton03Tiles_2;
        public BitmapButton bitmapButton03Tiles_1;
        public BitmapButton bitmapButton04Tiles_1;
        public BitmapButton bitmapButton08Tiles_1;
        public BitmapButton bitmapButton12Tiles_1;
        public BitmapButton bitmapButton20Tiles_1;
        public BitmapButton bitmapButton21Tiles_1;
        public BitmapButton bitmapButton14Tiles_1;
        private Label labelCustomViewHeader;
        private Panel panelTop;
        public ListView listViewCustomViews;
        private LinkLabel linkLabelSaveCustomView;
        public ToolStripMenuItem toolStripMenuItemCustomViewDelete;
        public ToolStripMenuItem toolStripMenuItemCustomViewRename;
        public ContextMenuStrip contextMenuStripListView;
        private Panel panelCustomViews;
        private ToolStripMenuItem toolStripMenuItemCustomViewMakePublic;
        public BitmapButton bitmapButton13Tiles_1;
        public BitmapButton bitmapButton09Tiles_2;
        public BitmapButton bitmapButton09Tiles_1;
        public BitmapButton bitmapButton05Tiles_2;
        public BitmapButton bitmapButton05Tiles_1;
        public BitmapButton bitmapButton13Tiles_2;

        /// <summary>
        /// Initializes a new instance of the <see cref="FormLayoutDropDown" /> class.
        /// </summary>
        public FormLayoutDropDown()
        {
            this.InitializeComponent();
            this.ApplyTheme();
            this.LocalizeControls();
            this._fullHeight = this.Height;
            this.SetTooltips();
            this.listViewCustomViews.Groups.Add(this._groupPrivate);
            this.listViewCustomViews.Groups.Add(this._groupPublic);
        }

        /// <summary>
        /// Apply the localized text.
        /// </summary>
        private void LocalizeControls()
        {
            this._groupPrivate.Header = Common.CoordinatorText.GetText(Common.TextId.CustomViewMineGroupTypeLabel);
            this._groupPublic.Header = Common.CoordinatorText.GetText(Common.TextId.CustomViewPublicGroupTypeLabel);
            this.linkLabelSaveCustomView.Text = Common.CoordinatorText.GetText(Common.TextId.CustomViewsSaveLink);
            this.labelCustomViewHeader.Text = Common.CoordinatorText.GetText(Common.TextId.CustomViewsLabel);
            this.toolStripMenuItemCustomViewDelete.Text = Common.CoordinatorText.GetText(Common.TextId.CustomViewDeleteMenuItem);
            this.toolStripMenuItemCustomViewRename.Text = Common.CoordinatorText.GetText(Common.TextId.CommonEdit);
            this.toolStripMenuItemCustomViewMakePublic.Text = Common.CoordinatorText.GetText(Common.TextId.CustomViewMakePublicMenuItem);
        }

        /// <summary>
        /// Apply any custom colors.
        /// </summary>
        public void ApplyTheme()
        {
            if (!Builder.CoordinatorTheme.HasTheme)
            {
                return;
            }

            this.panelTop.BackColor = Builder.CoordinatorTheme.Theme.NavigatorPanelBackgroundColor.Color;
        }

        /// <summary>
        /// Apply any tooltips to the controls.
        /// </summary>
        private void SetTooltips()
        {
            foreach (Control control in this.panelTop.Controls)
            {
                if (control as BitmapButton is BitmapButton)
                {
                    BitmapButton bitmapButton = control as BitmapButton;
                    string tooltip = this.toolTip.GetToolTip(bitmapButton);
                    this.toolTip.SetToolTip(bitmapButton.PictureBox, tooltip);
                }
            }
        }

        /// <summary>
        /// Handles the Load event of the FormLayoutDropDown to ensure the ListView
        /// doesn't have a horizontal scrollbar.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing
        /// the event data.</param>
        private void FormLayoutDropDown_Load(object sender, System.EventArgs e)
        {
            this.EnsureListViewHorizontalScrollbarRemainsHidden();
        }

        /// <summary>
        /// Ensures listview horizontal scrollbar remains hidden.
        /// </summary>
        private void EnsureListViewHorizontalScrollbarRemainsHidden()
        {
            // Re-calculates the column header width to extend to the end of the listview control, ensuring that focus is in the middle of each column
            this.ColumnTitle.Width = -2;
            this.ColumnTitle.Width -= System.Windows.Forms.SystemInformation.VerticalScrollBarWidth + 5;
        }

        /// <summary>
        /// Sets the custom views drop down to contain the provided views.
        /// </summary>
        /// <param name="views">The custom views.</param>
        /// <param name="isAlarmViewer">is Alarm viewer </param>
        public void PopulateCustomeViews(System.Collections.Generic.List<Common.CustomView> views, bool isAlarmViewer)
        {
            this.PopulateListView(views, isAlarmViewer);
        }

        /// <summary>
        /// Populates list view.
        /// </summary>
        /// <param name="customerViews">The customer views.</param>
        /// <param name="isAlarmViewer">is Alarm viewer </param>
        private void PopulateListView(System.Collections.Generic.List<Common.CustomView> customerViews, bool isAlarmViewer)
        {
            try
            {
                this.listViewCustomViews.BeginUpdate();
                this.DoPopulateListView(customerViews, isAlarmViewer);
                this.listViewCustomViews.EndUpdate();
            }
            catch (System.Exception ex)
            {
                this.listViewCustomViews.EndUpdate();
                Common.CoordinatorLogging.LogError("Error loading custom views.", ex);
            }
        }

        /// <summary>
        /// Do Populate list view.
        /// </summary>
        /// <param name="customerViews">The customer views.</param>
        /// <param name="isAlarmViewer">is Alarm viewer.</param>
        private void DoPopulateListView(System.Collections.Generic.List<Common.CustomView> customerViews, bool isAlarmViewer)
        {
            // Sort the customerViews
            customerViews.Sort(this.CompareResults);
            this.listViewCustomViews.Items.Clear();
            if (isAlarmViewer)
            {
                this.Height = this.panelTop.Height;
            }
            else
            {
                this.Height = customerViews.Count > 0 ? this._fullHeight : this.panelTop.Height;
            }

            foreach (Common.CustomView customerView in customerViews)
            {
                this.AddCustomView(customerView);
            }
        }

        /// <summary>
        /// Compares two <see cref="Common.CustomView"/>.
        /// </summary>
        /// <param name="x">The first <see cref="Common.CustomView"/>.</param>
        /// <param name="y">The second <see cref="Common.CustomView"/>.</param>
        /// <returns>
        /// -1 if x comes before y. 1 if y comes before x. 0 if they are alphabetically equal.
        /// </returns>
        private int CompareResults(Common.CustomView x, Common.CustomView y)
        {
            return string.Compare(x.Title, y.Title, true);
        }

        /// <summary>
        /// Adds the custom view.
        /// </summary>
        /// <param name="customView">The custom view.</param>
        private void AddCustomView(Common.CustomView customView)
        {
            // Get the image index for the layout mode
            int imageIndex = customView.Settings.IsCameraSquence ? 21 : (int)customView.Settings.LayoutMode;
            ListViewGroup group = customView.IsPublic ? this._groupPublic : this._groupPrivate;

            // Create the list view item (column 1 is the layout, column 2 is the name)
            ListViewItem item = new ListViewItem(string.Empty, imageIndex, group);
            item.SubItems.Add(customView.Title);

            // Store the custom view in the ListViewItem Tag
            item.Tag = customView;

            // Add it to the list view
            this.listViewCustomViews.Items.Add(item);

            // Ensure the list view horizontal scroll bar stays hidden
            this.EnsureListViewHorizontalScrollbarRemainsHidden();
        }

        /// <summary>
        /// Handles the Deactivate event of the FormLayoutDropDown.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        public void FormLayoutDropDown_Deactivate(object sender, System.EventArgs e)
        {
            this.Visible = false;
            this.contextMenuStripListView.Visible = false;
        }

        /// <summary>
        /// Handles a click event on any of the layout buttons.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void LayoutButton_Click(object sender, System.EventArgs e)
        {
            // Hide the form
            this.Visible = false;

            // Get the Button that was clicked
            BitmapButton button = sender as BitmapButton;

            // If it is null or has invalid tag, ignore the click event
            if (button == null)
            {
                return;
            }

            if (button.Tag == null)
            {
                return;
            }

            // Get the layout mode from tag
            Common.LayoutMode layout = (Common.LayoutMode)int.Parse(button.Tag as string);

            // Fire the LayoutChanged event
            this.FireLayoutChanged(layout);
        }

        /// <summary>
        /// Handles the Click event of the linkLabelSaveCustomView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void linkLabelSaveCustomView_Click(object sender, System.EventArgs e)
        {
            this.FireCustomViewSave();
        }

        /// <summary>
        /// Handles the MouseUp event of the listViewCustomViews control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        private void listViewCustomViews_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button != System.Windows.Forms.MouseButtons.Left)
            {
                return;
            }

            this.Hide();
            this.FireCustomViewClicked();
        }

        /// <summary>
        /// Handles the Click event of the toolStripMenuItemCustomViewDelete control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void toolStripMenuItemCustomViewDelete_Click(object sender, System.EventArgs e)
        {
            this.FireCustomViewDelete();
        }

        /// <summary>
        /// Handles the Click event of the toolStripMenuItemCustomViewRename control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void toolStripMenuItemCustomViewRename_Click(object sender, System.EventArgs e)
        {
            this.FireCustomViewRename();
        }

        /// <summary>
        /// Handles the Click event of the toolStripMenuItemCustomViewMakePublic control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void toolStripMenuItemCustomViewMakePublic_Click(object sender, System.EventArgs e)
        {
            this.FireCustomViewMakePublic();
        }

        /// <summary>
        /// Handles the Opening event of the contextMenuStripListView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
        private void contextMenuStripListView_Opening(object sender, CancelEventArgs e)
        {
            this.toolStripMenuItemCustomViewDelete.Visible = this.CustomViewSelected != null;
            this.toolStripMenuItemCustomViewRename.Visible = this.CustomViewSelected != null;
            this.toolStripMenuItemCustomViewMakePublic.Visible = this.CustomViewSelected != null && !this.CustomViewSelected.IsPublic;
        }

        /// <summary>
        /// Gets the View that has been selected by the user.
        /// </summary>
        /// <value>The selected custom view.</value>
        public Common.CustomView CustomViewSelected
        {
            get
            {
                if (this.listViewCustomViews.SelectedItems.Count == 0)
                {
                    return null;
                }

                ListViewItem item = this.listViewCustomViews.SelectedItems[0];
                if (item.Tag == null)
                {
                    return null;
                }

                return item.Tag as Common.CustomView;
            }
        }

        /// <summary>
        /// Returns a custom view object based on the title.
        /// </summary>
        /// <param name="title">The tile to search for.</param>
        /// <returns>A custom view object or null if the title can't be found.</returns>
        public Common.CustomView GetCustomViewByTitle(string title)
        {
            foreach (ListViewItem item in this.listViewCustomViews.Items)
            {
                if (item.Tag == null)
                {
                    continue;
                }

                Common.CustomView candidate = item.Tag as Common.CustomView;
                if (candidate == null)
                {
                    continue;
                }

                if (candidate.Title.Equals(title, System.StringComparison.InvariantCultureIgnoreCase))
                {
                    return candidate;
                }
            }

            return null;
        }

        /// <summary>
        /// Enables the ability to save the custom views.
        /// </summary>
        /// <value><c>true</c> to show the save control; else <c>false</c>.</value>
        public bool EnableCustomViewSave
        {
            set
            {
                this.linkLabelSaveCustomView.Visible = value;
            }
        }

        /// <summary>
        /// Occurs when the layout changes.
        /// </summary>
        public event LayoutHandler LayoutChanged;

        /// <summary>
        /// Fires the LayoutChanged event.
        /// </summary>
        /// <param name="layout">The selected layout.</param>
        private void FireLayoutChanged(Common.LayoutMode layout)
        {
            if (this.LayoutChanged == null)
            {
                return;
            }

            this.LayoutChanged(layout);
        }

        /// <summary>
        /// Occurs when the custom view should be saved.
        /// </summary>
        public event UniversalHandler CustomViewSave;

        /// <summary>
        /// Fires the CustomViewSave event.
        /// </summary>
        private void FireCustomViewSave()
        {
            if (this.CustomViewSave == null)
            {
                return;
            }

            this.CustomViewSave();
        }

        /// <summary>
        /// Occurs when a custom view has been clicked.
        /// </summary>
        public event UniversalHandler CustomViewClicked;

        /// <summary>
        /// Fires the CustomViewClicked event.
        /// </summary>
        private void FireCustomViewClicked()
        {
            if (this.CustomViewClicked == null)
            {
                return;
            }

            this.CustomViewClicked();
        }

        /// <summary>
        /// Occurs when a custom view is to be deleted.
        /// </summary>
        public event UniversalHandler CustomViewDelete;

        /// <summary>
        /// Fires the CustomViewDelete event.
        /// </summary>
        private void FireCustomViewDelete()
        {
            if (this.CustomViewDelete == null)
            {
                return;
            }

            this.CustomViewDelete();
        }

        /// <summary>
        /// Occurs when a custom view is to be renamed.
        /// </summary>
        public event UniversalHandler CustomViewRename;

        /// <summary>
        /// Fires the CustomViewRename event.
        /// </summary>
        private void FireCustomViewRename()
        {
            if (this.CustomViewRename == null)
            {
                return;
            }

            this.CustomViewRename();
        }

        /// <summary>
        /// Occurs when a custom view is to be made public.
        /// </summary>
        public event UniversalHandler CustomViewMakePublic;

        /// <summary>
        /// Fires the CustomViewMakePublic event.
        /// </summary>
        private void FireCustomViewMakePublic()
        {
            if (this.CustomViewMakePublic == null)
            {
                return;
            }

            this.CustomViewMakePublic();
        }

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ListViewGroup listViewGroupMine = new System.Windows.Forms.ListViewGroup("Mine", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewGroup listViewGroupPublic = new System.Windows.Forms.ListViewGroup("Public", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(new string[] {
            "",
            "CustomView2"}, -1);
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem(new string[] {
            "",
            "CustomView1"}, 0);
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormLayoutDropDown));
            this.panelMain = new System.Windows.Forms.Panel();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.listViewCustomViews = new System.Windows.Forms.ListView();
            this.ColumnLayout = new System.Windows.Forms.ColumnHeader();
            this.ColumnTitle = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStripListView = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemCustomViewDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemCustomViewRename = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemCustomViewMakePublic = new System.Windows.Forms.ToolStripMenuItem();
            this.panelCustomViews = new System.Windows.Forms.Panel();
            this.labelCustomViewHeader = new System.Windows.Forms.Label();
            this.panelTop = new System.Windows.Forms.Panel();
            this.linkLabelSaveCustomView = new System.Windows.Forms.LinkLabel();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.bitmapButton13Tiles_2 = new FenvoBex.TruNav.Client.BitmapButton();
            this.bitmapButton13Tiles_1 = new FenvoBex.TruNav.Client.BitmapButton();
            this.bitmapButton09Tiles_2 = new FenvoBex.TruNav.Client.BitmapButton();
            this.bitmapButton09Tiles_1 = new FenvoBex.TruNav.Client.BitmapButton();
            this.bitmapButton05Tiles_2 = new FenvoBex.TruNav.Client.BitmapButton();
            this.bitmapButton05Tiles_1 = new FenvoBex.TruNav.Client.BitmapButton();
            this.bitmapButton12Tiles_1 = new FenvoBex.TruNav.Client.BitmapButton();
            this.bitmapButton14Tiles_1 = new FenvoBex.TruNav.Client.BitmapButton();
            this.bitmapButtonGrid1x1 = new FenvoBex.TruNav.Client.BitmapButton();
            this.bitmapButtonGrid2x2 = new FenvoBex.TruNav.Client.BitmapButton();
            this.bitmapButtonGrid3x3 = new FenvoBex.TruNav.Client.BitmapButton();
            this.bitmapButton21Tiles_1 = new FenvoBex.TruNav.Client.BitmapButton();
            this.bitmapButtonGrid4x4 = new FenvoBex.TruNav.Client.BitmapButton();
            this.bitmapButton20Tiles_1 = new FenvoBex.TruNav.Client.BitmapButton();
            this.bitmapButtonGrid5x5 = new FenvoBex.TruNav.Client.BitmapButton();
            this.bitmapButton02Tiles_1 = new FenvoBex.TruNav.Client.BitmapButton();
            this.bitmapButton08Tiles_1 = new FenvoBex.TruNav.Client.BitmapButton();
            this.bitmapButton02Tiles_2 = new FenvoBex.TruNav.Client.BitmapButton();
            this.bitmapButton04Tiles_1 = new FenvoBex.TruNav.Client.BitmapButton();
            this.bitmapButton03Tiles_1 = new FenvoBex.TruNav.Client.BitmapButton();
            this.bitmapButton03Tiles_2 = new FenvoBex.TruNav.Client.BitmapButton();
            this.panelMain.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.contextMenuStripListView.SuspendLayout();
            this.panelCustomViews.SuspendLayout();
            this.panelTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.BackColor = System.Drawing.SystemColors.Window;
            this.panelMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelMain.Controls.Add(this.panelBottom);
            this.panelMain.Controls.Add(this.panelTop);
            this.panelMain.Controls.Add(this.splitter1);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMain.Location = new System.Drawing.Point(0, 0);
            this.panelMain.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(248, 508);
            this.panelMain.TabIndex = 0;
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.listViewCustomViews);
            this.panelBottom.Controls.Add(this.panelCustomViews);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelBottom.Location = new System.Drawing.Point(0, 273);
            this.panelBottom.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(246, 228);
            this.panelBottom.TabIndex = 26;
            // 
            // listViewCustomViews
            // 
            this.listViewCustomViews.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listViewCustomViews.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ColumnLayout,
            this.ColumnTitle});
            this.listViewCustomViews.ContextMenuStrip = this.contextMenuStripListView;
            this.listViewCustomViews.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewCustomViews.FullRowSelect = true;
            listViewGroupMine.Header = "Mine";
            listViewGroupMine.Name = "listViewGroupMine";
            listViewGroupPublic.Header = "Public";
            listViewGroupPublic.Name = "listViewGroupPublic";
            this.listViewCustomViews.Groups.AddRange(new System.Windows.Forms.ListViewGroup[] {
            listViewGroupMine,
            listViewGroupPublic});
            this.listViewCustomViews.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            listViewItem1.Group = listViewGroupPublic;
            listViewItem2.Group = listViewGroupMine;
            this.listViewCustomViews.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2});
            this.listViewCustomViews.Location = new System.Drawing.Point(0, 42);
            this.listViewCustomViews.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.listViewCustomViews.MultiSelect = false;
            this.listViewCustomViews.Name = "listViewCustomViews";
            this.listViewCustomViews.Size = new System.Drawing.Size(246, 186);
            this.listViewCustomViews.TabIndex = 1;
            this.listViewCustomViews.UseCompatibleStateImageBehavior = false;
            this.listViewCustomViews.View = System.Windows.Forms.View.Details;
            this.listViewCustomViews.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listViewCustomViews_MouseUp);
            // 
            // ColumnLayout
            // 
            this.ColumnLayout.Text = "Image";
            this.ColumnLayout.Width = 22;
            // 
            // ColumnTitle
            // 
            this.ColumnTitle.Text = "Title";
            this.ColumnTitle.Width = 120;
            // 
            // contextMenuStripListView
            // 
            this.contextMenuStripListView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemCustomViewDelete,
            this.toolStripMenuItemCustomViewRename,
            this.toolStripMenuItemCustomViewMakePublic});
            this.contextMenuStripListView.Name = "contextMenuStripListView";
            this.contextMenuStripListView.Size = new System.Drawing.Size(140, 70);
            this.contextMenuStripListView.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripListView_Opening);
            // 
            // toolStripMenuItemCustomViewDelete
            // 
            this.toolStripMenuItemCustomViewDelete.Name = "toolStripMenuItemCustomViewDelete";
            this.toolStripMenuItemCustomViewDelete.Size = new System.Drawing.Size(139, 22);
            this.toolStripMenuItemCustomViewDelete.Text = "Delete";
            this.toolStripMenuItemCustomViewDelete.Click += new System.EventHandler(this.toolStripMenuItemCustomViewDelete_Click);
            // 
            // toolStripMenuItemCustomViewRename
            // 
            this.toolStripMenuItemCustomViewRename.Name = "toolStripMenuItemCustomViewRename";
            this.toolStripMenuItemCustomViewRename.Size = new System.Drawing.Size(139, 22);
            this.toolStripMenuItemCustomViewRename.Text = "Edit";
            this.toolStripMenuItemCustomViewRename.Click += new System.EventHandler(this.toolStripMenuItemCustomViewRename_Click);
            // 
            // toolStripMenuItemCustomViewMakePublic
            // 
            this.toolStripMenuItemCustomViewMakePublic.Name = "toolStripMenuItemCustomViewMakePublic";
            this.toolStripMenuItemCustomViewMakePublic.Size = new System.Drawing.Size(139, 22);
            this.toolStripMenuItemCustomViewMakePublic.Text = "Make Public";
            this.toolStripMenuItemCustomViewMakePublic.Click += new System.EventHandler(this.toolStripMenuItemCustomViewMakePublic_Click);
            // 
            // panelCustomViews
            // 
            this.panelCustomViews.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.panelCustomViews.Controls.Add(this.labelCustomViewHeader);
            this.panelCustomViews.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelCustomViews.Location = new System.Drawing.Point(0, 0);
            this.panelCustomViews.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelCustomViews.Name = "panelCustomViews";
            this.panelCustomViews.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.panelCustomViews.Size = new System.Drawing.Size(246, 42);
            this.panelCustomViews.TabIndex = 3;
            // 
            // labelCustomViewHeader
            // 
            this.labelCustomViewHeader.AutoEllipsis = true;
            this.labelCustomViewHeader.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.labelCustomViewHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelCustomViewHeader.ForeColor = System.Drawing.Color.White;
            this.labelCustomViewHeader.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.labelCustomViewHeader.Location = new System.Drawing.Point(0, 6);
            this.labelCustomViewHeader.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelCustomViewHeader.Name = "labelCustomViewHeader";
            this.labelCustomViewHeader.Size = new System.Drawing.Size(246, 36);
            this.labelCustomViewHeader.TabIndex = 2;
            this.labelCustomViewHeader.Text = "Custom Views";
            this.labelCustomViewHeader.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panelTop
            // 
            this.panelTop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.panelTop.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panelTop.Controls.Add(this.bitmapButton13Tiles_2);
            this.panelTop.Controls.Add(this.bitmapButton13Tiles_1);
            this.panelTop.Controls.Add(this.bitmapButton09Tiles_2);
            this.panelTop.Controls.Add(this.bitmapButton09Tiles_1);
            this.panelTop.Controls.Add(this.bitmapButton05Tiles_2);
            this.panelTop.Controls.Add(this.bitmapButton05Tiles_1);
            this.panelTop.Controls.Add(this.linkLabelSaveCustomView);
            this.panelTop.Controls.Add(this.bitmapButton12Tiles_1);
            this.panelTop.Controls.Add(this.bitmapButton14Tiles_1);
            this.panelTop.Controls.Add(this.bitmapButtonGrid1x1);
            this.panelTop.Controls.Add(this.bitmapButtonGrid2x2);
            this.panelTop.Controls.Add(this.bitmapButtonGrid3x3);
            this.panelTop.Controls.Add(this.bitmapButton21Tiles_1);
            this.panelTop.Controls.Add(this.bitmapButtonGrid4x4);
            this.panelTop.Controls.Add(this.bitmapButton20Tiles_1);
            this.panelTop.Controls.Add(this.bitmapButtonGrid5x5);
            this.panelTop.Controls.Add(this.bitmapButton02Tiles_1);
            this.panelTop.Controls.Add(this.bitmapButton08Tiles_1);
            this.panelTop.Controls.Add(this.bitmapButton02Tiles_2);
            this.panelTop.Controls.Add(this.bitmapButton04Tiles_1);
            this.panelTop.Controls.Add(this.bitmapButton03Tiles_1);
            this.panelTop.Controls.Add(this.bitmapButton03Tiles_2);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(246, 273);
            this.panelTop.TabIndex = 29;
            // 
            // linkLabelSaveCustomView
            // 
            this.linkLabelSaveCustomView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.linkLabelSaveCustomView.AutoEllipsis = true;
            this.linkLabelSaveCustomView.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.linkLabelSaveCustomView.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.linkLabelSaveCustomView.LinkColor = System.Drawing.Color.White;
            this.linkLabelSaveCustomView.Location = new System.Drawing.Point(4, 231);
            this.linkLabelSaveCustomView.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.linkLabelSaveCustomView.Name = "linkLabelSaveCustomView";
            this.linkLabelSaveCustomView.Size = new System.Drawing.Size(238, 43);
            this.linkLabelSaveCustomView.TabIndex = 29;
            this.linkLabelSaveCustomView.TabStop = true;
            this.linkLabelSaveCustomView.Text = "Save custom view";
            this.linkLabelSaveCustomView.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.linkLabelSaveCustomView.VisitedLinkColor = System.Drawing.Color.Black;
            this.linkLabelSaveCustomView.Click += new System.EventHandler(this.linkLabelSaveCustomView_Click);
            // 
            // splitter1
            // 
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitter1.Location = new System.Drawing.Point(0, 501);
            this.splitter1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(246, 5);
            this.splitter1.TabIndex = 27;
            this.splitter1.TabStop = false;
            // 
            // bitmapButton13Tiles_2
            // 
            this.bitmapButton13Tiles_2.BackColor = System.Drawing.Color.Transparent;
            this.bitmapButton13Tiles_2.BorderShape = BorderShapes.Rectangle;
            this.bitmapButton13Tiles_2.DrawSelection = true;
            this.bitmapButton13Tiles_2.Image = ((System.Drawing.Image)(resources.GetObject("bitmapButton13Tiles_2.Image")));
            this.bitmapButton13Tiles_2.ImageHoverGradientEndColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButton13Tiles_2.ImageHoverGradientStartColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButton13Tiles_2.ImagePressedColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButton13Tiles_2.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            this.bitmapButton13Tiles_2.Location = new System.Drawing.Point(148, 196);
            this.bitmapButton13Tiles_2.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.bitmapButton13Tiles_2.Name = "bitmapButton13Tiles_2";
            this.bitmapButton13Tiles_2.SelectedBorderColor = System.Drawing.Color.Black;
            this.bitmapButton13Tiles_2.Size = new System.Drawing.Size(30, 31);
            this.bitmapButton13Tiles_2.TabIndex = 35;
            this.bitmapButton13Tiles_2.Tag = "20";
            this.bitmapButton13Tiles_2.Toggle = false;
            this.bitmapButton13Tiles_2.ToggleImage = null;
            this.toolTip.SetToolTip(this.bitmapButton13Tiles_2, "13 tiles");
            this.bitmapButton13Tiles_2.Click += new System.EventHandler(this.LayoutButton_Click);
            // 
            // bitmapButton13Tiles_1
            // 
            this.bitmapButton13Tiles_1.BackColor = System.Drawing.Color.Transparent;
            this.bitmapButton13Tiles_1.BorderShape = BorderShapes.Rectangle;
            this.bitmapButton13Tiles_1.DrawSelection = true;
            this.bitmapButton13Tiles_1.Image = ((System.Drawing.Image)(resources.GetObject("bitmapButton13Tiles_1.Image")));
            this.bitmapButton13Tiles_1.ImageHoverGradientEndColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButton13Tiles_1.ImageHoverGradientStartColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButton13Tiles_1.ImagePressedColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButton13Tiles_1.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            this.bitmapButton13Tiles_1.Location = new System.Drawing.Point(102, 196);
            this.bitmapButton13Tiles_1.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.bitmapButton13Tiles_1.Name = "bitmapButton13Tiles_1";
            this.bitmapButton13Tiles_1.SelectedBorderColor = System.Drawing.Color.Black;
            this.bitmapButton13Tiles_1.Size = new System.Drawing.Size(30, 31);
            this.bitmapButton13Tiles_1.TabIndex = 34;
            this.bitmapButton13Tiles_1.Tag = "19";
            this.bitmapButton13Tiles_1.Toggle = false;
            this.bitmapButton13Tiles_1.ToggleImage = null;
            this.toolTip.SetToolTip(this.bitmapButton13Tiles_1, "13 tiles");
            this.bitmapButton13Tiles_1.Click += new System.EventHandler(this.LayoutButton_Click);
            // 
            // bitmapButton09Tiles_2
            // 
            this.bitmapButton09Tiles_2.BackColor = System.Drawing.Color.Transparent;
            this.bitmapButton09Tiles_2.BorderShape = BorderShapes.Rectangle;
            this.bitmapButton09Tiles_2.DrawSelection = true;
            this.bitmapButton09Tiles_2.Image = ((System.Drawing.Image)(resources.GetObject("bitmapButton09Tiles_2.Image")));
            this.bitmapButton09Tiles_2.ImageHoverGradientEndColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButton09Tiles_2.ImageHoverGradientStartColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButton09Tiles_2.ImagePressedColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButton09Tiles_2.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            this.bitmapButton09Tiles_2.Location = new System.Drawing.Point(58, 196);
            this.bitmapButton09Tiles_2.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.bitmapButton09Tiles_2.Name = "bitmapButton09Tiles_2";
            this.bitmapButton09Tiles_2.SelectedBorderColor = System.Drawing.Color.Black;
            this.bitmapButton09Tiles_2.Size = new System.Drawing.Size(30, 31);
            this.bitmapButton09Tiles_2.TabIndex = 33;
            this.bitmapButton09Tiles_2.Tag = "18";
            this.bitmapButton09Tiles_2.Toggle = false;
            this.bitmapButton09Tiles_2.ToggleImage = null;
            this.toolTip.SetToolTip(this.bitmapButton09Tiles_2, "9 tiles - vertical");
            this.bitmapButton09Tiles_2.Click += new System.EventHandler(this.LayoutButton_Click);
            // 
            // bitmapButton09Tiles_1
            // 
            this.bitmapButton09Tiles_1.BackColor = System.Drawing.Color.Transparent;
            this.bitmapButton09Tiles_1.BorderShape = BorderShapes.Rectangle;
            this.bitmapButton09Tiles_1.DrawSelection = true;
            this.bitmapButton09Tiles_1.Image = ((System.Drawing.Image)(resources.GetObject("bitmapButton09Tiles_1.Image")));
            this.bitmapButton09Tiles_1.ImageHoverGradientEndColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButton09Tiles_1.ImageHoverGradientStartColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButton09Tiles_1.ImagePressedColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButton09Tiles_1.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            this.bitmapButton09Tiles_1.Location = new System.Drawing.Point(148, 165);
            this.bitmapButton09Tiles_1.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.bitmapButton09Tiles_1.Name = "bitmapButton09Tiles_1";
            this.bitmapButton09Tiles_1.SelectedBorderColor = System.Drawing.Color.Black;
            this.bitmapButton09Tiles_1.Size = new System.Drawing.Size(30, 31);
            this.bitmapButton09Tiles_1.TabIndex = 32;
            this.bitmapButton09Tiles_1.Tag = "17";
            this.bitmapButton09Tiles_1.Toggle = false;
            this.bitmapButton09Tiles_1.ToggleImage = null;
            this.toolTip.SetToolTip(this.bitmapButton09Tiles_1, "9 tiles - horizontal");
            this.bitmapButton09Tiles_1.Click += new System.EventHandler(this.LayoutButton_Click);
            // 
            // bitmapButton05Tiles_2
            // 
            this.bitmapButton05Tiles_2.BackColor = System.Drawing.Color.Transparent;
            this.bitmapButton05Tiles_2.BorderShape = BorderShapes.Rectangle;
            this.bitmapButton05Tiles_2.DrawSelection = true;
            this.bitmapButton05Tiles_2.Image = ((System.Drawing.Image)(resources.GetObject("bitmapButton05Tiles_2.Image")));
            this.bitmapButton05Tiles_2.ImageHoverGradientEndColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButton05Tiles_2.ImageHoverGradientStartColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButton05Tiles_2.ImagePressedColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButton05Tiles_2.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            this.bitmapButton05Tiles_2.Location = new System.Drawing.Point(102, 165);
            this.bitmapButton05Tiles_2.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.bitmapButton05Tiles_2.Name = "bitmapButton05Tiles_2";
            this.bitmapButton05Tiles_2.SelectedBorderColor = System.Drawing.Color.Black;
            this.bitmapButton05Tiles_2.Size = new System.Drawing.Size(30, 31);
            this.bitmapButton05Tiles_2.TabIndex = 31;
            this.bitmapButton05Tiles_2.Tag = "16";
            this.bitmapButton05Tiles_2.Toggle = false;
            this.bitmapButton05Tiles_2.ToggleImage = null;
            this.toolTip.SetToolTip(this.bitmapButton05Tiles_2, "3 tiles - vertical");
            this.bitmapButton05Tiles_2.Click += new System.EventHandler(this.LayoutButton_Click);
            // 
            // bitmapButton05Tiles_1
            // 
            this.bitmapButton05Tiles_1.BackColor = System.Drawing.Color.Transparent;
            this.bitmapButton05Tiles_1.BorderShape = BorderShapes.Rectangle;
            this.bitmapButton05Tiles_1.DrawSelection = true;
            this.bitmapButton05Tiles_1.Image = ((System.Drawing.Image)(resources.GetObject("bitmapButton05Tiles_1.Image")));
            this.bitmapButton05Tiles_1.ImageHoverGradientEndColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButton05Tiles_1.ImageHoverGradientStartColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButton05Tiles_1.ImagePressedColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButton05Tiles_1.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            this.bitmapButton05Tiles_1.Location = new System.Drawing.Point(58, 165);
            this.bitmapButton05Tiles_1.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.bitmapButton05Tiles_1.Name = "bitmapButton05Tiles_1";
            this.bitmapButton05Tiles_1.SelectedBorderColor = System.Drawing.Color.Black;
            this.bitmapButton05Tiles_1.Size = new System.Drawing.Size(30, 31);
            this.bitmapButton05Tiles_1.TabIndex = 30;
            this.bitmapButton05Tiles_1.Tag = "15";
            this.bitmapButton05Tiles_1.Toggle = false;
            this.bitmapButton05Tiles_1.ToggleImage = null;
            this.toolTip.SetToolTip(this.bitmapButton05Tiles_1, "5 tiles - horizontal");
            this.bitmapButton05Tiles_1.Click += new System.EventHandler(this.LayoutButton_Click);
            // 
            // bitmapButton12Tiles_1
            // 
            this.bitmapButton12Tiles_1.BackColor = System.Drawing.Color.Transparent;
            this.bitmapButton12Tiles_1.BorderShape = BorderShapes.Rectangle;
            this.bitmapButton12Tiles_1.DrawSelection = true;
            this.bitmapButton12Tiles_1.Image = ((System.Drawing.Image)(resources.GetObject("bitmapButton12Tiles_1.Image")));
            this.bitmapButton12Tiles_1.ImageHoverGradientEndColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButton12Tiles_1.ImageHoverGradientStartColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButton12Tiles_1.ImagePressedColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButton12Tiles_1.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            this.bitmapButton12Tiles_1.Location = new System.Drawing.Point(148, 41);
            this.bitmapButton12Tiles_1.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.bitmapButton12Tiles_1.Name = "bitmapButton12Tiles_1";
            this.bitmapButton12Tiles_1.SelectedBorderColor = System.Drawing.Color.Black;
            this.bitmapButton12Tiles_1.Size = new System.Drawing.Size(30, 31);
            this.bitmapButton12Tiles_1.TabIndex = 23;
            this.bitmapButton12Tiles_1.Tag = "11";
            this.bitmapButton12Tiles_1.Toggle = false;
            this.bitmapButton12Tiles_1.ToggleImage = null;
            this.toolTip.SetToolTip(this.bitmapButton12Tiles_1, "12 tiles");
            this.bitmapButton12Tiles_1.Click += new System.EventHandler(this.LayoutButton_Click);
            // 
            // bitmapButton14Tiles_1
            // 
            this.bitmapButton14Tiles_1.BackColor = System.Drawing.Color.Transparent;
            this.bitmapButton14Tiles_1.BorderShape = BorderShapes.Rectangle;
            this.bitmapButton14Tiles_1.DrawSelection = true;
            this.bitmapButton14Tiles_1.Image = ((System.Drawing.Image)(resources.GetObject("bitmapButton14Tiles_1.Image")));
            this.bitmapButton14Tiles_1.ImageHoverGradientEndColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButton14Tiles_1.ImageHoverGradientStartColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButton14Tiles_1.ImagePressedColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButton14Tiles_1.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            this.bitmapButton14Tiles_1.Location = new System.Drawing.Point(148, 72);
            this.bitmapButton14Tiles_1.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.bitmapButton14Tiles_1.Name = "bitmapButton14Tiles_1";
            this.bitmapButton14Tiles_1.SelectedBorderColor = System.Drawing.Color.Black;
            this.bitmapButton14Tiles_1.Size = new System.Drawing.Size(30, 31);
            this.bitmapButton14Tiles_1.TabIndex = 28;
            this.bitmapButton14Tiles_1.Tag = "12";
            this.bitmapButton14Tiles_1.Toggle = false;
            this.bitmapButton14Tiles_1.ToggleImage = null;
            this.toolTip.SetToolTip(this.bitmapButton14Tiles_1, "14 tiles");
            this.bitmapButton14Tiles_1.Click += new System.EventHandler(this.LayoutButton_Click);
            // 
            // bitmapButtonGrid1x1
            // 
            this.bitmapButtonGrid1x1.BackColor = System.Drawing.Color.Transparent;
            this.bitmapButtonGrid1x1.BorderShape = BorderShapes.Rectangle;
            this.bitmapButtonGrid1x1.DrawSelection = true;
            this.bitmapButtonGrid1x1.Image = ((System.Drawing.Image)(resources.GetObject("bitmapButtonGrid1x1.Image")));
            this.bitmapButtonGrid1x1.ImageHoverGradientEndColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButtonGrid1x1.ImageHoverGradientStartColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButtonGrid1x1.ImagePressedColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButtonGrid1x1.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            this.bitmapButtonGrid1x1.Location = new System.Drawing.Point(58, 10);
            this.bitmapButtonGrid1x1.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.bitmapButtonGrid1x1.Name = "bitmapButtonGrid1x1";
            this.bitmapButtonGrid1x1.SelectedBorderColor = System.Drawing.Color.Black;
            this.bitmapButtonGrid1x1.Size = new System.Drawing.Size(30, 31);
            this.bitmapButtonGrid1x1.TabIndex = 12;
            this.bitmapButtonGrid1x1.Tag = "0";
            this.bitmapButtonGrid1x1.Toggle = false;
            this.bitmapButtonGrid1x1.ToggleImage = null;
            this.toolTip.SetToolTip(this.bitmapButtonGrid1x1, "Single tile");
            this.bitmapButtonGrid1x1.Click += new System.EventHandler(this.LayoutButton_Click);
            // 
            // bitmapButtonGrid2x2
            // 
            this.bitmapButtonGrid2x2.BackColor = System.Drawing.Color.Transparent;
            this.bitmapButtonGrid2x2.BorderShape = BorderShapes.Rectangle;
            this.bitmapButtonGrid2x2.DrawSelection = true;
            this.bitmapButtonGrid2x2.Image = ((System.Drawing.Image)(resources.GetObject("bitmapButtonGrid2x2.Image")));
            this.bitmapButtonGrid2x2.ImageHoverGradientEndColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButtonGrid2x2.ImageHoverGradientStartColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButtonGrid2x2.ImagePressedColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButtonGrid2x2.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            this.bitmapButtonGrid2x2.Location = new System.Drawing.Point(58, 41);
            this.bitmapButtonGrid2x2.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.bitmapButtonGrid2x2.Name = "bitmapButtonGrid2x2";
            this.bitmapButtonGrid2x2.SelectedBorderColor = System.Drawing.Color.Black;
            this.bitmapButtonGrid2x2.Size = new System.Drawing.Size(30, 31);
            this.bitmapButtonGrid2x2.TabIndex = 13;
            this.bitmapButtonGrid2x2.Tag = "1";
            this.bitmapButtonGrid2x2.Toggle = false;
            this.bitmapButtonGrid2x2.ToggleImage = null;
            this.toolTip.SetToolTip(this.bitmapButtonGrid2x2, "2x2 grid");
            this.bitmapButtonGrid2x2.Click += new System.EventHandler(this.LayoutButton_Click);
            // 
            // bitmapButtonGrid3x3
            // 
            this.bitmapButtonGrid3x3.BackColor = System.Drawing.Color.Transparent;
            this.bitmapButtonGrid3x3.BorderShape = BorderShapes.Rectangle;
            this.bitmapButtonGrid3x3.DrawSelection = true;
            this.bitmapButtonGrid3x3.Image = ((System.Drawing.Image)(resources.GetObject("bitmapButtonGrid3x3.Image")));
            this.bitmapButtonGrid3x3.ImageHoverGradientEndColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButtonGrid3x3.ImageHoverGradientStartColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButtonGrid3x3.ImagePressedColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButtonGrid3x3.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            this.bitmapButtonGrid3x3.Location = new System.Drawing.Point(58, 72);
            this.bitmapButtonGrid3x3.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.bitmapButtonGrid3x3.Name = "bitmapButtonGrid3x3";
            this.bitmapButtonGrid3x3.SelectedBorderColor = System.Drawing.Color.Black;
            this.bitmapButtonGrid3x3.Size = new System.Drawing.Size(30, 31);
            this.bitmapButtonGrid3x3.TabIndex = 14;
            this.bitmapButtonGrid3x3.Tag = "2";
            this.bitmapButtonGrid3x3.Toggle = false;
            this.bitmapButtonGrid3x3.ToggleImage = null;
            this.toolTip.SetToolTip(this.bitmapButtonGrid3x3, "3x3 grid");
            this.bitmapButtonGrid3x3.Click += new System.EventHandler(this.LayoutButton_Click);
            // 
            // bitmapButton21Tiles_1
            // 
            this.bitmapButton21Tiles_1.BackColor = System.Drawing.Color.Transparent;
            this.bitmapButton21Tiles_1.BorderShape = BorderShapes.Rectangle;
            this.bitmapButton21Tiles_1.DrawSelection = true;
            this.bitmapButton21Tiles_1.Image = ((System.Drawing.Image)(resources.GetObject("bitmapButton21Tiles_1.Image")));
            this.bitmapButton21Tiles_1.ImageHoverGradientEndColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButton21Tiles_1.ImageHoverGradientStartColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButton21Tiles_1.ImagePressedColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButton21Tiles_1.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            this.bitmapButton21Tiles_1.Location = new System.Drawing.Point(148, 134);
            this.bitmapButton21Tiles_1.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.bitmapButton21Tiles_1.Name = "bitmapButton21Tiles_1";
            this.bitmapButton21Tiles_1.SelectedBorderColor = System.Drawing.Color.Black;
            this.bitmapButton21Tiles_1.Size = new System.Drawing.Size(30, 31);
            this.bitmapButton21Tiles_1.TabIndex = 25;
            this.bitmapButton21Tiles_1.Tag = "14";
            this.bitmapButton21Tiles_1.Toggle = false;
            this.bitmapButton21Tiles_1.ToggleImage = null;
            this.toolTip.SetToolTip(this.bitmapButton21Tiles_1, "21 tiles");
            this.bitmapButton21Tiles_1.Click += new System.EventHandler(this.LayoutButton_Click);
            // 
            // bitmapButtonGrid4x4
            // 
            this.bitmapButtonGrid4x4.BackColor = System.Drawing.Color.Transparent;
            this.bitmapButtonGrid4x4.BorderShape = BorderShapes.Rectangle;
            this.bitmapButtonGrid4x4.DrawSelection = true;
            this.bitmapButtonGrid4x4.Image = ((System.Drawing.Image)(resources.GetObject("bitmapButtonGrid4x4.Image")));
            this.bitmapButtonGrid4x4.ImageHoverGradientEndColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButtonGrid4x4.ImageHoverGradientStartColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButtonGrid4x4.ImagePressedColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButtonGrid4x4.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            this.bitmapButtonGrid4x4.Location = new System.Drawing.Point(58, 103);
            this.bitmapButtonGrid4x4.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.bitmapButtonGrid4x4.Name = "bitmapButtonGrid4x4";
            this.bitmapButtonGrid4x4.SelectedBorderColor = System.Drawing.Color.Black;
            this.bitmapButtonGrid4x4.Size = new System.Drawing.Size(30, 31);
            this.bitmapButtonGrid4x4.TabIndex = 15;
            this.bitmapButtonGrid4x4.Tag = "3";
            this.bitmapButtonGrid4x4.Toggle = false;
            this.bitmapButtonGrid4x4.ToggleImage = null;
            this.toolTip.SetToolTip(this.bitmapButtonGrid4x4, "4x4 grid");
            this.bitmapButtonGrid4x4.Click += new System.EventHandler(this.LayoutButton_Click);
            // 
            // bitmapButton20Tiles_1
            // 
            this.bitmapButton20Tiles_1.BackColor = System.Drawing.Color.Transparent;
            this.bitmapButton20Tiles_1.BorderShape = BorderShapes.Rectangle;
            this.bitmapButton20Tiles_1.DrawSelection = true;
            this.bitmapButton20Tiles_1.Image = ((System.Drawing.Image)(resources.GetObject("bitmapButton20Tiles_1.Image")));
            this.bitmapButton20Tiles_1.ImageHoverGradientEndColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButton20Tiles_1.ImageHoverGradientStartColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButton20Tiles_1.ImagePressedColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButton20Tiles_1.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            this.bitmapButton20Tiles_1.Location = new System.Drawing.Point(148, 103);
            this.bitmapButton20Tiles_1.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.bitmapButton20Tiles_1.Name = "bitmapButton20Tiles_1";
            this.bitmapButton20Tiles_1.SelectedBorderColor = System.Drawing.Color.Black;
            this.bitmapButton20Tiles_1.Size = new System.Drawing.Size(30, 31);
            this.bitmapButton20Tiles_1.TabIndex = 24;
            this.bitmapButton20Tiles_1.Tag = "13";
            this.bitmapButton20Tiles_1.Toggle = false;
            this.bitmapButton20Tiles_1.ToggleImage = null;
            this.toolTip.SetToolTip(this.bitmapButton20Tiles_1, "20 tiles");
            this.bitmapButton20Tiles_1.Click += new System.EventHandler(this.LayoutButton_Click);
            // 
            // bitmapButtonGrid5x5
            // 
            this.bitmapButtonGrid5x5.BackColor = System.Drawing.Color.Transparent;
            this.bitmapButtonGrid5x5.BorderShape = BorderShapes.Rectangle;
            this.bitmapButtonGrid5x5.DrawSelection = true;
            this.bitmapButtonGrid5x5.Image = ((System.Drawing.Image)(resources.GetObject("bitmapButtonGrid5x5.Image")));
            this.bitmapButtonGrid5x5.ImageHoverGradientEndColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButtonGrid5x5.ImageHoverGradientStartColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButtonGrid5x5.ImagePressedColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButtonGrid5x5.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            this.bitmapButtonGrid5x5.Location = new System.Drawing.Point(58, 134);
            this.bitmapButtonGrid5x5.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.bitmapButtonGrid5x5.Name = "bitmapButtonGrid5x5";
            this.bitmapButtonGrid5x5.SelectedBorderColor = System.Drawing.Color.Black;
            this.bitmapButtonGrid5x5.Size = new System.Drawing.Size(30, 31);
            this.bitmapButtonGrid5x5.TabIndex = 16;
            this.bitmapButtonGrid5x5.Tag = "4";
            this.bitmapButtonGrid5x5.Toggle = false;
            this.bitmapButtonGrid5x5.ToggleImage = null;
            this.toolTip.SetToolTip(this.bitmapButtonGrid5x5, "5x5 grid");
            this.bitmapButtonGrid5x5.Click += new System.EventHandler(this.LayoutButton_Click);
            // 
            // bitmapButton02Tiles_1
            // 
            this.bitmapButton02Tiles_1.BackColor = System.Drawing.Color.Transparent;
            this.bitmapButton02Tiles_1.BorderShape = BorderShapes.Rectangle;
            this.bitmapButton02Tiles_1.DrawSelection = true;
            this.bitmapButton02Tiles_1.Image = ((System.Drawing.Image)(resources.GetObject("bitmapButton02Tiles_1.Image")));
            this.bitmapButton02Tiles_1.ImageHoverGradientEndColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButton02Tiles_1.ImageHoverGradientStartColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButton02Tiles_1.ImagePressedColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButton02Tiles_1.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            this.bitmapButton02Tiles_1.Location = new System.Drawing.Point(102, 41);
            this.bitmapButton02Tiles_1.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.bitmapButton02Tiles_1.Name = "bitmapButton02Tiles_1";
            this.bitmapButton02Tiles_1.SelectedBorderColor = System.Drawing.Color.Black;
            this.bitmapButton02Tiles_1.Size = new System.Drawing.Size(30, 31);
            this.bitmapButton02Tiles_1.TabIndex = 17;
            this.bitmapButton02Tiles_1.Tag = "6";
            this.bitmapButton02Tiles_1.Toggle = false;
            this.bitmapButton02Tiles_1.ToggleImage = null;
            this.toolTip.SetToolTip(this.bitmapButton02Tiles_1, "2 tiles - horizontal");
            this.bitmapButton02Tiles_1.Click += new System.EventHandler(this.LayoutButton_Click);
            // 
            // bitmapButton08Tiles_1
            // 
            this.bitmapButton08Tiles_1.BackColor = System.Drawing.Color.Transparent;
            this.bitmapButton08Tiles_1.BorderShape = BorderShapes.Rectangle;
            this.bitmapButton08Tiles_1.DrawSelection = true;
            this.bitmapButton08Tiles_1.Image = ((System.Drawing.Image)(resources.GetObject("bitmapButton08Tiles_1.Image")));
            this.bitmapButton08Tiles_1.ImageHoverGradientEndColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButton08Tiles_1.ImageHoverGradientStartColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButton08Tiles_1.ImagePressedColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButton08Tiles_1.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            this.bitmapButton08Tiles_1.Location = new System.Drawing.Point(102, 10);
            this.bitmapButton08Tiles_1.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.bitmapButton08Tiles_1.Name = "bitmapButton08Tiles_1";
            this.bitmapButton08Tiles_1.SelectedBorderColor = System.Drawing.Color.Black;
            this.bitmapButton08Tiles_1.Size = new System.Drawing.Size(30, 31);
            this.bitmapButton08Tiles_1.TabIndex = 22;
            this.bitmapButton08Tiles_1.Tag = "5";
            this.bitmapButton08Tiles_1.Toggle = false;
            this.bitmapButton08Tiles_1.ToggleImage = null;
            this.toolTip.SetToolTip(this.bitmapButton08Tiles_1, "8 tiles");
            this.bitmapButton08Tiles_1.Click += new System.EventHandler(this.LayoutButton_Click);
            // 
            // bitmapButton02Tiles_2
            // 
            this.bitmapButton02Tiles_2.BackColor = System.Drawing.Color.Transparent;
            this.bitmapButton02Tiles_2.BorderShape = BorderShapes.Rectangle;
            this.bitmapButton02Tiles_2.DrawSelection = true;
            this.bitmapButton02Tiles_2.Image = ((System.Drawing.Image)(resources.GetObject("bitmapButton02Tiles_2.Image")));
            this.bitmapButton02Tiles_2.ImageHoverGradientEndColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButton02Tiles_2.ImageHoverGradientStartColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButton02Tiles_2.ImagePressedColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButton02Tiles_2.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            this.bitmapButton02Tiles_2.Location = new System.Drawing.Point(102, 72);
            this.bitmapButton02Tiles_2.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.bitmapButton02Tiles_2.Name = "bitmapButton02Tiles_2";
            this.bitmapButton02Tiles_2.SelectedBorderColor = System.Drawing.Color.Black;
            this.bitmapButton02Tiles_2.Size = new System.Drawing.Size(30, 31);
            this.bitmapButton02Tiles_2.TabIndex = 18;
            this.bitmapButton02Tiles_2.Tag = "7";
            this.bitmapButton02Tiles_2.Toggle = false;
            this.bitmapButton02Tiles_2.ToggleImage = null;
            this.toolTip.SetToolTip(this.bitmapButton02Tiles_2, "2 tiles - vertical");
            this.bitmapButton02Tiles_2.Click += new System.EventHandler(this.LayoutButton_Click);
            // 
            // bitmapButton04Tiles_1
            // 
            this.bitmapButton04Tiles_1.BackColor = System.Drawing.Color.Transparent;
            this.bitmapButton04Tiles_1.BorderShape = BorderShapes.Rectangle;
            this.bitmapButton04Tiles_1.DrawSelection = true;
            this.bitmapButton04Tiles_1.Image = ((System.Drawing.Image)(resources.GetObject("bitmapButton04Tiles_1.Image")));
            this.bitmapButton04Tiles_1.ImageHoverGradientEndColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButton04Tiles_1.ImageHoverGradientStartColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButton04Tiles_1.ImagePressedColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButton04Tiles_1.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            this.bitmapButton04Tiles_1.Location = new System.Drawing.Point(148, 10);
            this.bitmapButton04Tiles_1.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.bitmapButton04Tiles_1.Name = "bitmapButton04Tiles_1";
            this.bitmapButton04Tiles_1.SelectedBorderColor = System.Drawing.Color.Black;
            this.bitmapButton04Tiles_1.Size = new System.Drawing.Size(30, 31);
            this.bitmapButton04Tiles_1.TabIndex = 21;
            this.bitmapButton04Tiles_1.Tag = "10";
            this.bitmapButton04Tiles_1.Toggle = false;
            this.bitmapButton04Tiles_1.ToggleImage = null;
            this.toolTip.SetToolTip(this.bitmapButton04Tiles_1, "4 tiles");
            this.bitmapButton04Tiles_1.Click += new System.EventHandler(this.LayoutButton_Click);
            // 
            // bitmapButton03Tiles_1
            // 
            this.bitmapButton03Tiles_1.BackColor = System.Drawing.Color.Transparent;
            this.bitmapButton03Tiles_1.BorderShape = BorderShapes.Rectangle;
            this.bitmapButton03Tiles_1.DrawSelection = true;
            this.bitmapButton03Tiles_1.Image = ((System.Drawing.Image)(resources.GetObject("bitmapButton03Tiles_1.Image")));
            this.bitmapButton03Tiles_1.ImageHoverGradientEndColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButton03Tiles_1.ImageHoverGradientStartColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButton03Tiles_1.ImagePressedColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButton03Tiles_1.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            this.bitmapButton03Tiles_1.Location = new System.Drawing.Point(102, 103);
            this.bitmapButton03Tiles_1.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.bitmapButton03Tiles_1.Name = "bitmapButton03Tiles_1";
            this.bitmapButton03Tiles_1.SelectedBorderColor = System.Drawing.Color.Black;
            this.bitmapButton03Tiles_1.Size = new System.Drawing.Size(30, 31);
            this.bitmapButton03Tiles_1.TabIndex = 19;
            this.bitmapButton03Tiles_1.Tag = "8";
            this.bitmapButton03Tiles_1.Toggle = false;
            this.bitmapButton03Tiles_1.ToggleImage = null;
            this.toolTip.SetToolTip(this.bitmapButton03Tiles_1, "3 tiles vertical");
            this.bitmapButton03Tiles_1.Click += new System.EventHandler(this.LayoutButton_Click);
            // 
            // bitmapButton03Tiles_2
            // 
            this.bitmapButton03Tiles_2.BackColor = System.Drawing.Color.Transparent;
            this.bitmapButton03Tiles_2.BorderShape = BorderShapes.Rectangle;
            this.bitmapButton03Tiles_2.DrawSelection = true;
            this.bitmapButton03Tiles_2.Image = ((System.Drawing.Image)(resources.GetObject("bitmapButton03Tiles_2.Image")));
            this.bitmapButton03Tiles_2.ImageHoverGradientEndColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButton03Tiles_2.ImageHoverGradientStartColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButton03Tiles_2.ImagePressedColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.bitmapButton03Tiles_2.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            this.bitmapButton03Tiles_2.Location = new System.Drawing.Point(102, 134);
            this.bitmapButton03Tiles_2.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.bitmapButton03Tiles_2.Name = "bitmapButton03Tiles_2";
            this.bitmapButton03Tiles_2.SelectedBorderColor = System.Drawing.Color.Black;
            this.bitmapButton03Tiles_2.Size = new System.Drawing.Size(30, 31);
            this.bitmapButton03Tiles_2.TabIndex = 20;
            this.bitmapButton03Tiles_2.Tag = "9";
            this.bitmapButton03Tiles_2.Toggle = false;
            this.bitmapButton03Tiles_2.ToggleImage = null;
            this.toolTip.SetToolTip(this.bitmapButton03Tiles_2, "3 tiles - horizontal");
            this.bitmapButton03Tiles_2.Click += new System.EventHandler(this.LayoutButton_Click);
            // 
            // FormLayoutDropDown
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(248, 508);
            this.Controls.Add(this.panelMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "FormLayoutDropDown";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "FormLayoutDropDown";
            this.Deactivate += new System.EventHandler(this.FormLayoutDropDown_Deactivate);
            this.Load += new System.EventHandler(this.FormLayoutDropDown_Load);
            this.panelMain.ResumeLayout(false);
            this.panelBottom.ResumeLayout(false);
            this.contextMenuStripListView.ResumeLayout(false);
            this.panelCustomViews.ResumeLayout(false);
            this.panelTop.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
