/*
 * Defines the client-to-server RMI pair: Proxy turns each call into a Message and sends it, and
 * Stub turns received Messages back into calls on handler delegates that can be assigned. Each
 * Proxy method creates a fresh Message, writes the RmiID first and then each argument in parameter
 * order, and hands it to RmiSend; the single-host overload wraps its HostID in a one-element
 * array. Stub.ProcessReceivedMessage reads the RmiID, reads the same arguments in the same order,
 * and invokes the matching delegate. Changing a parameter list therefore means changing the write
 * sequence and the read sequence together. Both classes report Common.RmiIDList as their set of
 * IDs.
 */
#pragma warning disable 1591

namespace Server_C2S_Test_ForCS
{
	/// <summary>
	/// Sending side; each send dereferences base.core to choose the packet mode, so core has to be
	/// set before any method here is called.
	/// </summary>
	internal class Proxy : Nettention.Proud.RmiProxy
	{
		private const string RmiName_Foo = "Foo";
		private const string RmiName_ServiceRequestDuel = "ServiceRequestDuel";
		private const string RmiName_ServiceCancelDuelQueue = "ServiceCancelDuelQueue";
		private const string RmiName_First = "Foo";
		
		public Proxy() {}
		
		/// <summary>
		/// Payload is the RmiID followed by one int; the result is whatever RmiSend returns for the
		/// one-element target array.
		/// </summary>
		public bool Foo(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,int enum_id)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			// Read from the core on every call, so each message follows the core's current mode
			// rather than a value fixed when the proxy was built.
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			
			Nettention.Proud.RmiID __id = Common.Foo;
			// The ID must be written before any argument, because the stub reads it first and
			// dispatches on it.
			__msg.Write(__id);
			
			Nettention.Proud.Marshaler.Write(__msg,enum_id);

			Nettention.Proud.HostID[] __remoteArray = new Nettention.Proud.HostID[1];
			__remoteArray[0] = remote;
			return RmiSend(__remoteArray,rmiContext,__msg,"Foo",Common.Foo);
		}
		
		/// <summary>
		/// Multi-host overload: the array goes to RmiSend as given; this method neither copies it
		/// nor checks it for null or empty.
		/// </summary>
		public bool Foo(Nettention.Proud.HostID[] remotes,Nettention.Proud.RmiContext rmiContext,int enum_id)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			
			Nettention.Proud.RmiID __id = Common.Foo;
			__msg.Write(__id);
			
			Nettention.Proud.Marshaler.Write(__msg,enum_id);

