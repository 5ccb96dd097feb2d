// Stand-in for the Nettention.Proud networking library (written for this project).
using System;

namespace Nettention.Proud
{
	public abstract class RmiProxy
	{
		public NetCore core;

		public abstract RmiID[] GetRmiIDList();

		// Tries every remote; true only when each one was sent.
		protected bool RmiSend(HostID[] remotes, RmiContext rmiContext, Message msg, string rmiName, RmiID rmiID)
		{
			if (core == null)
			{
				return false;
			}
			byte[] payload = msg.ToArray();
			bool allSent = true;
			foreach (HostID remote in remotes)
			{
				// This stub ignores rmiContext and sends everything over TCP, unlike ProudNet,
				// which picks reliable or unreliable delivery from it.
				allSent &= core.Send(remote, payload);
			}
			return allSent;
		}
	}

	public abstract class RmiStub
	{
		public delegate void BeforeRmiInvocationDelegate(BeforeRmiSummary summary);
		public delegate void AfterRmiInvocationDelegate(AfterRmiSummary summary);

		public NetCore core;
		public bool enableNotifyCallFromStub;
		public bool enableStubProfiling;

		public abstract RmiID[] GetRmiIDList { get; }

		public abstract bool ProcessReceivedMessage(ReceivedMessage pa, object hostTag);

		public void NotifyCallFromStub(RmiID rmiID, string rmiName, string paramString) => Console.WriteLine("[RMI] " + rmiName + "(" + paramString + ")");

		public void ShowUnknownHostIDWarning(HostID remote) => Console.WriteLine("[Net] warning: message from unknown host " + remote);
	}
}
