/*
 * Creates and refreshes the panels root node under which all panel folders and panels hang. Its
 * icon and tooltip reflect the license read from Builder.CoordinatorLicensingUi.
 * AccessControlPanelImageIndex and AccessControlPanelToolTip check the license in the same order.
 * AccessPanelRefreshLicenseStatus reapplies both and then expands or collapses the node.
 */
#region Using Directives

using System.Windows.Forms;
using Common = FenvoBex.TruNav.Common;

#endregion

namespace FenvoBex.TruNav.Client
{
    public partial class Navigator
    {
        /// <summary>
        /// Replaces treeNodeAccessControlPanels with a new node on each call. The node is placed
        /// under TreeNodeServer when that exists, otherwise at the top level of the TreeView.
        /// </summary>
        public TreeNode AccessControlPanelsNodeAdd()
        {
            treeNodeAccessControlPanels = new TreeNode(Common.CoordinatorText.GetText(Common.TextId.ParentNodeAccessPanel));
            int imageIndexPanels = this.AccessControlPanelImageIndex();
            treeNodeAccessControlPanels.ImageIndex = imageIndexPanels;
            treeNodeAccessControlPanels.SelectedImageIndex = imageIndexPanels;
            treeNodeAccessControlPanels.ToolTipText = this.AccessControlPanelToolTip();

            if (TreeNodeServer != null)
            {
                TreeNodeServer.Nodes.Add(treeNodeAccessControlPanels);
            }
            else
            {
                treeView.Nodes.Add(treeNodeAccessControlPanels);
            }
            return treeNodeAccessControlPanels;
        }

        /// <summary>
        /// The checks run in order and the first match wins: a license that is present but not
        /// IsLicenseRegion gets the plain title, and a missing license gets the invalid-mode text.
        /// Then come evaluation and the expired-style states. Finally, any non-permanent license
        /// gets the no-license text.
        /// </summary>
        public string AccessControlPanelToolTip()
        {
            var lic = Builder.CoordinatorLicensingUi.License;
            if (lic != null && !(lic.IsLicenseRegion))
            {
                return Common.CoordinatorText.GetText(Common.TextId.ParentNodeAccessPanel);
            }
            if (lic == null)
            {
                return Common.CoordinatorText.GetText(Common.TextId.SecurityLicenseModeInvalid);
            }
            if (lic.IsEvaluating)
            {
                return Builder.CoordinatorLicensingUi.ExpirationWarningMessage;
            }

            // The single | evaluates all four flags before combining them, and gives the same
            // result as || would.
            if (lic.IsExpired | lic.IsInvalid | lic.IsLocked | lic.IsTampered)
            {
                return string.Format(Common.CoordinatorText.GetText(Common.TextId.PanelSubNodeTitleTooltipLicenseExpired), Builder.CoordinatorLicensingUi.License.DaysTotalInEvaluationPeriod);
            }

            if (!(lic.IsPermanent))
            {
                return Common.CoordinatorText.GetText(Common.TextId.ParentNodeAccessPanelNoLicense);
            }

            return Common.CoordinatorText.GetText(Common.TextId.ParentNodeAccessPanel);
        }

        /// <summary>
        /// Follows the tooltip's order, but a non-permanent license that is neither evaluating nor
        /// in an expired-style state falls through to the same icon as a valid one.
        /// </summary>
        private int AccessControlPanelImageIndex()
        {
            var license = Builder.CoordinatorLicensingUi.License;
            if (license != null && !(license.IsLicenseRegion))
            {
                return 58;
            }

            if (license == null)
            {
                return 77;
            }

            if (license.IsEvaluating)
            {
                return 77;
            }

            if (license.IsExpired | license.IsInvalid | license.IsLocked | license.IsTampered)
            {
                return 76;
            }

            return 58;
        }

        /// <summary>
        /// Does nothing until AccessControlPanelsNodeAdd has created the node. Unlike
        /// AccessControlPanelsExpandNode, passing false here collapses it.
        /// </summary>
        public void AccessPanelRefreshLicenseStatus(bool expand)
        {
            if (treeNodeAccessControlPanels == null)
            {
                return;
            }

            int accessControlPanelImageIndex = this.AccessControlPanelImageIndex();
            treeNodeAccessControlPanels.SelectedImageIndex = accessControlPanelImageIndex;
            treeNodeAccessControlPanels.ImageIndex = accessControlPanelImageIndex;
            treeNodeAccessControlPanels.ToolTipText = this.AccessControlPanelToolTip();
            if (expand)
            {
                treeNodeAccessControlPanels.Expand();
            }
            else
            {
                treeNodeAccessControlPanels.Collapse();
            }
        }
    }
}
