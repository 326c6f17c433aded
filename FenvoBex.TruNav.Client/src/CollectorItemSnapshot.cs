/*
 * Extends the collector tile for a still image. It keeps the full picture alongside the thumbnail
 * and shows its timestamp and file size. It adds a context menu whose print, print preview and
 * email entries hand the picture to subscribers through ImageHandler events. Rename switches the
 * inherited title box into edit mode, and Export raises the base ExportItem event. This class's
 * own InitializeComponent runs after the base one, adding the menu and timestamp label and
 * resizing inherited controls. The item releases the picture in Dispose.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// represents an item in the collector panel
    /// </summary>
    public class CollectorItemSnapshot : CollectorItem
    {
        #region public fields
        /// <summary>
        /// delegate to print the image
        /// </summary>
        /// <param name="sender">the print sender</param>
        /// <param name="image">the image to print</param>
        public delegate void ImageHandler(CollectorItemSnapshot sender, System.Drawing.Image image);

        /// <summary>
        /// event for email
        /// </summary>
        public event ImageHandler EmailImage;

        /// <summary>
        /// event for print
        /// </summary>
        public event ImageHandler PrintImage;

        /// <summary>
        /// event for print preview
        /// </summary>
        public event ImageHandler PrintPreviewImage;

        #endregion

        #region private fields
        /// <summary>
        /// Full-size image, separate from the thumbnail held by the base picture box, and disposed
        /// along with this control.
        /// </summary>
        private Image _picture;	
        private DateTime _timestamp;
        #endregion

        #region Properties
        /// <summary>
        /// gets or sets the picture to show
        /// </summary>
        public Image Picture
        {
            // Replaces the reference without disposing the previous image.
            set
            {
                _picture = value;
            }
            get
            {
                return _picture;
            }
        }

        /// <summary>
        /// gets or sets the time timestamp
        /// </summary>
        public DateTime Timestamp
        {
            set
            {
				_timestamp = value;
				// Needs labelTimeStamp, so it works only after this class's InitializeComponent
				// has run.
				labelTimeStamp.Text = GetFormattedDateTime(value);
            }
            get
            {
                return _timestamp;
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// constructor
        /// </summary>
        public CollectorItemSnapshot()
        {
            // The base parameterless constructor has already built the shared controls, and this
            // adds the snapshot's own. Menu texts keep their designer values, because only the
            // other constructor calls LocalizeControls.
            InitializeComponent();
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="title">title of the collector item</param>
        /// <param name="thumbnail">thumbnail image of this snapshot</param>
        /// <param name="picture">the real picture</param>
        /// <param name="timeStamp">the time this snapshot article was created</param>
        /// <param name="fileSize">file size of this snapshot</param>
        public CollectorItemSnapshot(string title, Video video, Image thumbnail, Image picture, DateTime timeStamp, long fileSize) : base(title, video, thumbnail)
        {
            // The base constructor has already set the title, video and thumbnail. This call
            // creates the menu and timestamp label, so it must come before the Timestamp
            // assignment and the menu assignments below.
            InitializeComponent();
            // Runs after InitializeComponent, so the localized texts replace the designer defaults
            // instead of being overwritten by them.
            LocalizeControls();
            _picture = picture;
            Timestamp = timeStamp;
            FileSize = fileSize;

            // Giving the title box this menu replaces its standard text-box menu, so
            // right-clicking the title also offers the snapshot actions.
            textBoxTitle.ContextMenuStrip = contextMenuStripSnapshot;
            this.ContextMenuStrip = contextMenuStripSnapshot;
        }

        /// <summary>
        /// method to localize all the control texts
        /// </summary>
        protected void LocalizeControls()
        {
            printPreviewToolStripMenuItem.Text = CoordinatorText.GetText(TextId.ctx_top_PrintPreview);
            printToolStripMenuItem.Text = CoordinatorText.GetText(TextId.ctx_top_Print);
            emailToolStripMenuItem.Text = CoordinatorText.GetText(TextId.ctx_top_Email);
            renameToolStripMenuItem.Text = CoordinatorText.GetText(TextId.ctx_top_Rename);
            exportToolStripMenuItem.Text = CoordinatorText.GetText(TextId.ctx_top_Export);
        }

        /// <summary>
        /// clean up any resources being used
        /// </summary>
        /// <param name="disposing">is resources being disposed</param>
        protected override void Dispose(bool disposing)
        {
            // The picture is released whether or not disposing is true, and nulled so a second
            // Dispose does not touch it again; any other holder of the same Image cannot use it
            // afterwards.
            if (_picture != null)
            {
                _picture.Dispose();
                _picture = null;
            }
            
            base.Dispose(disposing);
        }

        #endregion
    
        #region Required designer variable.

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion

        #region private event implementations
        private void PrintToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FirePrintImage(this, _picture);
        }

        private void PrintPreviewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FirePrintPreviewImage(this, _picture);
        }

        private void EmailToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            FireEmailImage(this, _picture);
        }

        private void RenameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Ignored while already editing. Otherwise edit mode selects all the title text, and
            // focusing the box lets the base Enter handler record the current title when focus
            // arrives.
            if(textBoxTitle.ReadOnly)
            {
                IsReadOnly = false;
                textBoxTitle.Focus();
            }
        }

        private void ExportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FireExportItem(this);
        }

        private void contextMenuStripSnapshot_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // While the title is being edited the menu is cancelled, yet the selection lines below
            // still run.
            e.Cancel = !IsReadOnly;

            // Deselects every selected item so the menu acts on this item alone; each assignment
            // raises CheckedChanged.
            foreach (CollectorItem item in Builder.CollectorPanel.CollectorItemsSelected)
                item.IsSelected = false;

            IsSelected = true;
        }
        #endregion

        #region private fire functions
        /// <summary>
        /// Like the base Fire methods, these do nothing without subscribers and pass the image
        /// through unchanged.
        /// </summary>
        protected void FireEmailImage(CollectorItemSnapshot sender,Image image)
        {
            if (EmailImage == null)
            {
                return;
            }
            EmailImage(sender, image);
        }

        protected void FirePrintImage(CollectorItemSnapshot sender, Image image)
        {
            if (PrintImage == null)
            {
                return;
            }
            PrintImage(sender, image);
        }

        protected void FirePrintPreviewImage(CollectorItemSnapshot sender, Image image)
        {
            if (PrintPreviewImage == null)
            {
                return;
            }
            PrintPreviewImage(sender, image);
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuStripSnapshot = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.printPreviewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.emailToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.renameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.exportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.labelTimeStamp = new System.Windows.Forms.Label();
            this.panelTop.SuspendLayout();
            this.contextMenuStripSnapshot.SuspendLayout();
            this.SuspendLayout();
            //
            // panelTop
            //
            this.panelTop.Size = new System.Drawing.Size(240, 23);
            // 
            // textBoxTitle
            // 
            this.textBoxTitle.Location = new System.Drawing.Point(5, 5);
            this.textBoxTitle.Size = new System.Drawing.Size(215, 13);
            //
            // panelIcon
            //
            this.panelIcon.BackgroundImage = global::FenvoBex.TruNav.Client.Properties.Resources.Collector_Picture;
            //
            // contextMenuStripSnapshot
            //
            this.contextMenuStripSnapshot.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.printPreviewToolStripMenuItem,
            this.printToolStripMenuItem,
            this.emailToolStripMenuItem,
            this.renameToolStripMenuItem,
            this.toolStripSeparator1,
            this.exportToolStripMenuItem});
            this.contextMenuStripSnapshot.Name = "contextMenuStrip1";
            this.contextMenuStripSnapshot.Size = new System.Drawing.Size(153, 142);
            this.contextMenuStripSnapshot.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripSnapshot_Opening);
            //
            // printPreviewToolStripMenuItem
            //
            this.printPreviewToolStripMenuItem.Name = "printPreviewToolStripMenuItem";
            this.printPreviewToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.printPreviewToolStripMenuItem.Text = "Print Preview";
            this.printPreviewToolStripMenuItem.Click += new System.EventHandler(this.PrintPreviewToolStripMenuItem_Click);
            //
            // printToolStripMenuItem
            //
            this.printToolStripMenuItem.Name = "printToolStripMenuItem";
            this.printToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.printToolStripMenuItem.Text = "Print";
            this.printToolStripMenuItem.Click += new System.EventHandler(this.PrintToolStripMenuItem_Click);
            //
            // emailToolStripMenuItem
            //
            this.emailToolStripMenuItem.Name = "emailToolStripMenuItem";
            this.emailToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.emailToolStripMenuItem.Text = "Email";
            this.emailToolStripMenuItem.Click += new System.EventHandler(this.EmailToolStripMenuItem_Click_1);
            //
            // renameToolStripMenuItem
            //
            this.renameToolStripMenuItem.Name = "renameToolStripMenuItem";
            this.renameToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.renameToolStripMenuItem.Text = "Rename";
            this.renameToolStripMenuItem.Click += new System.EventHandler(this.RenameToolStripMenuItem_Click);
            //
            // toolStripSeparator1
            //
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(149, 6);
            //
            // exportToolStripMenuItem
            //
            this.exportToolStripMenuItem.Name = "exportToolStripMenuItem";
            this.exportToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.exportToolStripMenuItem.Text = "Export";
            this.exportToolStripMenuItem.Click += new System.EventHandler(this.ExportToolStripMenuItem_Click);
            // 
            // labelTimeStamp
            // 
            this.labelTimeStamp.AutoSize = true;
            this.labelTimeStamp.BackColor = System.Drawing.Color.Transparent;
            this.labelTimeStamp.ForeColor = System.Drawing.Color.White;
            this.labelTimeStamp.Location = new System.Drawing.Point(95, 52);
            this.labelTimeStamp.Name = "labelTimeStamp";
            this.labelTimeStamp.Size = new System.Drawing.Size(66, 13);
            this.labelTimeStamp.TabIndex = 15;
            this.labelTimeStamp.Text = "<timestamp>";
            // 
            // CollectorItemSnapshot
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ContextMenuStrip = this.contextMenuStripSnapshot;
            this.Controls.Add(this.labelTimeStamp);
            this.Name = "CollectorItemSnapshot";
            this.Size = new System.Drawing.Size(240, 93);
            this.Controls.SetChildIndex(this.panelIcon, 0);
            this.Controls.SetChildIndex(this.labelTimeStamp, 0);
            this.Controls.SetChildIndex(this.panelTop, 0);
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.contextMenuStripSnapshot.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// Controls created by this class's InitializeComponent; the base class's controls are
        /// inherited, not redeclared.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip contextMenuStripSnapshot;
        private System.Windows.Forms.ToolStripMenuItem printToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem printPreviewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem renameToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem emailToolStripMenuItem;
        private System.Windows.Forms.Label labelTimeStamp;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem exportToolStripMenuItem;
    }
}
