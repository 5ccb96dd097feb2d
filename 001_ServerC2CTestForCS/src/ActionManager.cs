/*
 * Runs the battle as a fixed-step simulation in milliseconds. Each 2000 ms window takes one
 * command per side from UserInfo, and frame time is spent on both sides' current actions, each
 * executing when its timer runs out. UpdatePlay advances only as far as the earliest action finish
 * and recurses on the rest of the frame, so actions resolve in time order even on a long frame.
 * When a side's active slot dies it picks a replacement, and when none is left it passes the
 * outcome to BattleManager. Near the end of each window BattleManager is asked once to send the
 * next command, and a missing command at the start of a window pauses play.
 */
using UnityEngine;

public class ActionManager : MonoBehaviour {
	/// <summary>
	/// Length of one command window in milliseconds; every window consumes one command per side.
	/// </summary>
	private const int timeSynIntervalTime = 2000;
	/// <summary>
	/// Once fewer than this many ms remain in a window, the next command is sent, once per window.
	/// </summary>
	private const int timeSyncReminingTime = 200;
	/// <summary>
	/// Time in ms a side spends doing nothing after a switch, held as a plain Action.
	/// </summary>
	private const int timeChangeFreeze = 1000;

	/// <summary>
	/// Gates Update; cleared on a missing command or battle end and set again by BattleManager.
	/// </summary>
	public bool isPlay = false;
	private Action mActionMy;
	private Action mActionEnemy;
	private Command mCmdMy;
	private Command mCmdEnemy;
	private int mReminingTime;
	/// <summary>
	/// Total simulated ms since the battle started; exposed as playTime for log timestamps.
	/// </summary>
	private int mPlayTime;
	private bool mSendSync;
	public float playTime {
		get { return mPlayTime; }
	}

	private static ActionManager _instance = null; //자기 자신을 담을 static 변수

	public static ActionManager Instance //다른 스크립트에서 호출할때 쓰이는 프로퍼티
	{
		get { 
			return _instance;
		}
	}

	void Awake()
	{
		// The last ActionManager to wake becomes the one Instance returns.
		_instance = this;
	}

	// Update is called once per frame
	void Update () {
		if(isPlay == false){
			return;
		}

		// A window has ended, or none has started yet because mReminingTime starts at 0, so both
		// commands for the next window are needed.
		if(mReminingTime <= 0) {
			// 새로운 커맨드
			mCmdMy = UserInfo.instance.cmdMy;
			mCmdEnemy = UserInfo.instance.cmdEnemy;
			// A missing command pauses play; CorWaitEnemy shows the waiting panel after a second,
			// and BattleManager.RecvEnemyBehaviour restarts play.
			if(mCmdMy == null || mCmdEnemy == null){
				// 미리후딜 몬스터가 있어서 커맨드 자료를 이전 틱으로 넘겼고 새 틱에서 커맨드가 없음
				Debug.LogError("Not Exist Cmd!");
				isPlay = false;
				BattleManager.Instance.StartCoroutine("CorWaitEnemy");
				return;

			}

			// Clearing the shared slots makes the next window wait for fresh commands instead of
			// reusing these.
			UserInfo.instance.cmdMy = null;
			UserInfo.instance.cmdEnemy = null;

			mReminingTime = timeSynIntervalTime;
			mSendSync = false;
		}

		//실제로 경과된 deltatime이 아닌 타임틱으로 넘길 시간
		int deltatime = (int)Mathf.Floor(Time.deltaTime * 1000.0f);
		// Clamping to the remaining window keeps a frame from running into the next window; e.g.
		// 16 ms with 10 ms left plays 10 ms and the other 6 are not carried over.
		deltatime = Mathf.Min( mReminingTime , deltatime);
		
		UpdatePlay (deltatime);

		// mReminingTime has already been reduced by UpdatePlay, so this check sees this frame's
		// progress.
		if (mSendSync == false && mReminingTime < timeSyncReminingTime) {
			BattleManager.Instance.SendSyncCmd();
			mSendSync = true;
		}

		// The timer bar shows the remaining fraction, e.g. 500 ms left gives 0.25.
		BattleManager.Instance.uiCmdTimer.value = (float)mReminingTime/ (float)timeSynIntervalTime;
	}

