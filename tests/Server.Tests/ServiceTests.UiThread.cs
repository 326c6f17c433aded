using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Server.Tests
{
    public partial class ServiceTests
    {
        [Fact] // S2
        public void RemoteClientLoadsItsDataOnItsUiThread()
        {
            // The client calls the web service on its WinForms UI thread, which waits for each reply.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            try
            {
                // What the client loads after its login, as CoordinatorLogin.Login does.
                var client = _fixture.Login("admin", "admin");
                client.DevicesAndCamerasPopulate();
                client.MapsPopulate();
                client.WebSitesPopulate();
                client.AccessControlPanelsPopulate();
                client.LogicalViewsPopulate();
                client.PtzSequencesPopulate();
                client.CustomViewsPopulate();
                Assert.Contains(client.Devices, d => d.Id == _fixture.Recorder.Id);
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(null);
            }
        }
    }
}
