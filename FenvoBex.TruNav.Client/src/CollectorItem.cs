/*
 * Implements a selectable tile for the collector panel that shows a thumbnail, an editable title,
 * a formatted file size and a close button, and reports user actions only through
 * CollectorItemHandler events. A click on the tile, its thumbnail or its title toggles IsSelected,
 * which recolors the tile and raises CheckedChanged. Renaming runs through the title box. Entering
 * the box records its current text. Pressing Enter or leaving the box commits the text through
 * UpdateTitle, and Escape restores the recorded text. A commit is rejected if the text is blank or
 * if it duplicates the title of any other item in Builder.CollectorPanel. Subclasses override
 * GetTimestamp and OnClose and raise further events through the protected Fire methods.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FenvoBex.Hal;
using FenvoBex.TruNav.Client.Properties;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// represents an item in the collector panel
    /// </summary>
    public class CollectorItem : UserControl
    {
        #region public fields
        /// <summary>
        /// delegate for collector item
        /// </summary>
        /// <param name="item"></param>
        public delegate void CollectorItemHandler(CollectorItem item);
        #endregion

        #region private fields
        /// <summary>
        /// Committed title, kept separate from textBoxTitle.Text, which holds uncommitted edits
        /// until UpdateTitle accepts them.
        /// </summary>
        private string _title;
        protected Guid _id;
        protected Video _video;
        /// <summary>
        /// Starts true to match the designer's textBoxTitle.ReadOnly = true; the IsReadOnly setter
        /// keeps the two in step afterwards.
        /// </summary>
        private bool _readOnly = true;
        private bool _isSelected;
        /// <summary>
        /// Text of the title box when it last gained focus; UpdateTitle compares against it to
        /// detect a change, and Escape restores it.
        /// </summary>
        private string _itemTitle = String.Empty;
        protected long _fileSize;
        #endregion

        #region properties

        /// <summary>
        /// gets or sets the title
        /// </summary>
        public string Title
        {
            // Only records the title and its tooltip; it does not write textBoxTitle.Text, so
            // callers that want the box updated set both, as the constructor does.
            set
            {
                _title = value;
                toolTip.SetToolTip(textBoxTitle, value);
            }
            get
            {
                return _title;
            }
        }

        /// <summary>
        /// gets or sets the id
        /// </summary>
        public Guid Id
        {
            set
            {
                _id = value;
            }
            get
            {
                return _id;
            }
        }

        /// <summary>
        /// gets the video associated with this collector item
        /// </summary>
        public Video Video
        {
            get
            {
                return _video;
            }
        }

        /// <summary>
        /// sets and gets the file size of this collector item
        /// </summary>
        public long FileSize
        {
            set
            {
                _fileSize = value;
                // The label text comes from the coordinator's formatter, so the displayed unit and
                // rounding are decided there.
                labelSize.Text = Builder.CoordinatorCollector.GetFormattedFileSize(value);
            }
            get
            {
                return _fileSize;
            }
        }

        /// <summary>
        /// returns the thumbnail image
        /// </summary>
        public Image Thumbnail
        {
            get
            {
                return pictureBoxThumbnail.Image;
            }
        }

        /// <summary>
        /// sets and gets the check state of this collector item
        /// </summary>
        public bool IsSelected
        {
            set
            {
                _isSelected = value;
                if (value)
                {
                    panelTop.BackColor = Builder.LorreriaGreen;
                    // The title box is recolored only while read-only, so an edit in progress
                    // keeps its white editing background.
                    if(IsReadOnly)
                        textBoxTitle.BackColor = Builder.LorreriaGreen;

                    BackColor = Builder.TruNavLightGray;
                }
                else
                {
                    BackColor = Builder.TruNavDarkGray;
                    panelTop.BackColor = Builder.TruNavLightGray;
                    if(IsReadOnly)
                        textBoxTitle.BackColor = Builder.TruNavLightGray;
                }
                // Raised on every assignment, even when the value does not change, so handlers can
                // see repeated notifications, for example when the snapshot menu deselects and
                // reselects items.
                FireCheckedChanged(this);
            }
            get
            {
                return _isSelected;
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// generates a timestamp on a collector item
        /// being based in snapshots and clips
        /// </summary>
        /// <returns>a date timestamp</returns>
        public virtual DateTime GetTimestamp()
        {
            // Returned for any item whose subclass does not override this method.
            return DateTime.MinValue;
        }

        /// <summary>
        /// constructor
        /// </summary>
        public CollectorItem()
        {
            InitializeComponent();
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="title">the title of this item</param>
        /// <param name="video">the video associated with this item</param>
        /// <param name="thumbnail">the image to be shown</param>
        public CollectorItem(string title, Video video, Image thumbnail)
            : this() // invoke default constructor first
        {
            // Each item built this way gets a fresh identifier; the parameterless constructor
            // leaves _id as Guid.Empty until Id is set.
            _id = Guid.NewGuid();
            // Safe only because this() has already run InitializeComponent; the Title setter uses
            // toolTip and textBoxTitle, which would otherwise still be null.
            Title = title;
            textBoxTitle.Text = title;
            _video = video;
            pictureBoxThumbnail.Image = thumbnail;

            // The close tooltip goes on the BitmapButton's PictureBox rather than on the button
            // itself, with its text looked up through CoordinatorText.
            toolTip.SetToolTip(buttonClose.PictureBox, CoordinatorText.GetText(TextId.CloseSnapshotToolTip));
        }

        /// <summary>
        /// formats the given date into short date and long time
        /// </summary>
        /// <param name="dt">the date time in question</param>
        /// <returns>the formatted string of the given date time</returns>
        protected string GetFormattedDateTime(DateTime dt)
		{
			// Both parts follow the current culture's short date and long time patterns, separated
			// by one space.
			return string.Format("{0} {1}", dt.ToShortDateString(), dt.ToLongTimeString());
		}

        /// <summary>
        /// sets the tool tip for both the thumbnail and the control
        /// </summary>
        /// <param name="s">the tool tip text</param>
        public virtual void SetToolTip(string s)
        {
            // Set on the control and on the thumbnail separately, because a ToolTip entry belongs
            // to one control and is not inherited by its children.
            toolTip.SetToolTip(this, s);
            toolTip.SetToolTip(pictureBoxThumbnail, s);
        }

        #endregion

        #region public methods
        /// <summary>
        /// allows the picture box to be selected
        /// </summary>
        public void EnableCheckBoxSelected(bool value)
        {
            IsSelected = value;
        }
        #endregion

        #region event handler implementations
        /// <summary>
        /// the event to close an item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pictureBoxClose_Click(object sender, EventArgs e)
        {
            // Routed through the virtual OnClose so a subclass can add work before raising Close,
            // or replace it.
            OnClose(sender, e);
        }
        #endregion

        /// <summary>
        /// event handler for close
        /// </summary>
        /// <param name="sender">sender that invoked function</param>
        /// <param name="e">arguments passed</param>
        protected virtual void OnClose(object sender, EventArgs e)
        {
            FireClose(this);
        }

        private void textBoxTitle_KeyDown(object sender, KeyEventArgs e)
        {
            // While read-only, every key is marked handled and ignored, so Enter and Escape do
            // nothing until the box has been made editable.
            if(textBoxTitle.ReadOnly)
            {
                e.Handled = true;
                return;
            }
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape)
            {
                e.Handled = true; // prevents the ding sound from happening
                // Edit mode is left first, so the read-only colors are applied before the commit
                // or the restore below.
                IsReadOnly = true;
                if (e.KeyCode == Keys.Enter)
                {
                    UpdateTitle();
                }
                else if (e.KeyCode == Keys.Escape)
                {
                    // Restores the text captured on focus entry; a later Leave then finds the text
                    // equal to _itemTitle, and UpdateTitle returns without raising events.
                    textBoxTitle.Text = _itemTitle;
                }
            }
        }

        /// <summary>
        /// Going editable gives the box white edit colors and an I-beam cursor, and selects all its
        /// text so that typing replaces the title. Going read-only restores the panel colors, using
        /// the dark green when the item is selected.
        /// </summary>
        protected bool IsReadOnly
        {
            get
            {
                return _readOnly;
            }
            set
            {
                if (value) // if set to read only
                {
                    textBoxTitle.ReadOnly = true;

                    if( IsSelected )
                        textBoxTitle.BackColor = Builder.LorreriaDarkGreen;
                    else
                        textBoxTitle.BackColor = Builder.TruNavLightGray;

                    textBoxTitle.ForeColor = Color.White;
                    textBoxTitle.Cursor = Cursors.Hand;
                }
                else // if set to read and write
                {
                    textBoxTitle.ReadOnly = false;
                    textBoxTitle.BackColor = Color.White;
                    textBoxTitle.ForeColor = Color.Black;
                    textBoxTitle.Cursor = Cursors.IBeam;
                    textBoxTitle.SelectionStart = 0;
                    textBoxTitle.SelectionLength = textBoxTitle.Text.Length;
                }
                _readOnly = value;
            }
        }

        /// <summary>
        /// stores the title when we enter the text box
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBoxTitle_Enter(object sender, EventArgs e)
        {
            _itemTitle = textBoxTitle.Text;
        }

        /// <summary>
        /// updates the title field every time the textbox title is left
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBoxTitle_Leave(object sender, EventArgs e)
        {
            UpdateTitle();
        }

        /// <summary>
        /// updates the title of the item
        /// </summary>
        private void UpdateTitle()
        {
            // Returns with no event when the text matches the value captured on focus entry, so
            // simply entering and leaving the box does not rename the item.
            if (String.Equals(_itemTitle, textBoxTitle.Text))
            {
                return;
            }

            // Skips the rename while the collector panel is being disposed, so the title is not
            // checked against the panel's items and no events are raised during teardown.
            if (Builder.CollectorPanel.Disposing)
            {
                return;
            }

            // Set before the checks so every outcome below, whether rejected or accepted, leaves
            // the box out of edit mode.
            IsReadOnly = true;

            // Whitespace-only text counts as empty: '   ' trims to '' and raises ItemInvalidName,
            // leaving Title unchanged.
            if (String.IsNullOrEmpty(textBoxTitle.Text.Trim()))
            {
                FireItemInvalidName(this);
                return;
            }

            // A duplicate puts the committed Title back into the box before reporting it; for
            // example, renaming to 'Clip 2' while another item is titled 'Clip 2' restores the old
            // name.
            if(!IsValidTitle(textBoxTitle.Text))
            {
                textBoxTitle.Text = Title;
                FireItemInvalidName(this);
                return;
            }

            // Only at this point does the edit become the committed Title and its tooltip.
            Title = textBoxTitle.Text;
            FireItemNameChanged(this);
        }

        private bool IsValidTitle(string title)
        {
            // A linear scan of every panel item that skips this item by reference. String == is
            // ordinal and case-sensitive, so 'clip' and 'Clip' can coexist.
            foreach (CollectorItem item in Builder.CollectorPanel.CollectorItems)
            {
                if (item != this && title == item.Title)
                {
                    return false;
                }
            }
                
            return true;
        }

        private void pictureBoxThumbnail_DoubleClick(object sender, EventArgs e)
        {
            FireItemDoubleClick(this);
        }

        private void CollectorItem_DoubleClick(object sender, EventArgs e)
        {
            FireItemDoubleClick(this);
        }

        private void pictureBoxThumbnail_Click(object sender, EventArgs e)
        {
            // Focus is requested for the thumbnail only when not editing; during a rename the
            // click leaves focus where it is.
            if (IsReadOnly)
                pictureBoxThumbnail.Focus();

            // Each click flips the state. The same handler serves the tile, the thumbnail and the
            // title box, as wired in InitializeComponent.
            IsSelected = !IsSelected;
        }

        #region event handling

        public event CollectorItemHandler Close;
        /// <summary>
        /// Every Fire method follows this pattern: it returns when nothing is subscribed and
        /// otherwise invokes all handlers with the given item.
        /// </summary>
        protected void FireClose(CollectorItem item)
        {
            if (Close == null)
            {
                return;
            }
            Close(item);
        }

        public event CollectorItemHandler CheckedChanged;
        protected void FireCheckedChanged(CollectorItem item)
        {
            if (CheckedChanged == null)
            {
                return;
            }
            CheckedChanged(item);
        }

        public event CollectorItemHandler ByteCountChanged;
        protected void FireByteCountChanged(CollectorItem item)
        {
            if (ByteCountChanged == null)
            {
                return;
            }
            ByteCountChanged(item);
        }

        public event CollectorItemHandler ItemDoubleClick;
        protected void FireItemDoubleClick(CollectorItem item)
        {
            if (ItemDoubleClick == null)
            {
                return;
            }
            ItemDoubleClick(item);
        }

        public event CollectorItemHandler ItemInvalidName;
        protected void FireItemInvalidName(CollectorItem item)
        {
            if (ItemInvalidName == null)
            {
                return;
            }
            ItemInvalidName(item);
        }

        public event CollectorItemHandler ItemNameChanged;
        protected void FireItemNameChanged(CollectorItem item)
        {
            if (ItemNameChanged == null)
            {
                return;
            }
            ItemNameChanged(item);
        }

        public event CollectorItemHandler ExportItem;
        protected void FireExportItem(CollectorItem item)
        {
            if (ExportItem == null)
            {
                return;
            }
            ExportItem(item);
        }
        #endregion

        #region Collected Item

		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes the container that owns the tooltip before the base control releases
			// itself.
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CollectorItem));
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.panelTop = new System.Windows.Forms.Panel();
            this.textBoxTitle = new System.Windows.Forms.TextBox();
            this.buttonClose = new FenvoBex.TruNav.Client.BitmapButton();
            this.panelIcon = new System.Windows.Forms.Panel();
            this.pictureBoxThumbnail = new System.Windows.Forms.PictureBox();
            this.labelSize = new System.Windows.Forms.Label();
            this.panelTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxThumbnail)).BeginInit();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            this.panelTop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.panelTop.Controls.Add(this.buttonClose);
            this.panelTop.Controls.Add(this.textBoxTitle);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.panelTop.Size = new System.Drawing.Size(238, 23);
            this.panelTop.TabIndex = 14;
            // 
            // textBoxTitle
            // 
            this.textBoxTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxTitle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.textBoxTitle.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxTitle.Cursor = System.Windows.Forms.Cursors.Default;
            this.textBoxTitle.ForeColor = System.Drawing.Color.White;
            this.textBoxTitle.Location = new System.Drawing.Point(4, 5);
            this.textBoxTitle.Margin = new System.Windows.Forms.Padding(2, 0, 0, 0);
            this.textBoxTitle.MaxLength = 100;
            this.textBoxTitle.Name = "textBoxTitle";
            this.textBoxTitle.ReadOnly = true;
            this.textBoxTitle.Size = new System.Drawing.Size(185, 13);
            this.textBoxTitle.TabIndex = 13;
            this.textBoxTitle.Text = "<title>";
            this.textBoxTitle.WordWrap = false;
            this.textBoxTitle.Click += new System.EventHandler(this.pictureBoxThumbnail_Click);
            this.textBoxTitle.Enter += new System.EventHandler(this.textBoxTitle_Enter);
            this.textBoxTitle.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxTitle_KeyDown);
            this.textBoxTitle.Leave += new System.EventHandler(this.textBoxTitle_Leave);
            // 
            // buttonClose
            // 
            this.buttonClose.BackColor = System.Drawing.Color.Transparent;
            this.buttonClose.BorderShape = FenvoBex.TruNav.Client.BorderShapes.Rectangle;
            this.buttonClose.Dock = System.Windows.Forms.DockStyle.Right;
            this.buttonClose.DrawSelection = true;
            this.buttonClose.Image = ((System.Drawing.Image)(resources.GetObject("buttonClose.Image")));
            this.buttonClose.ImageTransparentColor = System.Drawing.Color.Empty;
            this.buttonClose.Location = new System.Drawing.Point(213, 0);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.SelectedBorderColor = System.Drawing.Color.Black;
            this.buttonClose.Size = new System.Drawing.Size(25, 23);
            this.buttonClose.TabIndex = 12;
            this.buttonClose.TabStop = false;
            this.buttonClose.Toggle = false;
            this.buttonClose.ToggleImage = null;
            this.buttonClose.Click += new System.EventHandler(this.pictureBoxClose_Click);
            // 
            // panelIcon
            // 
            this.panelIcon.BackColor = System.Drawing.Color.Transparent;
            this.panelIcon.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panelIcon.Location = new System.Drawing.Point(92, 26);
            this.panelIcon.Margin = new System.Windows.Forms.Padding(0);
            this.panelIcon.Name = "panelIcon";
            this.panelIcon.Size = new System.Drawing.Size(20, 20);
            this.panelIcon.TabIndex = 15;
            // 
            // pictureBoxThumbnail
            // 
            this.pictureBoxThumbnail.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.pictureBoxThumbnail.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxThumbnail.Image = global::FenvoBex.TruNav.Client.Properties.Resources.Collector_DefaultThumbnail;
            this.pictureBoxThumbnail.Location = new System.Drawing.Point(3, 26);
            this.pictureBoxThumbnail.Name = "pictureBoxThumbnail";
            this.pictureBoxThumbnail.Size = new System.Drawing.Size(86, 63);
            this.pictureBoxThumbnail.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxThumbnail.TabIndex = 5;
            this.pictureBoxThumbnail.TabStop = false;
            this.pictureBoxThumbnail.Click += new System.EventHandler(this.pictureBoxThumbnail_Click);
            this.pictureBoxThumbnail.DoubleClick += new System.EventHandler(this.pictureBoxThumbnail_DoubleClick);
            // 
            // labelSize
            // 
            this.labelSize.AutoSize = true;
            this.labelSize.BackColor = System.Drawing.Color.Transparent;
            this.labelSize.ForeColor = System.Drawing.Color.White;
            this.labelSize.Location = new System.Drawing.Point(125, 30);
            this.labelSize.Name = "labelSize";
            this.labelSize.Size = new System.Drawing.Size(0, 13);
            this.labelSize.TabIndex = 16;
            // 
            // CollectorItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = Builder.TruNavDarkGray;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.labelSize);
            this.Controls.Add(this.panelIcon);
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.pictureBoxThumbnail);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "CollectorItem";
            this.Size = new System.Drawing.Size(238, 92);
            this.Click += new System.EventHandler(this.pictureBoxThumbnail_Click);
            this.DoubleClick += new System.EventHandler(this.CollectorItem_DoubleClick);
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxThumbnail)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion
		#endregion

        /// <summary>
        /// Container created in InitializeComponent and handed to the ToolTip as its owner.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private PictureBox pictureBoxThumbnail;
        private BitmapButton buttonClose;
        /// <summary>
        /// These controls are public so subclasses and outside code can restyle them;
        /// CollectorItemSnapshot resizes panelTop and textBoxTitle and sets panelIcon's image.
        /// </summary>
        public ToolTip toolTip;
        public Panel panelTop;
        public TextBox textBoxTitle;
        public Panel panelIcon;
        private Label labelSize;
    }
}
