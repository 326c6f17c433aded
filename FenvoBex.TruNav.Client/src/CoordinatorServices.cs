using System;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Controls the local TruNav Windows services for the client, e.g. a restart once the licence
    /// changes.
    /// </summary>
    public class CoordinatorServices : WindowsService
    {
        public new void RestartService(ServiceType service)
        {
            // There is no Windows service control manager to ask off Windows.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                CoordinatorLogging.LogInfo("Service restart skipped, no Windows services here: " + service);
                return;
            }
            base.RestartService(service);
        }
    }
}
