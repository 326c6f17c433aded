// Stand-in for the Windows Firewall COM type library (NetFwTypeLib, HNetCfg): the members Firewall.cs calls.
namespace NetFwTypeLib
{
    public enum NET_FW_IP_PROTOCOL_
    {
        NET_FW_IP_PROTOCOL_TCP = 6,
        NET_FW_IP_PROTOCOL_UDP = 17
    }
}
