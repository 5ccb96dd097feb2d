// Stand-in for the Nettention.Proud networking library (written for this project).
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Nettention.Proud
{
	public class NetServer : NetCore
	{
		private readonly ConcurrentDictionary<HostID, Connection> clients = new ConcurrentDictionary<HostID, Connection>();
		private TcpListener listener;
		private int lastHostID = 999;

		// Called from FrameMove, in order with the received messages.
		public Action<HostID> ClientJoinHandler;
		public Action<HostID> ClientLeaveHandler;

		public int Port { get; private set; }

		// Listens on 127.0.0.1 only; port 0 picks a free port.
		public void Start(int port)
		{
			TcpListener started = new TcpListener(IPAddress.Loopback, port);
			started.Start();
			listener = started;
			Port = ((IPEndPoint)started.LocalEndpoint).Port;
			StartThread(() => Accept(started));
		}

		// A new HostID for a group of clients, counted with the clients' own.
		public HostID CreateP2PGroup() => (HostID)Interlocked.Increment(ref lastHostID);

		public void Stop()
		{
			if (listener != null)
			{
				listener.Stop();
				listener = null;
			}
			foreach (Connection client in clients.Values)
			{
				client.Close();
			}
		}

		internal override bool Send(HostID remote, byte[] payload)
		{
			Connection client;
			return clients.TryGetValue(remote, out client) && client.Write(HostID.HostID_Server, payload);
		}

		private void Accept(TcpListener from)
		{
			while (true)
			{
				Socket socket;
				try
				{
					socket = from.AcceptSocket();
				}
				catch (Exception)
				{
					return;
				}
				Connection client = new Connection(socket);
				client.HostID = (HostID)Interlocked.Increment(ref lastHostID);
				StartThread(() => Serve(client));
			}
		}

		private void Serve(Connection client)
		{
			HostID id = client.HostID;
			// The HostID goes out before anyone can relay to this client.
			if (client.Write(id, Array.Empty<byte>()))
			{
				clients[id] = client;
				Post(() => ClientJoinHandler?.Invoke(id));
				HostID to;
				byte[] payload;
				while (client.Read(out to, out payload))
				{
					Connection peer;
					if (to == HostID.HostID_Server)
					{
						PostReceived(id, false, payload);
					}
					else if (clients.TryGetValue(to, out peer))
					{
						peer.Write(id, payload);
					}
				}
				clients.TryRemove(id, out _);
				Post(() => ClientLeaveHandler?.Invoke(id));
			}
			client.Close();
		}
	}
}
