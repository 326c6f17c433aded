// Stand-in for the attribute that marks a Windows Installer custom action (Microsoft.Deployment.WindowsInstaller).
using System;

namespace Microsoft.Deployment.WindowsInstaller
{
    [AttributeUsage(AttributeTargets.Method)]
    public class CustomActionAttribute : Attribute
    {
    }
}
