/*
 * Map marker for an access-control panel. It holds a panel id, picks its picture from a
 * MarkerState, and saves or restores its title, position and id as an XML fragment. The context
 * menu opens only when the current user may view both the map and this panel; it then raises
 * PanelContextMenuOpening. Menu clicks become PanelMarkerHandler events that pass this marker, and
 * each fire method does nothing when no handler is attached. IsReadOnly hides the editing items
 * but leaves Recent Activity visible.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Security;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using FenvoBex.TruNav.Client.Properties;
using FenvoBex.TruNav.Common;
using TextId = FenvoBex.TruNav.Common.TextId;
using DirectoryNodeType = FenvoBex.TruNav.Common.DirectoryNodeType;
using PermissionCodeEnum = FenvoBex.TruNav.Common.PermissionCodeEnum;

namespace FenvoBex.TruNav.Client
{
    public partial class MarkerPanel : Marker
    {
        /// <summary>
        /// Each value equals the image-list position of its picture, but PanelImageIndex maps them
        /// through a switch rather than a cast.
        /// </summary>
        public enum MarkerState
        {
            Offline = 0,
            Online = 1,
            HasErrors = 2,
            HasWarnings = 3,
            GrayedOut = 4
        }
        private const int ImageIndexOffline = 0;
        private const int ImageIndexOnline = 1;
        private const int ImageIndexOnlineErrors = 2;
        private const int ImageIndexOnlineWarnings = 3;
        private const int ImageIndexGrayedOut = 4;

        private MarkerState _state;
        public MarkerState State
        {
            get { return _state; }
            // Each assignment refreshes the picture at once, so imageList must already exist.
            set { _state = value; UpdateImage(); }
        }

        private int _panelId = -1;
        public int PanelId
        {
            get { return _panelId; }
            // Tag is kept equal to the panel id, which stays -1 until it is set.
            set { _panelId = value; Tag = value; }
        }

        public override bool IsReadOnly
        {
            set
            {
                // This property can only be set. True hides Delete, the separator above Configure,
                // Configure and Properties. Recent Activity and the first separator stay visible
                // in both modes.
                deleteToolStripMenuItem.Visible = !value;
                toolStripMenuItemSeparator3.Visible = !value;
                propertiesToolStripMenuItem.Visible = !value;
                configureToolStripMenuItem.Visible = !value;
            }
        }

        public MarkerPanel()
            : base(Category.AccessControl)
        {
            InitializeComponent();

            // Must follow InitializeComponent because the setter reads imageList. It replaces the
            // image the designer assigned with list index 1.
            State = MarkerState.Online;

            LocalizeControls();
        }

        private void LocalizeControls()
        {
            recentActivityToolStripMenuItem.Text = CoordinatorText.GetText(TextId.NavigatorMarkerPanelRecentActivity);
            deleteToolStripMenuItem.Text = CoordinatorText.GetText(TextId.NavigatorDelete);
            propertiesToolStripMenuItem.Text = CoordinatorText.GetText(TextId.NavigatorMarkerPanelProperties);
            configureToolStripMenuItem.Text = CoordinatorText.GetText(TextId.NavigatorMarkerPanelConfigure);
        }

        private void UpdateImage()
        {
            pictureBox.Image = imageList.Images[PanelImageIndex];
        }

        private int PanelImageIndex
        {
            get
            {
                // HasErrors has no case of its own; it falls to default, as any unlisted value
                // would, and gets index 2.
                switch (State)
                {
                    case MarkerState.Offline:
                        return ImageIndexOffline;
                    case MarkerState.Online:
                        return ImageIndexOnline;
                    case MarkerState.HasWarnings:
                        return ImageIndexOnlineWarnings;
                    case MarkerState.GrayedOut:
                        return ImageIndexGrayedOut;
                    default:
                        return ImageIndexOnlineErrors;
                }
            }
        }


        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FireMarkerDeleteRequested();
        }

        #region Save and restore
        public override string ToXml()
        {
            var buffer = new StringBuilder();
            buffer.Append("<MarkerPanel>");
            // Title is escaped and written first, and FromXml relies on this order.
            buffer.AppendFormat("<Title>{0}</Title>", SecurityElement.Escape(Text));
            // The coordinates use the invariant culture, so the decimal point stays a dot in any
            // locale.
            buffer.AppendFormat(CultureInfo.InvariantCulture, "<Center x=\"{0}\" y=\"{1}\"></Center>", NormalizedCenter.X, NormalizedCenter.Y);
            buffer.AppendFormat("<PanelId>{0}</PanelId>", PanelId);
            buffer.Append("</MarkerPanel>");
            return buffer.ToString();
        }

        public override void FromXml(XmlNode markerNode)
        {
            if (markerNode == null) return;
            if (markerNode.FirstChild == null) return;

            // Children are read by position: Title, then Center, then PanelId, matching ToXml. A
            // missing node or a non-integer id throws. State is not stored, so it keeps its
            // current value.
            var innerNode = markerNode.FirstChild;
            Text = innerNode.InnerText;
            innerNode = innerNode.NextSibling;
            var pointXCord = ParseFloat(innerNode.Attributes["x"].Value);
            var pointYCord = ParseFloat(innerNode.Attributes["y"].Value);
            NormalizedCenter = new PointF(pointXCord, pointYCord);
            innerNode = innerNode.NextSibling;
            PanelId = int.Parse(innerNode.InnerText);

        }

        #endregion

        private void labelStatus_MouseDown(object sender, MouseEventArgs e)
        {
            Marker_MouseDown(sender, e);
        }

        private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // Both checks run each time the menu opens, against Map.Id and this marker's PanelId.
            // If either fails, the menu is cancelled and never shows.
            bool isViewMapPermitted = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Map, Map.Id, PermissionCodeEnum.CoordinatorViewMap);
            bool isViewPanelPermitted = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Panel, PanelId, PermissionCodeEnum.CoordinatorViewPanel);

            if (!isViewMapPermitted || !isViewPanelPermitted)
            {
                e.Cancel = true;
                return;
            }

            // Raised only after both permission checks pass, so subscribers get the marker before
            // the menu is displayed.
            FirePanelContextMenuOpening();
        }

        private void unlockAllDoorsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FirePanelUnlockAllDoors();
        }

        private void lockAllDoorsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FirePanelLockAllDoors();
        }

        private void lockoutAllDoorsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FirePanelLockoutAllDoors();
        }

        private void reinstateAllDoorsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FirePanelReinstateAllDoors();
        }

        private void recentActivityToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FirePanelShowRecentActivity();
        }

        private void propertiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FirePanelProperties();
        }

        private void configureToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FirePanelConfigure();
        }

        /// <summary>
        /// Handler type shared by every panel event below; each fire method passes this marker as
        /// the argument.
        /// </summary>
        public delegate void PanelMarkerHandler(MarkerPanel marker);

        public event PanelMarkerHandler PanelContextMenuOpening;
        private void FirePanelContextMenuOpening()
        {
            // Returns quietly when nothing is subscribed. Each fire method below uses the same
            // check.
            if (PanelContextMenuOpening == null) return;
            PanelContextMenuOpening(this);
        }

        public event PanelMarkerHandler PanelUnlockAllDoors;
        private void FirePanelUnlockAllDoors()
        {
            if (PanelUnlockAllDoors == null) return;
            PanelUnlockAllDoors(this);
        }

        public event PanelMarkerHandler PanelLockAllDoors;
        private void FirePanelLockAllDoors()
        {
            if (PanelLockAllDoors == null) return;
            PanelLockAllDoors(this);
        }

        public event PanelMarkerHandler PanelLockoutAllDoors;
        private void FirePanelLockoutAllDoors()
        {
            if (PanelLockoutAllDoors == null) return;
            PanelLockoutAllDoors(this);
        }

        public event PanelMarkerHandler PanelReinstateAllDoors;
        private void FirePanelReinstateAllDoors()
        {
            if (PanelReinstateAllDoors == null) return;
            PanelReinstateAllDoors(this);
        }

        public event PanelMarkerHandler PanelShowRecentActivity;
        private void FirePanelShowRecentActivity()
        {
            if (PanelShowRecentActivity == null) return;
            PanelShowRecentActivity(this);
        }

        public event PanelMarkerHandler PanelProperties;
        private void FirePanelProperties()
        {
            if (PanelProperties == null) return;
            PanelProperties(this);
        }

        public event PanelMarkerHandler PanelConfigure;
        private void FirePanelConfigure()
        {
            if (PanelConfigure == null) return;
            PanelConfigure(this);
        }
    }
}
