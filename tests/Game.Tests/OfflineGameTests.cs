/*
 * Drives the game offline through the Play helpers: each test starts a scene or a battle, sends
 * messages as the host would, runs frames, then reads the app call log, the printed output, the
 * active objects and the game's singletons. Changes that take frames are polled with short limits,
 * and private statics and fields are reached by reflection.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using Xunit;

// What the game does without the server, each part driven as UnityHost joins the scenes.
public class OfflineGameTests
{
	/// <summary>
	/// GameObject.Find skips inactive objects, so null means absent or hidden; the result panels
	/// are built hidden.
	/// </summary>
	static GameObject Shown(string name) { return GameObject.Find(name); }

	[Fact]
	public void StartAsksTheAppForItsModeLoadsTheTablesAndDispatches()
	{
		// Sets the dispatcher's private static isFirstTime back to true and clears the text
		// tables, so this start acts as the first one whatever ran before.
		typeof(scSceneDispatcher).GetField("isFirstTime", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
		DataManager.GlobalTextData = null;
		Play.Start("sceneDispatcher");
		Assert.Equal(new[] { "callUnityMode()" }, AndroidJavaObject.CallLog);
		Assert.NotNull(DataManager.GlobalTextData);

		Play.Send("scSceneDispatcher StartBattle");
		Play.Frames(1);
		Assert.NotNull(Shown("scCommunicateWithAndroid"));
	}

	[Fact]
	public void TeamHandOverOpensMatchingAndExitGoesBackToTheDispatcher()
	{
		Play.Start("pre_matching");
		Assert.True(Play.Called("callPokemons(Asdf)"));
		string user = Play.User("KR/2/pal/me/9", Play.Strong, null);
		Play.Send("scCommunicateWithAndroid SetPokemonsStr " + user);
		Play.Frames(1);
		Assert.Equal(user, scCommunicateWithAndroid.lastReceivedString);
		Assert.NotNull(Shown("MatchingManager"));

		// A second pre_matching start; going back from it must not ask the app for its mode again.
		Play.Start("pre_matching");
		Play.Send("scCommunicateWithAndroid ExitMaching");
		Play.Frames(1);
		Assert.NotNull(Shown("scSceneDispatcher"));
		Assert.DoesNotContain("callUnityMode()", AndroidJavaObject.CallLog);
	}

	/// <summary>
	/// Head mode 1 plays the bot and mode 3 a temporary offline match against the named opponent,
	/// pal; the label shows Bot or that name.
	/// </summary>
	[Theory]
	[InlineData("KR/1/me/9", "Bot", false)]
	[InlineData("KR/3/pal/me/9", "pal", true)]
	public void OfflineModesSetUpBothTeamsAndGoStraightToBattle(string head, string opponentShown, bool tempOffline)
	{
		Play.Battle(Play.User(head, Play.Strong, Play.Weak));
		UserInfo user = UserInfo.instance;
		Assert.True(user.isOffline);
		Assert.Equal(tempOffline, user.isTempOffline);
		Assert.Equal("me", user.username);
		Assert.Equal(9, user.level);
		// Mine fill up to slot 5 and the enemy's up to slot 15; slot 6 between them is empty.
		Assert.Equal("STRONG", user.GetPkmon(5).name);
		Assert.Equal("WEAK", user.GetPkmon(15).name);
		Assert.Null(user.GetPkmon(6));
		Assert.Equal(opponentShown, Shown("labelUserID").GetComponent<UILabel>().text);
		Assert.Equal("다음 명령", Shown("labelNextCmdText").GetComponent<UILabel>().text);
		Assert.True(ActionManager.Instance.isPlay);
	}

	/// <summary>
	/// Strong against an even fighter wins, the reverse loses, and even against even draws, earning
	/// the same 15 points as a win.
	/// </summary>
	[Theory]
	[InlineData(true, false, "gameResult(win)", "uiWin", "You earned\n15 points")]
	[InlineData(false, true, "gameResult(lose)", "uiLose", "You Lost\n15 points")]
	[InlineData(false, false, "gameResult(draw)", "uiDraw", "You earned\n15 points")]
	public void BattleAgainstTheBotEndsWithItsResultAndPoints(bool myStrong, bool enemyStrong, string result, string panel, string points)
	{
		string even = Play.Pkmon("EVEN", 10, 10, 1, "Tackle", "Struggle");
		Play.Battle(Play.User("KR/1/me/9", myStrong ? Play.Strong : even, enemyStrong ? Play.Strong : even));
		Play.Until(() => Play.Called(result), 2000);
		// Exactly one result is sent to the app.
		Assert.Single(AndroidJavaObject.CallLog, call => call.StartsWith("gameResult"));
		Assert.False(ActionManager.Instance.isPlay);
		// The result panel shows only after the result call, so it and the points text are waited
		// for.
		Play.Until(() => Shown("uiResult") != null, 200);
		Assert.NotNull(Shown(panel));
		UILabel label = Shown("labelResultPoint").GetComponent<UILabel>();
		Play.Until(() => label.text == points, 100);
	}

	[Fact]
	public void ChargedMoveItsCancelAndSwitchingByToggle()
	{
		string quick = Play.Pkmon("QUICK", 10, 50, 100, "Quick Attack", "Struggle");
		Play.Battle(Play.User("KR/1/me/9", quick, Play.Pkmon("WALL", 1, 200, 300, "Splash", "Struggle")));
		BattleManager battle = BattleManager.Instance;
		GameObject disable = battle.btnCMoveDisable, active = battle.btnCMoveActive, cancel = battle.btnCMoveCancel;
		// The charged-move button starts disabled and turns active during play; a click swaps it
		// for the cancel button, and cancelling swaps back.
		Assert.True(disable.activeSelf);
		Play.Until(() => active.activeSelf, 100);
		Assert.False(disable.activeSelf);

		Play.Send("BattleManager ClickCMove");
		Assert.True(cancel.activeSelf);
		Assert.False(active.activeSelf);
		Play.Send("BattleManager ClickCMoveCancel");
		Assert.True(active.activeSelf);
		Assert.False(cancel.activeSelf);
		Play.Send("BattleManager ClickCMove");
		Play.Until(() => Play.Output.ToString().Contains("QUICK의 발버둥!"), 200);

		// Clicking the toggle named 2 makes it the only true one of its group, and its onChange
		// moves the player's Poketmon and view to slot 2.
		Play.Send("2 OnClick");
		Assert.Equal(new[] { false, false, true, false, false, false }, System.Array.ConvertAll(battle.uiChange, t => t.value));
		Play.Until(() => UserInfo.instance.playMySlot == 2 && battle.uiMyPkmon.slot == 2, 200);
	}

	[Theory]
	[InlineData("ClickNewGame", "scCommunicateWithAndroid", "callPokemons(Asdf)")]
	[InlineData("ClickExit", "scSceneDispatcher", "showHome()")]
	public void AfterTheBattleNewGameAndExitWaitForTheAd(string click, string nextScene, string appCall)
	{
		Play.Battle(Play.User("KR/1/me/9", Play.Strong, Play.Weak));
		Play.Until(() => Play.Called("gameResult(win)"), 2000);
		AndroidJavaObject.CallLog.Clear();
		// A click before the result panel shows leaves the battle scene in place.
		Play.Send("BattleManager " + click);
		Play.Frames(1);
		Assert.NotNull(Shown("BattleManager"));

		Play.Until(() => Shown("uiResult") != null, 200);
		Play.Send("BattleManager " + click);
		Play.Frames(1);
		Assert.NotNull(Shown(nextScene));
		Assert.True(Play.Called(appCall));
		// Leaving the battle drops the user data and empties UIPoketmon's private static view
		// list.
		Assert.True(UserInfo.instance == null);
		Assert.Empty((List<UIPoketmon>)typeof(UIPoketmon).GetField("mList", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
	}

	[Fact]
	public void RewardAdSceneShowsTheAdThenGoesBackAndTellsTheApp()
	{
		Play.Start("sceneDispatcher");
		Play.Send("scSceneDispatcher StartRewardAD");
		Play.Until(() => Play.Called("onADsfinish()"), 10);
		Assert.Contains("[Ads] rewardedVideo", Play.Output.ToString());
		Assert.NotNull(Shown("scSceneDispatcher"));
	}

	[Fact]
	public void MusicAndEffectsPlayByName()
	{
		Play.Battle(Play.User("KR/1/me/9", Play.Strong, Play.Weak));
		// Entering battle plays the looping main theme and the one-shot intro sound, leaves the
		// battle theme as the sound manager's clip, and a hit sound follows.
		Assert.Contains("[Audio] play Sound/BGM_Main (loop)", Play.Output.ToString());
		Assert.Contains("[Audio] play Sound/InToBattle once", Play.Output.ToString());
		Assert.Equal("Sound/BGM_Battle_01", SoundManager.Instance.GetComponent<AudioSource>().clip.name);
		Play.Until(() => Play.Output.ToString().Contains("[Audio] play Sound/hit once"), 100);
	}

	[Fact]
	public void HitEffectsAppearBesideTheirPoketmonAndGo()
	{
		Play.Battle(Play.User("KR/1/me/9", Play.Strong, Play.Weak));
		UIPoketmon view = BattleManager.Instance.uiEnemyPkmon;
		// A water hit on the enemy adds one effect under its view at twice the scale; inactive
		// children are counted too, so the empty result two frames later means it is gone, not
		// hidden.
		BattleManager.Instance.ShowHitEffect(false, "water");
		UIEffect[] effects = view.GetComponentsInChildren<UIEffect>(true);
		Assert.Single(effects);
		Assert.Equal(2f, effects[0].transform.localScale.x);
		Play.Frames(2);
		Assert.Empty(view.GetComponentsInChildren<UIEffect>(true));
	}

	[Fact]
	public void GaugeShowsHPTrailsTheShadowBarAndShakesTheCameraOnDamage()
	{
		Play.Start("sceneDispatcher");
		Transform camera = new GameObject("Main Camera").AddComponent<Camera>().transform;
		scGauge gauge = new GameObject("gauge").AddComponent<scGauge>();
		UISprite front = new GameObject("front").AddComponent<UISprite>();
		UISprite shadow = new GameObject("shadow").AddComponent<UISprite>();
		UILabel label = new GameObject("hp").AddComponent<UILabel>();
		foreach (KeyValuePair<string, object> field in new Dictionary<string, object> { { "sp_front", front }, { "sp_shadow", shadow }, { "lb_CurrentHP", label } })
			typeof(scGauge).GetField(field.Key, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(gauge, field.Value);
		gauge.CameraShakeWhenDamageDealt = true;
		gauge.MaxHP = gauge.HP = 100;
		Play.Frames(1);
		Assert.Equal("100", label.text);
		Assert.Equal(0f, camera.localPosition.y);

		// Halving HP puts the front bar at 0.5 at once, while the shadow bar is only at 0.985
		// after one frame and then trails down to match; the camera is off centre after the hit
		// and back at 0 within ten frames.
		gauge.HP = 50;
		Play.Frames(1);
		Assert.Equal("50", label.text);
		Assert.Equal(0.5f, front.fillAmount);
		Assert.Equal(0.985f, shadow.fillAmount, 4);
		Assert.NotEqual(0f, camera.localPosition.y);
		Play.Frames(10);
		Assert.Equal(0f, camera.localPosition.y);
		Play.Until(() => shadow.fillAmount == front.fillAmount, 200);
	}

	[Fact]
	public void DataTableLoadsAUtf16FileAndTheResourcesAndLooksUp()
	{
		string file = Path.GetTempFileName();
		// The header names Name twice; the blank line and the row with an empty first column are
		// not counted, leaving keys 7 and 9.
		File.WriteAllText(file, "ID\tName\tPower\tName\n7\tTackle\t12\tLast\n\n\tskipped\n9\tAcid\t10\n", Encoding.Unicode);
		AnDataTable table = new AnDataTable();
		Assert.True(table.Load(file));
		File.Delete(file);
		Assert.Equal(2, table.Count);
		Assert.Equal("12", table.GetData(7, "Power"));
		// The later Name column wins, so row 9, which ends before it, gives null; key 8 does not
		// exist.
		Assert.Equal("Last", table.GetData("7", "Name"));
		Assert.Null(table.GetData(9, "Name"));
		Assert.Null(table.GetData(8, 1));
		Assert.Equal(new List<int> { 7, 9 }, table.GetKeysToInt());
		Assert.False(new AnDataTable().Load(file));

		AnDataTable moves = new AnDataTable();
		// The charged-move table from Resources gives Sludge Bomb an EPU of 50.
		moves.LoadByResources("CMoveData");
		Assert.Equal("50", moves.GetData("Sludge Bomb", "EPU"));
	}
}
