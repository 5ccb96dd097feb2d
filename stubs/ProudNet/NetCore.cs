// Stand-in for the Nettention.Proud networking library (written for this project).
using System;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;

namespace Nettention.Proud
{
	// Common base of NetClient and NetServer: attaches proxies and stubs, and dispatches
	// what the network threads queued when FrameMove is called.
	public abstract class NetCore
	{
		private readonly List<RmiStub> stubs = new List<RmiStub>();
		private readonly ConcurrentQueue<Action> inbox = new ConcurrentQueue<Action>();

		public void AttachProxy(RmiProxy proxy) => proxy.core = this;

		public void AttachStub(RmiStub stub)
		{
			stub.core = this;
			stubs.Add(stub);
		}

		public bool IsSimplePacketMode() => false;

		public void PostCheckReadMessage(Message msg, string rmiName)
		{
			if (msg.ReadOffset < msg.Length)
			{
				Console.WriteLine("[Net] warning: " + rmiName + " left " + (msg.Length - msg.ReadOffset) + " bytes unread");
			}
		}

		public void ShowNotImplementedRmiWarning(string rmiName) => Console.WriteLine("[Net] warning: " + rmiName + " is not implemented");

		public void FrameMove()
		{
			Action next;
			while (inbox.TryDequeue(out next))
			{
				next();
			}
		}

		internal abstract bool Send(HostID remote, byte[] payload);

		// Called from network threads; the action runs later in FrameMove.
		internal void Post(Action action) => inbox.Enqueue(action);

		internal void PostReceived(HostID from, bool relayed, byte[] payload)
		{
			ReceivedMessage received = new ReceivedMessage();
			received.RemoteHostID = from;
			received.IsRelayed = relayed;
			received.ReadOnlyMessage = new Message(payload);
			Post(() => Dispatch(received));
		}

		private void Dispatch(ReceivedMessage received)
		{
			foreach (RmiStub stub in stubs)
			{
				if (stub.ProcessReceivedMessage(received, null))
				{
					return;
				}
			}
			Console.WriteLine("[Net] warning: no stub took a message from " + received.RemoteHostID);
		}

		internal static void StartThread(ThreadStart body)
		{
			Thread thread = new Thread(body);
			thread.IsBackground = true;
			thread.Start();
		}
	}

	// One TCP connection. Frame = int32 length of the rest, int32 HostID, payload.
	// The HostID is the destination when a client sends and the source when the server sends.
	internal sealed class Connection
	{
		private readonly Socket socket;
		private readonly object writeLock = new object();

		// The client's HostID: given by the server (client side) or assigned to it (server side).
		public volatile HostID HostID;

		public Connection(Socket socket) => this.socket = socket;

		public Socket Socket => socket;

		public bool Write(HostID hostID, byte[] payload)
		{
			byte[] frame = new byte[8 + payload.Length];
			BinaryPrimitives.WriteInt32LittleEndian(frame, 4 + payload.Length);
			BinaryPrimitives.WriteInt32LittleEndian(frame.AsSpan(4), (int)hostID);
			payload.CopyTo(frame, 8);
			try
			{
				lock (writeLock)
				{
					socket.Send(frame);
				}
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		// False when the connection is closed, lost or sends a malformed frame.
		public bool Read(out HostID hostID, out byte[] payload)
		{
			hostID = HostID.HostID_None;
			payload = null;
			byte[] header = new byte[8];
			if (!Fill(header))
			{
				return false;
			}
			int size = BinaryPrimitives.ReadInt32LittleEndian(header);
			if (size < 4)
			{
				return false;
			}
			hostID = (HostID)BinaryPrimitives.ReadInt32LittleEndian(header.AsSpan(4));
			payload = new byte[size - 4];
			return Fill(payload);
		}

		private bool Fill(byte[] buffer)
		{
			try
			{
				int got = 0;
				while (got < buffer.Length)
				{
					int n = socket.Receive(buffer, got, buffer.Length - got, SocketFlags.None);
					if (n <= 0)
					{
						return false;
					}
					got += n;
				}
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		public void Close() => socket.Dispose();
	}
}
