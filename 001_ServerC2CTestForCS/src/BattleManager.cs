/*
 * Controls the battle scene: holds the player's next command edited through the UI, passes
 * commands between ActionManager, UserInfo and the network, swaps active slots with their
 * animations, and runs the end-of-battle flow. ActionManager calls SendSyncCmd near the end of
 * each window, which hands cmdNext over as UserInfo.cmdMy. Opposing commands arrive through
 * RecvEnemyBehaviour and are moved into the enemy slot range 10-19. Online, the result is reported
 * only after both this side's outcome and the server's finish event are in; offline it is reported
 * at once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class BattleManager : MonoBehaviour {
	private static BattleManager _instance;
	/// <summary>
	/// Seeded from UserInfo.randomseed in Awake; CMove draws critical rolls from it, so rolls
	/// follow that seed and the order of draws.
	/// </summary>
	public System.Random random;

	public UILabel labelNextCmdText;
	public UILabel labelResultPoint;
	public UILabel labelUserID;
	public UITextList uiChat;
	public UIToggle[] uiChange;
	public UIPoketmon uiMyPkmon;
	public UIPoketmon uiEnemyPkmon;
	public UISlider uiCmdTimer;
	public GameObject uiResult;
	public GameObject uiWin;
	public GameObject uiLose;
	public GameObject uiDraw;
	public GameObject uiWaitEnemy;
	public GameObject btnCMoveDisable;
	public GameObject btnCMoveActive;
	public GameObject btnCMoveCancel;
	public Animation aniPkmonMy;
	public Animation aniPkmonEnemy;
	public GameObject uiBattleEnd;
	/// <summary>
	/// Command being edited for the next window; starts as a quick move with changeSlot 0.
	/// </summary>
	Command cmdNext = new Command (ECommand.QMove, 0);

	/// <summary>
	/// Online, Result proceeds only once mResultMy, this side's outcome, and mResultEnemy, the
	/// server finish event, are both set.
	/// </summary>
	bool mResultMy;
	bool mResultEnemy;
	scDuel.GameResultState mResultStateMy;

	/// <summary>
	/// Starts true so ClickNewGame and ClickExit do nothing until CorResultAnimation has passed the
	/// advertisement.
	/// </summary>
	private bool wait_for_advertisement = true;

	public static BattleManager Instance //다른 스크립트에서 호출할때 쓰이는 프로퍼티
	{
		get { 
			return _instance;
		}
	}

	void Awake () {
		_instance = this;
		// Network handlers are registered in Awake, before Start begins play.
		InitalizeNetwork ();

		random = new System.Random (UserInfo.instance.randomseed);

		labelNextCmdText.text = DataManager.GetText ("NextCommand");
	}

	void Start () {
		SoundManager.Instance.PlayFX ("InToBattle");
		SoundManager.Instance.PlayBGM ("BGM_Battle_01");

		// Slots 0 and 10 open the battle with the entry animation rather than the swap animation.
		ChangePkmon (0, true);
		ChangePkmon (10, true);
		ActionManager.Instance.isPlay = true;

		// The label shows the opponent name online, the friend name when isTempOffline is set, and
		// Bot otherwise.
		if (!UserInfo.instance.isOffline) {
			labelUserID.text = UserInfo.instance.enemyname;
		}else if(UserInfo.instance.isTempOffline){
			labelUserID.text = UserInfo.instance.friendname;
		}else{
			labelUserID.text = "Bot";
		}

		ResetCommand ();

		UIPoketmon.UpdateUIAll ();
	}

	//네트워크 초기화
	void InitalizeNetwork(){
		// Offline no server handlers are set, so RecvEnemyBehaviour and the finish events are not
		// wired from here.
		if (UserInfo.instance.isOffline)
			return;

		scHandlers.Instance.RecvEnemyBehaviour = RecvEnemyBehaviour;
		scHandlers.Instance.EventGameFinishNormally = EventGameFinishNormally;
		scHandlers.Instance.EventGameFinishOpponentDisconnect = EventGameFinishOpponentDisconnect;
	}

	/// <summary>
	/// Makes slot the active one for its side, below 10 being the player. With enter the slot
	/// appears at once with the entry animation; without it the out-in animation plays and the UI
	/// switches after 0.4 s.
	/// </summary>
	public void ChangePkmon(int slot, bool enter){
		if (slot < 10) {
			if(UserInfo.instance.playMySlot>=0){
				Instance.Chat (string.Format(DataManager.GetText("Change"),UserInfo.instance.playMyPkmon.name,UserInfo.instance.GetPkmon(slot).name) , false);
			}
			Debug.Log (string.Format ("Change Poketmon ({0} -> {1})",UserInfo.instance.playMySlot,slot));
			// A change to the already active slot stops here, after the chat and log lines, with
			// no animation or UI update.
			if (UserInfo.instance.playMySlot == slot)return;
			if(UserInfo.instance.playMySlot>=0)
				UserInfo.instance.playMyPkmon.casting = false;
			UserInfo.instance.playMySlot = slot;
			// Only the player side resets its pending command, so the next command targets the new
			// active slot.
			ResetCommand();
		} else {
			if(UserInfo.instance.playEnemySlot>=0){
				Instance.Chat (string.Format(DataManager.GetText("Change"),UserInfo.instance.playEnemyPkmon.name,UserInfo.instance.GetPkmon(slot).name),true);
			}
			Debug.Log (string.Format ("Change Poketmon ({0} -> {1})",UserInfo.instance.playEnemySlot,slot));
			if (UserInfo.instance.playEnemySlot == slot)return;
			if(UserInfo.instance.playEnemySlot>=0)
				UserInfo.instance.playEnemyPkmon.casting = false;
			UserInfo.instance.playEnemySlot = slot;

		}
		// Cancels a swap animation still waiting so its delayed UI switch cannot override this
		// change; the string-based stop matches the string-based start below.
		StopCoroutine ("CorChangeAnimation");
		if (enter) {
			EnterAnimation (slot);
		} else {
			StartCoroutine ("CorChangeAnimation",slot);
		}

		UIPoketmon.UpdateUIAll ();
	}

	//채팅
	public void Chat(string msg,bool enemy){
		if (enemy) {
			// Color tags: red for the enemy, blue for the player.
			msg = string.Format("[FF0000]{0}[-]",msg);
		} else {
			msg = string.Format("[0000FF]{0}[-]",msg);
		}
		uiChat.Add (msg);
		
		Debug.Log (msg);
	}

	//커맨드 설정
	public void ClickCMove(){
		cmdNext.action = ECommand.CMove;

		UpdateCMoveButton ();
	}

	public void ClickCMoveCancel(){
		cmdNext.action = ECommand.QMove;
		UpdateCMoveButton ();
	}

	public void UpdateCommand(){
		// The first toggled entry wins; its GameObject name must parse as a slot number or
		// int.Parse throws. Choosing the active slot leaves the command as it is.
		for (int i = 0; i < uiChange.Length; i++) {
			if(uiChange[i].value)
			{
				int slot = int.Parse(uiChange[i].gameObject.name);
				if(slot != UserInfo.instance.playMySlot){
					cmdNext.action = ECommand.Change;
					cmdNext.changeSlot = slot;
				}
				return;
			}
		}
	}

	public void ResetPkmonSelect(){
		for (int i = 0; i < uiChange.Length; i++) {
			// Toggle index i is taken as slot number i.
			uiChange[i].value = (UserInfo.instance.playMySlot == i);
		}
	}

	public void ShowHitEffect(bool isMy, string type){
		UISprite uiPkmon = isMy ? uiMyPkmon.texUIPkmon : uiEnemyPkmon.texUIPkmon;
		UIEffect effect = Resources.Load ("Texture/Poketmon/Effect/" + type, typeof(UIEffect)) as UIEffect;
		// Scale is read from the loaded prefab before Instantiate and applied doubled after
		// reparenting.
		var s = effect.transform.localScale;
		effect = Instantiate (effect);
		effect.transform.parent = uiPkmon.transform.parent.parent;
		effect.transform.position = uiPkmon.worldCenter;
		effect.transform.localScale = s * 2.0f;
	}

	// 무승부
	public void BattleDraw(){
		// Each end method stops play, records this side's outcome, reports it to the server when
		// online, and then tries Result.
		ActionManager.Instance.isPlay = false;
		mResultMy = true;
		mResultStateMy = scDuel.GameResultState.Draw;
		if (!UserInfo.instance.isOffline)
			scNetworkManager.Instance.SendDraw ();

		Result ();
	}

	//승리
	public void BattleWin(){
		ActionManager.Instance.isPlay = false;
		mResultMy = true;
		mResultStateMy = scDuel.GameResultState.Win;
		if (!UserInfo.instance.isOffline)
			scNetworkManager.Instance.SendWin ();

		Result ();
	}

	//패배
	public void BattleLose(){
		ActionManager.Instance.isPlay = false;
		mResultMy = true;
		mResultStateMy = scDuel.GameResultState.Lose;
		if (!UserInfo.instance.isOffline)
			scNetworkManager.Instance.SendLose ();

		Result ();
	}

	//커맨드 전송하기
	public void SendSyncCmd(){
		// UserInfo takes the current cmdNext object for the next window; cmdNext then becomes a
		// new Command built from it, and that new object is what gets sent and what later UI edits
		// change.
		UserInfo.instance.cmdMy = cmdNext;
		cmdNext = new Command (cmdNext);

		if(!UserInfo.instance.isOffline)
			scNetworkManager.Instance.SendBehaviour (cmdNext);
		Debug.Log ("SendBehaviour");
	}

	//커맨드 수신
	public void RecvEnemyBehaviour(Command cmd){
		Debug.Log ("RecvBehaviour");
		// Received slots are 0-9 from the sender's side and move to 10-19, e.g. 3 becomes 13; a
		// result outside 10-19 or an empty slot falls back to the active enemy slot.
		cmd.changeSlot += 10;
		if (cmd.changeSlot < 10 || cmd.changeSlot >= 20 || UserInfo.instance.GetPkmon (cmd.changeSlot) == null) {
			cmd.changeSlot = UserInfo.instance.playEnemySlot;
		}
		UserInfo.instance.cmdEnemy = cmd;
		// If ActionManager paused for this command, cancel the pending wait panel, hide it and
		// resume.
		if (ActionManager.Instance.isPlay == false) {
			Instance.StopCoroutine("CorWaitEnemy");
			ActionManager.Instance.isPlay = true;
			uiWaitEnemy.SetActive(false);
		}
	}

	//### 서버로부터 수신한 이벤트.
	public void EventGameFinishNormally(scDuel.GameResultState state)
	{
		// The server's state is not used; only the flag matters, and Result continues only if this
		// side has finished too.
		mResultEnemy = true;
		Result ();
	}

	public void EventGameFinishOpponentDisconnect()
	{
		// A disconnect counts as a win and reports through GameResult_Disconnect instead of going
		// through Result.
		ActionManager.Instance.isPlay = false;
		string _matchID = UserInfo.instance.matchid;
		
		AndroidManager.Instance.GameResult_Disconnect (_matchID);

		mResultStateMy = scDuel.GameResultState.Win;
		StartCoroutine (CorResultAnimation ());
	}
		
	public void Result(){
		if (!UserInfo.instance.isOffline) {
			// Whichever of the two flags arrives last triggers the report.
			if(!mResultEnemy || !mResultMy)
				return;
		}

		string _matchID = UserInfo.instance.matchid;
		
		switch(mResultStateMy){
		case scDuel.GameResultState.Win:
			AndroidManager.Instance.GameResult_Win (_matchID);
			break;
		case scDuel.GameResultState.Lose:
			AndroidManager.Instance.GameResult_Lose (_matchID);
			break;
		// Any state other than Win or Lose is reported as a draw.
		default:
			AndroidManager.Instance.GameResult_Draw (_matchID);
			break;
		}
		StartCoroutine (CorResultAnimation ());
	}

	IEnumerator CorResultAnimation(){

		wait_for_advertisement = true;

		uiBattleEnd.SetActive (true);

		SoundManager.Instance.StopBGM ();
		SoundManager.Instance.PlayFX ("BattleEnd");

		// The battle-end banner shows for 3 s, then the advertisement coroutine runs to completion
		// before the result panel and buttons are unlocked.
		yield return new WaitForSeconds (3.0f);
		yield return StartCoroutine(scUnityAD.Instance.ShowAndWait (true));
		
		wait_for_advertisement = false;
		switch (mResultStateMy) {
		case scDuel.GameResultState.Win:
			uiWin.gameObject.SetActive (true);
			SoundManager.Instance.PlayFX ("Result_01");
			break;
		case scDuel.GameResultState.Lose:
			uiLose.gameObject.SetActive (true);
			SoundManager.Instance.PlayFX ("Result_02");
			break;
		default:
			uiDraw.gameObject.SetActive (true);
			SoundManager.Instance.PlayFX ("Result_02");
			break;
		}
		// Draws count as earned points, like wins.
		StartCoroutine (CorResultPoint (mResultStateMy != scDuel.GameResultState.Lose));

		uiResult.gameObject.SetActive (true);
	}

	public void ClickNewGame(){
		if (wait_for_advertisement)
			return;

		AndroidManager.Instance.NewGame ();
		// The UserInfo object and the network manager object, if present, are destroyed before the
		// next scene loads.
		Destroy(UserInfo.instance.gameObject);
		if (scNetworkManager.Instance)
			Destroy (scNetworkManager.Instance.gameObject);
		SceneManager.LoadScene ("pre_matching");
	}

	public void ClickExit(){
		if (wait_for_advertisement)
			return;

		AndroidManager.Instance.ExitGame ();
		Destroy(UserInfo.instance.gameObject);
		if (scNetworkManager.Instance)
			Destroy (scNetworkManager.Instance.gameObject);
		SceneManager.LoadScene ("sceneDispatcher");
	}

	IEnumerator CorWaitEnemy(){
		// The waiting panel appears only if the wait lasts over 1 s; RecvEnemyBehaviour stops this
		// coroutine earlier.
		yield return new WaitForSeconds(1.0f);
		Instance.uiWaitEnemy.SetActive (true);
	}

	IEnumerator CorChangeAnimation(int slot){
		Animation ani = (slot<10) ? aniPkmonMy : aniPkmonEnemy;
		UIPoketmon ui = (slot<10) ? uiMyPkmon : uiEnemyPkmon;
		ani.Play ("UI_Poketmon_OutIn");
		// The UI shows the new slot only 0.4 s into the out-in animation.
		yield return new WaitForSeconds (0.4f);
		ui.slot = slot;
		UIPoketmon.UpdateUIAll (slot);
	}
	
	private void EnterAnimation(int slot){
		Animation ani = (slot<10) ? aniPkmonMy : aniPkmonEnemy;
		UIPoketmon ui = (slot<10) ? uiMyPkmon : uiEnemyPkmon;
		ani.Play ("UI_Poketmon_In");
		ui.slot = slot;
		UIPoketmon.UpdateUIAll (slot);
	}

	public void UpdateCMoveButton(){
		// One of the three buttons is shown: cancel while a charged move is queued, disabled when
		// EP covers no charged move, active otherwise; a Change action leaves them as they were.
		if (cmdNext.action == ECommand.CMove) {
			btnCMoveDisable.SetActive(false);
			btnCMoveActive.SetActive(false);
			btnCMoveCancel.SetActive(true);
		} else if (cmdNext.action == ECommand.QMove) {
			if (DataManager.GetCMoveCount (UserInfo.instance.playMyPkmon) < 1) {
				btnCMoveDisable.SetActive (true);
				btnCMoveActive.SetActive (false);
				btnCMoveCancel.SetActive (false);
			} else {
				btnCMoveDisable.SetActive (false);
				btnCMoveActive.SetActive (true);
				btnCMoveCancel.SetActive (false);
			}
		}
	}

	public void ResetCommand(){
		ResetCMove ();
		// The switch target goes back to the active slot, meaning no switch, and the toggles
		// follow with index i as slot i.
		cmdNext.changeSlot = UserInfo.instance.playMySlot;
		for (int i = 0; i < uiChange.Length; i++) {
			uiChange[i].value = (cmdNext.changeSlot == i);
		}
	}

	public void ResetCMove(){
		cmdNext.action = ECommand.QMove;
		UpdateCMoveButton ();
	}

    IEnumerator CorResultPoint(bool isWin) {
        string resulttext = "You {0}\n{1} points";
        string result = isWin ? "earned" : "Lost";
        int point = 0;
        // Target points are level + 20, halved and rounded up offline; e.g. level 5 gives 25
        // online and 13 offline.
        int endpoint = UserInfo.instance.level + 20;
		if (UserInfo.instance.isOffline) {
			endpoint = (int)Mathf.Ceil (endpoint / 2.0f);
		}
        // Counts up by 5 every 0.1 s; the count stops above endpoint, at 30 for 25, before the
        // final text shows endpoint.
        while (point <= endpoint) {
            yield return new WaitForSeconds(0.1f);
            point += 5;
            labelResultPoint.text = point.ToString();
        }
        labelResultPoint.text = string.Format(resulttext, result, endpoint.ToString());
    }
}
