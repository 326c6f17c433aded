/*
 * Implements the settings dialog, which holds one panel per tab for client, server, notifications,
 * health diagnostics, groups and users, audit history and logical event filtering. The constructor
 * translates all captions, and Load wires panel events to their handlers and fills every panel
 * except groups and users. That panel is filled only when its tab becomes selected. Public setters
 * show or hide tabs by removing pages from the tab control and adding them back. OK checks the
 * panels in a fixed order and saves and closes only when every check passes.
 */
using System;
using System.Windows.Forms;

using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    public partial class FormSettings : Form
    {
        #region Constructor(s) / Destructor(s)

        public FormSettings()
        {
            InitializeComponent();
            // This must follow InitializeComponent, because the labels, buttons and pages it
            // writes to are created there and would still be null before it.
            LocalizeControls();
        }

        #endregion Constructor(s) / Destructor(s)

        #region Properties

        /// <summary>
        /// These values only name tabs for SelectedTab. Their order is not the tab control's page
        /// order: Notifications comes before Health Diagnostics on screen. Do not cast them to tab
        /// indexes.
        /// </summary>
        public enum SettingsTab
        {
            Client,
            Server,
            HealthDiagnotics,
            Notifications,
            GroupsAndUsers,
            AuditHistory,
            CustomNotifications
        }

        /// <summary>
        /// Write-only. Each enum value picks its page. A value outside the enum matches no case and
        /// leaves the selection unchanged.
        /// </summary>
        public SettingsTab SelectedTab
        {
            set
            {
                switch (value)
                {
                    case SettingsTab.Client:
                        tabControlMain.SelectedTab = tabPageClient;
                        break;
                    case SettingsTab.Server:
                        tabControlMain.SelectedTab = tabPageServer;
                        break;
                    case SettingsTab.HealthDiagnotics:
                        tabControlMain.SelectedTab = tabPageHealthDiagnostics;
                        break;
                    case SettingsTab.Notifications:
                        tabControlMain.SelectedTab = tabPageNotifications;
                        break;
                    case SettingsTab.GroupsAndUsers:
                        tabControlMain.SelectedTab = tabPageGroupsAndUsers;
                        break;
                    case SettingsTab.AuditHistory:
                        tabControlMain.SelectedTab = tabPageAuditHistory;
                        break;
                    case SettingsTab.CustomNotifications:
                        tabControlMain.SelectedTab = tabPageCustomNotifications;
                        break;
                }
            }
        }

        /// <summary>
        /// Only the Server page is checked, so the six pages are treated as one unit that is
        /// present or absent together. Add appends, so after hiding and showing again these pages
        /// follow any remaining page, such as Client, in the order below rather than the designer
        /// order.
        /// </summary>
        public bool ServerTabsVisibile
        {
            set
            {
                if (value)
                {
                    if (tabControlMain.Controls.Contains(tabPageServer))
                        return;
                    tabControlMain.Controls.Add(tabPageServer);
                    tabControlMain.Controls.Add(tabPageHealthDiagnostics);
                    tabControlMain.Controls.Add(tabPageNotifications);
                    tabControlMain.Controls.Add(tabPageGroupsAndUsers);
                    tabControlMain.Controls.Add(tabPageAuditHistory);
                    tabControlMain.Controls.Add(tabPageCustomNotifications);
                }
                else
                {
                    if (!tabControlMain.Controls.Contains(tabPageServer))
                        return;
                    tabControlMain.Controls.Remove(tabPageServer);
                    tabControlMain.Controls.Remove(tabPageHealthDiagnostics);
                    tabControlMain.Controls.Remove(tabPageNotifications);
                    tabControlMain.Controls.Remove(tabPageGroupsAndUsers);
                    tabControlMain.Controls.Remove(tabPageAuditHistory);
                    tabControlMain.Controls.Remove(tabPageCustomNotifications);
                }
            }
        }

        /// <summary>
        /// Toggles only the Groups and Users page. Re-adding it puts it after the pages already
        /// present.
        /// </summary>
        public bool UserTabVisibile
        {
            set
            {
                if (value)
                {
                    if (tabControlMain.Controls.Contains(tabPageGroupsAndUsers))
                        return;
                    tabControlMain.Controls.Add(tabPageGroupsAndUsers);
                }
                else
                {
                    if (!tabControlMain.Controls.Contains(tabPageGroupsAndUsers))
                        return;
                    tabControlMain.Controls.Remove(tabPageGroupsAndUsers);
                }
            }
        }

        /// <summary>
        /// Re-adding the Client page appends it, so it then comes last instead of first.
        /// </summary>
        public bool ClientTabVisibile
        {
            set
            {
                if (value)
                {
                    if (tabControlMain.Controls.Contains(tabPageClient))
                        return;
                    tabControlMain.Controls.Add(tabPageClient);
                }
                else
                {
                    if (!tabControlMain.Controls.Contains(tabPageClient))
                        return;
                    tabControlMain.Controls.Remove(tabPageClient);
                }
            }
        }

        #endregion Properties

        #region Methods

        #region Public

        /// <summary>
        /// GroupsVisible is copied from the server panel before Populate runs, so each call picks
        /// up the permission model the server panel reports at that moment.
        /// </summary>
        public void GroupsAndUsersPopulate()
        {
            groupsAndUsers.GroupsVisible = serverSettings.IsPermissionModelAdvanced;
            groupsAndUsers.Populate();
        }

        /// <summary>
        /// Plain pass-through to the panel. Unlike GroupsAndUsersPopulate, this and RefreshGroups
        /// leave GroupsVisible as it is.
        /// </summary>
        public void RefreshUsers()
        {
            groupsAndUsers.RefreshUsers();
        }

        public void RefreshGroups()
        {
            groupsAndUsers.RefreshGroups();
        }

        #endregion Public

        #region Private

        /// <summary>
        /// Builds the tooltip for the logical event filtering tab from the license state, and the
        /// first matching check decides. No license gives the "validating" text. Outside a license
        /// region the result is empty, and so is a permanent license with no fault flag. Otherwise
        /// an evaluating license gives the expiration warning.
        /// </summary>
        private string FormSettingLicenseToolTip()
        {
            License license = Builder.CoordinatorLicensingUi.License;

            if (license == null)
            {
                return CoordinatorText.GetText(TextId.CustomNotificationsValidatingLicense);
            }

            if (!license.IsLicenseRegion)
            {
                return string.Empty;
            }

            if (license.IsEvaluating)
            {
                return Builder.CoordinatorLicensingUi.ExpirationWarningMessage;
            }

            // The non-short-circuit | evaluates all four flags, but the result is the same as with
            // ||. Any one flag set gives the expired tooltip, with the evaluation-period day count
            // filling placeholder {0}.
            if (license.IsExpired | license.IsInvalid | license.IsLocked | license.IsTampered)
            {
                return string.Format(CoordinatorText.GetText(TextId.CustomNotificationsLicenseExpiredTooltip), Builder.CoordinatorLicensingUi.License.DaysTotalInEvaluationPeriod);
            }

            if (!license.IsPermanent)
            {
                return CoordinatorText.GetText(TextId.CustomNotificationsLicenseNotPermanentTooltip);
            }

            return string.Empty;
        }

        /// <summary>
        /// Each page and its header label take the same TextId, so the tab caption and the header
        /// always match.
        /// </summary>
        private void LocalizeControls()
        {
            Text = CoordinatorText.GetText(TextId.GeneralSettings);

            buttonOk.Text = CoordinatorText.GetText(TextId.General_OK);
            buttonCancel.Text = CoordinatorText.GetText(TextId.General_Cancel);

            tabPageClient.Text = CoordinatorText.GetText(TextId.SettingsClient);
            tabPageServer.Text = CoordinatorText.GetText(TextId.SettingsServer);
            tabPageNotifications.Text = CoordinatorText.GetText(TextId.SettingsNotifications);
            tabPageHealthDiagnostics.Text = CoordinatorText.GetText(TextId.SettingsHealthDiagnostics);
            tabPageGroupsAndUsers.Text = CoordinatorText.GetText(TextId.SettingsGroupsAndUsers);
            tabPageAuditHistory.Text = CoordinatorText.GetText(TextId.SettingsAuditHistory);
            tabPageCustomNotifications.Text = CoordinatorText.GetText(TextId.CustomNotificationsTitle);

            labelClient.Text = CoordinatorText.GetText(TextId.SettingsClient);
            labelServer.Text = CoordinatorText.GetText(TextId.SettingsServer);
            labelNotifications.Text = CoordinatorText.GetText(TextId.SettingsNotifications);
            labelHealthDiagnostics.Text = CoordinatorText.GetText(TextId.SettingsHealthDiagnostics);
            labelGroupsAndUsers.Text = CoordinatorText.GetText(TextId.SettingsGroupsAndUsers);
            labelAuditHistory.Text = CoordinatorText.GetText(TextId.SettingsAuditHistory);
            labelLogicalEventFiltering.Text = CoordinatorText.GetText(TextId.CustomNotificationsTitle);
            labelTruLogix.Text = CoordinatorText.GetText(TextId.CustomNotificationsTitle);
            // This is computed once, from the constructor, so a license change while the dialog is
            // open does not update the tooltip.
            tabPageCustomNotifications.ToolTipText = FormSettingLicenseToolTip();
        }

        #endregion Private

        #endregion Methods

        #region Events

        public delegate void UserHandler(User user);

        public event UserHandler UserStatusChanged;

        private void FireUserStatusChanged(User user)
        {
            // The event is raised only when at least one handler is attached. With none, the call
            // does nothing.
            if (UserStatusChanged != null)
                UserStatusChanged(user);
        }

        public delegate void UsersHandler();

        public event UsersHandler UsersRefresh;

        private void FireUsersRefresh()
        {
            if (UsersRefresh != null)
                UsersRefresh();
        }

        #endregion Events

        #region Control Handlers

        /// <summary>
        /// The design-mode exit keeps the designer from touching Builder and the panels' runtime
        /// data. Handlers are attached before the panels populate, so events raised during Populate
        /// already reach their targets.
        /// </summary>
        private void FormSettings_Load(object sender, EventArgs e)
        {
            if (DesignMode)
                return;

            // Unit changes made on the client panel are forwarded to the health diagnostics panel.
            clientSettings.UnitsChanged += healthDiagnostics.ClientSettings_UnitsChanged;

            serverSettings.ServerTasksDatabaseBackup += Builder.CoordinatorTasks.ServerSettings_ServerTasksDatabaseBackup;
            serverSettings.ServerTasksDatabaseRestore += Builder.CoordinatorTasks.ServerSettings_ServerTasksDatabaseRestore;
            serverSettings.ServerTasksExportNavigatorNodes += Builder.CoordinatorNavigator.ServerSettings_ExportNavigatorNodes;
            serverSettings.ServerTasksImportNavigatorNodes += Builder.CoordinatorNavigator.ServerSettings_ImportNavigatorNodes;

            clientSettings.Populate();
            serverSettings.Populate();
            notifications.Populate();
            healthDiagnostics.Populate();
            auditHistory.Populate();
            customNotifications.Populate();
        }

        /// <summary>
        /// In a license region, cancelling here blocks the switch to the logical event filtering
        /// tab. The blocking set includes pre-evaluation, a state the tooltip checks do not test.
        /// Outside a license region every tab can be selected.
        /// </summary>
        private void tabControlMain_Selecting(object sender, TabControlCancelEventArgs e)
        {
            License license = Builder.CoordinatorLicensingUi.License;

            if (!license.IsLicenseRegion)
            {
                return;
            }

            if (e.TabPage == tabPageCustomNotifications && (license.IsExpired | license.IsInvalid | license.IsLocked | license.IsPreEvaluation | license.IsTampered))
            {
                e.Cancel = true;
            }
        }

        private void tabControlMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This runs on every switch to the tab, so returning to it repopulates the panel with
            // the current permission model.
            if (tabControlMain.SelectedTab == tabPageGroupsAndUsers)
                GroupsAndUsersPopulate();
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // The OK button has no result of its own: the dialog stays open unless every check
            // passes.
            DialogResult = DialogResult.None;

            // The panels are checked in this order, and the first failure selects its tab. For
            // example, if both Notifications and Health Diagnostics are invalid, the user lands on
            // Notifications, and after fixing it, OK lands on Health Diagnostics. The client and
            // audit history panels are not checked.
            if (!serverSettings.IsValid())
            {
                SelectedTab = SettingsTab.Server;
                return;
            }

            if (!notifications.IsValid())
            {
                SelectedTab = SettingsTab.Notifications;
                return;
            }

            if (!healthDiagnostics.IsValid())
            {
                SelectedTab = SettingsTab.HealthDiagnotics;
                return;
            }

            if (!groupsAndUsers.IsValid())
            {
                SelectedTab = SettingsTab.GroupsAndUsers;
                return;
            }

            if (!customNotifications.IsValid())
            {
                SelectedTab = SettingsTab.CustomNotifications;
                return;
            }

            // Reached only after every check passes, so a failed check never leaves some panels
            // saved and others not.
            SaveState();

            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Saves every panel except audit history. The client panel is saved here even though OK
        /// never validates it.
        /// </summary>
        private void SaveState()
        {
            clientSettings.SaveState();
            serverSettings.SaveState();
            notifications.SaveState();
            healthDiagnostics.SaveState();
            groupsAndUsers.SaveState();
            customNotifications.SaveState();
        }

        #endregion Control Handlers
    }
}
