/*
 * Resolves one quick-move hit. QMove reads the move's type, power and energy gain from the
 * quick-move table. It computes damage from the attacker's attack, the target's defense, a
 * same-type bonus and effectiveness against both target types. It then lowers the target's HP,
 * adds energy to the attacker, and refreshes the UI, hit effect, sound, chat and charge-move
 * button. Action only holds the actor and a time value.
 */
using UnityEngine;

public class ActionTest {
	
}

public class Action {

	public Poketmon pkmon;

	public int time;

	public virtual void Execute() {
	}


}

public class QMove : Action {
	public override void Execute()
	{
		// Slots below 10 are the player's side, so the target is the enemy's active Poketmon, and
		// vice versa.
		Poketmon target = pkmon.slot < 10 ? UserInfo.instance.playEnemyPkmon : UserInfo.instance.playMyPkmon;
		string qtype = DataManager.QMoveData.GetData (pkmon.qmove, "Type");
		int qpower = int.Parse(DataManager.QMoveData.GetData (pkmon.qmove, "Power"));
		int attack = pkmon.attack;
		int defense = target.defense;
		float stab = (pkmon.type1 == qtype || pkmon.type2 == qtype) ? 1.25f : 1f;
		float atk_effective = DataManager.GetEffectiveness(qtype, target.type1);
		float def_effective = DataManager.GetEffectiveness(qtype, target.type2);

		// Example: power 10, attack 100, defense 50, same type, neutral: 0.5*10*2*1.25 = 12.5,
		// floored to 12, plus 1 gives 13; the +1 keeps every hit at least 1.
		int hitdamage = (int) Mathf.Floor(0.5f * qpower * ((float)attack / (float)defense) * stab * atk_effective * def_effective)+1;
		int origHP = target.hp;

		target.SubHP (hitdamage);
		int earnEP = int.Parse (DataManager.QMoveData.GetData (pkmon.qmove, "EPS*CD"));
		pkmon.AddEP (earnEP);

		Debug.Log (string.Format("[{0:f2}]",ActionManager.Instance.playTime)
				   + string.Format ("{0}({1}->{2}) : {3} ({4}->{5})", pkmon.qmove, pkmon.name, target.name, hitdamage, origHP, target.hp));
		Debug.Log (string.Format("[{0:f2}]",ActionManager.Instance.playTime)
		           + string.Format ("{0},{1},{2},{3},{4},{5},{6},{7}", pkmon.name, target.name, qpower, attack, defense, stab, atk_effective, def_effective));

		UIPoketmon.UpdateUIAll (pkmon.slot);
		UIPoketmon.UpdateUIAll (target.slot);
		BattleManager.Instance.ShowHitEffect (target.slot < 10, "hit");	
		SoundManager.Instance.PlayFX ("hit");

		string chatText = string.Empty;

		// Two 1.25 factors give 1.5625, the super-effective threshold.
		if (atk_effective * def_effective >= 1.25f * 1.25f){
			chatText = DataManager.GetText("SuperEffective");
		}
		else if (atk_effective * def_effective >= 1.25f)
		{
			chatText = DataManager.GetText("Effective");
		}
		else if (atk_effective * def_effective <= 0.8f)
		{
			chatText = DataManager.GetText("NotEffective");
		}

		if (chatText!=string.Empty) {
			BattleManager.Instance.Chat(chatText, pkmon.slot >= 10);
		}		

		BattleManager.Instance.UpdateCMoveButton ();
	}

}
