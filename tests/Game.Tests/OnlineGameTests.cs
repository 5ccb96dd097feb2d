/*
 * Runs online play end to end. Each test starts a fresh DuelServer on loopback and hands the game
 * a user string from pre_matching. It then points the game's ProudNet client at that server and
 * steps server, peers and game frames together through Online.Until until an expected state
 * appears. A Peer plays the opponent, queueing for a duel and sending peer-to-peer RMIs directly.
 * Tests check both what reached the Peer and what the game called on the app through Play.Called.
 */
using System;
using System.Collections.Generic;
using Nettention.Proud;
using UnityEngine;
using Xunit;

// Online play: the game as UnityHost joins it, a DuelServer and a second player on loopback.
public class OnlineGameTests
{
	static void OnlineGame(string user, DuelServer server)
	{
		// HandOver resets the engine and loads the scenes, so the port is set only afterwards, on
		// the client that the new scene uses.
		Play.HandOver(user);
		ProudNetClient.scProudNetClient.Instance.serverPort = server.Port;
	}

	// Matched against the peer, the teams exchanged, the battle begun: the game's six STRONG
	// against the peer's six WEAK.
	static Peer MatchedBattle(DuelServer server)
	{
		Peer rival = new Peer(server);
		// The game queues first with six STRONG and no enemy team, since the enemy's team comes
		// from the peer.
		OnlineGame(Play.User("KR/0/me/9", Play.Strong, null), server);
		// The rival's request is the second one, so the server pairs it with the game.
		rival.Queue("rival", "");
		// The game's team arriving over P2PFirstSync shows that the match was made and the game
		// has entered battle setup.
		Online.Until(() => rival.team != null, server, rival);
		List<Poketmon> weak = new List<Poketmon>();
		for (int i = 0; i < 6; i++)
			weak.Add(new Poketmon { slot = i, name = "WEAK", attack = 5, defense = 5, type1 = "normal", type2 = "", maxhp = 1, hp = 1, maxep = 100, qmove = "Tackle", cmove = "Struggle" });
		// The game cannot start the battle until the rival's team arrives.
		rival.c2c.P2PFirstSync(rival.opponent, RmiContext.ReliableSend, weak);
		Online.Until(() => BattleManager.Instance != null && ActionManager.Instance.isPlay, server, rival);
		return rival;
	}

	[Fact]
	public void MatchingTellsTheAppExchangesTheTeamsAndStartsTheBattle()
	{
		DuelServer server = Online.Server();
		Peer rival = MatchedBattle(server);
		// The seed the rival got from MatchP2P must be the one the game passed to gameStart, so
		// both sides share the same random sequence.
		Assert.True(Play.Called("gameStart(" + rival.seed + ")"));
		Assert.Equal(rival.duelID, UserInfo.instance.matchid);
		Assert.Equal("me", rival.opponentName);
		Assert.Equal(6, rival.team.Count);
		Assert.Equal("STRONG", rival.team[5].name);
		Assert.Equal("WEAK", UserInfo.instance.GetPkmon(15).name);
		Assert.Equal("rival", GameObject.Find("labelUserID").GetComponent<UILabel>().text);
		server.Stop();
	}

	[Fact]
	public void NoMatchInTenSecondsTurnsToOffline()
	{
		DuelServer server = Online.Server();
		OnlineGame(Play.User("KR/0/me/9", Play.Strong, null), server);
		// No rival ever queues, so only the game's own matching timeout can end this wait.
		Online.Until(() => Play.Called("changeToOffline()"), server);
		// One more frame lets the switch to offline finish before the scene is checked.
		Play.Frames(1);
		Assert.NotNull(GameObject.Find("scCommunicateWithAndroid"));
		Assert.True(scNetworkManager.Instance == null);
		server.Stop();
	}

