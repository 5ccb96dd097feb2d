/*
 * Dispatches received calls to handler delegates. ProcessReceivedMessage reads the RmiID first.
 * For each of the seven known IDs it builds an RmiContext from the packet and unmarshals arguments
 * in the order Proxy writes them. It then runs the core's post-read check, optionally notifies and
 * profiles, and calls the matching public delegate field. The delegates default to lambdas that
 * return false, and that result triggers a not-implemented warning. To handle a call, a user
 * replaces the field with a handler that returns true. If the ID can't be read or isn't
 * recognized, the read offset is rewound and the method returns false.
 */
using Nettention.Proud;
using System.Collections.Generic;

namespace Server_C2C_Test_ForCS
{
    class Stub : RmiStub
    {
		private const string RmiName_qoo = "qoo";
		private const string RmiName_P2PFirstSync = "P2PFirstSync";
		private const string RmiName_P2PSurrender = "P2PSurrender";
		private const string RmiName_P2PBehaviour = "P2PBehaviour";
		private const string RmiName_P2PWin = "P2PWin";
		private const string RmiName_P2PLose = "P2PLose";
		private const string RmiName_P2PDraw = "P2PDraw";
		private const string RmiName_First = "qoo";
		/// <summary>
		/// Each signature mirrors Proxy's single-host overload. Here remote and rmiContext are
		/// filled from the received packet, not read from the message body.
		/// </summary>
		public delegate bool qooDelegate(HostID remote, RmiContext rmiContext, string test);
		public delegate bool P2PFirstSyncDelegate(HostID remote, RmiContext rmiContext, List<Poketmon> lsPoket);
		public delegate bool P2PSurrenderDelegate(HostID remote, RmiContext rmiContext);
		public delegate bool P2PBehaviourDelegate(HostID remote, RmiContext rmiContext, Command com);
		public delegate bool P2PWinDelegate(HostID remote, RmiContext rmiContext);
		public delegate bool P2PLoseDelegate(HostID remote, RmiContext rmiContext);
		public delegate bool P2PDrawDelegate(HostID remote, RmiContext rmiContext);
        /// <summary>
        /// Both hooks start as empty delegates, so the profiling blocks can call them without a
        /// null check. They run only when enableStubProfiling is set.
        /// </summary>
        public AfterRmiInvocationDelegate AfterRmiInvocation = new AfterRmiInvocationDelegate(delegate { });

        public BeforeRmiInvocationDelegate BeforeRmiInvocation = new BeforeRmiInvocationDelegate(delegate { });

        /// <summary>
        /// Handler fields like this one default to returning false, which makes dispatch log
        /// ShowNotImplementedRmiWarning for that call. Assigning a handler that returns true stops
        /// the warning.
        /// </summary>
        public qooDelegate qoo = new qooDelegate((HostID remote, RmiContext rmiContext, string test) => { return false; });

        public P2PFirstSyncDelegate P2PFirstSync = new P2PFirstSyncDelegate((HostID remote, RmiContext rmiContext, List<Poketmon> lsPoket) => { return false; });

        public P2PSurrenderDelegate P2PSurrender = new P2PSurrenderDelegate((HostID remote, RmiContext rmiContext) => { return false; });

        public P2PBehaviourDelegate P2PBehaviour = new P2PBehaviourDelegate((HostID remote, RmiContext rmiContext, Command com) => { return false; });

        public P2PWinDelegate P2PWin = new P2PWinDelegate((HostID remote, RmiContext rmiContext) => { return false; });

        public P2PLoseDelegate P2PLose = new P2PLoseDelegate((HostID remote, RmiContext rmiContext) => { return false; });

        public P2PDrawDelegate P2PDraw = new P2PDrawDelegate((HostID remote, RmiContext rmiContext) => { return false; });

