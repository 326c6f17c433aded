// Stand-in for an access-control panel on the network: a simulated panel that the client's
// TruPortal driver and the device manager's TruportalWebService talk to over HTTP (JSON, session
// key). One process is one panel, listening on its address and port, with its doors held in memory.
//
//   mono SimPanel.exe --address 127.0.0.3 --port 8080 --user admin --password demo [--doors 4]
//
// It also answers the multicast DNS query of the client's panel discovery (see MulticastDns).
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;

namespace SimPanel
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Dictionary<string, string> options = new Dictionary<string, string>();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                options[args[i].TrimStart('-').ToLowerInvariant()] = args[i + 1];
            }
            string[] required = { "address", "port", "user", "password" };
            foreach (string name in required)
            {
                if (!options.ContainsKey(name))
                {
                    Console.Error.WriteLine("usage: SimPanel --address A --port P --user U --password W [--doors N]");
                    return 2;
                }
            }
            string doors;
            Panel panel = new Panel(options["address"], int.Parse(options["port"]), options["user"], options["password"],
                options.TryGetValue("doors", out doors) ? int.Parse(doors) : 4);

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://{0}:{1}/", panel.Address, panel.Port));
            listener.Start();
            MulticastDns.Start(panel);
            Console.WriteLine("SimPanel {0} ({1} doors) listening on {2}:{3}", panel.MacAddress, panel.Doors.Count, panel.Address, panel.Port);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(state => panel.Serve(context));
            }
        }
    }
}
