/*
 * Shows a website as a map marker whose only menu item asks the base marker to delete it, and
 * saves and loads its position, website id and title as XML.
 */
using System.Drawing;
using System.Globalization;
using System.Security;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Map marker of a website; double-clicking it opens the website in a tile.
    /// </summary>
    public class MarkerWebsite : Marker
    {
        private readonly ToolStripMenuItem deleteToolStripMenuItem;

        public MarkerWebsite()
            : base(Category.Website)
        {
            deleteToolStripMenuItem = new ToolStripMenuItem(CoordinatorText.GetText(TextId.NavigatorDelete), null, (s, e) => FireMarkerDeleteRequested());
            pictureBox.ContextMenuStrip = new ContextMenuStrip();
            pictureBox.ContextMenuStrip.Items.Add(deleteToolStripMenuItem);
        }

        public int WebsiteId { get; set; }

        /// <summary>
        /// Read-only mode hides the delete item, leaving the marker's menu with no visible items.
        /// </summary>
        public override bool IsReadOnly
        {
            set { deleteToolStripMenuItem.Visible = !value; }
        }

        public override string ToXml()
        {
            StringBuilder xml = new StringBuilder();
            xml.Append("<MarkerWebsite>");
            // The invariant culture keeps a decimal point in the centre coordinates whatever the
            // user's culture.
            xml.AppendFormat(CultureInfo.InvariantCulture, "<Center x=\"{0}\" y=\"{1}\"></Center>", NormalizedCenter.X, NormalizedCenter.Y);
            xml.AppendFormat("<Id>{0}</Id>", WebsiteId);
            xml.AppendFormat("<Title>{0}</Title>", SecurityElement.Escape(Text));
            xml.Append("</MarkerWebsite>");
            return xml.ToString();
        }

        public override void FromXml(XmlNode markerNode)
        {
            if (markerNode == null || markerNode.FirstChild == null)
                return;
            // Children are read by position in the order ToXml writes them, Center then Id then
            // Title; a missing or empty node leaves the marker unchanged.
            XmlNode node = markerNode.FirstChild;
            NormalizedCenter = new PointF(ParseFloat(node.Attributes["x"].Value), ParseFloat(node.Attributes["y"].Value));
            node = node.NextSibling;
            WebsiteId = int.Parse(node.InnerText);
            node = node.NextSibling;
            // InnerText undoes the escaping applied to the title when it was saved.
            Text = node.InnerText;
        }
    }
}
