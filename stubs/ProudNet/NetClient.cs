// Stand-in for the Nettention.Proud networking library (written for this project).
using System;
using System.Net.Sockets;
using System.Threading;

namespace Nettention.Proud
{
	public class NetClient : NetCore
	{
		private Connection server;

		// Returns at once; connecting and receiving run on a background thread.
		public void Connect(string serverAddress, int serverPort)
		{
			Disconnect();
			Connection connection = new Connection(new Socket(SocketType.Stream, ProtocolType.Tcp));
			server = connection;
			StartThread(() => Run(connection, serverAddress, serverPort));
		}

		public HostID GetLocalHostID()
		{
			Connection connection = server;
			return connection == null ? HostID.HostID_None : connection.HostID;
		}

		public bool HasServerConnection() => GetLocalHostID() != HostID.HostID_None;

		public void Disconnect()
		{
			Connection connection = Interlocked.Exchange(ref server, null);
			if (connection != null)
			{
				connection.Close();
			}
		}

		// To HostID_Server goes to the server; to any other HostID is relayed by the server.
		internal override bool Send(HostID remote, byte[] payload)
		{
			Connection connection = server;
			return connection != null && connection.HostID != HostID.HostID_None && connection.Write(remote, payload);
		}

		private void Run(Connection connection, string serverAddress, int serverPort)
		{
			try
			{
				connection.Socket.Connect(serverAddress, serverPort);
			}
			catch (Exception e)
			{
				Console.WriteLine("[Net] connect to " + serverAddress + ":" + serverPort + " failed: " + e.Message);
				Interlocked.CompareExchange(ref server, null, connection);
				return;
			}
			HostID from;
			byte[] payload;
			// The server's first frame carries this client's HostID.
			if (connection.Read(out from, out payload))
			{
				connection.HostID = from;
				while (connection.Read(out from, out payload))
				{
					PostReceived(from, from != HostID.HostID_Server, payload);
				}
			}
			connection.Close();
			Interlocked.CompareExchange(ref server, null, connection);
		}
	}
}
