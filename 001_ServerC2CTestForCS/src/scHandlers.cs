using System.Collections.Generic;
using Util;

/// <summary>
/// The game's handlers for what the server and the opponent send. scNetworkManager calls them and
/// skips one that nobody has set yet.
/// </summary>
public class scHandlers {
	private static scHandlers _instance = new scHandlers();

	public static scHandlers Instance {
		get { return _instance; }
	}

	public DelegateVoid3Param<string, string, int> RecvDuelMatched;
	public DelegateVoid1Param<List<Poketmon>> RecvDuelFirstInitializeData;
	public DelegateReturn0Param<List<Poketmon>> RequestedFirstMatchSyncInfo;
	public DelegateVoid1Param<Command> RecvEnemyBehaviour;
	public DelegateVoid1Param<scDuel.GameResultState> EventGameFinishNormally;
	public DelegateVoid0Param EventGameFinishOpponentDisconnect;
}
