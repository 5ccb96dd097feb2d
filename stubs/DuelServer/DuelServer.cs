// Stand-in for the game server (written for this project): it queues duel requests, pairs two of them
// into a Duel, tells both sides of the match, and tells the side left behind when its opponent leaves.
// It listens on loopback only: the first argument is the port, by default the one the game connects to.
using System;
using System.Collections.Generic;
using System.Threading;
using Nettention.Proud;
using Protocol;

public class DuelServer
{
	// scProudNetClient's serverPort.
	public const int DefaultPort = 35475;

	class Waiting
	{
		public HostID host;
		public RequestDuel request;
	}

	readonly NetServer mServer = new NetServer();
	readonly Server_C2S_Test_ForCS.Stub mC2SStub = new Server_C2S_Test_ForCS.Stub();
	readonly Server_S2C_Test_ForCS.Proxy mS2CProxy = new Server_S2C_Test_ForCS.Proxy();
	readonly List<Waiting> mQueue = new List<Waiting>();
	readonly Dictionary<HostID, HostID> mOpponents = new Dictionary<HostID, HostID>();
	readonly Random mRandom = new Random();

	public int Port { get { return mServer.Port; } }

	public static void Main(string[] args)
	{
		DuelServer server = new DuelServer();
		server.Start(args.Length > 0 ? int.Parse(args[0]) : DefaultPort);
		while (true)
		{
			server.FrameMove();
			Thread.Sleep(5);
		}
	}

	public void Start(int port)
	{
		mServer.AttachStub(mC2SStub);
		mServer.AttachProxy(mS2CProxy);
		mC2SStub.ServiceRequestDuel = ServiceRequestDuel;
		mServer.ClientJoinHandler = host => Log(host + " joined");
		mServer.ClientLeaveHandler = ClientLeave;
		mServer.Start(port);
		Log("listening on 127.0.0.1:" + Port);
	}

	public void FrameMove() { mServer.FrameMove(); }

	public void Stop() { mServer.Stop(); }

	static void Log(string line) { Console.WriteLine("[DuelServer] " + line); }

	bool ServiceRequestDuel(HostID remote, RmiContext rmiContext, int serviceid, string my_uuid, string nation, int level, string wanna_uuid)
	{
		Log(remote + " asks for a duel: " + my_uuid + " (" + nation + ", level " + level + ") wants " + (wanna_uuid == "" ? "anyone" : wanna_uuid));
		mS2CProxy.ServiceRequestDuel(remote, RmiContext.ReliableSend, serviceid, true);
		Waiting request = new Waiting { host = remote, request = new RequestDuel { InstanceID = my_uuid, WannaTargetID = wanna_uuid } };
		Waiting other = mQueue.Find(w => Pairs(w.request, request.request));
		if (other == null)
		{
			mQueue.Add(request);
			Log(my_uuid + " waits in the queue");
			return true;
		}
		mQueue.Remove(other);
		Match(other, request);
		return true;
	}

	// Two requests pair when neither names anyone, or when each names the other.
	static bool Pairs(RequestDuel a, RequestDuel b)
	{
		if (string.IsNullOrEmpty(a.WannaTargetID) && string.IsNullOrEmpty(b.WannaTargetID))
			return true;
		return a.WannaTargetID == b.InstanceID && b.WannaTargetID == a.InstanceID;
	}

	void Match(Waiting a, Waiting b)
	{
		Duel duel = new Duel(a.request, b.request);
		HostID group = mServer.CreateP2PGroup();
		int seed = mRandom.Next();
		mOpponents[a.host] = b.host;
		mOpponents[b.host] = a.host;
		mS2CProxy.MatchP2P(a.host, RmiContext.ReliableSend, group, duel.DuelID, b.host, duel.Opponent.InstanceID, seed);
		mS2CProxy.MatchP2P(b.host, RmiContext.ReliableSend, group, duel.DuelID, a.host, duel.Challenger.InstanceID, seed);
		Log("duel " + duel.DuelID + ": " + duel.Challenger.InstanceID + " against " + duel.Opponent.InstanceID);
	}

	void ClientLeave(HostID host)
	{
		mQueue.RemoveAll(w => w.host == host);
		HostID opponent;
		if (mOpponents.TryGetValue(host, out opponent))
		{
			mOpponents.Remove(host);
			mOpponents.Remove(opponent);
			mS2CProxy.YouWinBecauseOpponentDisconnect(opponent, RmiContext.ReliableSend);
			Log("told " + opponent + " that its opponent left");
		}
		Log(host + " left");
	}
}
