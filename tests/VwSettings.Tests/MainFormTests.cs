/*
 * Exercises the recorder settings tool through its private handlers. Each test builds a MainForm
 * or FormNetwork, fills its IP and port controls by reflection, invokes a click handler directly,
 * then checks the status text and the configuration the recorder actually holds. Status pumps the
 * message loop on the test thread until the status label shows a final value or 20 s pass, which
 * gives asynchronous Get and Push work time to finish. All tests share one Recorder, so values
 * pushed by one test stay on it for later ones.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace VwSettings.Tests
{
    /// <summary>
    /// xUnit creates one Recorder for the whole class, passes it to every test instance's
    /// constructor and disposes it after the last test.
    /// </summary>
    public class MainFormTests : IClassFixture<Recorder>
    {
        readonly Recorder _recorder;

        public MainFormTests(Recorder recorder)
        {
            _recorder = recorder;
        }

        /// <summary>
        /// Only non-public instance fields are found, so a public field name would make GetField
        /// return null and the call throw.
        /// </summary>
        static object Field(object target, string name)
        {
            return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        static object Call(Type type, object target, string name, params object[] args)
        {
            // The type is passed explicitly so that static methods can be called with a null
            // target. Lookup is by name alone, so an overloaded name would throw
            // AmbiguousMatchException.
            return type.GetMethod(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic).Invoke(target, args);
        }

        MainForm NewForm(string ip, int port, string path = null)
        {
            // Installed on the test thread so that work the form posts back runs on this thread
            // when Status calls DoEvents.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            MainForm form = new MainForm();
            IntPtr handle = form.Handle; // Invoke needs it; the form is never closed (FormClosed exits)
            ((ComboBox)Field(form, "IpText")).Text = ip;
            ((NumericUpDown)Field(form, "tunnelPortNumeric")).Value = port;
            if (path != null)
                typeof(MainForm).GetField("_filePath", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, path);
            return form;
        }

        /// <summary>
        /// Returns the label's last text even when until never held, so a timeout shows up as an
        /// assertion failure naming the actual status.
        /// </summary>
        static string Status(MainForm form, Func<string, bool> until)
        {
            ToolStripStatusLabel label = (ToolStripStatusLabel)Field(form, "statusLabel");
            Stopwatch watch = Stopwatch.StartNew();
            while (!until(label.Text) && watch.Elapsed.TotalSeconds < 20)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }

            return label.Text;
        }

        [Fact]
        public void GetShowsSavesAndChecksTheConfiguration()
        {
            MainForm form = NewForm("127.0.0.1", _recorder.Port);
            Call(typeof(MainForm), form, "btGet_Click", null, EventArgs.Empty);

            // Waits past any intermediate status until one starting with Storage appears, then
            // compares the whole text.
            Assert.Equal("Storage Allocation = 100%", Status(form, s => s.StartsWith("Storage")));
            CaldaRoConfiguration shown = (CaldaRoConfiguration)((PropertyGrid)Field(form, "propertyGrid")).SelectedObject;
            Assert.Equal(CaldaRoConfigurationDeviceGeneralModel.ORCHID, shown.Device.General.Model);
            string path = (string)Field(form, "_filePath");
            // The saved file name carries the IP with its dots turned into dashes plus a numeric
            // suffix, for example tvn40_127-0-0-1_ followed by digits and .xml.
            Assert.Matches(@"tvn40_127-0-0-1_\d+\.xml$", path);
            Assert.Equal(2, Tvn40SettingsConfig.XmlToVosConfigObject(File.ReadAllText(path)).VideoInputList.Length);
            File.Delete(path);
        }

        [Fact]
        public void GetFromNoRecorderFails()
        {
            // Nothing listens on port 1 here, so the connection attempt fails.
            MainForm form = NewForm("127.0.0.1", 1);

            Call(typeof(MainForm), form, "btGet_Click", null, EventArgs.Empty);

            // Any status other than the Getting progress text counts as final.
            Assert.Equal("Failed", Status(form, s => !s.StartsWith("Getting")));
        }

        [Fact]
        public void PushSetsTheCurrentFileOnTheRecorder()
        {
            string trimmed;
            Tvn40SettingsConfig config = new Tvn40SettingsConfig("127.0.0.1", _recorder.Port);
            // Reads the live configuration straight from the recorder, changes the first input's
            // percentages and saves the result as the form's current file, so the push has real
            // changes to apply.
            CaldaRoConfiguration configuration = config.GetConfiguration(true, out trimmed);
            configuration.VideoInputList[0].Recording.ContinuousRecording[0].Percentage = 30;
            configuration.VideoInputList[0].Recording.EventRecording[0].Percentage = 20;
            string path = Path.GetTempFileName();
            File.WriteAllText(path, config.VosConfigurationToXml(configuration));
            MainForm form = NewForm("127.0.0.1", _recorder.Port, path);

            Call(typeof(MainForm), form, "buttonPush_Click", null, EventArgs.Empty);

            Assert.Equal("Success", Status(form, s => !s.StartsWith("Setting")));
            // Only the event percentage is read back. It must now be 20, which shows the file's
            // values reached the recorder.
            Assert.Equal(20, config.GetConfiguration(true, out trimmed).VideoInputList[0].Recording.EventRecording[0].Percentage);
            File.Delete(path);
        }

        [Fact]
        public void EditOpensTheFileInAnEditor()
        {
            string path = Path.GetTempFileName();
            MainForm form = NewForm("127.0.0.1", _recorder.Port, path);

            Call(typeof(MainForm), form, "buttonEdit_Click", null, EventArgs.Empty);

            // The editor runs as a separate process, so the test waits a second before looking for
            // it.
            Thread.Sleep(1000);
            // Matching against /proc/<pid>/cmdline, which exists only on Linux, picks the xedit
            // instance that was opened with this file rather than any other running one.
            Process editor = Array.Find(Process.GetProcessesByName("xedit"), p => File.ReadAllText("/proc/" + p.Id + "/cmdline").Contains(path));
            Assert.NotNull(editor);
            editor.Kill();
            File.Delete(path);
        }

        [Fact]
        public void PushToNoRecorderFails()
        {
            string path = Path.GetTempFileName();
            // A valid configuration copied from the output directory, so the push has a readable
            // file and only the connection is left to fail.
            File.WriteAllText(path, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Configuration.xml")));
            MainForm form = NewForm("127.0.0.1", 1, path);

            Call(typeof(MainForm), form, "buttonPush_Click", null, EventArgs.Empty);

            Assert.Equal("Failed", Status(form, s => !s.StartsWith("Setting")));
            File.Delete(path);
        }

        [Fact]
        public void NetworkToolSetsNetmaskAndGateway()
        {
            FormNetwork form = new FormNetwork();
            ((TextBox)Field(form, "IpText")).Text = "127.0.0.1";
            ((NumericUpDown)Field(form, "tunnelPortNumeric")).Value = _recorder.Port;
            ((TextBox)Field(form, "netmaskText")).Text = "255.255.0.0";
            ((TextBox)Field(form, "gatewayText")).Text = "127.0.0.254";

            // No synchronization context or handle is set up for this form, and its status label
            // is read right after the handler returns, without pumping.
            Call(typeof(FormNetwork), form, "buttonUpdate_Click", null, EventArgs.Empty);

            Assert.Equal("Success", ((Label)Field(form, "statusLabel")).Text);
            string trimmed;
            // Reads the configuration back from the recorder to confirm the netmask and gateway
            // were stored there.
            CaldaRoConfigurationDeviceNetwork network = new Tvn40SettingsConfig("127.0.0.1", _recorder.Port).GetConfiguration(true, out trimmed).Device.Network;
            Assert.Equal("255.255.0.0", network.Netmask);
            Assert.Equal("127.0.0.254", network.Gateway);
        }

        [Theory]
        [InlineData("ORCHID", 40, 10, 40, 90)]
        [InlineData("DC105E", 40, 10, 40, 100)] // other models are not checked
        public void StorageAllocationTotalsAllInputs(string model, int continuous1, int event1, int continuous2, double expected)
        {
            // A minimal configuration with two inputs: the first has continuous 40 and event 10,
            // the second only continuous 40.
            string xml = "<CaldaRoConfiguration><Device><General><Model>" + model + "</Model></General></Device><VideoInputList>"
                + "<VideoInput><Recording><ContinuousRecording><Percentage>" + continuous1 + "</Percentage></ContinuousRecording>"
                + "<EventRecording><Percentage>" + event1 + "</Percentage></EventRecording></Recording></VideoInput>"
                + "<VideoInput><Recording><ContinuousRecording><Percentage>" + continuous2 + "</Percentage></ContinuousRecording></Recording></VideoInput>"
                + "</VideoInputList></CaldaRoConfiguration>";

            // For ORCHID the expected 90 is 40 + 10 + 40, the sum of every percentage across both
            // inputs, while DC105E with the same inputs expects 100. The method is static, hence
            // the null target.
            Assert.Equal(expected, (double)Call(typeof(MainForm), null, "GetStorageAllocation", xml));
        }

        [Theory]
        [InlineData("127.0.0.1", true)]
        [InlineData("127.0.0.300", false)]
        [InlineData("", false)]
        public void OnlyValidIpAddressesPass(string ip, bool valid)
        {
            // The form only serves as the instance that IsValidIp is called on; the port value
            // plays no part in the check.
            MainForm form = NewForm(ip, 3000);

            Assert.Equal(valid, (bool)Call(typeof(MainForm), form, "IsValidIp", ip));
        }
    }
}