			return RmiSend(remotes,rmiContext,__msg,"Foo",Common.Foo);
		}
		
		/// <summary>
		/// Writes five arguments in this order: serviceid, my_uuid, nation, level, wanna_uuid.
		/// Stub's ServiceRequestDuel case reads them back in exactly this order, so reordering one
		/// side without the other would misread every field.
		/// </summary>
		public bool ServiceRequestDuel(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,int serviceid,string my_uuid,string nation,int level,string wanna_uuid)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			
			Nettention.Proud.RmiID __id = Common.ServiceRequestDuel;
			__msg.Write(__id);
			
			Nettention.Proud.Marshaler.Write(__msg,serviceid);
			Nettention.Proud.Marshaler.Write(__msg,my_uuid);
			Nettention.Proud.Marshaler.Write(__msg,nation);
			Nettention.Proud.Marshaler.Write(__msg,level);
			Nettention.Proud.Marshaler.Write(__msg,wanna_uuid);

			Nettention.Proud.HostID[] __remoteArray = new Nettention.Proud.HostID[1];
			__remoteArray[0] = remote;
			return RmiSend(__remoteArray,rmiContext,__msg,Proxy.RmiName_ServiceRequestDuel,Common.ServiceRequestDuel);
		}
		
		public bool ServiceRequestDuel(Nettention.Proud.HostID[] remotes,Nettention.Proud.RmiContext rmiContext,int serviceid,string my_uuid,string nation,int level,string wanna_uuid)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			
			Nettention.Proud.RmiID __id = Common.ServiceRequestDuel;
			__msg.Write(__id);
			
			Nettention.Proud.Marshaler.Write(__msg,serviceid);
			Nettention.Proud.Marshaler.Write(__msg,my_uuid);
			Nettention.Proud.Marshaler.Write(__msg,nation);
			Nettention.Proud.Marshaler.Write(__msg,level);
			Nettention.Proud.Marshaler.Write(__msg,wanna_uuid);

			return RmiSend(remotes,rmiContext,__msg,Proxy.RmiName_ServiceRequestDuel,Common.ServiceRequestDuel);
		}
		
		/// <summary>
		/// Carries serviceid then my_uuid, matching the two reads in Stub's ServiceCancelDuelQueue
		/// case.
		/// </summary>
		public bool ServiceCancelDuelQueue(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,int serviceid,string my_uuid)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			
			Nettention.Proud.RmiID __id = Common.ServiceCancelDuelQueue;
			__msg.Write(__id);
			
			Nettention.Proud.Marshaler.Write(__msg,serviceid);
			Nettention.Proud.Marshaler.Write(__msg,my_uuid);

			Nettention.Proud.HostID[] __remoteArray = new Nettention.Proud.HostID[1];
			__remoteArray[0] = remote;
			return RmiSend(__remoteArray,rmiContext,__msg,Proxy.RmiName_ServiceCancelDuelQueue,Common.ServiceCancelDuelQueue);
		}
		
		public bool ServiceCancelDuelQueue(Nettention.Proud.HostID[] remotes,Nettention.Proud.RmiContext rmiContext,int serviceid,string my_uuid)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			
			Nettention.Proud.RmiID __id = Common.ServiceCancelDuelQueue;
			__msg.Write(__id);
			
			Nettention.Proud.Marshaler.Write(__msg,serviceid);
			Nettention.Proud.Marshaler.Write(__msg,my_uuid);

			return RmiSend(remotes,rmiContext,__msg,Proxy.RmiName_ServiceCancelDuelQueue,Common.ServiceCancelDuelQueue);
		}

		/// <summary>
		/// Returns the shared static array itself, not a copy, so Stub sees any change made to its
		/// elements.
		/// </summary>
		public override Nettention.Proud.RmiID[] GetRmiIDList()
		{
			return Server_C2S_Test_ForCS.Common.RmiIDList;
		}
	}

	/// <summary>
	/// Receiving side: each RMI is a public delegate field that application code replaces with its
	/// handler. The defaults return false, which ProcessReceivedMessage reports through
	/// ShowNotImplementedRmiWarning.
	/// </summary>
	internal class Stub : Nettention.Proud.RmiStub
	{
		private const string RmiName_Foo = "Foo";
		private const string RmiName_ServiceRequestDuel = "ServiceRequestDuel";
		private const string RmiName_ServiceCancelDuelQueue = "ServiceCancelDuelQueue";
		private const string RmiName_First = "Foo";
		
		public delegate bool FooDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int enum_id );
		public delegate bool ServiceRequestDuelDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int serviceid, string my_uuid, string nation, int level, string wanna_uuid );
		public delegate bool ServiceCancelDuelQueueDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int serviceid, string my_uuid );

		public FooDelegate Foo = new FooDelegate(
			(
			Nettention.Proud.HostID remote
			,Nettention.Proud.RmiContext rmiContext
			,int enum_id
			)=>{return false;}
			);
		
		public ServiceRequestDuelDelegate ServiceRequestDuel = new ServiceRequestDuelDelegate(
			(
			Nettention.Proud.HostID remote
			,Nettention.Proud.RmiContext rmiContext
			,int serviceid
			,string my_uuid
			,string nation
			,int level
			,string wanna_uuid
			)=>{return false;}
			);
		
		public ServiceCancelDuelQueueDelegate ServiceCancelDuelQueue = new ServiceCancelDuelQueueDelegate(
			(
			Nettention.Proud.HostID remote
			,Nettention.Proud.RmiContext rmiContext
			,int serviceid
			,string my_uuid
			)=>{return false;}
			);
		
		/// <summary>
		/// Profiling hooks are called only while enableStubProfiling is set; the defaults do
		/// nothing.
		/// </summary>
		public Nettention.Proud.RmiStub.BeforeRmiInvocationDelegate BeforeRmiInvocation = new Nettention.Proud.RmiStub.BeforeRmiInvocationDelegate(
			(Nettention.Proud.BeforeRmiSummary summary)=>{}
			);
		public Nettention.Proud.RmiStub.AfterRmiInvocationDelegate AfterRmiInvocation = new Nettention.Proud.RmiStub.AfterRmiInvocationDelegate(
			(Nettention.Proud.AfterRmiSummary summary)=>{}
			);
		
		/// <summary>
		/// Returns true only when the RmiID matches one of the three cases below. If the ID cannot
		/// be read or is unknown, the read offset is restored and false is returned, leaving the
		/// message as it was received.
		/// </summary>
		public override bool ProcessReceivedMessage(Nettention.Proud.ReceivedMessage pa, object hostTag)
		{
			Nettention.Proud.HostID remote = pa.RemoteHostID;                        
			// An unknown sender only triggers a warning; processing continues with HostID_None as
			// the remote.
			if(remote == Nettention.Proud.HostID.HostID_None)
			{
				base.ShowUnknownHostIDWarning(remote);
			}
			
			Nettention.Proud.Message __msg = pa.ReadOnlyMessage;
			// Saved so the ID read can be undone when this stub does not handle the message.
			int __pos = __msg.ReadOffset;
			Nettention.Proud.RmiID __id = Nettention.Proud.RmiID.RmiID_None;
			if (!__msg.Read(out __id))
			{
				__msg.ReadOffset = __pos;
				return false;
			}
			switch((int)__id)
			{
				case (int)Common.Foo:
				{
					// The context given to the handler carries this message's own transport
					// details: sender, relay flag, host tag, encryption mode and compression mode.
					Nettention.Proud.RmiContext __ctx = new Nettention.Proud.RmiContext();
					__ctx.sentFrom = pa.RemoteHostID;
					__ctx.relayed = pa.IsRelayed;
					__ctx.hostTag = hostTag;
					__ctx.encryptMode = pa.EncryptMode;
					__ctx.compressMode = pa.CompressMode;

					int enum_id=0;
					Nettention.Proud.Marshaler.Read(__msg, out enum_id);
					
					
					// Called once every argument of this RMI has been read, with the RMI name.
					base.core.PostCheckReadMessage(__msg,"Foo");
					if (enableNotifyCallFromStub) 
					{
						string __stringOfParams = string.Empty;
						// Each parameter is followed by a comma, so enum_id 7 gives "7,".
						__stringOfParams += enum_id.ToString() + ",";
						NotifyCallFromStub(Common.Foo,RmiName_Foo,__stringOfParams);
					}
					
					if (enableStubProfiling) 
					{   
						Nettention.Proud.BeforeRmiSummary _beforeRmiSummary = new Nettention.Proud.BeforeRmiSummary();
						_beforeRmiSummary.rmiID = Common.Foo;
						_beforeRmiSummary.rmiName = RmiName_Foo;
						_beforeRmiSummary.hostID = remote;
						_beforeRmiSummary.hostTag = hostTag;
						BeforeRmiInvocation(_beforeRmiSummary);
					}
					// Timing starts after BeforeRmiInvocation, so elapsedTime covers the handler
					// and any not-implemented warning but not the before-hook. For example, a
					// begin of 1000 ms and an end of 1012 ms gives 12.
					long __beginTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					bool __ret = Foo(remote,__ctx,enum_id);
								
					// A false result, including the one from the default delegate, only logs a
					// warning. The case still returns true because the message was recognised and
					// consumed.
					if(!__ret)
					{
						base.core.ShowNotImplementedRmiWarning(RmiName_Foo);
					}
					if (enableStubProfiling) 
					{   
						Nettention.Proud.AfterRmiSummary _afterRmiSummary = new Nettention.Proud.AfterRmiSummary();
						_afterRmiSummary.rmiID = Common.Foo;
						_afterRmiSummary.rmiName = RmiName_Foo;
						_afterRmiSummary.hostID = remote;
						_afterRmiSummary.hostTag = hostTag;
						_afterRmiSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __beginTime;
						AfterRmiInvocation(_afterRmiSummary);
					}
					return true;
				}
				case (int)Common.ServiceRequestDuel:
				{
					Nettention.Proud.RmiContext __ctx = new Nettention.Proud.RmiContext();
					__ctx.sentFrom = pa.RemoteHostID;
					__ctx.relayed = pa.IsRelayed;
					__ctx.hostTag = hostTag;
					__ctx.encryptMode = pa.EncryptMode;
					__ctx.compressMode = pa.CompressMode;

					int serviceid=0;
					// The read order mirrors Proxy.ServiceRequestDuel's writes: serviceid,
					// my_uuid, nation, level, wanna_uuid.
					Nettention.Proud.Marshaler.Read(__msg, out serviceid);
					
					string my_uuid=""; 
					Nettention.Proud.Marshaler.Read(__msg, out my_uuid);
					
					string nation=""; 
					Nettention.Proud.Marshaler.Read(__msg, out nation);
					
					int level=0;
					Nettention.Proud.Marshaler.Read(__msg, out level);
					
					string wanna_uuid=""; 
					Nettention.Proud.Marshaler.Read(__msg, out wanna_uuid);

					base.core.PostCheckReadMessage(__msg,RmiName_ServiceRequestDuel);
					if (enableNotifyCallFromStub) 
					{
						string __stringOfParams = string.Empty;
						// For example, serviceid 2, my_uuid "a", nation "b", level 5 and
						// wanna_uuid "c" build "2,a,b,5,c,".
						__stringOfParams += serviceid.ToString() + ",";
						__stringOfParams += my_uuid.ToString() + ",";
						__stringOfParams += nation.ToString() + ",";
						__stringOfParams += level.ToString() + ",";
						__stringOfParams += wanna_uuid.ToString() + ",";
						NotifyCallFromStub(Common.ServiceRequestDuel,RmiName_ServiceRequestDuel,__stringOfParams);
					}
					
					if (enableStubProfiling) 
					{   
						Nettention.Proud.BeforeRmiSummary _beforeRmiSummary = new Nettention.Proud.BeforeRmiSummary();
						_beforeRmiSummary.rmiID = Common.ServiceRequestDuel;
						_beforeRmiSummary.rmiName = RmiName_ServiceRequestDuel;
						_beforeRmiSummary.hostID = remote;
						_beforeRmiSummary.hostTag = hostTag;
						BeforeRmiInvocation(_beforeRmiSummary);
					}
					long __beginTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					bool __ret = ServiceRequestDuel(remote,__ctx,serviceid,my_uuid,nation,level,wanna_uuid);
								
					if(!__ret)
					{
						base.core.ShowNotImplementedRmiWarning(RmiName_ServiceRequestDuel);
					}
					if (enableStubProfiling) 
					{   
						Nettention.Proud.AfterRmiSummary _afterRmiSummary = new Nettention.Proud.AfterRmiSummary();
						_afterRmiSummary.rmiID = Common.ServiceRequestDuel;
						_afterRmiSummary.rmiName = RmiName_ServiceRequestDuel;
						_afterRmiSummary.hostID = remote;
						_afterRmiSummary.hostTag = hostTag;
						_afterRmiSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __beginTime;
						AfterRmiInvocation(_afterRmiSummary);
					}
					return true;
				}
				case (int)Common.ServiceCancelDuelQueue:
				{
					Nettention.Proud.RmiContext __ctx = new Nettention.Proud.RmiContext();
					__ctx.sentFrom = pa.RemoteHostID;
					__ctx.relayed = pa.IsRelayed;
					__ctx.hostTag = hostTag;
					__ctx.encryptMode = pa.EncryptMode;
					__ctx.compressMode = pa.CompressMode;

					int serviceid=0;
					// Two reads, serviceid then my_uuid, in the order Proxy.ServiceCancelDuelQueue
					// writes them.
					Nettention.Proud.Marshaler.Read(__msg, out serviceid);
					
					string my_uuid=""; 
					Nettention.Proud.Marshaler.Read(__msg, out my_uuid);

					base.core.PostCheckReadMessage(__msg,RmiName_ServiceCancelDuelQueue);
					if (enableNotifyCallFromStub) 
					{
						string __stringOfParams = string.Empty;
						__stringOfParams += serviceid.ToString() + ",";
						__stringOfParams += my_uuid.ToString() + ",";
						NotifyCallFromStub(Common.ServiceCancelDuelQueue,RmiName_ServiceCancelDuelQueue,__stringOfParams);
					}
					
					if (enableStubProfiling) 
					{   
						Nettention.Proud.BeforeRmiSummary _beforeRmiSummary = new Nettention.Proud.BeforeRmiSummary();
						_beforeRmiSummary.rmiID = Common.ServiceCancelDuelQueue;
						_beforeRmiSummary.rmiName = RmiName_ServiceCancelDuelQueue;
						_beforeRmiSummary.hostID = remote;
						_beforeRmiSummary.hostTag = hostTag;
						BeforeRmiInvocation(_beforeRmiSummary);
					}
					long __beginTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					bool __ret = ServiceCancelDuelQueue(remote,__ctx,serviceid,my_uuid);
								
					if(!__ret)
					{
						base.core.ShowNotImplementedRmiWarning(RmiName_ServiceCancelDuelQueue);
					}
					if (enableStubProfiling) 
					{   
						Nettention.Proud.AfterRmiSummary _afterRmiSummary = new Nettention.Proud.AfterRmiSummary();
						_afterRmiSummary.rmiID = Common.ServiceCancelDuelQueue;
						_afterRmiSummary.rmiName = RmiName_ServiceCancelDuelQueue;
						_afterRmiSummary.hostID = remote;
						_afterRmiSummary.hostTag = hostTag;
						_afterRmiSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __beginTime;
						AfterRmiInvocation(_afterRmiSummary);
					}
					return true;
				}
				default:
				{
					// Unrecognised ID: rewinding to the saved offset leaves the message readable
					// from its ID again, and the false below reports it as not handled.
					__msg.ReadOffset = __pos;
					break;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Unlike Proxy, this class exposes the list as a property, backed by the same static
		/// array.
		/// </summary>
		public override Nettention.Proud.RmiID[] GetRmiIDList { get { return Server_C2S_Test_ForCS.Common.RmiIDList; } }
	}
}
#pragma warning restore 1591