	private void UpdatePlay(int deltatime){
		// With no action in progress, a pending switch to another living slot comes before
		// attacking; the command then becomes QMove with changeSlot set to the new active slot, so
		// the switch is not repeated and no charged move follows it.
		if(mActionMy == null){
			// 강제 교체
			if(mCmdMy.changeSlot != UserInfo.instance.playMySlot && UserInfo.instance.GetPkmon (mCmdMy.changeSlot).death == false){
				BattleManager.Instance.ChangePkmon(mCmdMy.changeSlot,false);
				mCmdMy.action = ECommand.QMove;
				mCmdMy.changeSlot = UserInfo.instance.playMySlot;
				mActionMy = new Action();
				mActionMy.time = timeChangeFreeze;
			}else{
				mActionMy = NextAction(UserInfo.instance.playMyPkmon);
			}
		}
		if(mActionEnemy == null){
			// 강제 교체
			if(mCmdEnemy.changeSlot != UserInfo.instance.playEnemySlot && UserInfo.instance.GetPkmon (mCmdEnemy.changeSlot).death == false){
				BattleManager.Instance.ChangePkmon(mCmdEnemy.changeSlot,false);
				// Offline, the enemy command's action is left unchanged here.
				if(!UserInfo.instance.isOffline)
					mCmdEnemy.action = ECommand.QMove;
				mCmdEnemy.changeSlot = UserInfo.instance.playEnemySlot;
				mActionEnemy = new Action();
				mActionEnemy.time = timeChangeFreeze;
			}else{
				mActionEnemy = NextAction(UserInfo.instance.playEnemyPkmon);
			}
		}

		// Play only up to the earliest action finish; e.g. 16 ms with actions at 5 and 300 ms
		// plays 5 ms, runs the first action, and the recursion below plays the other 11.
		int playTime = deltatime;
		playTime = Mathf.Min(playTime,mActionMy.time);
		playTime = Mathf.Min(playTime,mActionEnemy.time);
		mReminingTime -= playTime;
		mPlayTime += playTime;
		
			mActionMy.time -= playTime;
			mActionEnemy.time -= playTime;	
		
		// When both actions finish in the same step, the player's executes first.
		if(mActionMy.time <= 0.0f) {
			mActionMy.Execute();
			mActionMy = null;
		}

		if(mActionEnemy.time <= 0.0f) {
			mActionEnemy.Execute();
			mActionEnemy = null;
		}

		//Lose or Draw
		bool lose = false;
		bool draw = false;
		// A dead active slot is replaced by the command's changeSlot if that is another living
		// slot, else by the next living slot in rotation; -1 means none is left.
		if(UserInfo.instance.playMyPkmon.death){
			//자동 교체
			int next = mCmdMy.changeSlot;
			if(next == UserInfo.instance.playMySlot || UserInfo.instance.GetPkmon(mCmdMy.changeSlot).death){
				next = NextPkmon(UserInfo.instance.playMySlot);
			}
			if(next == -1) {
				lose = true;
			}else{
				BattleManager.Instance.ChangePkmon(next,true);
				mCmdMy.action = ECommand.QMove;
				mCmdMy.changeSlot = next;
				mActionMy = new Action();
				mActionMy.time = timeChangeFreeze;
			}
		}
		if(UserInfo.instance.playEnemyPkmon.death){
			//자동 교체
			int next = mCmdEnemy.changeSlot;
			if(next == UserInfo.instance.playEnemySlot || UserInfo.instance.GetPkmon(mCmdEnemy.changeSlot).death){
				next = NextPkmon(UserInfo.instance.playEnemySlot);
			}
			if(next == -1) {
				draw = true;
			}else{
				BattleManager.Instance.ChangePkmon(next,true);
				if(!UserInfo.instance.isOffline)
					mCmdEnemy.action = ECommand.QMove;
				mCmdEnemy.changeSlot = UserInfo.instance.playEnemySlot;
				mActionEnemy = new Action();
				mActionEnemy.time = timeChangeFreeze;
			}
		}
		// Both sides out of slots is a draw, only the enemy out is a win, only the player out is a
		// loss; each returns so no more time is played.
		if(lose && draw){
			BattleManager.Instance.BattleDraw();
			return;
		}else if(draw){
			BattleManager.Instance.BattleWin();
			return;
		}else if(lose) {
			BattleManager.Instance.BattleLose();
			return;
		}

		// Time left in this frame after the earliest finish is played by recursion with fresh
		// actions.
		deltatime -= playTime;
		if(deltatime > 0){
			UpdatePlay(deltatime);
		}
	}

