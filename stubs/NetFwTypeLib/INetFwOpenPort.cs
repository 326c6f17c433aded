// Stand-in for the Windows Firewall COM type library (NetFwTypeLib, HNetCfg): the members Firewall.cs calls.
namespace NetFwTypeLib
{
    public interface INetFwOpenPort
    {
        int Port { get; set; }
        string Name { get; set; }
        bool Enabled { get; set; }
    }
}
