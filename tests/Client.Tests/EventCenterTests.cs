/*
 * These tests follow a notification from where it starts to the client's Event Center, and check
 * the Event Center's export and acknowledge-all. xUnit makes a new instance of this class for each
 * test, so each test gets a fresh DeviceTreeFixture, and Dispose releases it afterwards. The first
 * test starts the server and waits for its notification processor to be ready. It then adds a
 * recorder on the fixture's port, writes one line to that port over TCP, and checks the notifier's
 * list and the EventCenter table. The other two tests add rows to the EventCenter table directly
 * and run the Event Center form's members by name through Call.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using FenvoBex.Hal;
using FenvoBex.TruNav.Client;
using FenvoBex.TruNav.Common;
using Xunit;
using static Client.Tests.ClientMachine;

namespace Client.Tests
{
    /// Standalone notifications: an alarm the simulated recorder pushes to the client's own server.
    public class EventCenterTests : IDisposable
    {
        /// <summary>
        /// Built in the constructor and released in Dispose, so no fixture state carries from one
        /// test to the next.
        /// </summary>
        private readonly DeviceTreeFixture _fixture;

        /// The client is built on the test's own thread: its dispatchers marshal to the thread that built it.
        public EventCenterTests()
        {
            _fixture = new DeviceTreeFixture();
        }

        public void Dispose()
        {
            _fixture.Dispose();
        }

        [Fact]
        public void Alarm_PushedByTheRecorder_ReachesTheNotifierAndTheEventCenter()
        {
            _fixture.StartServer();
            // Wait passes 30 to WaitUntil as its limit, and the device is only added once
            // CustomNotifications is set.
            Wait(() => Builder.CoordinatorServer.NotificationProcessor.CustomNotifications != null);
            AddDevice("Alarm recorder", DeviceType.HikNvr, _fixture.RecorderPort);
            // A fixed one-second pause after adding the device, before anything is written to its
            // port.
            Thread.Sleep(1000);

            using (var client = new TcpClient("127.0.0.1", _fixture.RecorderPort))
            using (var writer = new StreamWriter(client.GetStream()))
            {
                // The type code MotionDetected in this line is the one the last assertion looks
                // for in the EventCenter table. The trailing newline ends the line.
                writer.Write("=admin =1234 EVENT =MotionDetected =2\n");
                writer.Flush();
                // ReadByte blocks until the other end sends a byte or closes the stream, so the
                // socket is not disposed before the line has been taken.
                client.GetStream().ReadByte();
            }

            // Single throws unless the notifier holds exactly one ListView.
            ListView notifier = Builder.Notifier.Controls.OfType<ListView>().Single();
            Wait(() => notifier.Items.Count > 0);
            // What the Event Center loads when it is shown: today's unacknowledged notifications.
            Builder.CoordinatorDataStore.EventCenterPopulate(false, string.Empty, DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1));
            // The range above runs from today's midnight to one second before tomorrow's, so
            // 00:00:00 to 23:59:59 today.
            Assert.Contains(Builder.CoordinatorDataStore.DataStore.EventCenter, row => row.NotificationTypeCode == "MotionDetected");
        }

        [Fact]
        public void Export_OfANotificationWithNoCamera_HasTheAlarmsUnderTheirHeader()
        {
            // A typed row joins the table only at AddEventCenterRow below; until then it is
            // detached.
            DataStore.EventCenterRow row = Builder.CoordinatorDataStore.DataStore.EventCenter.NewEventCenterRow();
            row.DeviceTitle = "Export recorder";
            // Alarms is the value the export must place under the localized Alarms header.
            row.Alarms = "Disk full";
            row.NotificationTypeCode = "HddError";
            row.StartDateTime = DateTime.Now;
            row.Message = "Disk 1";
            row.IsAcknowledged = false;
            Builder.CoordinatorDataStore.DataStore.EventCenter.AddEventCenterRow(row);

            var header = (System.Collections.Generic.List<string>)Call(Builder.FormEventCenter, "GetExportHeader");
            var data = (System.Collections.Generic.List<System.Collections.Generic.List<object>>)Call(Builder.FormEventCenter, "GetExportData");
            // Single needs exactly one exported row whose first value is this title, so the title
            // must be unique among the rows in the table.
            System.Collections.Generic.List<object> exported = data.Single(r => (string)r[0] == "Export recorder");
            // Each exported row carries one value per header column.
            Assert.Equal(header.Count, exported.Count);
            // The column is found by the header's localized text, so the check holds whatever the
            // column order is.
            Assert.Equal("Disk full", exported[header.IndexOf(CoordinatorText.GetText(TextId.Alarms))]);
        }

        [Fact]
        public void AcknowledgeAll_Confirmed_LeavesTheNotifierSoundingForTheNextNotification()
        {
            DataStore.EventCenterRow row = Builder.CoordinatorDataStore.DataStore.EventCenter.NewEventCenterRow();
            row.DeviceTitle = "Acknowledged recorder";
            row.NotificationTypeCode = "MotionDetected";
            row.StartDateTime = DateTime.Now;
            row.IsAcknowledged = false;
            Builder.CoordinatorDataStore.DataStore.EventCenter.AddEventCenterRow(row);
            // The click handler below blocks in a modal confirmation box. The modal loop still
            // runs this timer's Tick on this thread, and the Tick answers Yes on any open form of
            // type MessageBoxForm, every 200 ms.
            var yes = new System.Windows.Forms.Timer { Interval = 200 };
            yes.Tick += (s, e) => { Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm"); if (box != null) box.DialogResult = DialogResult.Yes; };
            yes.Start();

            Call(Builder.FormEventCenter, "buttonAcknowledgeAll_Click", null, EventArgs.Empty);
            // Stopped once the call returns, so the timer cannot answer boxes opened later.
            yes.Stop();

            // Once acknowledge-all is confirmed, every row is gone from the table, including the
            // one added above.
            Assert.Empty(Builder.CoordinatorDataStore.DataStore.EventCenter);
            // _isPaused is read from the notifier's non-public state through Field.
            Assert.False(Field<bool>(Builder.Notifier, "_isPaused"));
        }

        private static void Wait(Func<bool> done)
        {
            // 30 here, against the 10 that ViewerTests uses.
            ClientMachine.WaitUntil(done, 30);
        }
    }
}
