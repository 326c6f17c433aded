// Stand-in for a recorder (NVR/DVR), camera or encoder on the network: a simulated device that the
// FenvoBex.Hal stand-in talks to. One process is one device, listening on its address and port.
//
//   mono SimRecorder.exe --address 127.0.0.2 --port 8000 --model HikNvr --channels 8 --user admin
//                        --password 1234 [--days 3] [--notify-port 15002] [--inactive] [--reset-key K]
//
// --model is the device type it reports (HikNvr, HikDvr, HikCamera, HikEncoder; HD in it, as HikHDDvr,
// a hybrid recorder whose serial number has HD before its channel count), --days how far back
// its recordings reach, --notify-port a port on 127.0.0.1 it pushes its alarms to from the start
// (HalFacade adds its own with NOTIFY). --inactive starts it waiting for activation (no password
// until ACTIVATE sets one), --reset-key the key that clears its password again. It answers the
// discovery inquiry on UDP port 37020 (see Discovery) and moves to the address and port that
// NETWORK sets.
using System;
using System.Collections.Generic;
using System.Linq;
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
            bool inactive = args.Contains("--inactive");
            args = args.Where(a => a != "--inactive").ToArray();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                options[args[i].TrimStart('-').ToLowerInvariant()] = args[i + 1];
            }
            string[] required = { "address", "port", "model", "channels", "user", "password" };
            foreach (string name in required)
            {
                if (!options.ContainsKey(name))
                {
                    Console.Error.WriteLine("usage: SimRecorder --address A --port P --model TYPE --channels N --user U --password W [--days D] [--notify-port N] [--inactive] [--reset-key K]");
                    return 2;
                }
            }
            string days;
            Recorder recorder = new Recorder(
                options["address"], int.Parse(options["port"]), options["model"], int.Parse(options["channels"]),
                options["user"], options["password"], options.TryGetValue("days", out days) ? int.Parse(days) : 3);
            recorder.Activated = !inactive;
            string resetKey;
            if (options.TryGetValue("reset-key", out resetKey))
            {
                recorder.ResetKey = resetKey;
            }
            string notifyPort;
            if (options.TryGetValue("notify-port", out notifyPort))
            {
                recorder.Notify(int.Parse(notifyPort), true);
            }

            new Thread(recorder.WatchAlarms) { IsBackground = true }.Start();
            new Thread(new Discovery(recorder).Run) { IsBackground = true }.Start();
            while (true)
            {
                string address = recorder.Address;
                int port = recorder.Port;
                TcpListener listener = new TcpListener(IPAddress.Parse(address), port);
                listener.Start();
                Console.WriteLine("SimRecorder {0} ({1} channels) listening on {2}:{3}", recorder.Model, options["channels"], address, port);
                while (recorder.Address == address && recorder.Port == port)
                {
                    if (!listener.Pending())
                    {
                        Thread.Sleep(20);
                        continue;
                    }
                    TcpClient client = listener.AcceptTcpClient();
                    ThreadPool.QueueUserWorkItem(state => recorder.Serve(client));
                }
                listener.Stop();
            }
        }
    }
}
