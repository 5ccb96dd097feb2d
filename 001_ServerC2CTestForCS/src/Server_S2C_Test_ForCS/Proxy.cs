/*
 * Sends server-to-client RMIs. Each method builds a new Message, writes one of the Common IDs from
 * 6001 to 6006 first and then its arguments in parameter order, and passes the message to RmiSend
 * with the RMI name. Every RMI has a single-host overload, which wraps the HostID in a one-element
 * array, and a multi-host overload, which forwards the caller's array. These write sequences fix
 * each message's layout, so a receiver must read the same types in the same order. The class keeps
 * no state between calls beyond what it inherits from RmiProxy.
 */
#pragma warning disable 1591

namespace Server_S2C_Test_ForCS
{
	/// <summary>
	/// Each send reads base.core to set SimplePacketMode, so core has to be set before any method
	/// here runs.
	/// </summary>
	internal class Proxy : Nettention.Proud.RmiProxy
	{
		private const string RmiName_Foo = "Foo";
		private const string RmiName_ServiceRequestDuel = "ServiceRequestDuel";
		private const string RmiName_ServiceCancelDuelQueue = "ServiceCancelDuelQueue";
		private const string RmiName_SetGroupID = "SetGroupID";
		private const string RmiName_MatchP2P = "MatchP2P";
		private const string RmiName_YouWinBecauseOpponentDisconnect = "YouWinBecauseOpponentDisconnect";
		private const string RmiName_First = "Foo";
		
		public Proxy() {}
		
		/// <summary>
		/// Payload is the ID followed by a single string.
		/// </summary>
		public bool Foo(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,string server_msg)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			
			Nettention.Proud.RmiID __id = Common.Foo;
			// The ID always comes first; arguments follow it.
			__msg.Write(__id);
			
			Nettention.Proud.Marshaler.Write(__msg,server_msg);

			Nettention.Proud.HostID[] __remoteArray = new Nettention.Proud.HostID[1];
			__remoteArray[0] = remote;
			return RmiSend(__remoteArray,rmiContext,__msg,"Foo",Common.Foo);
		}
		
		public bool Foo(Nettention.Proud.HostID[] remotes,Nettention.Proud.RmiContext rmiContext,string server_msg)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			
			Nettention.Proud.RmiID __id = Common.Foo;
			__msg.Write(__id);
			
			Nettention.Proud.Marshaler.Write(__msg,server_msg);

