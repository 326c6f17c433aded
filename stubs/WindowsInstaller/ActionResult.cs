// Stand-in for Windows Installer's custom action result (Microsoft.Deployment.WindowsInstaller.ActionResult).
namespace Microsoft.Deployment.WindowsInstaller
{
    public enum ActionResult
    {
        Success,
        Failure
    }
}