	/// <summary>
	/// Builds the next action from the command of pkmon's side, slots below 10 being the player's.
	/// A charged move is used only if SubEP succeeds; otherwise a quick move is used. Cooldowns in
	/// seconds become ms, e.g. 1.5 becomes 1500.
	/// </summary>
	private Action NextAction(Poketmon pkmon){
		Command cmd = (pkmon.slot<10) ? mCmdMy : mCmdEnemy;

		Action action = null;
		string nameKey = "Name_" + UserInfo.instance.language;
		if(cmd.action == ECommand.CMove) {
			//강공 사용 가능
			int useEP = int.Parse(DataManager.CMoveData.GetData(pkmon.cmove,"EPU"));
			if(pkmon.SubEP(useEP)){
				action = new CMove();
				action.time = (int)(float.Parse(DataManager.CMoveData.GetData(pkmon.cmove,"CD")) * 1000.0f);
				action.pkmon = pkmon;
				// The charged move is consumed: the command falls back to QMove, so later actions
				// are quick moves until a new CMove command arrives.
				cmd.action = ECommand.QMove;
				BattleManager.Instance.ResetCMove();
				// casting marks a charged move in progress; CMove.Execute and a switch clear it.
				pkmon.casting = true;

				if(pkmon.slot >= 10){
					BattleManager.Instance.Chat(string.Format(DataManager.GetText("UseCMoveEnemy"),pkmon.name,DataManager.CMoveData.GetData(pkmon.cmove,nameKey)),true);
				}else{
					BattleManager.Instance.Chat(string.Format(DataManager.GetText("UseCMoveMy"),pkmon.name,DataManager.CMoveData.GetData(pkmon.cmove,nameKey)),false);
				}

				UIPoketmon.UpdateUIAll(pkmon.slot);
			}
		}
		if(action != null) {
			return action;
		}

		action = new QMove();
		action.time = (int)(float.Parse(DataManager.QMoveData.GetData(pkmon.qmove,"CD")) * 1000.0f);
		action.pkmon = pkmon;

		if(pkmon.slot >= 10){
			BattleManager.Instance.Chat(string.Format(DataManager.GetText("UseCMoveEnemy"),pkmon.name,DataManager.QMoveData.GetData(pkmon.qmove,nameKey)),true);
		}else{
			BattleManager.Instance.Chat(string.Format(DataManager.GetText("UseCMoveMy"),pkmon.name,DataManager.QMoveData.GetData(pkmon.qmove,nameKey)),false);
		}

		UIPoketmon.UpdateUIAll(pkmon.slot);
		return action;
	}

	/// <summary>
	/// Finds the next living slot after slot within its side's range, 0-9 for the player and 10-19
	/// for the enemy, wrapping around; e.g. from 7 it tries 8, 9, then 0 to 6. Returns -1 if no
	/// other slot holds a living pkmon.
	/// </summary>
	private int NextPkmon(int slot){
		int first = 0;
		int last = 10;
		if(slot >= 10){
			first = 10;
			last = 20;
		}

		for(int i = slot+1; i != slot; i++){
			if(i == last){
				i = first;
				// When slot is the first of its range, the wrap lands on it, so the search ends
				// there.
				if(i == slot)
					break;
			}
			Poketmon pkmon = UserInfo.instance.GetPkmon(i);
			if(pkmon != null && !pkmon.death)
				return i;
		}

		return -1;
	}
}
