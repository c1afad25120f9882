// Stand-in of the Photon server, which can't be had here: passes each line of a client on to all the others.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Photon.Server
{
    public static class StandInServer
    {
        // Listens on PHOTON_SERVER's port (by default 5055) until it is stopped.
        public static void Main()
        {
            string address = Environment.GetEnvironmentVariable("PHOTON_SERVER") ?? "localhost:5055";
            Console.WriteLine("Server stand-in on port " + Start(int.Parse(address.Split(':')[1])));
            Thread.Sleep(Timeout.Infinite);
        }

        // Starts listening in the background; port 0 takes a free one. Returns the port.
        public static int Start(int port)
        {
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            var clients = new List<StreamWriter>();
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    var writer = new StreamWriter(client.GetStream()) { AutoFlush = true };
                    lock (clients) clients.Add(writer);
                    new Thread(() => Relay(new StreamReader(client.GetStream()), writer, clients)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        static void Relay(StreamReader reader, StreamWriter own, List<StreamWriter> clients)
        {
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    lock (clients)
                    {
                        foreach (StreamWriter w in clients)
                        {
                            try
                            {
                                if (w != own) w.WriteLine(line);
                            }
                            catch (IOException)
                            {
                            }
                        }
                    }
                }
            }
            catch (IOException)
            {
            }
            lock (clients) clients.Remove(own);
        }
    }
}
