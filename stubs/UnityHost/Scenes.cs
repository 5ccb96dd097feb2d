// Stand-in for the engine's scenes (written for this project): what each scene that the game loads
// holds, just what its scripts reach. Objects that the app or a button addresses are named after
// their script.
using UnityEngine;

public static class Scenes
{
	public static void Register()
	{
		Engine.RegisterScene("sceneDispatcher", () =>
		{
			new GameObject("scGameInitializeInvoker").AddComponent<scGameInitializeInvoker>();
			new GameObject("scSceneDispatcher").AddComponent<scSceneDispatcher>();
		});
		Engine.RegisterScene("pre_matching", () => new GameObject("scCommunicateWithAndroid").AddComponent<scCommunicateWithAndroid>());
		Engine.RegisterScene("matching", () =>
		{
			MatchingManager matching = new GameObject("MatchingManager").AddComponent<MatchingManager>();
			matching.labelTip = Widget<UILabel>("labelTip", null);
			matching.labelMaching = Widget<UILabel>("labelMaching", null);
		});
		Engine.RegisterScene("UI_Work", BuildBattle);
		Engine.RegisterScene("rewardAdScene", () => new GameObject("AutoInvokeUnityADReward").AddComponent<AutoInvokeUnityADReward>());
	}

	static void BuildBattle()
	{
		new GameObject("ActionManager").AddComponent<ActionManager>();
		BattleManager battle = new GameObject("BattleManager").AddComponent<BattleManager>();
		battle.labelNextCmdText = Widget<UILabel>("labelNextCmdText", null);
		battle.labelResultPoint = Widget<UILabel>("labelResultPoint", null);
		battle.labelUserID = Widget<UILabel>("labelUserID", null);
		battle.uiChat = Widget<UITextList>("uiChat", null);
		battle.uiChange = new UIToggle[6];
		for (int i = 0; i < battle.uiChange.Length; i++)
		{
			UIToggle toggle = Widget<UIToggle>(i.ToString(), null);
			toggle.gameObject.AddComponent<Collider>();
			toggle.group = 1;
			toggle.onChange = battle.UpdateCommand;
			battle.uiChange[i] = toggle;
		}
		battle.uiMyPkmon = View("uiMyPkmon");
		battle.uiEnemyPkmon = View("uiEnemyPkmon");
		battle.aniPkmonMy = battle.uiMyPkmon.gameObject.AddComponent<Animation>();
		battle.aniPkmonEnemy = battle.uiEnemyPkmon.gameObject.AddComponent<Animation>();
		battle.uiCmdTimer = Widget<UISlider>("uiCmdTimer", null);
		battle.uiResult = Hidden("uiResult");
		battle.uiWin = Hidden("uiWin");
		battle.uiLose = Hidden("uiLose");
		battle.uiDraw = Hidden("uiDraw");
		battle.uiWaitEnemy = Hidden("uiWaitEnemy");
		battle.uiBattleEnd = Hidden("uiBattleEnd");
		battle.btnCMoveDisable = new GameObject("btnCMoveDisable");
		battle.btnCMoveActive = new GameObject("btnCMoveActive");
		battle.btnCMoveCancel = new GameObject("btnCMoveCancel");
	}

	// A Poketmon's view; its picture sits two levels down, as the hit effects are put beside it.
	static UIPoketmon View(string name)
	{
		UIPoketmon view = new GameObject(name).AddComponent<UIPoketmon>();
		Transform frame = new GameObject(name + ".frame").transform;
		frame.parent = view.transform;
		view.texUIPkmon = Widget<UISprite>(name + ".texUIPkmon", frame);
		view.texUIPkmon.gameObject.AddComponent<UISpriteAnimation>();
		view.labelName = Widget<UILabel>(name + ".labelName", view.transform);
		view.sliderHP = Widget<UISlider>(name + ".sliderHP", view.transform);
		view.sliderEP = Widget<UISlider>(name + ".sliderEP", view.transform);
		view.labelHP = Widget<UILabel>(name + ".labelHP", view.transform);
		view.labelEP = Widget<UILabel>(name + ".labelEP", view.transform);
		view.effCasting = Widget<UISpriteAnimation>(name + ".effCasting", view.transform);
		view.texChargingCount = Widget<UISprite>(name + ".texChargingCount", view.transform);
		return view;
	}

	static T Widget<T>(string name, Transform parent) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		return go.AddComponent<T>();
	}

	static GameObject Hidden(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		return go;
	}
}
