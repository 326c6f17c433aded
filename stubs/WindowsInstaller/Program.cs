// Stand-in for Windows Installer (msiexec), the host that runs a package's custom actions: it runs one custom
// action, a [CustomAction] method of a custom action assembly, in a session that logs to the console.
// usage: msiexec <custom action assembly> <entry point>
using System;
using System.Linq;
using System.Reflection;

namespace Microsoft.Deployment.WindowsInstaller
{
    public static class Program
    {
        const int ErrorInstallFailure = 1603;

        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: msiexec <custom action assembly> <entry point>");
                return 1;
            }

            var entryPoint = Assembly.LoadFrom(args[0]).GetExportedTypes()
                .SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Static))
                .Single(m => m.Name == args[1] && m.IsDefined(typeof(CustomActionAttribute)));
            var result = (ActionResult)entryPoint.Invoke(null, new object[] { new Session() });
            Console.WriteLine("Custom action {0} returned {1}", args[1], result);
            return result == ActionResult.Success ? 0 : ErrorInstallFailure;
        }
    }
}
