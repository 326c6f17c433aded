/*
 * Runs the client's access-control features against the simulated panel that AccessPanelFixture
 * provides, through the same CoordinatorNavigator, discovery and device-manager entry points the
 * menus use. Tests add a panel and issue door commands. They then check the door states held in
 * the tree nodes' tags against a fresh read from the panel (OnThePanel), so both copies are
 * tested. Message boxes and the discovery dialog are answered by WinForms timers that poll the
 * open forms while the modal call blocks. Discovery replies come from a direct UDP query and are
 * passed to the TruPortal driver reached through Field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using FenvoBex.TruNav;
using System.Threading;
using System.Windows.Forms;
using FenvoBex.TruNav.Client;
using FenvoBex.TruNav.Common;
using Xunit;
using static Client.Tests.ClientMachine;

namespace Client.Tests
{
    /// Access-control panels against the simulated panel, run past the navigator's licence check as its menus run them.
    public class AccessControlTests : IClassFixture<AccessPanelFixture>, IDisposable
    {
        /// <summary>
        /// xUnit creates one fixture for the class and passes it to every test; only its PanelPort
        /// is read here.
        /// </summary>
        private readonly AccessPanelFixture _fixture;

        public AccessControlTests(AccessPanelFixture fixture)
        {
            _fixture = fixture;
        }

        /// Each test starts with no panel: deleted as the panel's Delete menu deletes it.
        public void Dispose()
        {
            // The nodes are copied to a list first, so the loop runs over a snapshot and is not
            // affected by any change the delete makes to Nodes.
            foreach (TreeNode node in Builder.Navigator.TreeNodeAccessControl.Nodes.Cast<TreeNode>().ToList())
                Builder.CoordinatorNavigator.AccessControlPanelDelete(node);
        }

        /// <summary>
        /// The title ends in the first 8 hex digits of a new Guid, so panels added in the same run
        /// do not share a title; callers vary only the password, and "demo" is the one the first
        /// test shows being accepted.
        /// </summary>
        private AccessControlPanel Panel(string password)
        {
            return new AccessControlPanel { Type = AccessControlPanelType.TruPortal, Title = "Panel " + Guid.NewGuid().ToString("N").Substring(0, 8), Address = AccessPanelFixture.PanelAddress, Port = _fixture.PanelPort, UserName = "admin", Password = password, Model = "TruPortal", Manufacturer = "Lorreria", MacAddress = PhysicalAddress.None };
        }

        /// What the discovery dialog and its credentials prompt hand on.
        private static TreeNode AddPanel(AccessControlPanel panel)
        {
            return Builder.CoordinatorNavigator.AccessControlPanelAddPanelViaDiscovery(null, panel);
        }

        /// The doors as the simulated panel holds them now.
        private AccessControlPanel OnThePanel()
        {
            // A new panel object filled by ConfigurationPanelRetrieve, so its doors reflect the
            // simulated panel itself and not the objects in the navigator tree.
            AccessControlPanel panel = Panel("demo");
            new AccessControlFacade().ConfigurationPanelRetrieve(panel);
            return panel;
        }

        /// Runs the action and answers the first message box it shows; returns the box's text.
        private static string Answering(DialogResult answer, Action action)
        {
            string shown = null;
            // The action usually blocks in a modal message box, whose message loop still raises
            // this UI-thread timer, so the box can be found and closed from the tick.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                if (box == null)
                    return;
                // The timer stops before answering, so only the first box is answered; setting
                // DialogResult closes the modal box and lets the action go on.
                timer.Stop();
                shown = Field<string>(box, "msgbox_text");
                box.DialogResult = answer;
            };
            timer.Start();
            action();
            // If no box appeared, shown stays null and the timer is stopped here, so it cannot
            // answer a box that a later step shows.
            timer.Stop();
            return shown;
        }

        /// The simulated panel's answer to the probe, asked directly: multicast does not run here (README).
        private static byte[] PanelReply()
        {
            var request = new Request();
            request.AddQuestion(new Question("_http._tcp.local", QType.PTR, QClass.IN));
            using (var udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                // Receive throws a SocketException if the panel does not answer within 5000 ms,
                // instead of hanging the test.
                udp.Client.ReceiveTimeout = 5000;
                udp.Send(request.Data, request.Data.Length, AccessPanelFixture.PanelAddress, 5353);
                var from = new IPEndPoint(IPAddress.Any, 0);
                return udp.Receive(ref from);
            }
        }

        private static void Received(object owner, string field, byte[] reply)
        {
            // The field holds either a TruPortal driver or a dictionary of drivers by
            // manufacturer; in the latter case exactly one TruPortal must be in it, or Single
            // throws.
            object driver = Field<object>(owner, field);
            var truPortal = driver as TruPortal ?? ((Dictionary<EquipmentManufacturer, Driver>)driver).Values.OfType<TruPortal>().Single();
            // The reply is handed over as if it had arrived from the panel's address on port 5353,
            // in place of a multicast reception.
            truPortal.ResponseReceived(new IPEndPoint(IPAddress.Parse(AccessPanelFixture.PanelAddress), 5353), reply);
        }

        private static List<string[]> Events(Form recentActivity)
        {
            // Each row becomes the texts of its sub-items; the tests read column 1 as the event
            // text and column 2 as the door name.
            return recentActivity.Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>()
                .Select(i => i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray()).ToList();
        }

        private static void Wait(Func<bool> done)
        {
            ClientMachine.WaitUntil(done, 10);
        }

        [Fact]
        public void AddPanel_AWrongPasswordIsRefused_AndTheRightOneShowsItsDoorsWithTheirState()
        {
            AccessControlPanel refused = Panel("wrong");
            // The wrong password makes the add fail with a message box naming the panel's title,
            // which is answered with OK.
            string message = Answering(DialogResult.OK, () => AddPanel(refused));
            Assert.Equal(string.Format(CoordinatorText.GetText(TextId.NavigatorNoConnectionFormatNotAddingToDataStore), refused.Title), message);
            Assert.False(refused.IsOnline);
            // Called directly to clear whatever the refused attempt left in the tree before the
            // correct panel is added.
            Dispose();

            TreeNode node = AddPanel(Panel("demo"));

            var doors = node.Nodes.Cast<TreeNode>().Select(n => (AccessControlDoor)n.Tag).ToList();
            Assert.Equal(new[] { "Door 1", "Door 2", "Door 3", "Door 4" }, node.Nodes.Cast<TreeNode>().Select(n => n.Text));
            // The states shown in the tree must match a fresh read from the panel, in door order.
            Assert.Equal(OnThePanel().Doors.Select(d => d.State), doors.Select(d => d.State));
        }

        [Fact]
        public void DoorCommands_OfADoorAndOfAllDoors_ChangeTheDoorsOnThePanel_AndInTheTree()
        {
            TreeNode node = AddPanel(Panel("demo"));
            // The second node is the door the panel reports as door 2.
            TreeNode door = node.Nodes[1];
            var states = new List<AccessConntrolDoorState>();
            CoordinatorNavigator navigator = Builder.CoordinatorNavigator;
            // After each command, the panel's state for door 2 is recorded and must already match
            // the door object in the tree: Open, Unlocked, Locked for Secure, LockedOut, then
            // Locked again for Reinstate.
            foreach (Action<TreeNode> command in new Action<TreeNode>[] { navigator.Navigator_AccessControlDoorOpen, navigator.Navigator_AccessControlDoorUnlock,
                navigator.Navigator_AccessControlDoorSecure, navigator.Navigator_AccessControlDoorLockOut, navigator.Navigator_AccessControlDoorReinstate })
            {
                command(door);
                states.Add(OnThePanel().GetDoor(2).State);
                Assert.Equal(states.Last(), ((AccessControlDoor)door.Tag).State);
            }
            Assert.Equal(new List<AccessConntrolDoorState> { AccessConntrolDoorState.Open, AccessConntrolDoorState.Unlocked, AccessConntrolDoorState.Locked, AccessConntrolDoorState.LockedOut, AccessConntrolDoorState.Locked }, states);

            var all = new Dictionary<Action<TreeNode>, AccessConntrolDoorState> { { navigator.DoorsUnlock, AccessConntrolDoorState.Unlocked }, { navigator.DoorsLockOut, AccessConntrolDoorState.LockedOut }, { navigator.DoorsReinstate, AccessConntrolDoorState.Locked } };
            foreach (var command in all)
            {
                // The all-doors commands ask for confirmation, answered Yes; afterwards every
                // door, on the panel and in the tree, must be in that command's state.
                Answering(DialogResult.Yes, () => command.Key(node));
                Assert.All(OnThePanel().Doors, d => Assert.Equal(command.Value, d.State));
                Assert.All(node.Nodes.Cast<TreeNode>(), n => Assert.Equal(command.Value, ((AccessControlDoor)n.Tag).State));
            }
        }

        [Fact]
        public void EventsOfADoorAndOfThePanel_AndADoorForcedOpenOnThePanel_ReachesTheNotifier()
        {
            TreeNode node = AddPanel(Panel("demo"));
            var panel = (AccessControlPanel)node.Tag;
            // Node 2 is Door 3 and node 3 is Door 4, as the event texts below show.
            Builder.CoordinatorNavigator.Navigator_AccessControlDoorUnlock(node.Nodes[2]);
            Builder.CoordinatorNavigator.Navigator_AccessControlDoorLockOut(node.Nodes[3]);

            // What the door's and the panel's Recent Activities menus show.
            List<string[]> doorEvents = Events(new FormRecentActivity(panel.Doors[2]));
            Assert.Equal("Door 3 unlocked [admin]", doorEvents[0][1]);
            Assert.All(doorEvents, e => Assert.Equal("Door 3", e[2]));
            // The panel's activity list shows newest first: the lock-out, done last, comes before
            // the unlock.
            Assert.Equal(new[] { "Door 4 locked out [admin]", "Door 3 unlocked [admin]" }, Events(new FormRecentActivity(panel)).Take(2).Select(e => e[1]));

            using (var client = new WebClient())
            {
                client.Headers["Authorization"] = "Basic " + Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes("admin:demo"));
                // This request to the simulated panel's own endpoint makes it report door 3 as
                // forced open, with no client command involved.
                client.UploadString(string.Format("http://{0}:{1}/sim/doors/3/forced", AccessPanelFixture.PanelAddress, _fixture.PanelPort), string.Empty);
            }

            ListView notifier = Builder.Notifier.Controls.OfType<ListView>().Single();
            // The event arrives asynchronously, so the test waits until the notifier lists the
            // panel's address with the DoorForcedOpen type.
            Wait(() => notifier.Items.Cast<ListViewItem>().Any(i => i.SubItems[1].Text == AccessPanelFixture.PanelAddress && i.SubItems[2].Text == "DoorForcedOpen"));
        }

        [Fact]
        public void DiscoveredPanels_ListTheSimulatedPanel()
        {
            byte[] reply = PanelReply();
            using (var discovered = new CoordinatorAccessControlPanelsDiscovered())
            {
                var timer = new System.Windows.Forms.Timer { Interval = 200 };
                int ticks = 0;
                timer.Tick += (s, e) =>
                {
                    var form = Application.OpenForms.OfType<FormAccessControlPanelsDiscovered>().FirstOrDefault();
                    if (ticks == 0)
                        Received(discovered, "_driversByManufacturer", reply);
                    ListViewItem found = form?.listViewDevicesDiscovered.Items.Cast<ListViewItem>().FirstOrDefault(i => i.SubItems[2].Text == AccessPanelFixture.PanelAddress + ":" + _fixture.PanelPort);
                    // The dialog gets up to 100 ticks of 200 ms (about 20 seconds) to list the
                    // panel by address:port; it is then closed with OK if the panel was found and
                    // selected, and with Cancel otherwise.
                    if (found == null && ++ticks < 100)
                        return;
                    timer.Stop();
                    if (found != null)
                        found.Selected = true;
                    form.DialogResult = found == null ? DialogResult.Cancel : DialogResult.OK;
                };
                timer.Start();
                Assert.Equal(DialogResult.OK, discovered.ShowForm());

                AccessControlPanel panel = discovered.AccessControlPanels.Single();
                Assert.Equal("TruPortal", panel.Model);
                Assert.Equal(AccessPanelFixture.PanelAddress, panel.Address);
            }
        }

        [Fact]
        public void NetworkSettings_OfADiscoveredPanel_AreReadFromThePanel_AndChangedThere()
        {
            var manager = DeviceManager.Builder.CoordinatorDeviceManager;
            manager.StartListening();
            Received(manager, "_truPortal", PanelReply());
            // A non-null Gateway shows that the manager has read the panel's network settings
            // after discovery, not just listed the device.
            Wait(() => manager.Devices.Any(d => d.IPAddress == AccessPanelFixture.PanelAddress && d.Port == _fixture.PanelPort && d.Gateway != null));
            DeviceManager.Device device = manager.Devices.Single(d => d.IPAddress == AccessPanelFixture.PanelAddress && d.Port == _fixture.PanelPort);
            Assert.Equal("127.0.0.1", device.Gateway);

            device.Password = "demo";
            device.Gateway = "127.0.0.9";
            // The change is made with the panel's password, and the new gateway is then read back
            // from the panel itself to show it was stored there.
            Assert.True(manager.ChangeIpForDevice(device));

            Assert.Equal("127.0.0.9", DeviceManager.TruportalWebService.NetworkSettingsGatewayGet(device));
        }

        /// A panel whose network settings can't be read (the reply's address, 127.0.0.15, has no panel) is listed all the same.
        [Fact]
        public void DiscoveredPanel_WhoseNetworkSettingsCantBeRead_IsListed()
        {
            var manager = DeviceManager.Builder.CoordinatorDeviceManager;
            manager.StartListening();
            byte[] reply = PanelReply();
            // This relies on the reply ending with the panel address's four bytes, so only the
            // last octet is replaced.
            reply[reply.Length - 1] = 15;
            Received(manager, "_truPortal", reply);
            Wait(() => manager.Devices.Any(d => d.IPAddress == "127.0.0.15" && d.Port == _fixture.PanelPort));
        }

        [Fact]
        public void DoorSecure_FromTheDoorsMapMarker_LocksTheDoorOnThePanel()
        {
            TreeNode node = AddPanel(Panel("demo"));
            Builder.CoordinatorNavigator.Navigator_AccessControlDoorUnlock(node.Nodes[1]);
            var marker = new MarkerDoor { DoorId = 2, ParrentId = ((AccessControlPanel)node.Tag).Id };
            var map = new MapControl();
            map.Markers.Add(marker);
            new CoordinatorMapControl { MapControl = map };

            // Door 2 was unlocked above; clicking item 2 of the marker's menu must bring it back
            // to Locked on the panel.
            Field<PictureBox>(marker, "pictureBox").ContextMenuStrip.Items[2].PerformClick();

            Assert.Equal(AccessConntrolDoorState.Locked, OnThePanel().GetDoor(2).State);
        }
    }
}
