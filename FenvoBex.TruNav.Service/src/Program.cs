using System.ServiceProcess;

namespace FenvoBex.TruNav.Service
{
    /// <summary>
    /// Entry point of TruNavService.exe: hands the service to the service control manager, which
    /// calls OnStart and OnStop.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            ServiceBase.Run(new TruNavService());
        }
    }
}
