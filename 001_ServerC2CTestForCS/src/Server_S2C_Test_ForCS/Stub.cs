/*
 * Receives the server-to-client RMI calls of a ProudNet interface and routes each one to a
 * replaceable handler. ProcessReceivedMessage reads the RmiID at the message's read position. For
 * each of six IDs it builds an RmiContext, unmarshals the arguments in a fixed order, optionally
 * reports the call and profiling summaries, then invokes the matching delegate field. Handlers
 * return true when they handle a call; the defaults return false, which only raises a
 * not-implemented warning. Unrecognised IDs restore the read offset and return false.
 */
namespace Server_S2C_Test_ForCS
{
	/// <summary>
	/// Derives from ProudNet's RmiStub, which supplies core, the notify and profiling switches, and
	/// the warning helpers used below.
	/// </summary>
	internal class Stub : Nettention.Proud.RmiStub
	{
		/// <summary>
		/// Every handler type takes the sending host and the call's context first, then the
		/// arguments in the order they are unmarshaled.
		/// </summary>
		public delegate bool FooDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, string server_msg);
		public delegate bool MatchP2PDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, Nettention.Proud.HostID gID, string duel_uuid, Nettention.Proud.HostID oppo_hid, string oppo_uuid, int random_seed);
		public delegate bool ServiceCancelDuelQueueDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int serviceid, bool succeeded);
		public delegate bool ServiceRequestDuelDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int serviceid, bool succeeded);
		public delegate bool SetGroupIDDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, Nettention.Proud.HostID gID);
		public delegate bool YouWinBecauseOpponentDisconnectDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext);

		/// <summary>
		/// Dispatch goes by these numbers alone, so a sender must write the same ID for a call to
		/// reach its handler.
		/// </summary>
		private const Nettention.Proud.RmiID RmiID_Foo = (Nettention.Proud.RmiID)6001;
		private const Nettention.Proud.RmiID RmiID_ServiceRequestDuel = (Nettention.Proud.RmiID)6002;
		private const Nettention.Proud.RmiID RmiID_ServiceCancelDuelQueue = (Nettention.Proud.RmiID)6003;
		private const Nettention.Proud.RmiID RmiID_SetGroupID = (Nettention.Proud.RmiID)6004;
		private const Nettention.Proud.RmiID RmiID_MatchP2P = (Nettention.Proud.RmiID)6005;
		private const Nettention.Proud.RmiID RmiID_YouWinBecauseOpponentDisconnect = (Nettention.Proud.RmiID)6006;
		private const string RmiName_Foo = "Foo";
		private const string RmiName_ServiceRequestDuel = "ServiceRequestDuel";
		private const string RmiName_ServiceCancelDuelQueue = "ServiceCancelDuelQueue";
		private const string RmiName_SetGroupID = "SetGroupID";
		private const string RmiName_MatchP2P = "MatchP2P";
		private const string RmiName_YouWinBecauseOpponentDisconnect = "YouWinBecauseOpponentDisconnect";
		/// <summary>
		/// The Foo case reports its name through this constant, which holds the same text as
		/// RmiName_Foo.
		/// </summary>
		private const string RmiName_First = "Foo";
		/// <summary>
		/// No-op defaults, so invoking the profiling hooks is valid even when nothing has been
		/// attached.
		/// </summary>
		public Nettention.Proud.RmiStub.AfterRmiInvocationDelegate AfterRmiInvocation = new Nettention.Proud.RmiStub.AfterRmiInvocationDelegate((Nettention.Proud.AfterRmiSummary summary) => { });
		public Nettention.Proud.RmiStub.BeforeRmiInvocationDelegate BeforeRmiInvocation = new Nettention.Proud.RmiStub.BeforeRmiInvocationDelegate((Nettention.Proud.BeforeRmiSummary summary) => { });

		/// <summary>
		/// Each default handler returns false, so a call with no handler assigned is still consumed
		/// but raises the not-implemented warning.
		/// </summary>
		public FooDelegate Foo = new FooDelegate((Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, string server_msg) => { return false; });
		public ServiceRequestDuelDelegate ServiceRequestDuel = new ServiceRequestDuelDelegate((Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int serviceid, bool succeeded) => { return false; });
		public ServiceCancelDuelQueueDelegate ServiceCancelDuelQueue = new ServiceCancelDuelQueueDelegate((Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int serviceid, bool succeeded) => { return false; });
		public SetGroupIDDelegate SetGroupID = new SetGroupIDDelegate((Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, Nettention.Proud.HostID gID) => { return false; });
		public MatchP2PDelegate MatchP2P = new MatchP2PDelegate((Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, Nettention.Proud.HostID gID, string duel_uuid, Nettention.Proud.HostID oppo_hid, string oppo_uuid, int random_seed) => { return false; });
		public YouWinBecauseOpponentDisconnectDelegate YouWinBecauseOpponentDisconnect = new YouWinBecauseOpponentDisconnectDelegate((Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext) => { return false; });

		/// <summary>
		/// It process the message whether it is RMI message or not. Return true if the message is RMI message. 
		/// </summary>
		public override bool ProcessReceivedMessage(Nettention.Proud.ReceivedMessage pa, object hostTag)
		{
			// The sender is read once and passed to the handler and to both profiling summaries.
			Nettention.Proud.HostID remoteHostID = pa.RemoteHostID;
			// An unknown sender is only warned about; processing continues.
			if (remoteHostID == Nettention.Proud.HostID.HostID_None)
			{
				ShowUnknownHostIDWarning(remoteHostID);
			}
			Nettention.Proud.Message __msg = pa.ReadOnlyMessage;
			// The starting offset is kept so the message can be left unread for another stub when
			// it is not one of these calls.
			int __msg_offset = __msg.ReadOffset;
			Nettention.Proud.RmiID __RmiID = default(Nettention.Proud.RmiID);
			// A message too short to hold an ID is handed back unread.
			if (__msg.Read(out __RmiID) == false)
			{
				__msg.ReadOffset = __msg_offset;
				return false;
			}

			switch (__RmiID)
			{
			case RmiID_Foo:
				{
					// Each case copies sender, relay, tag, encryption and compression details into
					// a fresh context for the handler.
					Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					// Foo carries a single string argument.
					string server_msg;
					Nettention.Proud.Marshaler.Read(__msg, out server_msg);
					// Called once every argument has been read, with the RMI name for its report.
					core.PostCheckReadMessage(__msg, RmiName_First);

					// The notify text ends each argument with a comma, e.g. "hello," for
					// server_msg "hello".
					if (enableNotifyCallFromStub)
					{
						string notifyMsg = string.Empty;
						notifyMsg += server_msg.ToString() + ",";
						NotifyCallFromStub(RmiID_Foo, RmiName_First, notifyMsg);
					}

					// When profiling is on, a summary naming the call, its sender and tag goes to
					// BeforeRmiInvocation ahead of the handler.
					if (enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary before = new Nettention.Proud.BeforeRmiSummary();
						before.rmiID = RmiID_Foo;
						before.rmiName = RmiName_First;
						before.hostID = remoteHostID;
						before.hostTag = hostTag;
						BeforeRmiInvocation(before);
					}
					// The start time is taken even when profiling is off; elapsed time is computed
					// and reported only when it is on.
					long beforeTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					bool __fastRet = Foo(remoteHostID, rmiContext, server_msg);
					// A false result only produces a warning; the message still counts as handled
					// and true is returned.
					if (!__fastRet)
						core.ShowNotImplementedRmiWarning(RmiName_First);

					// The after summary adds elapsed milliseconds, e.g. start 1000 and end 1004
					// give 4.
					if (enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary after = new Nettention.Proud.AfterRmiSummary();
						after.rmiID = RmiID_Foo;
						after.rmiName = RmiName_First;
						after.hostID = remoteHostID;
						after.hostTag = hostTag;
						long afterTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						after.elapsedTime = afterTime - beforeTime;
						AfterRmiInvocation(after);
					}
					// Returning true tells the caller this stub consumed the message.
					return true;
				}
			// Arguments are read as int serviceid, then bool succeeded; the sender must write them
			// in that order or the payload is misread.
			case RmiID_ServiceRequestDuel:
				{
					Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					int serviceid;
					Nettention.Proud.Marshaler.Read(__msg, out serviceid);
					bool succeeded;
					Nettention.Proud.Marshaler.Read(__msg, out succeeded);
					core.PostCheckReadMessage(__msg, RmiName_ServiceRequestDuel);

					if (enableNotifyCallFromStub)
					{
						// For serviceid 3 and succeeded true this yields "3,True,".
						string notifyMsg = string.Empty;
						notifyMsg += serviceid.ToString() + ",";
						notifyMsg += succeeded.ToString() + ",";
						NotifyCallFromStub(RmiID_ServiceRequestDuel, RmiName_ServiceRequestDuel, notifyMsg);
					}

					if (enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary before = new Nettention.Proud.BeforeRmiSummary();
						before.rmiID = RmiID_ServiceRequestDuel;
						before.rmiName = RmiName_ServiceRequestDuel;
						before.hostID = remoteHostID;
						before.hostTag = hostTag;
						BeforeRmiInvocation(before);
					}
					long beforeTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					// Runs whatever handler is assigned to ServiceRequestDuel, or the default that
					// returns false.
					bool __fastRet = ServiceRequestDuel(remoteHostID, rmiContext, serviceid, succeeded);
					if (!__fastRet)
						core.ShowNotImplementedRmiWarning(RmiName_ServiceRequestDuel);

					if (enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary after = new Nettention.Proud.AfterRmiSummary();
						after.rmiID = RmiID_ServiceRequestDuel;
						after.rmiName = RmiName_ServiceRequestDuel;
						after.hostID = remoteHostID;
						after.hostTag = hostTag;
						long afterTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						after.elapsedTime = afterTime - beforeTime;
						AfterRmiInvocation(after);
					}
					return true;
				}
			// Same payload layout and steps as ServiceRequestDuel, dispatched to
			// ServiceCancelDuelQueue.
			case RmiID_ServiceCancelDuelQueue:
				{
					Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					int serviceid;
					Nettention.Proud.Marshaler.Read(__msg, out serviceid);
					bool succeeded;
					Nettention.Proud.Marshaler.Read(__msg, out succeeded);
					core.PostCheckReadMessage(__msg, RmiName_ServiceCancelDuelQueue);

					if (enableNotifyCallFromStub)
					{
						string notifyMsg = string.Empty;
						notifyMsg += serviceid.ToString() + ",";
						notifyMsg += succeeded.ToString() + ",";
						NotifyCallFromStub(RmiID_ServiceCancelDuelQueue, RmiName_ServiceCancelDuelQueue, notifyMsg);
					}

					if (enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary before = new Nettention.Proud.BeforeRmiSummary();
						before.rmiID = RmiID_ServiceCancelDuelQueue;
						before.rmiName = RmiName_ServiceCancelDuelQueue;
						before.hostID = remoteHostID;
						before.hostTag = hostTag;
						BeforeRmiInvocation(before);
					}
					long beforeTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					bool __fastRet = ServiceCancelDuelQueue(remoteHostID, rmiContext, serviceid, succeeded);
					if (!__fastRet)
						core.ShowNotImplementedRmiWarning(RmiName_ServiceCancelDuelQueue);

					if (enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary after = new Nettention.Proud.AfterRmiSummary();
						after.rmiID = RmiID_ServiceCancelDuelQueue;
						after.rmiName = RmiName_ServiceCancelDuelQueue;
						after.hostID = remoteHostID;
						after.hostTag = hostTag;
						long afterTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						after.elapsedTime = afterTime - beforeTime;
						AfterRmiInvocation(after);
					}
					return true;
				}
			case RmiID_SetGroupID:
				{
					Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					// SetGroupID carries one HostID; its own ToString supplies the notify text.
					Nettention.Proud.HostID gID;
					Nettention.Proud.Marshaler.Read(__msg, out gID);
					core.PostCheckReadMessage(__msg, RmiName_SetGroupID);

					if (enableNotifyCallFromStub)
					{
						string notifyMsg = string.Empty;
						notifyMsg += gID.ToString() + ",";
						NotifyCallFromStub(RmiID_SetGroupID, RmiName_SetGroupID, notifyMsg);
					}

					if (enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary before = new Nettention.Proud.BeforeRmiSummary();
						before.rmiID = RmiID_SetGroupID;
						before.rmiName = RmiName_SetGroupID;
						before.hostID = remoteHostID;
						before.hostTag = hostTag;
						BeforeRmiInvocation(before);
					}
					long beforeTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					bool __fastRet = SetGroupID(remoteHostID, rmiContext, gID);
					if (!__fastRet)
						core.ShowNotImplementedRmiWarning(RmiName_SetGroupID);

					if (enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary after = new Nettention.Proud.AfterRmiSummary();
						after.rmiID = RmiID_SetGroupID;
						after.rmiName = RmiName_SetGroupID;
						after.hostID = remoteHostID;
						after.hostTag = hostTag;
						long afterTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						after.elapsedTime = afterTime - beforeTime;
						AfterRmiInvocation(after);
					}
					return true;
				}
			case RmiID_MatchP2P:
				{
					Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					// MatchP2P reads five values in order: group ID, duel id string, opponent host
					// ID, opponent id string, random seed.
					Nettention.Proud.HostID gID;
					Nettention.Proud.Marshaler.Read(__msg, out gID);
					string duel_uuid;
					Nettention.Proud.Marshaler.Read(__msg, out duel_uuid);
					Nettention.Proud.HostID oppo_hid;
					Nettention.Proud.Marshaler.Read(__msg, out oppo_hid);
					string oppo_uuid;
					Nettention.Proud.Marshaler.Read(__msg, out oppo_uuid);
					int random_seed;
					Nettention.Proud.Marshaler.Read(__msg, out random_seed);
					// Checked only after the last value, the seed, has been read.
					core.PostCheckReadMessage(__msg, RmiName_MatchP2P);

					if (enableNotifyCallFromStub)
					{
						// The notify text lists all five values, each followed by a comma.
						string notifyMsg = string.Empty;
						notifyMsg += gID.ToString() + ",";
						notifyMsg += duel_uuid.ToString() + ",";
						notifyMsg += oppo_hid.ToString() + ",";
						notifyMsg += oppo_uuid.ToString() + ",";
						notifyMsg += random_seed.ToString() + ",";
						NotifyCallFromStub(RmiID_MatchP2P, RmiName_MatchP2P, notifyMsg);
					}

					if (enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary before = new Nettention.Proud.BeforeRmiSummary();
						before.rmiID = RmiID_MatchP2P;
						before.rmiName = RmiName_MatchP2P;
						before.hostID = remoteHostID;
						before.hostTag = hostTag;
						BeforeRmiInvocation(before);
					}
					long beforeTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					// The handler receives the five values in the order they were read.
					bool __fastRet = MatchP2P(remoteHostID, rmiContext, gID, duel_uuid, oppo_hid, oppo_uuid, random_seed);
					if (!__fastRet)
						core.ShowNotImplementedRmiWarning(RmiName_MatchP2P);

					if (enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary after = new Nettention.Proud.AfterRmiSummary();
						after.rmiID = RmiID_MatchP2P;
						after.rmiName = RmiName_MatchP2P;
						after.hostID = remoteHostID;
						after.hostTag = hostTag;
						long afterTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						after.elapsedTime = afterTime - beforeTime;
						AfterRmiInvocation(after);
					}
					return true;
				}
			case RmiID_YouWinBecauseOpponentDisconnect:
				{
					Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					// This call has no arguments, so the read is checked right after the ID and
					// the notify text stays empty.
					core.PostCheckReadMessage(__msg, RmiName_YouWinBecauseOpponentDisconnect);

					if (enableNotifyCallFromStub)
					{
						string notifyMsg = string.Empty;
						NotifyCallFromStub(RmiID_YouWinBecauseOpponentDisconnect, RmiName_YouWinBecauseOpponentDisconnect, notifyMsg);
					}

					if (enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary before = new Nettention.Proud.BeforeRmiSummary();
						before.rmiID = RmiID_YouWinBecauseOpponentDisconnect;
						before.rmiName = RmiName_YouWinBecauseOpponentDisconnect;
						before.hostID = remoteHostID;
						before.hostTag = hostTag;
						BeforeRmiInvocation(before);
					}
					long beforeTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					// The handler receives only the sender and context.
					bool __fastRet = YouWinBecauseOpponentDisconnect(remoteHostID, rmiContext);
					if (!__fastRet)
						core.ShowNotImplementedRmiWarning(RmiName_YouWinBecauseOpponentDisconnect);

					if (enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary after = new Nettention.Proud.AfterRmiSummary();
						after.rmiID = RmiID_YouWinBecauseOpponentDisconnect;
						after.rmiName = RmiName_YouWinBecauseOpponentDisconnect;
						after.hostID = remoteHostID;
						after.hostTag = hostTag;
						long afterTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						after.elapsedTime = afterTime - beforeTime;
						AfterRmiInvocation(after);
					}
					return true;
				}
			}

			// No case matched: restore the offset so the message is left as it arrived, and report
			// it as not handled.
			__msg.ReadOffset = __msg_offset;
			return false;
		}

		/// <summary>
		/// Gets all RMI IDs available in this stub class.
		/// </summary>
		public override Nettention.Proud.RmiID[] GetRmiIDList { get { return Common.RmiIDList; } }
	}

}
