/*
 * Checks how effective permissions come out for users and groups. The first test builds a small
 * SQLite database by hand in a fresh machine folder, with users, groups, memberships and rights at
 * the Server node. It then loads each user's effective tree through the data store and reads the
 * server-level permissions. The second test works on an in-memory PermissionList to check that a
 * deny on live video reaches the rights that depend on it, overriding earlier allows.
 */
using System.Data.SQLite;
using System.IO;
using FenvoBex.TruNav.Common;
using Xunit;

namespace Common.Tests
{
    public class EffectivePermissionTreeTests
    {
        /// <summary>
        /// A reduced schema covering users, groups, memberships, and the directory and permission
        /// rights of each.
        /// </summary>
        private const string Schema =
            "CREATE TABLE User (UserId INTEGER PRIMARY KEY, UserName TEXT, PasswordHash TEXT, FirstName TEXT, LastName TEXT, Email TEXT, IsTempUserName INTEGER, IsTempPassword INTEGER, ConnectionPriority INTEGER, SystemAccount INTEGER, _Active INTEGER, IsForceLoggedOut INTEGER);" +
            "CREATE TABLE UserRightDirectory (UserRightDirectoryId INTEGER PRIMARY KEY, UserId INTEGER, DirectoryNodeTypeCode TEXT, DirectoryNodeId INTEGER, _Active INTEGER);" +
            "CREATE TABLE UserRightPermission (UserRightPermissionId INTEGER PRIMARY KEY, UserRightDirectoryId INTEGER, PermissionCode TEXT, Allowed INTEGER, _Active INTEGER);" +
            "CREATE TABLE UserGroup (UserGroupId INTEGER PRIMARY KEY, Name TEXT, ConnectionPriority INTEGER, _Active INTEGER);" +
            "CREATE TABLE UserGroupMember (UserGroupMemberId INTEGER PRIMARY KEY, UserGroupId INTEGER, UserId INTEGER, _Active INTEGER);" +
            "CREATE TABLE UserGroupRightDirectory (UserGroupRightDirectoryId INTEGER PRIMARY KEY, UserGroupId INTEGER, DirectoryNodeTypeCode TEXT, DirectoryNodeId INTEGER, _Active INTEGER);" +
            "CREATE TABLE UserGroupRightPermission (UserGroupRightPermissionId INTEGER PRIMARY KEY, UserGroupRightDirectoryId INTEGER, PermissionCode TEXT, Allowed INTEGER, _Active INTEGER);";

        // Bob and Alice are in Operators (WatchLiveVideo), not in Installers (ManageDevices);
        // Alice also declares ExportVideo at the server herself.
        private const string Rows =
            "INSERT INTO User VALUES (5, @bob, 'AAAA', 'Bob', 'B', 'bob@example.org', 0, 0, 1, 0, 1, 0), (6, @alice, 'AAAA', 'Alice', 'A', 'alice@example.org', 0, 0, 1, 0, 1, 0);" +
            "INSERT INTO UserRightDirectory VALUES (1, 6, 'Server', 0, 1);" +
            "INSERT INTO UserRightPermission VALUES (1, 1, 'ExportVideo', 1, 1);" +
            "INSERT INTO UserGroup VALUES (1, 'Operators', 1, 1), (2, 'Installers', 1, 1);" +
            "INSERT INTO UserGroupMember VALUES (1, 1, 5, 1), (2, 1, 6, 1);" +
            "INSERT INTO UserGroupRightDirectory VALUES (1, 1, 'Server', 0, 1), (2, 2, 'Server', 0, 1);" +
            "INSERT INTO UserGroupRightPermission VALUES (1, 1, 'WatchLiveVideo', 1, 1), (2, 2, 'ManageDevices', 1, 1);";

        [Fact]
        public void MemberGroupsGrantUnlessTheUserDeclaresOwnRights()
        {
            // MachineFolder.Use returns the new folder, and the database file is created there
            // when the connection first opens.
            string database = Path.Combine(MachineFolder.Use(), "TruNav.db");
            CoordinatorDataStore coordinator = new CoordinatorDataStore();
            using (SQLiteConnection connection = new SQLiteConnection("Data Source=" + database))
            {
                connection.Open();
                SQLiteCommand command = new SQLiteCommand(Schema + Rows, connection);
                // Names are encrypted with the store's UsersKey so that UserGet can find the rows
                // by plain name.
                command.Parameters.AddWithValue("@bob", coordinator.Encrypt(CoordinatorDataStore.UsersKey, "bob"));
                command.Parameters.AddWithValue("@alice", coordinator.Encrypt(CoordinatorDataStore.UsersKey, "alice"));
                // One command runs every statement: the schema first, then the rows.
                command.ExecuteNonQuery();
            }
            // The adapter is pointed at the file only after the data is written.
            coordinator.DataAdapter.DatabaseType = DatabaseType.SqLite;
            coordinator.DataAdapter.ConnectionString = database;

            // Bob has no rights of his own, so his server permissions come from Operators.
            // WatchLiveVideo is allowed, while Installers' ManageDevices and Alice's ExportVideo
            // do not reach him.
            PermissionList bob = EffectivePermissionTree.Load(coordinator.UserGet("bob"), coordinator).GetDisplayPermissions(DirectoryNodeType.Server, 0);
            Assert.Equal(AuthorizationCodeEnum.Allowed, bob.GetPermission(PermissionCodeEnum.WatchLiveVideo));
            Assert.Equal(AuthorizationCodeEnum.NotAllowed, bob.GetPermission(PermissionCodeEnum.ManageDevices));
            Assert.Equal(AuthorizationCodeEnum.NotAllowed, bob.GetPermission(PermissionCodeEnum.ExportVideo));

            // Alice has her own Server entry, so her group's WatchLiveVideo is not applied and
            // only her ExportVideo is allowed.
            PermissionList alice = EffectivePermissionTree.Load(coordinator.UserGet("alice"), coordinator).GetDisplayPermissions(DirectoryNodeType.Server, 0);
            Assert.Equal(AuthorizationCodeEnum.Allowed, alice.GetPermission(PermissionCodeEnum.ExportVideo));
            Assert.Equal(AuthorizationCodeEnum.NotAllowed, alice.GetPermission(PermissionCodeEnum.WatchLiveVideo));
        }

        [Fact]
        public void DenyingLiveVideoDeniesTheVideoRightsThatNeedIt()
        {
            PermissionList list = new PermissionList(false, DirectoryNodeType.Server);
            list.SetPermission(PermissionCodeEnum.ExportVideo, AuthorizationCodeEnum.Allowed, null);
            list.SetPermission(PermissionCodeEnum.PanTiltZoom, AuthorizationCodeEnum.Allowed, null);
            // Live video is denied after the other rights were allowed. The deny must override the
            // earlier Allowed on ExportVideo and PanTiltZoom, and also cover WatchPlaybackVideo,
            // which was never set.
            list.SetPermission(PermissionCodeEnum.WatchLiveVideo, AuthorizationCodeEnum.Denied, null);

            Assert.Equal(AuthorizationCodeEnum.Denied, list.GetPermission(PermissionCodeEnum.WatchPlaybackVideo));
            Assert.Equal(AuthorizationCodeEnum.Denied, list.GetPermission(PermissionCodeEnum.ExportVideo));
            Assert.Equal(AuthorizationCodeEnum.Denied, list.GetPermission(PermissionCodeEnum.PanTiltZoom));
        }
    }
}
