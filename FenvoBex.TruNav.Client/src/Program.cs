/*
 * Starts the Windows Forms client: it sets DPI behaviour, installs process-wide exception
 * handlers, builds the dependency graph, runs login, and runs the main form's message loop only if
 * login succeeds. Both the UI-thread and the other unhandled-exception handlers pass into
 * ProcessException, which logs the error and shows its message with vendor details removed. The
 * handlers are attached before anything else runs and detached once the main form closes.
 * CleanMemory is a separate helper that trims the process working set on Windows.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;
using FenvoBex.TruNav.Common;
using System.Runtime.InteropServices;

namespace FenvoBex.TruNav.Client
{
	internal static class Program
	{
        private enum ProcessDPIAwareness
        {
            ProcessDPIUnaware = 0,
            ProcessSystemDPIAware = 1,
            ProcessPerMonitorDPIAware = 2
        }

        [DllImport("shcore.dll")]
        private static extern int SetProcessDpiAwareness(ProcessDPIAwareness value);

        /// <summary>
        /// Brings back resident memory to a minimum when program minimized, improves multitasking
        /// </summary>
        [DllImport("KERNEL32.DLL", EntryPoint = "SetProcessWorkingSetSize", SetLastError = true,
            CallingConvention = CallingConvention.StdCall)]
        internal static extern bool SetProcessWorkingSetSize(IntPtr pProcess,
                                                             int dwMinimumWorkingSetSize, int dwMaximumWorkingSetSize);

        /// <summary>
        /// Gets a handle to the current process.
        /// </summary>
        [DllImport("KERNEL32.DLL", EntryPoint = "GetCurrentProcess",
            SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        internal static extern IntPtr GetCurrentProcess();

        /// <summary>
        /// Empties a process' the working set.
        /// </summary>
        /// <returns>True If successful</returns>
        [DllImport("psapi.dll")]
        public static extern bool EmptyWorkingSet(IntPtr hProcess);

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		private static void Main()
        {
            // Windows 8.1 or higher
            if (Environment.OSVersion.Platform == PlatformID.Win32NT &&
               ((Environment.OSVersion.Version.Major >= 6 && Environment.OSVersion.Version.Minor >= 3) ||
               Environment.OSVersion.Version.Major > 6))
            {
                // Marks the process DPI-unaware, so Windows scales the windows as bitmaps on
                // high-DPI displays; the version test admits 6.3 and any major version above 6.
                SetProcessDpiAwareness(ProcessDPIAwareness.ProcessDPIUnaware);
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            // Automatic follows the application configuration, which by default sends UI-thread
            // exceptions to the ThreadException handler instead of throwing them.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.Automatic);

            Thread.CurrentThread.Name = "UI Thread";

            try
            {
                // Setup Dependency Injection Graph
                Builder.Build();

                // Call the login manager to authenticate
                if (!Builder.CoordinatorLogin.Login())
                {
                    // Server is offline, bail
                    return;
                }

                // Blocks on the message loop until the main form closes; the handler removal and
                // Exit below run only after that.
                Application.Run(Builder.FormMain);

                AppDomain.CurrentDomain.UnhandledException -= CurrentDomain_UnhandledException;
                Application.ThreadException -= Application_ThreadException;
                Application.Exit();
            }
            catch (Exception ex)
            {
                // Exceptions that escape Build, login or the message loop are logged here and not
                // shown to the user.
                CoordinatorLogging.LogError(ex.Message, ex);
            }
        }

        static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            ProcessException(e.Exception);
        }

        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject is typed as object; a null cast stays null, which ProcessException
            // ignores.
            ProcessException((Exception)e.ExceptionObject);
        }

        static void ProcessException(Exception exception)
        {
            // Null is ignored so the logging and Message access below never see a missing
            // exception.
            if (exception == null)
            {
                return;
            }
            
            CoordinatorLogging.LogError("Unhandled application exception", exception);
            String msg = exception.Message;
            String caption = CoordinatorText.GetText(TextId.TruVisionNavigatorError);
            CoordinatorLogging.LogError("Unhandled error", exception);

            // The dialog shows only the stripped message; the full exception is written to the log
            // above.
            MessageBox.Show(CoordinatorLogging.RemoveVendorInformation(msg), caption);
        }
        /// <summary>
        /// Passes EmptyWorkingSet the managed process handle rather than the GetCurrentProcess
        /// import.
        /// </summary>
        public static void CleanMemory()
        {
            // Trims resident memory by paging out the working set; pages are faulted back in when
            // next used. psapi.dll only exists on Windows.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                EmptyWorkingSet((System.Diagnostics.Process.GetCurrentProcess().Handle));
        }
	}
}
