using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;

namespace CustomActionLibrary
{
    public class Firewall
    {
        private const string TruNavRule = "TruVision Navigator";

        /// <summary>
        /// This method will keep looking for an open port, starting at 19738, until an un-used port is found.
        /// </summary>
        /// <returns>port number</returns>
        public int FindFirstAvailablePort()
        {
            // Scans upward from 19738 and tests only active TCP listeners. UDP use, or ports taken
            // after the check, are not seen.
            for (int i = SettingsMachine.DefaultWebServicePort; i < 65535; ++i)
            {
                if (!IsPortInUse(i))
                    return i;
            }

            // Reached only when 19738 through 65534 are all listening.
            throw new Exception(CoordinatorText.GetText(TextId.Firewall_PortNotFoundError));
        }

        /// <summary>
        /// Checks if the specified port is in use by any other application or service
        /// </summary>
        /// <param name="port">The port to check</param>
        /// <returns>True if the port is in use</returns>
        public bool IsPortInUse(int port)
        {
            IPGlobalProperties properties = IPGlobalProperties.GetIPGlobalProperties();
            System.Net.IPEndPoint[] endpoints = properties.GetActiveTcpListeners();
            foreach (System.Net.IPEndPoint endpoint in endpoints)
            {
                if (endpoint.Port == port)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true if the port is open
        /// </summary>
        /// <param name="portNumber">The port to check for</param>
        /// <returns>True if the port is found and is open</returns>
        public bool IsPortOpen(int portNumber)
        {
            NetFwTypeLib.INetFwOpenPort port = GetFirewallPort(portNumber);
            // A listed port that is disabled counts as not open.
            return port != null && port.Enabled == true;
        }

        /// <summary>
        /// Forces open a port in the windows firewall if it's not already enabled
        /// </summary>
        /// <param name="portNumber">port number to open</param>
        public void OpenPort(int portNumber)
        {
            NetFwTypeLib.INetFwOpenPort port = GetFirewallPort(portNumber);
            if (port != null)
            {
                // An existing entry is re-enabled and keeps its name and protocol.
                port.Enabled = true;
                return;
            }

            // add port
            Type type = GetTypeFromProgID("HNetCfg.FwOpenPort");
            // Uses the legacy FwMgr globally-open-ports list for the current profile only. The
            // default protocol is left as is.
            port = Activator.CreateInstance(type) as NetFwTypeLib.INetFwOpenPort;
            port.Port = portNumber;
            port.Name = TruNavRule;
            port.Enabled = true;
            NetFwTypeLib.INetFwOpenPorts ports = FirewallManager.LocalPolicy.CurrentProfile.GloballyOpenPorts;
            ports.Add(port);
        }

        /// <summary>
        /// Closes the port in the windows firewall is it's found and its enabled
        /// </summary>
        /// <param name="portNumber">port number to close</param>
        public void ClosePort(int portNumber)
        {
            // return if this port isn't already open
            if (!IsPortOpen(portNumber))
                return;

            // This runs a second lookup after IsPortOpen, and both results come from fresh COM
            // objects.
            NetFwTypeLib.INetFwOpenPort port = GetFirewallPort(portNumber);
            port.Enabled = false;
            NetFwTypeLib.INetFwOpenPorts ports = FirewallManager.LocalPolicy.CurrentProfile.GloballyOpenPorts;
            // Removes only the TCP entry for this port. A UDP entry with the same number stays.
            ports.Remove(portNumber, NetFwTypeLib.NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_TCP);
            if (FirewallManager.LocalPolicy.CurrentProfile.AuthorizedApplications == null)
            {
                return;
            }
            // This removes an authorized application by the rule name, separate from the port
            // entry removed above.
            FirewallManager.LocalPolicy.CurrentProfile.AuthorizedApplications.Remove(TruNavRule);
        }

        /// <summary>
        /// Gets an instance of the windows firewall configuration manager
        /// </summary>
        private NetFwTypeLib.INetFwMgr FirewallManager
        {
            get
            {
                // Creates a new manager object on every access; nothing is cached.
                Type type = GetTypeFromProgID("HNetCfg.FwMgr");
                return Activator.CreateInstance(type) as NetFwTypeLib.INetFwMgr;
            }
        }

        /// <summary>
        /// Where the runtime has no COM (Mono), the class comes from the NetFwTypeLib assembly,
        /// which names it by its ProgID.
        /// </summary>
        private static Type GetTypeFromProgID(string progId)
        {
            try
            {
                return Type.GetTypeFromProgID(progId, false);
            }
            catch (NotImplementedException)
            {
                return typeof(NetFwTypeLib.INetFwMgr).Assembly.GetType(progId);
            }
        }

        /// <summary>
        /// Returns the port entry if the port is found in the windows firewall
        /// </summary>
        /// <param name="portNumber">port number to check for</param>
        /// <returns>The port entry, or null if the port is not in the windows firewall</returns>
        private NetFwTypeLib.INetFwOpenPort GetFirewallPort(int portNumber)
        {
            NetFwTypeLib.INetFwOpenPorts ports = FirewallManager.LocalPolicy.CurrentProfile.GloballyOpenPorts;
            foreach (NetFwTypeLib.INetFwOpenPort port in ports)
            {
                if (port.Port == portNumber)
                    return port;
            }
            return null;
        }
    }
}