			return RmiSend(remotes,rmiContext,__msg,"Foo",Common.Foo);
		}
		
		/// <summary>
		/// An int followed by a bool, the same shape that ServiceCancelDuelQueue sends.
		/// </summary>
		public bool ServiceRequestDuel(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,int serviceid,bool succeeded)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			
			Nettention.Proud.RmiID __id = Common.ServiceRequestDuel;
			__msg.Write(__id);
			
			Nettention.Proud.Marshaler.Write(__msg,serviceid);
			Nettention.Proud.Marshaler.Write(__msg,succeeded);

			Nettention.Proud.HostID[] __remoteArray = new Nettention.Proud.HostID[1];
			__remoteArray[0] = remote;
			return RmiSend(__remoteArray,rmiContext,__msg,Proxy.RmiName_ServiceRequestDuel,Common.ServiceRequestDuel);
		}
		
		public bool ServiceRequestDuel(Nettention.Proud.HostID[] remotes,Nettention.Proud.RmiContext rmiContext,int serviceid,bool succeeded)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			
			Nettention.Proud.RmiID __id = Common.ServiceRequestDuel;
			__msg.Write(__id);
			
			Nettention.Proud.Marshaler.Write(__msg,serviceid);
			Nettention.Proud.Marshaler.Write(__msg,succeeded);

			return RmiSend(remotes,rmiContext,__msg,Proxy.RmiName_ServiceRequestDuel,Common.ServiceRequestDuel);
		}
		
		public bool ServiceCancelDuelQueue(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,int serviceid,bool succeeded)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			
			Nettention.Proud.RmiID __id = Common.ServiceCancelDuelQueue;
			__msg.Write(__id);
			
			Nettention.Proud.Marshaler.Write(__msg,serviceid);
			Nettention.Proud.Marshaler.Write(__msg,succeeded);

			Nettention.Proud.HostID[] __remoteArray = new Nettention.Proud.HostID[1];
			__remoteArray[0] = remote;
			return RmiSend(__remoteArray,rmiContext,__msg,Proxy.RmiName_ServiceCancelDuelQueue,Common.ServiceCancelDuelQueue);
		}
		
		public bool ServiceCancelDuelQueue(Nettention.Proud.HostID[] remotes,Nettention.Proud.RmiContext rmiContext,int serviceid,bool succeeded)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			
			Nettention.Proud.RmiID __id = Common.ServiceCancelDuelQueue;
			__msg.Write(__id);
			
			Nettention.Proud.Marshaler.Write(__msg,serviceid);
			Nettention.Proud.Marshaler.Write(__msg,succeeded);

			return RmiSend(remotes,rmiContext,__msg,Proxy.RmiName_ServiceCancelDuelQueue,Common.ServiceCancelDuelQueue);
		}
		
		/// <summary>
		/// Sends a single HostID after the ID, marshalled like any other argument.
		/// </summary>
		public bool SetGroupID(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,Nettention.Proud.HostID gID)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			
			Nettention.Proud.RmiID __id = Common.SetGroupID;
			__msg.Write(__id);
			
			Nettention.Proud.Marshaler.Write(__msg,gID);

			Nettention.Proud.HostID[] __remoteArray = new Nettention.Proud.HostID[1];
			__remoteArray[0] = remote;
			return RmiSend(__remoteArray,rmiContext,__msg,Proxy.RmiName_SetGroupID,Common.SetGroupID);
		}
		
		public bool SetGroupID(Nettention.Proud.HostID[] remotes,Nettention.Proud.RmiContext rmiContext,Nettention.Proud.HostID gID)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			
			Nettention.Proud.RmiID __id = Common.SetGroupID;
			__msg.Write(__id);
			
			Nettention.Proud.Marshaler.Write(__msg,gID);

			return RmiSend(remotes,rmiContext,__msg,Proxy.RmiName_SetGroupID,Common.SetGroupID);
		}
		
		/// <summary>
		/// Five fields in a fixed order: group ID, duel_uuid, the opponent's HostID, oppo_uuid,
		/// random_seed. Any receiver must read them back in exactly this order.
		/// </summary>
		public bool MatchP2P(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,Nettention.Proud.HostID gID,string duel_uuid,Nettention.Proud.HostID oppo_hid,string oppo_uuid,int random_seed)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			
			Nettention.Proud.RmiID __id = Common.MatchP2P;
			__msg.Write(__id);
			
			Nettention.Proud.Marshaler.Write(__msg,gID);
			Nettention.Proud.Marshaler.Write(__msg,duel_uuid);
			Nettention.Proud.Marshaler.Write(__msg,oppo_hid);
			Nettention.Proud.Marshaler.Write(__msg,oppo_uuid);
			Nettention.Proud.Marshaler.Write(__msg,random_seed);

			Nettention.Proud.HostID[] __remoteArray = new Nettention.Proud.HostID[1];
			__remoteArray[0] = remote;
			return RmiSend(__remoteArray,rmiContext,__msg,Proxy.RmiName_MatchP2P,Common.MatchP2P);
		}
		
		public bool MatchP2P(Nettention.Proud.HostID[] remotes,Nettention.Proud.RmiContext rmiContext,Nettention.Proud.HostID gID,string duel_uuid,Nettention.Proud.HostID oppo_hid,string oppo_uuid,int random_seed)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			
			Nettention.Proud.RmiID __id = Common.MatchP2P;
			__msg.Write(__id);
			
			Nettention.Proud.Marshaler.Write(__msg,gID);
			Nettention.Proud.Marshaler.Write(__msg,duel_uuid);
			Nettention.Proud.Marshaler.Write(__msg,oppo_hid);
			Nettention.Proud.Marshaler.Write(__msg,oppo_uuid);
			Nettention.Proud.Marshaler.Write(__msg,random_seed);

			return RmiSend(remotes,rmiContext,__msg,Proxy.RmiName_MatchP2P,Common.MatchP2P);
		}
		
		/// <summary>
		/// Carries no arguments: the message is the RmiID alone, so the ID itself is the whole
		/// notification.
		/// </summary>
		public bool YouWinBecauseOpponentDisconnect(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			
			Nettention.Proud.RmiID __id = Common.YouWinBecauseOpponentDisconnect;
			__msg.Write(__id);
			

			Nettention.Proud.HostID[] __remoteArray = new Nettention.Proud.HostID[1];
			__remoteArray[0] = remote;
			return RmiSend(__remoteArray,rmiContext,__msg,Proxy.RmiName_YouWinBecauseOpponentDisconnect,Common.YouWinBecauseOpponentDisconnect);
		}
		
		/// <summary>
		/// Sends the same ID-only message to each host in remotes.
		/// </summary>
		public bool YouWinBecauseOpponentDisconnect(Nettention.Proud.HostID[] remotes,Nettention.Proud.RmiContext rmiContext)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			
			Nettention.Proud.RmiID __id = Common.YouWinBecauseOpponentDisconnect;
			__msg.Write(__id);
			

			return RmiSend(remotes,rmiContext,__msg,Proxy.RmiName_YouWinBecauseOpponentDisconnect,Common.YouWinBecauseOpponentDisconnect);
		}

		/// <summary>
		/// Returns the static Common.RmiIDList array itself rather than a copy.
		/// </summary>
		public override Nettention.Proud.RmiID[] GetRmiIDList()
		{
			return Server_S2C_Test_ForCS.Common.RmiIDList;
		}
	}
}
#pragma warning restore 1591
