/*
 * A Windows Forms dialog that lists discovered cameras in a details list view and lets the user
 * pick which ones to add. The list view and a centered message label share the middle panel, and
 * ShowListView swaps which one fills it; ShowMessage and ClearList empty the list and fall back to
 * the label. Every selection change runs UpdateItemsSelectedCount, which refreshes the count text
 * and enables or disables the buttons. A double-click checks the HardwareInfo tag of each selected
 * item for errors before it clicks Add, which closes the dialog with OK. Column-header clicks are
 * passed on to subscribers through ColumnClicked.
 */
using System;
using System.Windows.Forms;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// FormCamerasDiscovered
    /// </summary>
    public class FormCamerasDiscovered : Form
    {

        #region Delegates

        /// <summary>
        /// Happens when one of the list view columns is clicked.
        /// </summary>
        public delegate void ColumnHeaderHandler(ColumnHeader column);

        /// <summary>
        /// An event that clients can use to be notified when a column header is 
        /// clicked.
        /// </summary>
        public event ColumnHeaderHandler ColumnClicked;

        #endregion delegates

        #region Properties
     
        /// <summary>
        /// Sets whether the listview or the messages panel is displayed.
        /// </summary>
        public bool ShowListView
        {
            // The list and the message label are always set to opposite states, and only the
            // visible one is docked Fill so it takes the whole middle panel. The bottom panel is
            // hidden while messages show, so Add and Cancel are unreachable until the list
            // returns. Refresh repaints at once, so a change made mid-search is seen straight
            // away.
            set
            {
                listViewCamerasDiscovered.Visible = value;
                listViewCamerasDiscovered.Dock = value ? DockStyle.Fill : DockStyle.None;

                labelMessages.Visible = !value;
                labelMessages.Dock = !value ? DockStyle.Fill : DockStyle.None;

                panelBottom.Visible = value;

                Refresh();
            }
        }
        #endregion Properties

        #region private/protected properties

        /// <summary>
        /// Returns true if any selected items have errors
        /// </summary>
        private bool AnySelectedItemsHaveErrors
        {
            get
            {
                // Items whose Tag is not a HardwareInfo are skipped rather than treated as errors.
                // The first item with a LastException returns true, and an empty selection gives
                // false.
                foreach (ListViewItem item in this.listViewCamerasDiscovered.SelectedItems)
                {
                    HardwareInfo hardwareInfo = item.Tag as HardwareInfo;
                    if (hardwareInfo != null)
                    {
                        if (hardwareInfo.LastException != null)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        #endregion private/protected properties

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public FormCamerasDiscovered()
        {
            // InitializeComponent must run first because LocalizeControls writes text into the
            // controls it creates.
            InitializeComponent();

            LocalizeControls();
        }
        #endregion Constructors

        #region Methods

        /// <summary>
        /// Localize the form's controls.
        /// </summary>
        private void LocalizeControls()
        {
            // Overwrites the designer's built-in English texts with texts from CoordinatorText.
            // The items-selected label gets only its caption here; the ": count" part is added by
            // UpdateItemsSelectedCount.
            Text = CoordinatorText.GetText(TextId.FormCamerasDiscovered_Title);
            toolStripButtonRefreshList.ToolTipText = CoordinatorText.GetText(TextId.IDS_TOOLTIP_REFRESH_LIST);
            toolStripButtonShowWebPage.ToolTipText = CoordinatorText.GetText(TextId.FormCamerasDiscovered_ShowWebPage);
            columnHeaderModel.Text = CoordinatorText.GetText(TextId.FormCamerasDiscovered_ColumnModel);
            columnHeaderMacAddress.Text = CoordinatorText.GetText(TextId.FormCamerasDiscovered_ColumnMACAddress);
            columnHeaderIpAddressPort.Text = CoordinatorText.GetText(TextId.FormCamerasDiscovered_ColumnIPAddress);
            columnHeaderSubnetMask.Text = CoordinatorText.GetText(TextId.FormCamerasDiscovered_ColumnSubnetMask);
            columnHeaderSerialNumber.Text = CoordinatorText.GetText(TextId.FormCamerasDiscovered_ColumnSerialNumber);
            labelItemsSelected.Text = CoordinatorText.GetText(TextId.FormCamerasDiscovered_ItemsSelected_Label);
            labelNotes.Text = CoordinatorText.GetText(TextId.FormCamerasDiscovered_Notes);
            buttonAdd.Text = CoordinatorText.GetText(TextId.BUTTON_ADD);
            buttonCancel.Text = CoordinatorText.GetText(TextId.FormCamerasDiscovered_ButtonCancel);
        }

        private void FormCamerasDiscovered_Load(object sender, EventArgs e)
        {
            // In details view a width of -2 autosizes the column, and for the last column (serial
            // number) it stretches to fill the remaining width.
            columnHeaderSerialNumber.Width = -2;
        }

        /// <summary>
        /// Show a message to the user.
        /// </summary>
        /// <param name="message"></param>
        public void ShowMessage(string message)
        {
            // ClearList switches to the message label first, so the text set next is what the user
            // sees.
            ClearList();
            labelMessages.Text = message;
        }

        /// <summary>
        /// Clear the list and prepare for a new search
        /// </summary>
        public void ClearList()
        {
            // Setting this to false hides the list and bottom panel before the items are removed.
            ShowListView = false;

            listViewCamerasDiscovered.Items.Clear();
            listViewCamerasDiscovered.SelectedItems.Clear();

            UpdateItemsSelectedCount();
            Refresh();
        }

        /// <summary>
        /// Update the count of items selected 
        /// </summary>
        public void UpdateItemsSelectedCount()
        {
            // The count is forced to 0 when the list is empty. For example, with 3 of 5 rows
            // selected the label reads "<caption>: 3".
            int count = listViewCamerasDiscovered.Items.Count == 0 ? 0 : listViewCamerasDiscovered.SelectedItems.Count;
            string label = CoordinatorText.GetText(TextId.FormCamerasDiscovered_ItemsSelected_Label);
            labelItemsSelected.Text = string.Format("{0}: {1}", label, count);

            // Add needs at least one selected row, while the web-page button needs exactly one.
            buttonAdd.Enabled = (listViewCamerasDiscovered.SelectedItems.Count > 0);
            toolStripButtonShowWebPage.Enabled = (listViewCamerasDiscovered.SelectedItems.Count == 1);
        }

        /// <summary>
        /// Force the user to click the add button when appropriate to do so (allows user to see confirmation dialog, etc). 
        /// </summary>
        private void listViewCamerasDiscovered_DoubleClick(object sender, EventArgs e)
        {
            // If any selected item carries an error and only that one item is selected, the user
            // gets a message naming its manufacturer and model, and nothing is added. With several
            // items selected, a Yes/No prompt is shown and only Yes goes on to Add. Selections
            // without errors go straight to Add.
            if (AnySelectedItemsHaveErrors)
            {
                if (listViewCamerasDiscovered.SelectedItems.Count == 1)
                {
                    HardwareInfo hardwareInfo = listViewCamerasDiscovered.SelectedItems[0].Tag as HardwareInfo;
                    if (hardwareInfo == null)
                    {
                        return;
                    }

                    string manufacturer = EquipmentManufacturerConverter.GetDisplayText(hardwareInfo.Manufacturer);
                    string caption = CoordinatorText.GetText(TextId.CamerasDiscovered_ItemCantBeAddedCaption);
                    MessageBox.Show(
                        string.Format(CoordinatorText.GetText(TextId.CamerasDiscovered_ItemCantBeAddedMessage),
                            manufacturer, hardwareInfo.Model), caption);
                    return;
                }
                else if (listViewCamerasDiscovered.SelectedItems.Count > 1)
                {
                    string caption = CoordinatorText.GetText(TextId.CamerasDiscovered_ItemsCantBeAddedCaption);
                    DialogResult result = MessageBox.Show(CoordinatorText.GetText(TextId.CamerasDiscovered_ItemsCantBeAddedMessage),
                        caption, MessageBoxButtons.YesNo);

                    if (result != DialogResult.Yes)
                    {
                        return;
                    }
                }
            }

            // Clicking Add through code sends the double-click down the same path as a real click;
            // Add's DialogResult is OK, so a form shown modally closes with OK.
            buttonAdd.PerformClick();
        }

        /// <summary>
        /// Catch when the user selects an item.
        /// </summary>
        private void listViewCamerasDiscovered_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            UpdateItemsSelectedCount();
        }

        /// <summary>
        /// Catch when the user clicks a column header.
        /// </summary>
        private void listViewCamerasDiscovered_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // e.Column is the index of the clicked column, so it maps straight to the matching
            // ColumnHeader.
            FireColumnClicked(listViewCamerasDiscovered.Columns[e.Column]);
        }

        /// <summary>
        /// Column widths.
        /// </summary>
        private void listViewCamerasDiscovered_Resize(object sender, EventArgs e)
        {
            // This is wired to the form's Resize event, so every form resize stretches the last
            // column again to fill the new width.
            columnHeaderSerialNumber.Width = -2;
        }

        /// <summary>
        /// Notify anyone who cares that a column has been clicked.
        /// </summary>
        private void FireColumnClicked(ColumnHeader column)
        {
            // With no subscribers the event is null, and calling it would throw.
            if (ColumnClicked == null)
            {
                return;
            }

            ColumnClicked(column);
        }
        #endregion Methods

        #region Controls

        /// <summary>
        /// Holds designer components so that Dispose can release them together.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit dispose, not during
            // finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// panelMiddle is docked Fill and added before panelBottom and panelTop; WinForms lays out
        /// docked controls in reverse order of addition, so the two edge panels take their space
        /// first and the middle gets what remains.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelTop = new System.Windows.Forms.Panel();
            this.toolStripMain = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonRefreshList = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonShowWebPage = new System.Windows.Forms.ToolStripButton();
            this.listViewCamerasDiscovered = new ListViewDoubleBuffered();
            this.columnHeaderModel = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderMacAddress = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderIpAddressPort = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderSubnetMask = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderVersion = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderSerialNumber = new System.Windows.Forms.ColumnHeader();
            this.panelMiddle = new System.Windows.Forms.Panel();
            this.labelMessages = new System.Windows.Forms.Label();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.labelNotes = new System.Windows.Forms.Label();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.labelItemsSelected = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.panelTop.SuspendLayout();
            this.toolStripMain.SuspendLayout();
            this.panelMiddle.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.toolStripMain);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(879, 29);
            this.panelTop.TabIndex = 0;
            // 
            // toolStripMain
            // 
            this.toolStripMain.BackColor = System.Drawing.SystemColors.Control;
            this.toolStripMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonRefreshList,
            this.toolStripButtonShowWebPage});
            this.toolStripMain.Location = new System.Drawing.Point(0, 0);
            this.toolStripMain.Name = "toolStripMain";
            this.toolStripMain.Size = new System.Drawing.Size(879, 25);
            this.toolStripMain.TabIndex = 2;
            this.toolStripMain.Text = "toolStripMain";
            // 
            // toolStripButtonRefreshList
            // 
            this.toolStripButtonRefreshList.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonRefreshList.Image = global::FenvoBex.TruNav.Client.Properties.Resources.ToolButton_Refresh;
            this.toolStripButtonRefreshList.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonRefreshList.Name = "toolStripButtonRefreshList";
            this.toolStripButtonRefreshList.Padding = new System.Windows.Forms.Padding(15, 0, 0, 0);
            this.toolStripButtonRefreshList.Size = new System.Drawing.Size(35, 22);
            this.toolStripButtonRefreshList.Text = "Refresh List";
            // 
            // toolStripButtonShowWebPage
            // 
            this.toolStripButtonShowWebPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonShowWebPage.Image = global::FenvoBex.TruNav.Client.Properties.Resources.Toolbutton_WebPage;
            this.toolStripButtonShowWebPage.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonShowWebPage.Name = "toolStripButtonShowWebPage";
            this.toolStripButtonShowWebPage.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonShowWebPage.Text = "Show web page";
            // 
            // listViewCamerasDiscovered
            // 
            this.listViewCamerasDiscovered.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderModel,
            this.columnHeaderMacAddress,
            this.columnHeaderIpAddressPort,
            this.columnHeaderSubnetMask,
            this.columnHeaderVersion,
            this.columnHeaderSerialNumber});
            this.listViewCamerasDiscovered.Dock = System.Windows.Forms.DockStyle.Top;
            this.listViewCamerasDiscovered.FullRowSelect = true;
            this.listViewCamerasDiscovered.Location = new System.Drawing.Point(0, 0);
            this.listViewCamerasDiscovered.Name = "listViewCamerasDiscovered";
            this.listViewCamerasDiscovered.Size = new System.Drawing.Size(879, 379);
            this.listViewCamerasDiscovered.TabIndex = 1;
            this.listViewCamerasDiscovered.UseCompatibleStateImageBehavior = false;
            this.listViewCamerasDiscovered.View = System.Windows.Forms.View.Details;
            this.listViewCamerasDiscovered.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listViewCamerasDiscovered_ColumnClick);
            this.listViewCamerasDiscovered.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.listViewCamerasDiscovered_ItemSelectionChanged);
            this.listViewCamerasDiscovered.DoubleClick += new System.EventHandler(this.listViewCamerasDiscovered_DoubleClick);
            // 
            // columnHeaderModel
            // 
            this.columnHeaderModel.Text = "Model";
            this.columnHeaderModel.Width = 120;
            // 
            // columnHeaderMacAddress
            // 
            this.columnHeaderMacAddress.Text = "MAC Address";
            this.columnHeaderMacAddress.Width = 122;
            // 
            // columnHeaderIpAddressPort
            // 
            this.columnHeaderIpAddressPort.Text = "IP Address and Port";
            this.columnHeaderIpAddressPort.Width = 139;
            // 
            // columnHeaderSubnetMask
            // 
            this.columnHeaderSubnetMask.Text = "Subnet Mask";
            this.columnHeaderSubnetMask.Width = 110;
            // 
            // columnHeaderVersion
            // 
            this.columnHeaderVersion.Text = "Version";
            this.columnHeaderVersion.Width = 103;
            // 
            // columnHeaderSerialNumber
            // 
            this.columnHeaderSerialNumber.Text = "Serial Number";
            this.columnHeaderSerialNumber.Width = 267;
            // 
            // panelMiddle
            // 
            this.panelMiddle.Controls.Add(this.labelMessages);
            this.panelMiddle.Controls.Add(this.listViewCamerasDiscovered);
            this.panelMiddle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMiddle.Location = new System.Drawing.Point(0, 29);
            this.panelMiddle.Name = "panelMiddle";
            this.panelMiddle.Size = new System.Drawing.Size(879, 443);
            this.panelMiddle.TabIndex = 2;
            // 
            // labelMessages
            // 
            this.labelMessages.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            this.labelMessages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelMessages.Location = new System.Drawing.Point(0, 379);
            this.labelMessages.Name = "labelMessages";
            this.labelMessages.Size = new System.Drawing.Size(879, 64);
            this.labelMessages.TabIndex = 2;
            this.labelMessages.Text = "<messages>";
            this.labelMessages.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.labelNotes);
            this.panelBottom.Controls.Add(this.buttonAdd);
            this.panelBottom.Controls.Add(this.labelItemsSelected);
            this.panelBottom.Controls.Add(this.buttonCancel);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 472);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(879, 40);
            this.panelBottom.TabIndex = 3;
            // 
            // labelNotes
            // 
            this.labelNotes.AutoEllipsis = true;
            this.labelNotes.ForeColor = System.Drawing.Color.Teal;
            this.labelNotes.Location = new System.Drawing.Point(208, 14);
            this.labelNotes.Name = "labelNotes";
            this.labelNotes.Size = new System.Drawing.Size(366, 13);
            this.labelNotes.TabIndex = 8;
            this.labelNotes.Text = "Note: Press the CTRL key to select multiple items with the mouse";
            // 
            // buttonAdd
            // 
            this.buttonAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAdd.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonAdd.Location = new System.Drawing.Point(698, 9);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(75, 23);
            this.buttonAdd.TabIndex = 6;
            this.buttonAdd.Text = "Add";
            this.buttonAdd.UseVisualStyleBackColor = true;
            // 
            // labelItemsSelected
            // 
            this.labelItemsSelected.AutoEllipsis = true;
            this.labelItemsSelected.AutoSize = true;
            this.labelItemsSelected.Location = new System.Drawing.Point(12, 14);
            this.labelItemsSelected.Name = "labelItemsSelected";
            this.labelItemsSelected.Size = new System.Drawing.Size(89, 13);
            this.labelItemsSelected.TabIndex = 5;
            this.labelItemsSelected.Text = "Items Selected: 0";
            this.labelItemsSelected.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(792, 8);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // FormCamerasDiscovered
            // 
            this.AcceptButton = this.buttonAdd;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(879, 512);
            this.Controls.Add(this.panelMiddle);
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.panelTop);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(800, 300);
            this.Name = "FormCamerasDiscovered";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Discovered Cameras";
            this.Load += new System.EventHandler(this.FormCamerasDiscovered_Load);
            this.Resize += new System.EventHandler(this.listViewCamerasDiscovered_Resize);
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.toolStripMain.ResumeLayout(false);
            this.toolStripMain.PerformLayout();
            this.panelMiddle.ResumeLayout(false);
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Public so that callers can fill the rows; error checks expect each row's Tag to be a
        /// HardwareInfo.
        /// </summary>
        public ListViewDoubleBuffered listViewCamerasDiscovered;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Panel panelMiddle;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.ToolStrip toolStripMain;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label labelItemsSelected;
        private System.Windows.Forms.Button buttonAdd;
        public System.Windows.Forms.ColumnHeader columnHeaderIpAddressPort;
        public System.Windows.Forms.ColumnHeader columnHeaderMacAddress;
        public System.Windows.Forms.ColumnHeader columnHeaderSubnetMask;
        public System.Windows.Forms.ColumnHeader columnHeaderSerialNumber;
        public System.Windows.Forms.ColumnHeader columnHeaderModel;
        public System.Windows.Forms.ToolStripButton toolStripButtonRefreshList;
        private System.Windows.Forms.Label labelNotes;
        public System.Windows.Forms.ToolStripButton toolStripButtonShowWebPage;
        public System.Windows.Forms.ColumnHeader columnHeaderVersion;
        public System.Windows.Forms.Label labelMessages;
        #endregion Controls

        #region Fields

        /// <summary>
        /// Resolved from CoordinatorText when the form is constructed, so they hold the text of the
        /// language active at that moment.
        /// </summary>
        private string ItemsSelectedLabel = CoordinatorText.GetText(TextId.FormCamerasDiscovered_ItemsSelected_Label);

        private string ItemCantBeAddedCaption = CoordinatorText.GetText(TextId.CamerasDiscovered_ItemCantBeAddedCaption);
        private string ItemCantBeAddedMessage = CoordinatorText.GetText(TextId.CamerasDiscovered_ItemCantBeAddedMessage);

        private string ItemsCantBeAddedCaption = CoordinatorText.GetText(TextId.CamerasDiscovered_ItemsCantBeAddedCaption);
        private string ItemsCantBeAddedMessage = CoordinatorText.GetText(TextId.CamerasDiscovered_ItemsCantBeAddedMessage);
        #endregion Fields
    }
}
