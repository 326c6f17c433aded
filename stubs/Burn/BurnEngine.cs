// Stand-in for the WiX Burn engine as a bootstrapper application sees it (IBootstrapperEngine). The bundle
// holds one MSI package, whose work is its custom actions: Apply runs their Install or Uninstall entry point
// through the Windows Installer stand-in (with the package's product code, when given), logging to the package log
// in the temp folder. The package counts as installed while a registration file for it exists. Detect, Plan and
// Apply run on the engine thread and call back into the application, as Burn does.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Burn
{
    public class BurnEngine : MarshalByRefObject, IBootstrapperEngine
    {
        const int S_OK = 0;
        const int E_NOTFOUND = unchecked((int)0x80070490);
        const int E_MOREDATA = unchecked((int)0x800700EA);
        const int ERROR_INSTALL_USEREXIT = unchecked((int)0x80070642);
        const int ERROR_INSTALL_FAILURE = unchecked((int)0x80070643);

        private readonly BlockingCollection<Action> _work = new BlockingCollection<Action>();
        private readonly Dictionary<string, string> _stringVariables = new Dictionary<string, string>();
        private IBootstrapperApplication _application;
        private string _packageId;
        private string _customActionAssembly;
        private string _productCode;
        private string _logPrefix;
        private LaunchAction _action;
        private int _exitCode;

        /// <summary>
        /// Creates the application, starts it and serves its requests until it calls Quit.
        /// </summary>
        public int Run(string packageId, string customActionAssembly, string logPrefix, string productCode = null)
        {
            _productCode = productCode;
            _packageId = packageId;
            _customActionAssembly = customActionAssembly;
            _logPrefix = Path.Combine(Path.GetTempPath(), logPrefix + "_" + DateTime.Now.ToString("yyyyMMddHHmmss"));
            _stringVariables["WixBundleOriginalSource"] = customActionAssembly;
            _stringVariables["WixBundleLog"] = _logPrefix + ".log";

            var command = new Command();
            _application = new BootstrapperApplicationFactory().Create(this, ref command);
            _application.OnStartup();
            foreach (var work in _work.GetConsumingEnumerable()) work();
            _application.OnShutdown();
            return _exitCode;
        }

        private string RegistrationFile
        {
            get { return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Burn"), _packageId); }
        }

        public void Detect(IntPtr hwndParent)
        {
            _work.Add(() =>
            {
                bool installed = File.Exists(RegistrationFile);
                _application.OnDetectBegin(installed, 1);
                _application.OnDetectPackageBegin(_packageId);
                _application.OnDetectPackageComplete(_packageId, S_OK, installed ? PackageState.Present : PackageState.Absent);
                _application.OnDetectComplete(S_OK);
            });
        }

        public void Plan(LaunchAction action)
        {
            _work.Add(() =>
            {
                _action = action;
                var requested = action == LaunchAction.Uninstall ? RequestState.Absent : RequestState.Present;
                var state = File.Exists(RegistrationFile) ? PackageState.Present : PackageState.Absent;
                _application.OnPlanBegin(1);
                _application.OnPlanPackageBegin(_packageId, ref requested);
                var execute = requested == RequestState.Absent ? ActionState.Uninstall : ActionState.Install;
                _application.OnPlanPackageComplete(_packageId, S_OK, state, requested, execute, ActionState.None);
                _application.OnPlanComplete(S_OK);
            });
        }

        public void Apply(IntPtr hwndParent)
        {
            _work.Add(() =>
            {
                // Burn also runs its registration and cache phases during Apply and raises their
                // callbacks; this stub goes from OnApplyBegin straight to the execute callbacks.
                _application.OnApplyBegin();
                _application.OnExecuteBegin(1);
                int status = S_OK;
                if (_application.OnExecutePackageBegin(_packageId, true) == Result.Cancel
                    || _application.OnExecuteProgress(_packageId, 0, 0) == Result.Cancel)
                {
                    status = ERROR_INSTALL_USEREXIT;
                }
                else
                {
                    status = ExecutePackage(_action == LaunchAction.Uninstall ? "Uninstall" : "Install");
                    _application.OnExecuteProgress(_packageId, 100, 100);
                }
                _application.OnExecutePackageComplete(_packageId, status, ApplyRestart.None, 0);
                _application.OnExecuteComplete(status);
                _application.OnApplyComplete(status, ApplyRestart.None);
            });
        }

        /// <summary>
        /// Runs the package's custom action with its output in the package log, hands each line to
        /// the application as an MSI message, and registers or unregisters the package when it
        /// succeeds.
        /// </summary>
        private int ExecutePackage(string entryPoint)
        {
            string packageLog = _logPrefix + "_000_" + _packageId + ".log";
            int exitCode;
            TextWriter console = Console.Out;
            using (var writer = new StreamWriter(packageLog, true))
            {
                Console.SetOut(writer);
                try
                {
                    exitCode = Microsoft.Deployment.WindowsInstaller.Program.Main(_productCode == null ? new[] { _customActionAssembly, entryPoint } : new[] { _customActionAssembly, entryPoint, _productCode });
                }
                finally
                {
                    Console.SetOut(console);
                }
            }

            foreach (var line in File.ReadAllLines(packageLog))
            {
                _application.OnExecuteMsiMessage(_packageId, InstallMessage.ActionData, 0, line, 2, new[] { "", line }, 0);
            }

            if (exitCode != 0)
            {
                string error = string.Format("Package {0} failed: custom action {1} returned {2}. See {3}", _packageId, entryPoint, exitCode, packageLog);
                _application.OnError(ErrorType.WindowsInstaller, _packageId, exitCode, error, 0, 0, new string[0], 0);
                return ERROR_INSTALL_FAILURE;
            }

            Directory.CreateDirectory(Path.GetDirectoryName(RegistrationFile));
            if (_action == LaunchAction.Uninstall) File.Delete(RegistrationFile);
            else File.WriteAllText(RegistrationFile, _customActionAssembly);
            return S_OK;
        }

        public void Quit(int dwExitCode)
        {
            _exitCode = dwExitCode;
            _work.CompleteAdding();
        }

        public void Log(LogLevel level, string wzMessage)
        {
            File.AppendAllText(_logPrefix + ".log", string.Format("[{0:HH:mm:ss}] {1}: {2}{3}", DateTime.Now, level, wzMessage, Environment.NewLine));
        }

        public int GetVariableString(string wzVariable, IntPtr wzValue, ref int pcchValue)
        {
            string value;
            if (!_stringVariables.TryGetValue(wzVariable, out value)) return E_NOTFOUND;
            if (pcchValue <= value.Length)
            {
                pcchValue = value.Length + 1;
                return E_MOREDATA;
            }
            Marshal.Copy((value + "\0").ToCharArray(), 0, wzValue, value.Length + 1);
            pcchValue = value.Length;
            return S_OK;
        }

        public void SetVariableString(string wzVariable, IntPtr wzValue)
        {
            _stringVariables[wzVariable] = Marshal.PtrToStringUni(wzValue);
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }

        // Not called by the application: a plain engine has nothing to do for these.
        public void CloseSplashScreen() { }
        /// <summary>
        /// Burn starts its elevated process here; this stub elevates nothing and always returns
        /// S_OK.
        /// </summary>
        public int Elevate(IntPtr hwndParent) { return S_OK; }
        /// <summary>
        /// Burn escapes the string into the buffer; this stub throws NotSupportedException.
        /// </summary>
        public int EscapeString(string wzIn, StringBuilder wzOut, ref int pcchOut) { throw new NotSupportedException(); }
        /// <summary>
        /// Burn evaluates the condition against its variables; this stub throws
        /// NotSupportedException instead of setting pf.
        /// </summary>
        public void EvaluateCondition(string wzCondition, out bool pf) { throw new NotSupportedException(); }
        /// <summary>
        /// Burn formats the string, filling in variable values, into the buffer; this stub throws
        /// NotSupportedException.
        /// </summary>
        public int FormatString(string wzIn, StringBuilder wzOut, ref int pcchOut) { throw new NotSupportedException(); }
        /// <summary>
        /// Burn counts the packages in the bundle's manifest; this stub always reports one.
        /// </summary>
        public void GetPackageCount(out int pcPackages) { pcPackages = 1; }
        /// <summary>
        /// Burn returns numeric variables, built-in ones included; this stub gives 0 and E_NOTFOUND
        /// for every name.
        /// </summary>
        public int GetVariableNumeric(string wzVariable, out long pllValue) { pllValue = 0; return E_NOTFOUND; }
        /// <summary>
        /// Burn returns version variables, built-in ones included; this stub gives 0 and E_NOTFOUND
        /// for every name.
        /// </summary>
        public int GetVariableVersion(string wzVariable, out long pqwValue) { pqwValue = 0; return E_NOTFOUND; }
        public void LaunchApprovedExe(IntPtr hwndParent, string wzApprovedExeForElevationId, string wzArguments, int dwWaitForInputIdleTimeout) { throw new NotSupportedException(); }
        public void SendEmbeddedError(int dwErrorCode, string wzMessage, int dwUIHint, out int pnResult) { throw new NotSupportedException(); }
        public void SendEmbeddedProgress(int dwProgressPercentage, int dwOverallProgressPercentage, out int pnResult) { throw new NotSupportedException(); }
        public void SetDownloadSource(string wzPackageOrContainerId, string wzPayloadId, string wzUrl, string wzUser, string wzPassword) { throw new NotSupportedException(); }
        public void SetLocalSource(string wzPackageOrContainerId, string wzPayloadId, string wzPath) { throw new NotSupportedException(); }
        public void SetUpdate(string wzLocalSource, string wzDownloadSource, long qwValue, UpdateHashType hashType, byte[] rgbHash, int cbHash) { throw new NotSupportedException(); }
        /// <summary>
        /// Burn stores the numeric variable; this stub throws NotSupportedException.
        /// </summary>
        public void SetVariableNumeric(string wzVariable, long llValue) { throw new NotSupportedException(); }
        /// <summary>
        /// Burn stores the version variable; this stub throws NotSupportedException.
        /// </summary>
        public void SetVariableVersion(string wzVariable, long qwValue) { throw new NotSupportedException(); }
    }
}
