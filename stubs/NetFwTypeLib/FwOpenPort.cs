// Stand-in for the COM class behind ProgID "HNetCfg.FwOpenPort" (one Windows Firewall port entry), which Mono cannot create.
using NetFwTypeLib;

namespace HNetCfg
{
    public class FwOpenPort : INetFwOpenPort
    {
        public int Port { get; set; }
        public string Name { get; set; }
        public bool Enabled { get; set; }
    }
}
