// Stand-in for a recorder (NVR/DVR), camera or encoder on the network: a simulated device that the
// FenvoBex.Hal stand-in talks to. One process is one device, listening on its address and port.
//
//   mono SimRecorder.exe --address 127.0.0.2 --port 8000 --model HikNvr --channels 8 --user admin
//                        --password 1234 [--days 3] [--notify-port 15002]
//
// --model is the device type it reports (HikNvr, HikDvr, HikCamera, HikEncoder), --days how far back
// its recordings reach, --notify-port a port on 127.0.0.1 it pushes its alarms to from the start
// (HalFacade adds its own with NOTIFY).
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SimRecorder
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
            string[] required = { "address", "port", "model", "channels", "user", "password" };
            foreach (string name in required)
            {
                if (!options.ContainsKey(name))
                {
                    Console.Error.WriteLine("usage: SimRecorder --address A --port P --model TYPE --channels N --user U --password W [--days D] [--notify-port N]");
                    return 2;
                }
            }
            string days;
            Recorder recorder = new Recorder(
                options["address"], int.Parse(options["port"]), options["model"], int.Parse(options["channels"]),
                options["user"], options["password"], options.TryGetValue("days", out days) ? int.Parse(days) : 3);
            string notifyPort;
            if (options.TryGetValue("notify-port", out notifyPort))
            {
                recorder.Notify(int.Parse(notifyPort), true);
            }

            TcpListener listener = new TcpListener(IPAddress.Parse(recorder.Address), recorder.Port);
            listener.Start();
            Console.WriteLine("SimRecorder {0} ({1} channels) listening on {2}:{3}", recorder.Model, options["channels"], recorder.Address, recorder.Port);
            new Thread(recorder.WatchAlarms) { IsBackground = true }.Start();
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                ThreadPool.QueueUserWorkItem(state => recorder.Serve(client));
            }
        }
    }
}
