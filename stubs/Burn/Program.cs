// Stand-in for the WiX Burn engine's host (the bundle executable): it loads the managed bootstrapper
// application named by the BootstrapperCore.config beside it, in its own application domain as Burn's
// managed host does, and runs it with BurnEngine.
// usage: Burn <bootstrapper application folder> <package id> <custom action assembly> <log prefix> [product code]
using System;
using System.IO;

namespace Burn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 4 && args.Length != 5)
            {
                Console.Error.WriteLine("usage: Burn <bootstrapper application folder> <package id> <custom action assembly> <log prefix> [product code]");
                return 1;
            }

            string folder = Path.GetFullPath(args[0]);
            var setup = new AppDomainSetup
            {
                ApplicationBase = folder,
                ConfigurationFile = Path.Combine(folder, "BootstrapperCore.config")
            };
            AppDomain domain = AppDomain.CreateDomain("BootstrapperApplication", null, setup);
            var engine = (BurnEngine)domain.CreateInstanceFromAndUnwrap(typeof(BurnEngine).Assembly.Location, typeof(BurnEngine).FullName);
            return engine.Run(args[1], Path.Combine(folder, args[2]), args[3], args.Length == 5 ? args[4] : null);
        }
    }
}