	[Fact]
	public void CancelMatchingGoesHome()
	{
		DuelServer server = Online.Server();
		OnlineGame(Play.User("KR/2/pal/me/9", Play.Strong, null), server);
		// Cancelling is only tried once the client has connected, so it runs against a live
		// matching.
		Online.Until(() => ProudNetClient.scProudNetClient.Instance.IsConnected, server);
		Play.Send("MatchingManager CancelMatching");
		Play.Frames(1);
		Assert.True(Play.Called("showHome()"));
		Assert.NotNull(GameObject.Find("scSceneDispatcher"));
		Assert.True(scNetworkManager.Instance == null);
		server.Stop();
	}

	[Fact]
	public void BattleCrossesCommandsWaitsForALateOneAndExchangesResults()
	{
		DuelServer server = Online.Server();
		Peer rival = MatchedBattle(server);
		// The game has sent its command and the rival holds its own back, so the game must show
		// the wait screen and pause play.
		Online.Until(() => rival.command != null, server, rival);
		Online.Until(() => BattleManager.Instance.uiWaitEnemy.activeSelf, server, rival);
		Assert.False(ActionManager.Instance.isPlay);

		// The command is cleared so the next one the game sends can be told apart from this one.
		rival.command = null;
		rival.c2c.P2PBehaviour(rival.opponent, RmiContext.ReliableSend, new Command(ECommand.QMove, 0));
		Online.Until(() => !BattleManager.Instance.uiWaitEnemy.activeSelf && ActionManager.Instance.isPlay, server, rival);
		// Each game command is answered with a QMove until the game reports P2PWin.
		Online.Until(() =>
		{
			if (rival.command != null)
				rival.c2c.P2PBehaviour(rival.opponent, RmiContext.ReliableSend, new Command(ECommand.QMove, 0));
			rival.command = null;
			return rival.received.Contains("P2PWin");
		}, server, rival);
		// Having declared P2PWin, the game still reports no result to the app until the rival
		// confirms with P2PLose.
		Online.Settle(server, rival);
		Assert.DoesNotContain(AndroidJavaObject.CallLog, call => call.StartsWith("gameResult"));

		rival.c2c.P2PLose(rival.opponent, RmiContext.ReliableSend);
		Online.Until(() => Play.Called("gameResult(win)"), server, rival);
		// A disconnect after the result is reported must not turn into a second, disconnect
		// result.
		rival.client.Disconnect();
		Online.Settle(server);
		Assert.False(Play.Called("gameResult(disconnect)"));
		server.Stop();
	}

	[Fact]
	public void OpponentLeavingMidBattleIsAWin()
	{
		DuelServer server = Online.Server();
		Peer rival = MatchedBattle(server);
		// The rival drops while the battle runs, so the server must tell the game, which then
		// scores it as a win.
		rival.client.Disconnect();
		Online.Until(() => Play.Called("gameResult(disconnect)"), server);
		Online.Until(() => GameObject.Find("uiWin") != null, server);
		UILabel points = GameObject.Find("labelResultPoint").GetComponent<UILabel>();
		Online.Until(() => points.text == "You earned\n29 points", server);
		server.Stop();
	}

	[Fact]
	public void ADuelPairsTwoRequestsUnderANewId()
	{
		DuelServer server = Online.Server();
		Peer a = new Peer(server), b = new Peer(server), c = new Peer(server), d = new Peer(server);
		a.Queue("a", "");
		b.Queue("b", "");
		Online.Until(() => a.duelID != null && b.duelID != null, server, a, b);
		Assert.Equal(a.duelID, b.duelID);
		Assert.Equal(a.seed, b.seed);
		Assert.Equal(b.client.GetLocalHostID(), a.opponent);
		Assert.Equal(a.client.GetLocalHostID(), b.opponent);
		// Each side learns the other's name, crosswise.
		Assert.Equal(new[] { "b", "a" }, new[] { a.opponentName, b.opponentName });
		Assert.Contains("ServiceRequestDuel True", a.received);

		c.Queue("c", "");
		d.Queue("d", "");
		Online.Until(() => c.duelID != null && d.duelID != null, server, c, d);
		// A second pair gets a duel ID of its own.
		Assert.NotEqual(a.duelID, c.duelID);
		server.Stop();
	}
}
