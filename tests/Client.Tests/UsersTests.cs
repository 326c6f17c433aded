/*
 * Exercises user, group, permission and mail handling through the client's own pages and dialogs.
 * Each test makes a fresh DeviceTreeFixture in a using block and sets private controls or calls
 * private handlers by name through ClientMachine's Field and Call. It then checks what reached the
 * data store, the controls, or an SMTP sink on loopback. Dialogs the code under test opens are
 * answered by WhenShown. WhenShown has to be armed before the call that opens the dialog, since
 * that call does not return until the dialog closes. AddUser gives every user a temporary
 * password, which the first-login test relies on.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using FenvoBex.TruNav.Client;
using FenvoBex.TruNav.Common;
using Server.Tests;
using Xunit;
using static Client.Tests.ClientMachine;

namespace Client.Tests
{
    /// Users, groups, permissions and mail through the client's pages. Each test builds its client on its own thread.
    public class UsersTests
    {
        /// Answers the next window of type T from the UI loop, as its user would.
        private static void WhenShown<T>(Action<T> answer) where T : Form
        {
            // A Windows Forms timer, so Tick runs on the UI thread inside the message loop a modal
            // dialog runs. Polling every 100 ms finds the dialog once it is open.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault();
                // The timer keeps ticking until a form of type T is open, and stops before
                // answering so the answer runs only once. If no such form ever opens, the timer
                // keeps running.
                if (form != null)
                {
                    timer.Stop();
                    answer(form);
                }
            };
            timer.Start();
        }

        /// <summary>
        /// Fills both password boxes with the same value and invokes the OK handler, as a user
        /// closing the dialog would.
        /// </summary>
        private static void NewPassword(FormChangePassword form, string password)
        {
            Field<TextBox>(form, "textBoxPassword").Text = password;
            Field<TextBox>(form, "textBoxConfirmPassword").Text = password;
            Call(form, "buttonOk_Click", null, EventArgs.Empty);
        }

        private static User AddUser(string name)
        {
            // The email is name@localhost, which the activation mail test expects as the
            // recipient. IsTemporaryPassword marks the password as one the user is to replace.
            var user = new User(name) { FirstName = "A", LastName = "B", Email = name + "@localhost", Password = "first", IsActive = true, IsTemporaryPassword = true };
            Builder.CoordinatorDataStore.UserAdd(user);
            return user;
        }

        [Fact]
        public void GroupPermissions_AllowAllTickedAndUnticked_SetsAndClearsTheNodesRights_SavedOnOk()
        {
            using (new DeviceTreeFixture())
            {
                var group = new Group("Viewers");
                Builder.CoordinatorDataStore.GroupAdd(group);
                // Ticked in the settings, OK; opened again, ticked and unticked, OK.
                foreach (bool ticked in new[] { true, false })
                {
                    // A new page on each pass, so the second pass starts from what the first one
                    // saved rather than from the first pass's controls.
                    var page = new GroupsAndUsers();
                    Field<RadioButton>(page, "radioButtonGroups").Checked = true;
                    var list = Field<ListBox>(page, "listBoxItems");
                    // Selects the Viewers entry by its Group key among the list items; Single
                    // throws if there is none or more than one.
                    list.SelectedIndex = list.Items.IndexOf(list.Items.Cast<ComboBoxItem>().Single(i => i.Key is Group && ((Group)i.Key).Name == "Viewers"));
                    var editor = Field<GroupPermissions>(page, "groupPermissions");
                    var tree = Field<PermissionsControl>(editor, "navigator").NavigatorPermissions;

                    // Selecting the server node must fill the permission grid with at least one
                    // row while the tree shows a single root node.
                    Call(editor, "Navigator_NodeSelectedServer", tree.TreeNodeServer);
                    var rows = Field<DataGridView>(Field<PermissionListControl>(editor, "permissionsListControl"), "dataGridView").Rows;
                    Assert.NotEqual(0, rows.Count);
                    Assert.Single(Field<TreeView>(tree, "treeView").Nodes);
                    var allowAll = Field<CheckBox>(Field<PermissionListControl>(editor, "permissionsListControl"), "checkBoxAll");
                    // Ticking first and then setting the wanted value means the false pass goes
                    // through a real tick then untick, while the true pass stays ticked.
                    allowAll.Checked = true;
                    allowAll.Checked = ticked;
                    page.SaveState();

                    var stored = new UserGroupPermissionsEditor();
                    // Permissions are read back through a separate editor on the store from
                    // Reopened, so the check sees what SaveState stored, not the page's controls.
                    var reopened = Reopened();
                    reopened.GroupsAndUsersPopulate();
                    stored.Initialize(reopened.GetGroups().Single(g => g.Name == "Viewers"), reopened);
                    // Every server-level permission must be Allow after the ticked pass and none
                    // of them after the unticked pass.
                    Assert.All(stored.GetDisplayPermissions(DirectoryNodeType.Server, 0).Values, v => Assert.Equal(ticked, v == AuthorizationCodeEnum.Allow));
                }
            }
        }

        [Fact]
        public void RenamingAGroupInTheTree_KeepsTheNewName()
        {
            using (new DeviceTreeFixture())
            {
                var group = new Group("Operators");
                Builder.CoordinatorDataStore.GroupAdd(group);
                // Refreshing the groups gives the new group a tree node to rename.
                Builder.CoordinatorNavigator.PopulateGroups();
                TreeNode node = Builder.Navigator.TreeNodeGroups.Nodes.Cast<TreeNode>().First(n => n.Text == "Operators");

                // The node is put into label edit, then the private AfterLabelEdit handler
                // receives the new label directly, as if the user had typed it.
                node.BeginEdit();
                Call(Builder.Navigator, "TreeView_AfterLabelEdit", null, new NodeLabelEditEventArgs(node, "Supervisors"));

                Assert.Equal("Supervisors", node.Text);
                // The rename must hold both in the tree node and in the stored groups.
                Assert.Contains(Builder.CoordinatorDataStore.GetGroups(), g => g.Name == "Supervisors");
            }
        }

        [Fact]
        public void DeletingAUserOfAGroup_LeavesTheGroupWithoutIt()
        {
            using (new DeviceTreeFixture())
            {
                var group = new Group("Shift");
                Builder.CoordinatorDataStore.GroupAdd(group);
                User user = AddUser("leaver");
                Builder.CoordinatorDataStore.UserGroupMemberAdd(group, user);

                // Only the user is deleted, not the membership, yet the group read back by id must
                // have no users left.
                Builder.CoordinatorDataStore.UserDelete(user);

                Assert.Empty(Builder.CoordinatorDataStore.GetGroup(group.Id).Users);
            }
        }

        [Fact]
        public void PasswordSetByTheAdministrator_IsReplacedAtTheUsersFirstLogin()
        {
            using (new DeviceTreeFixture())
            {
                User user = AddUser("viewer1");
                // Armed before the double-click, which opens the change-password dialog for the
                // administrator to set the password "given".
                WhenShown<FormChangePassword>(form => NewPassword(form, "given"));
                Builder.CoordinatorNavigator.Navigator_UserDoubleClicked(null, user);

                // A fresh login form for each attempt, because the login coordinator records the
                // outcome in its DialogResult.
                Builder.FormLogin = new FormLogin();
                // Because the password is temporary, this login shows the change dialog, which is
                // answered with "own".
                WhenShown<FormChangePassword>(form => NewPassword(form, "own"));
                new CoordinatorLogin().FormLogin_LoginClicked("viewer1", "given");
                Assert.Equal(DialogResult.OK, Builder.FormLogin.DialogResult);

                Builder.FormLogin = new FormLogin();
                // No dialog is armed here, so this login must not ask for another change or it
                // would wait for input; success with "own" shows the change was saved.
                new CoordinatorLogin().FormLogin_LoginClicked("viewer1", "own");
                Assert.Equal(DialogResult.OK, Builder.FormLogin.DialogResult);
                // Puts the administrator back as the current user before the fixture is disposed.
                ClientMachine.LogInAdministrator();
            }
        }

        [Fact]
        public void NewUsersActivationMail_ReachesTheSmtpServer()
        {
            using (new DeviceTreeFixture())
            {
                using (var smtp = new SmtpSink())
                {
                    // Points the mail settings at the sink on loopback before anything is sent.
                    Builder.CoordinatorDataStore.Settings.Server.Business.SmtpAddress = "127.0.0.1";
                    Builder.CoordinatorDataStore.Settings.Server.Business.SmtpPort = smtp.Port;
                    User user = AddUser("mailed");

                    // The private sender is called directly. WaitFor then allows up to 10 seconds
                    // for a message carrying both given addresses.
                    Call(Builder.CoordinatorNavigator, "SendActivationEmail", user);

                    Assert.NotNull(smtp.WaitFor(TimeSpan.FromSeconds(10), "mailed@localhost", "trunav@localhost"));
                }
            }
        }

        [Fact]
        public void TestEmail_RefusesABadAddress_AndSendsWithTheValuesOnThePage()
        {
            using (new DeviceTreeFixture())
            {
                var form = new FormTestEmail();
                Field<TextBox>(form, "textBoxTo").Text = "no address";
                // An address without an @ is refused: DialogResult stays other than OK, so the
                // dialog would remain open.
                Call(form, "buttonAccept_Click", null, EventArgs.Empty);
                Assert.NotEqual(DialogResult.OK, form.DialogResult);

                using (var smtp = new SmtpSink())
                {
                    // The SMTP address and port are set only on this unsaved page, so the mail
                    // reaching the sink shows that the page's values are used.
                    var page = new ServerSettings();
                    Field<TextBox>(page, "textBoxSmtpAddress").Text = "127.0.0.1";
                    Field<NumericUpDown>(page, "numericUpDownSmtpPort").Value = smtp.Port;
                    // Armed before the button click, which opens the test mail dialog and waits
                    // for it.
                    WhenShown<FormTestEmail>(shown =>
                    {
                        Field<TextBox>(shown, "textBoxTo").Text = "tester@example.com";
                        Call(shown, "buttonAccept_Click", null, EventArgs.Empty);
                    });

                    Call(page, "buttonTestEmail_Click", null, EventArgs.Empty);

                    Assert.NotNull(smtp.WaitFor(TimeSpan.FromSeconds(10), "tester@example.com"));
                }
            }
        }

        [Fact]
        public void WithoutALicence_TheWebsitesNodeDoesNotOpen()
        {
            using (new DeviceTreeFixture())
            {
                TreeNode websites = Builder.Navigator.TreeNodeWebsites;
                // A child node is added so there is something to expand. The expand must then be
                // cancelled, leaving the node collapsed.
                websites.Nodes.Add("a site");
                websites.Collapse();

                websites.Expand();

                Assert.False(websites.IsExpanded);
            }
        }
    }
}
