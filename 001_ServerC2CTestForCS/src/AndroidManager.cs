/*
 * Bridges the battle to the hosting Android activity. A lazily created, scene-persistent singleton
 * forwards match and result events by calling named Java methods on the current UnityPlayer
 * activity. InitailzePoketmon parses the last slash-separated string received from Android into
 * UserInfo. It fills the player's six Poketmon in slots 0-5 and, in offline modes, six opponents
 * in slots 10-15. It must run after that string has arrived, since it reads it directly.
 */
using UnityEngine;

public class AndroidManager : MonoBehaviour
{

	private static AndroidManager _instance = null;
	
	public static AndroidManager Instance
	{
		get 
		{
		    // The first access creates a GameObject holding the component and keeps it across
		    // scene loads; later accesses return that same instance.
		    if (_instance == null)
		    {
				GameObject go = new GameObject("AndroidManager");
				_instance = go.AddComponent<AndroidManager>();
				DontDestroyOnLoad(go);
		    }	
		    return _instance; 
		}
	}

	/// <summary>
	/// Each call looks up the current activity and invokes a Java method by name with one string
	/// argument.
	/// </summary>
	public void CancelMatching() {
		Debug.Log("ExitGame");
		AndroidJavaClass jc2 = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo2 = jc2.GetStatic<AndroidJavaObject>("currentActivity");
		jo2.Call("showHome", string.Empty);	
	}

	public void ChangeToOffline() {

		Debug.Log("ChangeToOffline");
		AndroidJavaClass jc2 = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo2 = jc2.GetStatic<AndroidJavaObject>("currentActivity");
		jo2.Call ("changeToOffline", string.Empty);
	}

	public void MatchingSuccuss(string matchid) {

		Debug.Log("MatchingSuccuss");
		AndroidJavaClass jc2 = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo2 = jc2.GetStatic<AndroidJavaObject>("currentActivity");
		jo2.Call ("gameStart", matchid);
	}

	/// <summary>
	/// Result methods send a fixed outcome word to gameResult.
	/// </summary>
	public void GameResult_Win(string matchid) {
		Debug.Log("GameResult_Win");
		AndroidJavaClass jc2 = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo2 = jc2.GetStatic<AndroidJavaObject>("currentActivity");
		jo2.Call ("gameResult", "win");
	}

	public void GameResult_Lose(string matchid) {
		Debug.Log("GameResult_Lose");
		AndroidJavaClass jc2 = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo2 = jc2.GetStatic<AndroidJavaObject>("currentActivity");
		jo2.Call ("gameResult", "lose");
	}

	public void GameResult_Draw(string matchid) {
		Debug.Log("GameResult_Draw");
		AndroidJavaClass jc2 = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo2 = jc2.GetStatic<AndroidJavaObject>("currentActivity");
		jo2.Call ("gameResult", "draw");
	}

	public void GameResult_Disconnect(string matchid) {
		Debug.Log("GameResult_Disconnect");
		AndroidJavaClass jc2 = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo2 = jc2.GetStatic<AndroidJavaObject>("currentActivity");
		jo2.Call ("gameResult", "disconnect");
	}

	public void NewGame() {

	}

	public void ExitGame() {
		Debug.Log("ExitGame");
		AndroidJavaClass jc2 = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo2 = jc2.GetStatic<AndroidJavaObject>("currentActivity");
		jo2.Call("showHome", string.Empty);		
	}

	public void InitailzePoketmon() {

		string receivedStr= scCommunicateWithAndroid.lastReceivedString;
		// Token layout: language, mode, optional friend name, username, level, then nine-field
		// Poketmon records. Mode 0 needs 4 + 6*9 = 58 tokens; mode 3 needs 5 + 12*9 = 113.
		string[] tokens = receivedStr.Split(new string[] { "/" }, System.StringSplitOptions.None); 

		int index = 0;

		UserInfo.instance.language = tokens[index++];

		string isOfflineStr = tokens[index++];
		// Mode 0 is online, 1 offline, 2 online against a friend, 3 offline with isTempOffline
		// set; modes 2 and 3 consume a friend name token. Any other value leaves the flags
		// unchanged and consumes no extra token.
		if (isOfflineStr=="0")	{
			UserInfo.instance.isOffline = false;
			UserInfo.instance.isVsFriend = false;
		}
		else if (isOfflineStr=="1") {
			UserInfo.instance.isOffline = true;
			UserInfo.instance.isVsFriend = false;
		}
		else if (isOfflineStr=="2") {
			UserInfo.instance.isOffline = false;
			UserInfo.instance.isVsFriend = true;
			UserInfo.instance.friendname = tokens[index++];
		}
		else if (isOfflineStr=="3") {
			UserInfo.instance.isOffline = true;
			UserInfo.instance.isVsFriend = false;
			UserInfo.instance.isTempOffline = true;
			UserInfo.instance.friendname = tokens[index++];
		}

		UserInfo.instance.username = tokens[index++];
		UserInfo.instance.level = int.Parse(tokens[index++]);

		for (int i = 0; i < 6; i++) {
			Poketmon pokemon = ParsingPkmon (tokens, ref index);
			pokemon.slot = i;
			UserInfo.instance.AddPoketmonInfo(i, pokemon);
		}

		// The opponent team is read only when isOffline is set, that is in modes 1 and 3.
		if(UserInfo.instance.isOffline)
		for (int i = 0; i < 6; i++) {
			Poketmon pokemon = ParsingPkmon (tokens, ref index);
			pokemon.slot = 10+i;
			UserInfo.instance.AddPoketmonInfo(10+i, pokemon);
		}
	}

	/// <summary>
	/// Reads nine tokens in a fixed order and advances index past them; int.Parse throws on a
	/// non-numeric field. The energy cap is fixed at 100, HP starts full and energy at zero.
	/// </summary>
	Poketmon ParsingPkmon(string[] split, ref int index) {

		Poketmon p = new Poketmon ();
		p.id = int.Parse (split [index++]);
		p.name = split [index++];
		p.attack = int.Parse (split [index++]);
		p.defense = int.Parse (split [index++]);
		p.type1 = split [index++];
		p.type2 = split [index++];
		p.maxhp = int.Parse (split [index++]);
		p.maxep = 100;
		p.qmove = split [index++];
		p.cmove = split [index++];

		p.hp = p.maxhp;
		p.ep = 0;
		return p;

	}

}
