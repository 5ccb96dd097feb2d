/*
 * Builds and sends the outgoing calls. Each method creates a Message, copies the core's
 * simple-packet setting into it, writes the call's RmiID, marshals any arguments and passes the
 * buffer to RmiSend. RmiSend also gets the call's name constant and the ID. Every call comes in
 * two overloads: one for a single host, which it wraps in a one-element array, and one for an
 * array of hosts. Stub.ProcessReceivedMessage reads the arguments back in the same order they are
 * written here, so a change to one side's order or types must be made on the other side too.
 */
using Nettention.Proud;
using System.Collections.Generic;
using UnityEngine;

namespace Server_C2C_Test_ForCS
{
    class Proxy : RmiProxy
	{
		/// <summary>
		/// Name strings passed to RmiSend next to each ID. Stub keeps identical strings for its
		/// warnings, notifications and profiling summaries.
		/// </summary>
		private const string RmiName_qoo = "qoo";
		private const string RmiName_P2PFirstSync = "P2PFirstSync";
		private const string RmiName_P2PSurrender = "P2PSurrender";
		private const string RmiName_P2PBehaviour = "P2PBehaviour";
		private const string RmiName_P2PWin = "P2PWin";
		private const string RmiName_P2PLose = "P2PLose";
		private const string RmiName_P2PDraw = "P2PDraw";
		private const string RmiName_First = "qoo";
		public bool qoo(HostID remote, RmiContext rmiContext, string test)
		{
			Message msg = new Message();
            // The mode is set before the first Write, so it is already in place for the ID and
            // every argument written after it.
            msg.SimplePacketMode = base.core.IsSimplePacketMode();
			// The ID is always the first thing in the message, because the receiver switches on it
			// before reading anything else. The Stub switches on the same Common IDs.
			RmiID rmiID = Common.qoo;
			msg.Write(rmiID);
			// The string goes right after the ID. Stub reads it back with Marshaler.Read at the
			// same position.
			Marshaler.Write(msg, test);
			// The single remote is wrapped in a one-element array, so both overloads share one
			// RmiSend path. The method returns whatever RmiSend returns.
			return RmiSend(new HostID[1] { remote }, rmiContext, msg, RmiName_qoo, rmiID);
		}
		public bool qoo(HostID[] remotes, RmiContext rmiContext, string test)
		{
			Message msg = new Message();
            msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID rmiID = Common.qoo;
			msg.Write(rmiID);
		    Marshaler.Write(msg, test);
			return RmiSend(remotes, rmiContext, msg, RmiName_qoo, rmiID);
		}

		public bool P2PFirstSync(HostID remote, RmiContext rmiContext, List<Poketmon> lsPoket)
		{
			Message msg = new Message();
            msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID rmiID = Common.P2PFirstSync;
			msg.Write(rmiID);
			// MarshalerCS, not Marshaler, handles List<Poketmon> and Command. Stub reads these
			// with MarshalerCS.Read straight after the ID, so the two serializers must agree.
			MarshalerCS.Write(msg, lsPoket);
			return RmiSend(new HostID[1] { remote }, rmiContext, msg, RmiName_P2PFirstSync, rmiID);
		}
		public bool P2PFirstSync(HostID[] remotes, RmiContext rmiContext, List<Poketmon> lsPoket)
		{
			Message msg = new Message();
            msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID rmiID = Common.P2PFirstSync;
			msg.Write(rmiID);
			MarshalerCS.Write(msg, lsPoket);
			return RmiSend(remotes, rmiContext, msg, RmiName_P2PFirstSync, rmiID);
		}
		/// <summary>
		/// Calls without arguments send only the ID. Stub reads nothing more for these IDs before
		/// it runs its post-read check.
		/// </summary>
		public bool P2PSurrender(HostID remote, RmiContext rmiContext)
		{
			Message msg = new Message();
            msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID rmiID = Common.P2PSurrender;
			msg.Write(rmiID);
			return RmiSend(new HostID[1] { remote }, rmiContext, msg, RmiName_P2PSurrender, rmiID);
		}
		public bool P2PSurrender(HostID[] remotes, RmiContext rmiContext)
		{
			Message msg = new Message();
            msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID rmiID = Common.P2PSurrender;
			msg.Write(rmiID);
			return RmiSend(remotes, rmiContext, msg, RmiName_P2PSurrender, rmiID);
		}
		public bool P2PBehaviour(HostID remote, RmiContext rmiContext, Command com)
		{
			Message msg = new Message();
            msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID rmiID = Common.P2PBehaviour;
			msg.Write(rmiID);
			// The Command is the only payload after the ID, written with MarshalerCS to match the
			// Stub's read.
			MarshalerCS.Write(msg, com);
			return RmiSend(new HostID[1] { remote }, rmiContext, msg, RmiName_P2PBehaviour, rmiID);
		}
		public bool P2PBehaviour(HostID[] remotes, RmiContext rmiContext, Command com)
		{
			Message msg = new Message();
            msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID rmiID = Common.P2PBehaviour;
			msg.Write(rmiID);
			MarshalerCS.Write(msg, com);
			return RmiSend(remotes, rmiContext, msg, RmiName_P2PBehaviour, rmiID);
		}
		public bool P2PWin(HostID remote, RmiContext rmiContext)
		{
			Message msg = new Message();
            msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID rmiID = Common.P2PWin;
			msg.Write(rmiID);
			return RmiSend(new HostID[1] { remote }, rmiContext, msg, RmiName_P2PWin, rmiID);
		}
		public bool P2PWin(HostID[] remotes, RmiContext rmiContext)
		{
			Message msg = new Message();
            msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID rmiID = Common.P2PWin;
			msg.Write(rmiID);
			return RmiSend(remotes, rmiContext, msg, RmiName_P2PWin, rmiID);
		}
		public bool P2PLose(HostID remote, RmiContext rmiContext)
		{
			Message msg = new Message();
            msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID rmiID = Common.P2PLose;
			msg.Write(rmiID);
			return RmiSend(new HostID[1] { remote }, rmiContext, msg, RmiName_P2PLose, rmiID);
		}
		public bool P2PLose(HostID[] remotes, RmiContext rmiContext)
		{
			Message msg = new Message();
            msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID rmiID = Common.P2PLose;
			msg.Write(rmiID);
			return RmiSend(remotes, rmiContext, msg, RmiName_P2PLose, rmiID);
		}
		public bool P2PDraw(HostID remote, RmiContext rmiContext)
		{
			Message msg = new Message();
            msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID rmiID = Common.P2PDraw;
			msg.Write(rmiID);
			return RmiSend(new HostID[1] { remote }, rmiContext, msg, RmiName_P2PDraw, rmiID);
		}
		public bool P2PDraw(HostID[] remotes, RmiContext rmiContext)
		{
			Message msg = new Message();
            msg.SimplePacketMode = base.core.IsSimplePacketMode();
			RmiID rmiID = Common.P2PDraw;
			msg.Write(rmiID);
			return RmiSend(remotes, rmiContext, msg, RmiName_P2PDraw, rmiID);
		}
		/// <summary>
		/// Returns Common.RmiIDList, the same array that Stub's GetRmiIDList property returns, so
		/// both sides register the same IDs.
		/// </summary>
		public override RmiID[] GetRmiIDList()
		{
			return Common.RmiIDList;
		}
	}
}
