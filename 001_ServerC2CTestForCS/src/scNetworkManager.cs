/*
 * Attaches the C2S and C2C proxies and the S2C and C2C stubs to the NetClient owned by
 * scProudNetClient, so that what the server and the opponent send is passed on to scHandlers. The
 * server's MatchP2P gives the opponent's HostID, and every later send to the opponent goes to that
 * HostID. On a match, this side at once sends the opponent the list built by
 * RequestedFirstMatchSyncInfo. A handler that is still null is skipped, and every stub callback
 * returns true.
 */
using System.Collections.Generic;
using Nettention.Proud;
using ProudNetClient;
using UnityEngine;

/// <summary>
/// Sends the queue request to the server and the commands and results to the opponent, and hands
/// what arrives to scHandlers.
/// </summary>
public class scNetworkManager : MonoBehaviour {
	public static scNetworkManager Instance;

	Server_C2S_Test_ForCS.Proxy mC2SProxy = new Server_C2S_Test_ForCS.Proxy();
	Server_S2C_Test_ForCS.Stub mS2CStub = new Server_S2C_Test_ForCS.Stub();
	Server_C2C_Test_ForCS.Proxy mC2CProxy = new Server_C2C_Test_ForCS.Proxy();
	Server_C2C_Test_ForCS.Stub mC2CStub = new Server_C2C_Test_ForCS.Stub();

	/// <summary>
	/// Stays HostID_None until MatchP2P stores the opponent the server named; SendBehaviour,
	/// SendWin, SendLose and SendDraw all address it.
	/// </summary>
	HostID mOpponentHostID = HostID.HostID_None;

	// Set once the opponent's result has come: its leaving after that is no win.
	bool mOpponentFinished = false;

	void Awake () {
		Instance = this;
		DontDestroyOnLoad(gameObject);

		// The server's answer to SendBeginQueue is only logged; nothing here acts on it.
		mS2CStub.ServiceRequestDuel = (remote, rmiContext, serviceid, succeeded) => {
			Debug.Log("ServiceRequestDuel : " + succeeded);
			return true;
		};
		mS2CStub.MatchP2P = MatchP2P;
		mS2CStub.YouWinBecauseOpponentDisconnect = YouWinBecauseOpponentDisconnect;
		mC2CStub.P2PFirstSync = P2PFirstSync;
		mC2CStub.P2PBehaviour = P2PBehaviour;
		// The opponent's result is the other way round here.
		mC2CStub.P2PWin = (remote, rmiContext) => FinishNormally(scDuel.GameResultState.Lose);
		mC2CStub.P2PLose = (remote, rmiContext) => FinishNormally(scDuel.GameResultState.Win);
		mC2CStub.P2PDraw = (remote, rmiContext) => FinishNormally(scDuel.GameResultState.Draw);

		// Needs scProudNetClient on the same object, and its Awake must already have run, because
		// that Awake creates the NetClient; before then netClient is null and attaching fails.
		NetClient client = GetComponent<scProudNetClient>().netClient;
		client.AttachProxy(mC2SProxy);
		client.AttachStub(mS2CStub);
		client.AttachProxy(mC2CProxy);
		client.AttachStub(mC2CStub);
	}

	public void SendBeginQueue(int serviceid, string nation, string uuid, string wanna_uuid) {
		// This method takes nation then uuid, but they go out as uuid then nation, the order the
		// server's ServiceRequestDuel declares. The level comes from UserInfo, not from a
		// parameter.
		mC2SProxy.ServiceRequestDuel(HostID.HostID_Server, RmiContext.ReliableSend, serviceid, uuid, nation, UserInfo.instance.level, wanna_uuid);
	}

	public void SendBehaviour(Command cmd) {
		mC2CProxy.P2PBehaviour(mOpponentHostID, RmiContext.ReliableSend, cmd);
	}

	public void SendWin() {
		mC2CProxy.P2PWin(mOpponentHostID, RmiContext.ReliableSend);
	}

	public void SendLose() {
		mC2CProxy.P2PLose(mOpponentHostID, RmiContext.ReliableSend);
	}

	public void SendDraw() {
		mC2CProxy.P2PDraw(mOpponentHostID, RmiContext.ReliableSend);
	}

	bool MatchP2P(HostID remote, RmiContext rmiContext, HostID gID, string duel_uuid, HostID oppo_hid, string oppo_uuid, int random_seed) {
		// Stored before the handlers run, so a handler that sends from inside RecvDuelMatched
		// already reaches the opponent.
		mOpponentHostID = oppo_hid;
		if (scHandlers.Instance.RecvDuelMatched != null)
			scHandlers.Instance.RecvDuelMatched(duel_uuid, oppo_uuid, random_seed);
		if (scHandlers.Instance.RequestedFirstMatchSyncInfo != null)
			mC2CProxy.P2PFirstSync(mOpponentHostID, RmiContext.ReliableSend, scHandlers.Instance.RequestedFirstMatchSyncInfo());
		return true;
	}

	bool YouWinBecauseOpponentDisconnect(HostID remote, RmiContext rmiContext) {
		if (!mOpponentFinished && scHandlers.Instance.EventGameFinishOpponentDisconnect != null)
			scHandlers.Instance.EventGameFinishOpponentDisconnect();
		return true;
	}

	bool P2PFirstSync(HostID remote, RmiContext rmiContext, List<Poketmon> lsPoket) {
		if (scHandlers.Instance.RecvDuelFirstInitializeData != null)
			scHandlers.Instance.RecvDuelFirstInitializeData(lsPoket);
		return true;
	}

	bool P2PBehaviour(HostID remote, RmiContext rmiContext, Command com) {
		if (scHandlers.Instance.RecvEnemyBehaviour != null)
			scHandlers.Instance.RecvEnemyBehaviour(com);
		return true;
	}

	bool FinishNormally(scDuel.GameResultState state) {
		mOpponentFinished = true;
		if (scHandlers.Instance.EventGameFinishNormally != null)
			scHandlers.Instance.EventGameFinishNormally(state);
		return true;
	}
}
