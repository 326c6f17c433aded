// Stand-in for the Windows Firewall COM type library (NetFwTypeLib, HNetCfg): the members Firewall.cs calls.
namespace NetFwTypeLib
{
    public interface INetFwAuthorizedApplications
    {
        void Remove(string imageFileName);
    }
}