        /// <summary>
        /// Returns true only when the ID matched one of the switch cases, whatever the handler
        /// itself returned. It returns false without consuming the message otherwise.
        /// </summary>
        public override bool ProcessReceivedMessage(ReceivedMessage pa, object hostTag)
		{
			HostID remote = pa.RemoteHostID;
			// A HostID_None sender only produces a warning. Dispatch goes on with that value as
			// remote.
			if (remote == HostID.HostID_None)
			{
				ShowUnknownHostIDWarning(remote);
			}
			Message msg = pa.ReadOnlyMessage;
			// The starting offset is saved so that a failed ID read or an unknown ID can rewind
			// the message to exactly where it began.
			int readOffsetOrg = msg.ReadOffset;
			RmiID rmiID = RmiID.RmiID_None;
			if (!msg.Read(out rmiID))
			{
				msg.ReadOffset = readOffsetOrg;
				return false;
			}
			switch (rmiID)
			{
			case Common.qoo:
			{
				// The context carries the sender, the relay flag, hostTag and the encryption and
				// compression modes. A handler can then check how the call arrived without seeing
				// the packet.
				RmiContext rmiContext = new RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
                rmiContext.encryptMode = pa.EncryptMode;
                rmiContext.compressMode = pa.CompressMode; 
				string test;
				// The string is read immediately after the ID, matching the Proxy's write order.
				Marshaler.Read(msg, out test);
				// The check runs after every argument has been read and before any handler or
				// hook, and it gets the call's name. The argument-less cases call it right after
				// the ID.
				base.core.PostCheckReadMessage(msg, RmiName_qoo);
				if (enableNotifyCallFromStub)
				{
					// Each argument is appended followed by a comma. For example, test "abc"
					// produces "abc,".
					string str = string.Empty;
					str = str + test.ToString() + ",";
					NotifyCallFromStub(rmiID, RmiName_qoo, str);
				}
				if (enableStubProfiling)
				{
					BeforeRmiSummary summary = new BeforeRmiSummary();
					summary.rmiID = rmiID;
					summary.rmiName = RmiName_qoo;
					summary.hostID = remote;
					summary.hostTag = hostTag;
					BeforeRmiInvocation(summary);
				}
				// The start time is taken after BeforeRmiInvocation, so elapsedTime covers the
				// handler and the warning check. For example, a start of 1000 and an end of 1003
				// record 3 ms.
				long startTimeMs = PreciseCurrentTime.GetTimeMs();
				bool ret = qoo(remote, rmiContext, test);
				// A false return only logs a warning. The case still breaks to the final return
				// true, because the ID was recognized.
				if (!ret)
				{
					base.core.ShowNotImplementedRmiWarning(RmiName_qoo);
				}
				if (enableStubProfiling)
				{
					AfterRmiSummary summary = new AfterRmiSummary();
					summary.rmiID = rmiID;
					summary.rmiName = RmiName_qoo;
					summary.hostID = remote;
					summary.hostTag = hostTag;
					summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - startTimeMs;
					AfterRmiInvocation(summary);
				}
				break;
			}
			case Common.P2PFirstSync:
			{
				RmiContext rmiContext = new RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
                rmiContext.encryptMode = pa.EncryptMode;
                rmiContext.compressMode = pa.CompressMode;
				List<Poketmon> lsPoket;
				// The list is read with MarshalerCS, the same marshaler the Proxy writes it with.
				MarshalerCS.Read(msg, out lsPoket);
				base.core.PostCheckReadMessage(msg, RmiName_P2PFirstSync);
				if (enableNotifyCallFromStub)
				{
					string str = string.Empty;
					str = str + lsPoket.ToString() + ",";
					NotifyCallFromStub(rmiID, RmiName_P2PFirstSync, str);
				}
				if (enableStubProfiling)
				{
					BeforeRmiSummary summary = new BeforeRmiSummary();
					summary.rmiID = rmiID;
					summary.rmiName = RmiName_P2PFirstSync;
					summary.hostID = remote;
					summary.hostTag = hostTag;
					BeforeRmiInvocation(summary);
				}
				long startTimeMs = PreciseCurrentTime.GetTimeMs();
				bool ret = P2PFirstSync(remote, rmiContext, lsPoket);
				if (!ret)
				{
					base.core.ShowNotImplementedRmiWarning(RmiName_P2PFirstSync);
				}
				if (enableStubProfiling)
				{
					AfterRmiSummary summary = new AfterRmiSummary();
					summary.rmiID = rmiID;
					summary.rmiName = RmiName_P2PFirstSync;
					summary.hostID = remote;
					summary.hostTag = hostTag;
					summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - startTimeMs;
					AfterRmiInvocation(summary);
				}
				break;
			}
			case Common.P2PSurrender:
			{
				RmiContext rmiContext = new RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
                rmiContext.encryptMode = pa.EncryptMode;
                rmiContext.compressMode = pa.CompressMode;
				// This call has no arguments, so the post-read check follows the ID directly.
				base.core.PostCheckReadMessage(msg, RmiName_P2PSurrender);
				if (enableNotifyCallFromStub)
				{
					string str = string.Empty;
					// Argument-less calls notify with an empty argument string.
					NotifyCallFromStub(rmiID, RmiName_P2PSurrender, str);
				}
				if (enableStubProfiling)
				{
					BeforeRmiSummary summary = new BeforeRmiSummary();
					summary.rmiID = rmiID;
					summary.rmiName = RmiName_P2PSurrender;
					summary.hostID = remote;
					summary.hostTag = hostTag;
					BeforeRmiInvocation(summary);
				}
				long startTimeMs = PreciseCurrentTime.GetTimeMs();
				bool ret = P2PSurrender(remote, rmiContext);
				if (!ret)
				{
					base.core.ShowNotImplementedRmiWarning(RmiName_P2PSurrender);
				}
				if (enableStubProfiling)
				{
					AfterRmiSummary summary = new AfterRmiSummary();
					summary.rmiID = rmiID;
					summary.rmiName = RmiName_P2PSurrender;
					summary.hostID = remote;
					summary.hostTag = hostTag;
					summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - startTimeMs;
					AfterRmiInvocation(summary);
				}
				break;
			}
			case Common.P2PBehaviour:
			{
				RmiContext rmiContext = new RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
                rmiContext.encryptMode = pa.EncryptMode;
                rmiContext.compressMode = pa.CompressMode;
				Command com;
				// The Command is read with MarshalerCS as the only payload after the ID.
				MarshalerCS.Read(msg, out com);
				base.core.PostCheckReadMessage(msg, RmiName_P2PBehaviour);
				if (enableNotifyCallFromStub)
				{
					string str = string.Empty;
					str = str + com.ToString() + ",";
					NotifyCallFromStub(rmiID, RmiName_P2PBehaviour, str);
				}
				if (enableStubProfiling)
				{
					BeforeRmiSummary summary = new BeforeRmiSummary();
					summary.rmiID = rmiID;
					summary.rmiName = RmiName_P2PBehaviour;
					summary.hostID = remote;
					summary.hostTag = hostTag;
					BeforeRmiInvocation(summary);
				}
				long startTimeMs = PreciseCurrentTime.GetTimeMs();
				bool ret = P2PBehaviour(remote, rmiContext, com);
				if (!ret)
				{
					base.core.ShowNotImplementedRmiWarning(RmiName_P2PBehaviour);
				}
				if (enableStubProfiling)
				{
					AfterRmiSummary summary = new AfterRmiSummary();
					summary.rmiID = rmiID;
					summary.rmiName = RmiName_P2PBehaviour;
					summary.hostID = remote;
					summary.hostTag = hostTag;
					summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - startTimeMs;
					AfterRmiInvocation(summary);
				}
				break;
			}
			case Common.P2PWin:
			{
				RmiContext rmiContext = new RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
                rmiContext.encryptMode = pa.EncryptMode;
                rmiContext.compressMode = pa.CompressMode;
				// Same argument-less pattern as P2PSurrender: context, check, optional hooks, then
				// the handler.
				base.core.PostCheckReadMessage(msg, RmiName_P2PWin);
				if (enableNotifyCallFromStub)
				{
					string str = string.Empty;
					NotifyCallFromStub(rmiID, RmiName_P2PWin, str);
				}
				if (enableStubProfiling)
				{
					BeforeRmiSummary summary = new BeforeRmiSummary();
					summary.rmiID = rmiID;
					summary.rmiName = RmiName_P2PWin;
					summary.hostID = remote;
					summary.hostTag = hostTag;
					BeforeRmiInvocation(summary);
				}
				long startTimeMs = PreciseCurrentTime.GetTimeMs();
				bool ret = P2PWin(remote, rmiContext);
				if (!ret)
				{
					base.core.ShowNotImplementedRmiWarning(RmiName_P2PWin);
				}
				if (enableStubProfiling)
				{
					AfterRmiSummary summary = new AfterRmiSummary();
					summary.rmiID = rmiID;
					summary.rmiName = RmiName_P2PWin;
					summary.hostID = remote;
					summary.hostTag = hostTag;
					summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - startTimeMs;
					AfterRmiInvocation(summary);
				}
				break;
			}
			case Common.P2PLose:
			{
				RmiContext rmiContext = new RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
                rmiContext.encryptMode = pa.EncryptMode;
                rmiContext.compressMode = pa.CompressMode;
				// Argument-less as well, so nothing is read between the ID and the check.
				base.core.PostCheckReadMessage(msg, RmiName_P2PLose);
				if (enableNotifyCallFromStub)
				{
					string str = string.Empty;
					NotifyCallFromStub(rmiID, RmiName_P2PLose, str);
				}
				if (enableStubProfiling)
				{
					BeforeRmiSummary summary = new BeforeRmiSummary();
					summary.rmiID = rmiID;
					summary.rmiName = RmiName_P2PLose;
					summary.hostID = remote;
					summary.hostTag = hostTag;
					BeforeRmiInvocation(summary);
				}
				long startTimeMs = PreciseCurrentTime.GetTimeMs();
				bool ret = P2PLose(remote, rmiContext);
				if (!ret)
				{
					base.core.ShowNotImplementedRmiWarning(RmiName_P2PLose);
				}
				if (enableStubProfiling)
				{
					AfterRmiSummary summary = new AfterRmiSummary();
					summary.rmiID = rmiID;
					summary.rmiName = RmiName_P2PLose;
					summary.hostID = remote;
					summary.hostTag = hostTag;
					summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - startTimeMs;
					AfterRmiInvocation(summary);
				}
				break;
			}
			case Common.P2PDraw:
			{
				RmiContext rmiContext = new RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;
				// The last argument-less case follows the same order as the ones before it.
				base.core.PostCheckReadMessage(msg, RmiName_P2PDraw);
				if (enableNotifyCallFromStub)
				{
					string str = string.Empty;
					NotifyCallFromStub(rmiID, RmiName_P2PDraw, str);
				}
				if (enableStubProfiling)
				{
					BeforeRmiSummary summary = new BeforeRmiSummary();
					summary.rmiID = rmiID;
					summary.rmiName = RmiName_P2PDraw;
					summary.hostID = remote;
					summary.hostTag = hostTag;
					BeforeRmiInvocation(summary);
				}
				long startTimeMs = PreciseCurrentTime.GetTimeMs();
				bool ret = P2PDraw(remote, rmiContext);
				if (!ret)
				{
					base.core.ShowNotImplementedRmiWarning(RmiName_P2PDraw);
				}
				if (enableStubProfiling)
				{
					AfterRmiSummary summary = new AfterRmiSummary();
					summary.rmiID = rmiID;
					summary.rmiName = RmiName_P2PDraw;
					summary.hostID = remote;
					summary.hostTag = hostTag;
					summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - startTimeMs;
					AfterRmiInvocation(summary);
				}
				break;
			}
			// For an ID not in this list, the offset is rewound and false is returned, leaving the
			// message as it was received.
			default:
				msg.ReadOffset = readOffsetOrg;
				return false;
			}
			// Reached only through a break from a matched case.
			return true;
		}
		/// <summary>
		/// Exposed as a property to match the base class's override, and returns the same
		/// Common.RmiIDList that Proxy's GetRmiIDList method returns.
		/// </summary>
		public override RmiID[] GetRmiIDList
		{
			get
			{
				return Common.RmiIDList;
			}
		}
	}
}
