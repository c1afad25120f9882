// Stand-in of Photon PUN, which can't be had here: RPCs pass over TCP through the server stand-in (Server.cs).
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Text.Json;
using System.Threading;
using Photon.Realtime;
using UnityEngine;

namespace Photon.Pun
{
    public enum RpcTarget
    {
        All
    }

    public class PunRPC : Attribute
    {
    }

    public class MonoBehaviourPunCallbacks : MonoBehaviour
    {
        public PhotonView photonView
        {
            get { return GetComponent<PhotonView>(); }
        }

        public virtual void OnConnectedToMaster()
        {
        }

        public virtual void OnJoinedRoom()
        {
        }
    }

    public class PhotonView : MonoBehaviour
    {
        // Runs the [PunRPC] method here at once, and on every other client through the server.
        public void RPC(string methodName, RpcTarget target, params object[] parameters)
        {
            Invoke(methodName, parameters);
            PhotonNetwork.Send(methodName, parameters);
        }

        internal void Invoke(string methodName, object[] parameters)
        {
            foreach (MonoBehaviour b in gameObject.GetComponents<MonoBehaviour>())
            {
                MethodInfo m = b.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (m != null && m.GetCustomAttribute<PunRPC>() != null) m.Invoke(b, parameters);
            }
        }

        // Messages and callbacks from the network run in the frame loop.
        void Update()
        {
            while (PhotonNetwork.inbox.TryDequeue(out Action<PhotonView> message)) message(this);
        }
    }

    public static class PhotonNetwork
    {
        internal static readonly ConcurrentQueue<Action<PhotonView>> inbox = new ConcurrentQueue<Action<PhotonView>>();
        static StreamWriter writer;

        // Connects to the server stand-in at PHOTON_SERVER (host:port).
        public static bool ConnectUsingSettings()
        {
            string[] address = (Environment.GetEnvironmentVariable("PHOTON_SERVER") ?? "localhost:5055").Split(':');
            var client = new TcpClient(address[0], int.Parse(address[1]));
            writer = new StreamWriter(client.GetStream()) { AutoFlush = true };
            var reader = new StreamReader(client.GetStream());
            new Thread(() => Receive(reader)) { IsBackground = true }.Start();
            Callback(c => c.OnConnectedToMaster());
            return true;
        }

        public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
        {
            Callback(c => c.OnJoinedRoom());
            return true;
        }

        static void Callback(Action<MonoBehaviourPunCallbacks> call)
        {
            inbox.Enqueue(view =>
            {
                foreach (MonoBehaviourPunCallbacks c in view.gameObject.GetComponents<MonoBehaviourPunCallbacks>()) call(c);
            });
        }

        internal static void Send(string methodName, object[] parameters)
        {
            writer.WriteLine(JsonSerializer.Serialize(new object[] { methodName, parameters }));
        }

        static void Receive(StreamReader reader)
        {
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    JsonElement[] message = JsonSerializer.Deserialize<JsonElement[]>(line);
                    JsonElement[] args = message[1].Deserialize<JsonElement[]>();
                    var parameters = new object[args.Length];
                    for (int i = 0; i < args.Length; i++)
                    {
                        JsonElement a = args[i];
                        parameters[i] = a.ValueKind == JsonValueKind.Number ? a.GetInt32() : a.ValueKind == JsonValueKind.Array ? a.Deserialize<string[]>() : a.GetString();
                    }
                    inbox.Enqueue(view => view.Invoke(message[0].GetString(), parameters));
                }
            }
            catch (IOException)
            {
            }
        }
    }
}

namespace Photon.Realtime
{
    public class RoomOptions
    {
    }

    public class TypedLobby
    {
        public static readonly TypedLobby Default = new TypedLobby();
    }
}
