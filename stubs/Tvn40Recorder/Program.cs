// Stand-in for a TVN40 recorder's tunnel port, as VwSettings' Tvn40SettingsConfig talks to it: it holds
// one configuration XML and answers "GET" with it, and "SET" followed by an XML by storing it ("OK").
// Usage: Tvn40Recorder <ip> <port> [configuration.xml]   (default: Configuration.xml beside the exe)
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Xml;

namespace Tvn40Recorder
{
    static class Program
    {
        static void Main(string[] args)
        {
            string configuration = File.ReadAllText(args.Length > 2 ? args[2] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Configuration.xml"));
            TcpListener listener = new TcpListener(IPAddress.Parse(args[0]), int.Parse(args[1]));
            listener.Start();
            Console.WriteLine("TVN40 recorder stand-in on {0}", listener.LocalEndpoint);
            while (true)
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    NetworkStream stream = client.GetStream();
                    string request = new StreamReader(stream, Encoding.UTF8).ReadToEnd();
                    int end = request.IndexOf('\n');
                    string command = (end < 0 ? request : request.Substring(0, end)).Trim();
                    string answer;
                    if (command == "GET")
                    {
                        answer = configuration;
                    }
                    else if (command == "SET")
                    {
                        try
                        {
                            string xml = request.Substring(end + 1);
                            new XmlDocument().LoadXml(xml);
                            configuration = xml;
                            answer = "OK";
                        }
                        catch (XmlException e)
                        {
                            answer = "ERROR " + e.Message;
                        }
                    }
                    else
                    {
                        answer = "ERROR unknown command " + command;
                    }

                    Console.WriteLine("{0} -> {1}", command, answer.Length > 40 ? answer.Length + " characters" : answer);
                    byte[] data = Encoding.UTF8.GetBytes(answer);
                    stream.Write(data, 0, data.Length);
                }
            }
        }
    }
}
