/*
 * Checks the RMI wire format. One test sends a Command and a two-Poketmon team from one client to
 * another through a plain NetServer on loopback and compares what arrives. The other gives the
 * command reader a short message and expects it to throw. The assembly attribute makes all test
 * classes run one at a time, keeping tests that share the engine's static state apart.
 */
using System;
using System.Collections.Generic;
using Nettention.Proud;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class WireFormatTests
{
	static Poketmon Pkmon(int slot, string name, string type2)
	{
		return new Poketmon { slot = slot, id = 90 + slot, name = name, attack = 12, defense = 11, type1 = "water", type2 = type2,
			maxhp = 30, maxep = 100, qmove = "Tackle", cmove = "Icy Wind", hp = 17, ep = 45 };
	}

	[Fact]
	public void CommandAndTeamCrossFromPeerToPeerThroughTheServer()
	{
		NetServer server = new NetServer();
		server.Start(0);
		NetClient sender = Net.Connect(server);
		NetClient receiver = Net.Connect(server);
		Server_C2C_Test_ForCS.Proxy proxy = new Server_C2C_Test_ForCS.Proxy();
		Server_C2C_Test_ForCS.Stub stub = new Server_C2C_Test_ForCS.Stub();
		sender.AttachProxy(proxy);
		receiver.AttachStub(stub);
		Command command = null;
		List<Poketmon> team = null;
		HostID from = HostID.HostID_None;
		stub.P2PBehaviour = (remote, context, com) => { command = com; from = remote; return true; };
		stub.P2PFirstSync = (remote, context, list) => { team = list; return true; };

		// The empty and the "ice" type2 cover both a missing and a present second type.
		List<Poketmon> sent = new List<Poketmon> { Pkmon(0, "SHELLDER", ""), Pkmon(1, "Dewgong", "ice") };
		Assert.True(proxy.P2PBehaviour(receiver.GetLocalHostID(), RmiContext.ReliableSend, new Command(ECommand.Change, 3)));
		Assert.True(proxy.P2PFirstSync(receiver.GetLocalHostID(), RmiContext.ReliableSend, sent));
		// Only the receiver is pumped, since it alone must take in both messages.
		Net.Until(() => command != null && team != null, receiver);

		// The relayed message still names the sender as its origin.
		Assert.Equal(sender.GetLocalHostID(), from);
		Assert.Equal(ECommand.Change, command.action);
		Assert.Equal(3, command.changeSlot);
		// ToStringDetailed compares every field of each Poketmon, in order.
		Assert.Equal(sent.ConvertAll(p => p.ToStringDetailed()), team.ConvertAll(p => p.ToStringDetailed()));
		sender.Disconnect();
		receiver.Disconnect();
		server.Stop();
	}

	[Fact]
	public void CommandWhoseLengthClaimsMoreBytesThanFollowIsRefused()
	{
		Message message = new Message();
		// This scalar is read as a length of 9 bytes, more than the two ints written after it.
		message.WriteScalar(9);
		message.Write((int)ECommand.QMove);
		message.Write(0);
		Command command;
		Assert.ThrowsAny<Exception>(() => MarshalerCS.Read(message, out command));
	}
}
