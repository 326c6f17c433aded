// Stand-in for the COM class behind ProgID "HNetCfg.FwMgr" (the Windows Firewall manager), which Mono cannot create.
// This process's firewall is one in-memory list of open ports, shared by every manager object, as the machine's is.
using System.Collections;
using System.Collections.Generic;
using NetFwTypeLib;

namespace HNetCfg
{
    public class FwMgr : INetFwMgr, INetFwPolicy, INetFwProfile, INetFwOpenPorts, INetFwAuthorizedApplications
    {
        static readonly List<INetFwOpenPort> OpenPorts = new List<INetFwOpenPort>();

        public INetFwPolicy LocalPolicy { get { return this; } }
        public INetFwProfile CurrentProfile { get { return this; } }
        public INetFwOpenPorts GloballyOpenPorts { get { return this; } }
        public INetFwAuthorizedApplications AuthorizedApplications { get { return this; } }

        public void Add(INetFwOpenPort port)
        {
            lock (OpenPorts) OpenPorts.Add(port);
        }

        /// <summary>
        /// Every port the stand-in opens is TCP, the default protocol of a new open port.
        /// </summary>
        public void Remove(int portNumber, NET_FW_IP_PROTOCOL_ ipProtocol)
        {
            if (ipProtocol != NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_TCP) return;
            lock (OpenPorts) OpenPorts.RemoveAll(p => p.Port == portNumber);
        }

        /// <summary>
        /// No application is ever authorized here, so there is nothing to remove.
        /// </summary>
        public void Remove(string imageFileName)
        {
        }

        public IEnumerator GetEnumerator()
        {
            lock (OpenPorts) return OpenPorts.ToArray().GetEnumerator();
        }
    }
}
