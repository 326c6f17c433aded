/*
 * Places a sub-map icon on the map that carries an integer Id, mirrored into Tag. Its single
 * Delete menu item raises the base class's delete request. ToXml writes the normalized centre, the
 * Id and the escaped title, and FromXml reads them back by position in that order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Security;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using FenvoBex.TruNav.Client.Properties;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Marker that links to a sub-map by Id and saves its normalized centre, id and title to XML.
    /// </summary>
    public class MarkerSubMap : Marker
    {
        /// <summary>
        /// Reads return _id. Setting it also stores the same int in Tag.
        /// </summary>
        public int Id
        {
            get { return _id; }

            set 
            {
                // Tag is kept equal to Id once Id is set. Until then _id holds -1 and Tag is left
                // as it was.
                _id = value;
                Tag = value;
            }
        }
        /// <summary>
        /// Holds -1 until Id is set, either by code or by FromXml.
        /// </summary>
        private int _id = -1;

        public MarkerSubMap(): base ( Category.SubMap )
        { 
            InitializeComponent();
            // The designer sets the text to Delete, and this replaces it with the text
            // CoordinatorText returns for TextId.Delete.
            deleteToolStripMenuItem.Text = CoordinatorText.GetText(TextId.Delete);
        }

        public override bool IsReadOnly
        {
            // Read-only only hides Delete.
            set
            {
                deleteToolStripMenuItem.Visible = !value;
            }
        }

        public override string ToXml()
        {
            StringBuilder xmlString = new StringBuilder();
            xmlString.Append("<MarkerSubMap>");
            xmlString.AppendFormat(CultureInfo.InvariantCulture, "<Center x=\"{0}\" y=\"{1}\"></Center>", NormalizedCenter.X, NormalizedCenter.Y);
            // Written as a plain integer, which int.Parse in FromXml reads back.
            xmlString.AppendFormat("<Id>{0}</Id>", Id);
            xmlString.AppendFormat("<Title>{0}</Title>", SecurityElement.Escape(Text));
            xmlString.Append("</MarkerSubMap>");

            return xmlString.ToString();
        }
        /// <summary>
        /// Children are read by position, not by name, so they must stay in ToXml's order: Center,
        /// Id, Title.
        /// </summary>
        public override void FromXml(XmlNode markerNode)
        {
            // A null node, or one with no children, leaves the marker unchanged.
            if (markerNode == null)
                return;
            if (markerNode.FirstChild == null)
                return;

            XmlNode node = markerNode.FirstChild;

            // Parsed with the current culture, the same culture AppendFormat uses when writing the
            // values.
            float x = ParseFloat(node.Attributes["x"].Value);
            float y = ParseFloat(node.Attributes["y"].Value);
            NormalizedCenter = new PointF(x, y);

            node = node.NextSibling;
            // int.Parse throws on a non-numeric Id. The centre has already been set by then, and
            // the title stays unchanged.
            Id = int.Parse(node.InnerText);

            node = node.NextSibling;
            // ToXml escapes the title, and InnerText returns it unescaped.
            Text = node.InnerText;
        }

        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FireMarkerDeleteRequested();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup for a 32 x 32 control that shows the sub-map image centred, with the
        /// context menu attached to the whole control.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MarkerSubMap));
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox
            // 
            this.pictureBox.ErrorImage = ((System.Drawing.Image)(resources.GetObject("pictureBox.ErrorImage")));
            this.pictureBox.Image = global::FenvoBex.TruNav.Client.Properties.Resources.Navigator_Submap;
            this.pictureBox.InitialImage = ((System.Drawing.Image)(resources.GetObject("pictureBox.InitialImage")));
            this.pictureBox.Size = new System.Drawing.Size(32, 32);
            this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(108, 26);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
            this.deleteToolStripMenuItem.Text = "Delete";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // MarkerSubMap
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ContextMenuStrip = this.contextMenuStrip;
            this.Name = "MarkerSubMap";
            this.Size = new System.Drawing.Size(32, 32);
            this.Controls.SetChildIndex(this.pictureBox, 0);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Owns the context menu and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem deleteToolStripMenuItem;
    }
}
