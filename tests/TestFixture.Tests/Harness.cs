/*
 * Drives a WinForms application under test from test code. A static constructor starts one
 * background STA thread that runs queued actions in order. OnUiThread hands each test body to that
 * thread, blocks until the body ends, disposes every open form and rethrows any failure. Inside a
 * body, Start and Answer install 200 ms timers that type passwords or click message-box buttons,
 * and PumpUntil keeps the message loop turning so those timers and posted work run. StartRecorder,
 * Send and NewDevice share one port and the same admin/1234 credentials, while Field and Call
 * reach private members by reflection.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using FenvoBex.Hal;

namespace TestFixture.Tests
{
    /// Starts TestFixture's main form behind its password on a UI thread of its own, against a simulated recorder.
    static class Harness
    {
        public const string Password = "fixture";

        public static string DevicesFile
        {
            // The path is resolved against the application base directory rather than the current
            // directory, so it does not depend on where the runner was started.
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestFixture.exe.devices.xml"); }
        }

        public static int FreePort()
        {
            // Binding port 0 lets the OS choose an unused loopback port. The listener is stopped
            // before returning, so the port is only known to be free at that moment.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public static bool IsFree(int port)
        {
            // Tries to bind the port on loopback only. A SocketException, such as address in use,
            // yields false, and any other exception propagates.
            try
            {
                var listener = new TcpListener(IPAddress.Loopback, port);
                listener.Start();
                listener.Stop();
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        /// A simulated recorder with two cameras, user admin, password 1234.
        public static Process StartRecorder(int port)
        {
            // Runs the simulator under mono from the test output directory with two channels. Its
            // address, user and password must agree with NewDevice.
            var start = new ProcessStartInfo("mono", string.Format("SimRecorder.exe --address 127.0.0.1 --port {0} --model HikNvr --channels 2 --user admin --password 1234", port));
            start.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            var process = Process.Start(start);
            // Blocks until the simulator writes its first line of output and discards that line.
            // The caller owns the returned process and must end it.
            process.StandardOutput.ReadLine();
            return process;
        }

        /// Sends one request line to the recorder, as the operator's own console would.
        public static string Send(int port, string line)
        {
            // Each call opens a fresh connection. The appended newline ends the request, and the
            // reply is the first line read back, or null if the recorder closes the stream without
            // one.
            using (var client = new TcpClient("127.0.0.1", port))
            {
                var stream = client.GetStream();
                var bytes = Encoding.UTF8.GetBytes(line + "\n");
                stream.Write(bytes, 0, bytes.Length);
                return new StreamReader(stream).ReadLine();
            }
        }

        public static Device NewDevice(int port)
        {
            // Matches the address and credentials that StartRecorder passes to the simulator, so
            // this device logs in on that port.
            return new Device { Type = DeviceType.HikNvr, Title = "Sim", Address = "127.0.0.1", Port = port, UserName = "admin", Password = "1234" };
        }

        /// <summary>
        /// Queue of work for the single UI thread: any thread may Add, and the loop in the static
        /// constructor consumes items in order.
        /// </summary>
        private static readonly BlockingCollection<Action> _uiWork = new BlockingCollection<Action>();

        /// One STA thread with the WinForms synchronization context runs every test body (Mono's posts to the first).
        static Harness()
        {
            var thread = new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                // GetConsumingEnumerable blocks while the queue is empty and never ends, because
                // the collection is never completed, so this thread lives for the whole run.
                foreach (var work in _uiWork.GetConsumingEnumerable())
                {
                    work();
                }
            });
            // Background, so the endless loop does not keep the test process alive once the runner
            // is done.
            thread.IsBackground = true;
            // SetApartmentState only takes effect before Start, which is why it comes first.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        /// <summary>
        /// Blocks the caller until the body has run on the UI thread, so bodies from concurrent
        /// callers run one after another and never overlap.
        /// </summary>
        public static void OnUiThread(Action body)
        {
            // Written inside the queued action and read only after WaitOne returns; the event
            // orders the write before the read.
            Exception failure = null;
            using (var done = new ManualResetEvent(false))
            {
                _uiWork.Add(() =>
                {
                    try
                    {
                        body();
                    }
                    catch (Exception ex)
                    {
                        failure = ex;
                    }
                    finally
                    {
                        // Forms are disposed even when the body throws, so the next test starts
                        // with no open forms. ToArray takes a copy because disposing a form
                        // removes it from OpenForms.
                        foreach (var form in Application.OpenForms.Cast<Form>().ToArray())
                        {
                            form.Dispose();
                        }
                        done.Set();
                    }
                });
                done.WaitOne();
            }
            if (failure != null)
            {
                // The original exception and its stack trace travel as InnerException, and the
                // failure surfaces on the calling thread.
                throw new Exception(failure.Message, failure);
            }
        }

        /// Shows the main form, the given passwords typed in turn into its password dialog.
        public static FormMain Start(params string[] passwords)
        {
            var formMain = new FormMain();
            // The tabs reach the main form through Program.FormMain, which Main sets.
            typeof(FormMain).Assembly.GetType("TestFixture.Program").GetField("FormMain").SetValue(null, formMain);
            // next advances once per answered dialog. Start("wrong", "fixture") types wrong into
            // the first visible dialog and fixture into the next one that shows; once the list is
            // used up, later dialogs are left unanswered.
            var next = 0;
            var timer = new System.Windows.Forms.Timer();
            timer.Interval = 200;
            timer.Tick += (sender, e) =>
            {
                // Only a visible dialog counts, so a password form that was closed but not yet
                // disposed is skipped.
                var dialog = Application.OpenForms.OfType<FormPassword>().FirstOrDefault(f => f.Visible);
                if (dialog == null || next >= passwords.Length) return;
                dialog.Controls["textBoxPassword"].Text = passwords[next++];
                ((Button)dialog.Controls["buttonOk"]).PerformClick();
            };
            timer.Start();
            formMain.Show();
            // The timer is disposed as soon as Show returns, so it can only answer password
            // dialogs that appear while Show is still running.
            timer.Dispose();
            return formMain;
        }

        /// Clicks the button of the message box with this caption once it shows.
        public static System.Windows.Forms.Timer Answer(string caption, string button)
        {
            // The returned timer ticks every 200 ms on the calling thread's message loop until the
            // caller stops or disposes it. On each tick it clicks the button again if a visible
            // form with exactly this caption still shows one.
            var timer = new System.Windows.Forms.Timer();
            timer.Interval = 200;
            timer.Tick += (sender, e) =>
            {
                var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Text == caption);
                if (box == null) return;
                // The search is recursive, so a button inside nested panels counts. If the caption
                // matches but no button has this text, nothing happens.
                var found = Find<Button>(box, b => b.Text == button);
                if (found != null) found.PerformClick();
            };
            timer.Start();
            return timer;
        }

        /// <summary>
        /// Depth-first search in which each child is tested before its own descendants, and the
        /// first match in that order wins. parent itself is never tested, and null means no match.
        /// </summary>
        public static T Find<T>(Control parent, Func<T, bool> match) where T : Control
        {
            foreach (Control control in parent.Controls)
            {
                var hit = control as T;
                if (hit != null && match(hit)) return hit;
                var inner = Find(control, match);
                if (inner != null) return inner;
            }
            return null;
        }

        /// Runs the message loop until the condition holds or the time is up.
        public static bool PumpUntil(Func<bool> condition, int milliseconds = 8000)
        {
            var watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < milliseconds)
            {
                // DoEvents runs pending messages and timer ticks, including those installed by
                // Start and Answer, before each check. The 20 ms sleep keeps the loop from
                // spinning.
                Application.DoEvents();
                if (condition()) return true;
                Thread.Sleep(20);
            }
            // A final check after the deadline means a condition that became true during the last
            // sleep still returns true.
            return condition();
        }

        public static T Field<T>(object owner, string name)
        {
            // Only fields visible on the runtime type are searched, and private fields of base
            // classes are not among them. An unknown name makes GetField return null, so the call
            // throws NullReferenceException.
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        public static object Call(object owner, string name, params object[] args)
        {
            // Takes the first method, in GetMethods order, with this name and argument count whose
            // parameters accept each argument's runtime type. A null argument matches any
            // parameter.
            var method = owner.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .First(m => m.Name == name && m.GetParameters().Length == args.Length &&
                            m.GetParameters().Select((p, i) => args[i] == null || p.ParameterType.IsInstanceOfType(args[i])).All(ok => ok));
            // An exception thrown by the invoked method arrives wrapped in
            // TargetInvocationException.
            return method.Invoke(owner, args);
        }

        /// Connects the device as Device → Add does, then opens its first camera as a double click does.
        public static Video ConnectAndShowLive(FormMain formMain, Device device)
        {
            // Calls the private handlers directly instead of clicking. Connect has to fill
            // device.Cameras before the next line reads element 0.
            Call(formMain, "Connect", device);
            Call(formMain, "Navigator_CameraDoubleClicked", device.Cameras[0]);
            var video = formMain.Video;
            // The result of PumpUntil is ignored, so after 8 s the video is returned in whatever
            // state it has reached.
            PumpUntil(() => video.State == VideoState.LiveVideo);
            return video;
        }
    }
}
