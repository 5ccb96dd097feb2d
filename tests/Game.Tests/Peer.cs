/*
 * A scripted opponent on its own NetClient. It sends through proxies and records every incoming
 * RMI by name in received through stubs, keeping the payload in its fields. The constructor
 * attaches all handlers before connecting, then pumps the server until the connection exists, so
 * Queue works right away. Fields change only while something calls client.FrameMove, which
 * Online.Until does for the peers passed to it.
 */
using System.Collections.Generic;
using Nettention.Proud;

// A second player speaking the generated RMIs over its own NetClient, beside a DuelServer on loopback.
class Peer
{
	public readonly NetClient client;
	readonly Server_C2S_Test_ForCS.Proxy c2s = new Server_C2S_Test_ForCS.Proxy();
	readonly Server_S2C_Test_ForCS.Stub s2c = new Server_S2C_Test_ForCS.Stub();
	public readonly Server_C2C_Test_ForCS.Proxy c2c = new Server_C2C_Test_ForCS.Proxy();
	/// <summary>
	/// Receives the C2C messages the game sends to this peer.
	/// </summary>
	readonly Server_C2C_Test_ForCS.Stub fromPeer = new Server_C2C_Test_ForCS.Stub();
	public readonly List<string> received = new List<string>();
	/// <summary>
	/// The game's HostID, set from MatchP2P and used as the target of every c2c send.
	/// </summary>
	public HostID opponent;
	public string duelID;
	public string opponentName;
	public int seed;
	public List<Poketmon> team;
	/// <summary>
	/// Holds only the last command; tests set it to null to detect the next one.
	/// </summary>
	public Command command;

	public Peer(DuelServer server)
	{
		client = new NetClient();
		client.AttachProxy(c2s);
		client.AttachStub(s2c);
		client.AttachProxy(c2c);
		client.AttachStub(fromPeer);
		// Each handler returns true through Got, marking the RMI as handled.
		s2c.ServiceRequestDuel = (remote, context, serviceid, succeeded) => Got("ServiceRequestDuel " + succeeded);
		s2c.YouWinBecauseOpponentDisconnect = (remote, context) => Got("YouWinBecauseOpponentDisconnect");
		s2c.MatchP2P = (remote, context, group, duel, oppo, oppoName, randomSeed) =>
		{
			opponent = oppo;
			duelID = duel;
			opponentName = oppoName;
			seed = randomSeed;
			return Got("MatchP2P");
		};
		fromPeer.P2PFirstSync = (remote, context, list) => { team = list; return Got("P2PFirstSync"); };
		fromPeer.P2PBehaviour = (remote, context, com) => { command = com; return Got("P2PBehaviour"); };
		fromPeer.P2PWin = (remote, context) => Got("P2PWin");
		fromPeer.P2PLose = (remote, context) => Got("P2PLose");
		fromPeer.P2PDraw = (remote, context) => Got("P2PDraw");
		client.Connect("127.0.0.1", server.Port);
		// Blocks until the server has accepted this client.
		Online.Until(client.HasServerConnection, server);
	}

	bool Got(string what)
	{
		received.Add(what);
		return true;
	}

	/// <summary>
	/// Requests a duel under the given name, with service 0, region "kr" and level 9.
	/// </summary>
	public void Queue(string me, string wanna) { c2s.ServiceRequestDuel(HostID.HostID_Server, RmiContext.ReliableSend, 0, me, "kr", 9, wanna); }
}

static class Online
{
	// Pumps the server, the peers and the game's frames until the condition holds.
	public static void Until(System.Func<bool> condition, DuelServer server, params Peer[] peers)
	{
		// One round pumps both network sides and then advances the game by one frame, so messages
		// and game logic move forward in step.
		Net.Until(condition, () =>
		{
			server.FrameMove();
			foreach (Peer peer in peers)
				peer.client.FrameMove();
			UnityEngine.Engine.RunFrame(Play.Delta);
		}, 15000);
	}

	// A short while in which nothing more is expected to come.
	public static void Settle(DuelServer server, params Peer[] peers)
	{
		// The condition counts its own calls, so the wait ends after about fifty rounds instead of
		// on any event.
		int rounds = 0;
		Until(() => ++rounds > 50, server, peers);
	}

	public static DuelServer Server()
	{
		// Resets the engine before each server starts, so no game state carries over from an
		// earlier test.
		UnityEngine.Engine.Reset();
		DuelServer server = new DuelServer();
		server.Start(0);
		return server;
	}
}
