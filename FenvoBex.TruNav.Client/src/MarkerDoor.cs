/*
 * Shows an access-control door as a map marker whose colour and tooltip follow the door's state,
 * and turns its right-click menu choices into events for the map's owner to handle. Setting State
 * repaints the marker. Each door menu item raises one event with this marker as argument, and the
 * delete item goes to the base marker's delete request. ToXml and FromXml save and load the door's
 * position, ids, title and linked cameras, and FromXml relies on the child order that ToXml
 * writes.
 */
using System;
using System.Collections.Generic;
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
    /// Map marker of an access-control door; its menu sends the door commands.
    /// </summary>
    public class MarkerDoor : Marker
    {
        public delegate void DoorHandler(MarkerDoor marker);

        public event DoorHandler DoorContextMenuOpening;
        public event DoorHandler DoorOpen;
        public event DoorHandler DoorUnlock;
        public event DoorHandler DoorReinstate;
        public event DoorHandler DoorLockOut;
        public event DoorHandler DoorSecure;
        public event DoorHandler DoorShowRecentActivity;
        public event DoorHandler DoorLinkCameras;

        private AccessConntrolDoorState _state = AccessConntrolDoorState.Locked;
        private readonly ToolStripMenuItem deleteToolStripMenuItem;

        public MarkerDoor()
            : base(Category.AccessControl)
        {
            LinkedCameras = new List<int>();
            DefaultState = AccessConntrolDoorState.Locked;
            // The menu is built only here; its Opening event raises DoorContextMenuOpening each
            // time it is about to show.
            ContextMenuStrip menu = new ContextMenuStrip();
            menu.Items.Add("Open", null, (s, e) => Fire(DoorOpen));
            menu.Items.Add("Unlock", null, (s, e) => Fire(DoorUnlock));
            menu.Items.Add("Secure", null, (s, e) => Fire(DoorSecure));
            menu.Items.Add("Lock out", null, (s, e) => Fire(DoorLockOut));
            menu.Items.Add("Reinstate", null, (s, e) => Fire(DoorReinstate));
            menu.Items.Add(CoordinatorText.GetText(TextId.NavigatorMarkerPanelRecentActivity), null, (s, e) => Fire(DoorShowRecentActivity));
            menu.Items.Add(CoordinatorText.GetText(TextId.FormMapLinkCameras), null, (s, e) => Fire(DoorLinkCameras));
            deleteToolStripMenuItem = new ToolStripMenuItem(CoordinatorText.GetText(TextId.NavigatorDelete), null, (s, e) => FireMarkerDeleteRequested());
            menu.Items.Add(deleteToolStripMenuItem);
            menu.Opening += (s, e) => Fire(DoorContextMenuOpening);
            pictureBox.ContextMenuStrip = menu;
        }

        /// <summary>
        /// Raises one of the door events with this marker as argument; an event with no subscribers
        /// is skipped, so an unhandled menu item does nothing.
        /// </summary>
        private void Fire(DoorHandler handler)
        {
            if (handler != null) handler(this);
        }

        public int DoorId { get; set; }
        public int ParrentId { get; set; }
        public List<int> LinkedCameras { get; set; }
        public AccessConntrolDoorState DefaultState { get; set; }
        public bool IsEdit { get; set; }

        /// <summary>
        /// Setting the state always repaints the marker through UpdateIconStatus, even when the
        /// value is unchanged.
        /// </summary>
        public AccessConntrolDoorState State
        {
            get { return _state; }
            set { _state = value; UpdateIconStatus(); }
        }

        /// <summary>
        /// Only hides or shows the delete item; the door commands stay available in read-only mode.
        /// </summary>
        public override bool IsReadOnly
        {
            set { deleteToolStripMenuItem.Visible = !value; }
        }

        /// <summary>
        /// Raises DoorOpen just as the Open menu item does, for callers outside the menu.
        /// </summary>
        public void FireDoorOpen()
        {
            Fire(DoorOpen);
        }

        public void UpdateIconStatus()
        {
            // Locked shows light green, Offline grey, and every other state orange; the tooltip is
            // then refreshed so its state text matches.
            pictureBox.BackColor = _state == AccessConntrolDoorState.Locked ? Color.LightGreen
                : _state == AccessConntrolDoorState.Offline ? Color.Gray : Color.Orange;
            SetTooltip();
        }

        public override void SetTooltip()
        {
            // Nothing is set while toolTip is null; otherwise a door titled Front in state Locked
            // reads Front (Locked).
            if (toolTip != null) toolTip.SetToolTip(pictureBox, Text + " (" + _state + ")");
        }

        public override string ToXml()
        {
            StringBuilder xml = new StringBuilder();
            xml.Append("<MarkerDoor>");
            // The invariant culture writes 0.5 as 0.5 and not 0,5 under a comma-decimal culture.
            xml.AppendFormat(CultureInfo.InvariantCulture, "<Center x=\"{0}\" y=\"{1}\"></Center>", NormalizedCenter.X, NormalizedCenter.Y);
            xml.AppendFormat("<DoorId>{0}</DoorId>", DoorId);
            // ParrentId is stored under the PanelId element.
            xml.AppendFormat("<PanelId>{0}</PanelId>", ParrentId);
            xml.AppendFormat("<Title>{0}</Title>", SecurityElement.Escape(Text));
            // Linked camera ids are joined with commas, so cameras 3 and 7 give 3,7 and an empty
            // list gives an empty element.
            xml.AppendFormat("<LinkedCameras>{0}</LinkedCameras>", string.Join(",", LinkedCameras));
            xml.Append("</MarkerDoor>");
            return xml.ToString();
        }

        public override void FromXml(XmlNode markerNode)
        {
            // A missing or empty node leaves the marker unchanged.
            if (markerNode == null || markerNode.FirstChild == null)
                return;
            // Children are read by position, not by name, in the order ToXml writes them: Center,
            // DoorId, PanelId, Title, LinkedCameras; reordering either method breaks loading.
            XmlNode node = markerNode.FirstChild;
            NormalizedCenter = new PointF(ParseFloat(node.Attributes["x"].Value), ParseFloat(node.Attributes["y"].Value));
            node = node.NextSibling;
            DoorId = int.Parse(node.InnerText);
            node = node.NextSibling;
            ParrentId = int.Parse(node.InnerText);
            node = node.NextSibling;
            // InnerText undoes the escaping ToXml applied to the title.
            Text = node.InnerText;
            node = node.NextSibling;
            LinkedCameras.Clear();
            // RemoveEmptyEntries makes an empty element yield no cameras instead of passing an
            // empty string to int.Parse.
            foreach (string id in node.InnerText.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                LinkedCameras.Add(int.Parse(id));
        }
    }
}
