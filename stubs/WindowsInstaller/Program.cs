// Stand-in for Windows Installer (msiexec), the host that runs a package's custom actions: it runs one custom
// action, a [CustomAction] method of a custom action assembly, in a session that logs to the console. Given the
// package's product code, it registers the product under the Uninstall registry key when an install succeeds and
// removes that key when its Uninstall succeeds, as Windows Installer does.
// usage: msiexec <custom action assembly> <entry point> [product code]
using System;
using System.Linq;
using System.Reflection;
using Microsoft.Win32;

namespace Microsoft.Deployment.WindowsInstaller
{
    public static class Program
    {
        const int ErrorInstallFailure = 1603;
        const string UninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\";

        public static int Main(string[] args)
        {
            if (args.Length != 2 && args.Length != 3)
            {
                Console.Error.WriteLine("usage: msiexec <custom action assembly> <entry point> [product code]");
                return 1;
            }

            var entryPoint = Assembly.LoadFrom(args[0]).GetExportedTypes()
                .SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Static))
                .Single(m => m.Name == args[1] && m.IsDefined(typeof(CustomActionAttribute)));
            var result = (ActionResult)entryPoint.Invoke(null, new object[] { new Session() });
            Console.WriteLine("Custom action {0} returned {1}", args[1], result);
            if (result == ActionResult.Success && args.Length == 3)
            {
                if (args[1] == "Uninstall") Registry.LocalMachine.DeleteSubKeyTree(UninstallKey + args[2], false);
                else Registry.LocalMachine.CreateSubKey(UninstallKey + args[2]).Close();
            }
            return result == ActionResult.Success ? 0 : ErrorInstallFailure;
        }
    }
}
