// Stand-in for Windows Installer's session as custom actions see it (Microsoft.Deployment.WindowsInstaller.Session):
// its log, which this host writes to the console.
using System;

namespace Microsoft.Deployment.WindowsInstaller
{
    public class Session
    {
        public void Log(string msg)
        {
            Console.WriteLine(msg);
        }
    }
}
