// Stand-in for the Windows Firewall COM type library (NetFwTypeLib, HNetCfg): the members Firewall.cs calls.
using System.Collections;

namespace NetFwTypeLib
{
    public interface INetFwOpenPorts : IEnumerable
    {
        void Add(INetFwOpenPort port);
        void Remove(int portNumber, NET_FW_IP_PROTOCOL_ ipProtocol);
    }
}
