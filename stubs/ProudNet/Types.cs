// Stand-in for the Nettention.Proud networking library (written for this project).
using System;

namespace Nettention.Proud
{
	public enum RmiID { RmiID_None = 0 }
	public enum HostID { HostID_None = 0, HostID_Server = 1 }
	public enum EncryptMode { EM_None }
	public enum CompressMode { CM_None }

	public class RmiContext
	{
		/// <summary>
		/// This stub's ReliableSend carries no reliability setting, unlike ProudNet's, which marks
		/// messages for reliable delivery.
		/// </summary>
		public static RmiContext ReliableSend = new RmiContext();

		public HostID sentFrom;
		public bool relayed;
		public object hostTag;
		public EncryptMode encryptMode;
		public CompressMode compressMode;
	}

	public class ReceivedMessage
	{
		public HostID RemoteHostID;
		public Message ReadOnlyMessage;
		public bool IsRelayed;
		public EncryptMode EncryptMode;
		public CompressMode CompressMode;
	}

	public class BeforeRmiSummary
	{
		public RmiID rmiID;
		public string rmiName;
		public HostID hostID;
		public object hostTag;
	}

	public class AfterRmiSummary
	{
		public RmiID rmiID;
		public string rmiName;
		public HostID hostID;
		public object hostTag;
		public long elapsedTime;
	}

	public static class PreciseCurrentTime
	{
		// Milliseconds since system start; never goes backwards.
		public static long GetTimeMs() => Environment.TickCount64;
	}
}
