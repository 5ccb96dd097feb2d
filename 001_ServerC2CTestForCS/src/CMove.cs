/*
 * Resolves a charged move: the attacker hits the other side's active pkmon, with damage from the
 * move table and both pkmon's stats, then the UI, hit effect, sound and chat are updated.
 */
using UnityEngine;

public class CMove : Action {
	public CMove(){}

	public override void Execute() {
		Poketmon enemy = (pkmon.slot<10) ? UserInfo.instance.playEnemyPkmon : UserInfo.instance.playMyPkmon;

		string type = DataManager.CMoveData.GetData(pkmon.cmove,"Type");
		int C = int.Parse(DataManager.CMoveData.GetData(pkmon.cmove,"Power"));
		int A = pkmon.attack;
		int D = enemy.defense;

		float STAB = (pkmon.type1 == type || pkmon.type2 == type) ? 1.25f : 1.0f;
		float TYPE1 = DataManager.GetEffectiveness(type,enemy.type1);
		float TYPE2 = DataManager.GetEffectiveness(type,enemy.type2);

		double critper = double.Parse(DataManager.CMoveData.GetData(pkmon.cmove,"Crit%"));
		float Critical = (BattleManager.Instance.random.NextDouble() <= critper) ? 2.0f : 1.0f;

		// E.g. Power 100, attack 120, defense 100, STAB 1.25, type factors 1.25 and 1, no
		// critical: 0.5*100*1.2*1.25*1.25 = 93.75, floored to 93, plus 1 gives 94.
		int damage = (int)Mathf.Floor(0.5f * C * ((float)A / (float)D) * STAB * TYPE1 * TYPE2 * Critical) + 1;
		int beforeHP = enemy.hp;

		enemy.SubHP(damage);
		pkmon.casting = false;

		Debug.Log(string.Format("[{0:f2}]",ActionManager.Instance.playTime)+string.Format("[CM] {0}({1}->{2}) : {3} ({4}->{5})",pkmon.cmove,pkmon.name,enemy.name,damage,beforeHP,enemy.hp));
		UIPoketmon.UpdateUIAll(pkmon.slot);
		UIPoketmon.UpdateUIAll(enemy.slot);

		BattleManager.Instance.ShowHitEffect(enemy.slot<10,type);

		SoundManager.Instance.PlayFX(type);

		string str = string.Empty;
		// 1.5625 is 1.25 squared.
		if(TYPE1*TYPE2 >= 1.25f*1.25f){
			str = DataManager.GetText("SuperEffective");
		}else if(TYPE1*TYPE2 >= 1.25f){
			str = DataManager.GetText("Effective");
		}else if(TYPE1*TYPE2 <= 0.80f){
			str = DataManager.GetText("NotEffective");
		}
		if(Critical == 2.0f){
			str += DataManager.GetText("Critical");
		}

		if(str != string.Empty){
			BattleManager.Instance.Chat(str,pkmon.slot>=10);
		}

		BattleManager.Instance.UpdateCMoveButton();
	}
}
