/*
 * Holds the game's data tables as statics, each loaded once from Resources by Initalize, and wraps
 * the lookups for type effectiveness, localized text and charged-move counts.
 */
using UnityEngine;

public class DataManager : MonoBehaviour {
	public static AnDataTable	GlobalTextData;
	public static AnDataTable EffectivenessData;
	public static AnDataTable QMoveData;
	public static AnDataTable CMoveData;

	public static void Initalize(){
		if (GlobalTextData == null) {
			GlobalTextData = new AnDataTable();
			GlobalTextData.LoadByResources("GlobalTextData");
		}
		if (EffectivenessData == null) {
			EffectivenessData = new AnDataTable();
			EffectivenessData.LoadByResources("EffectivenessData");
		}
		if (QMoveData == null) {
			QMoveData = new AnDataTable();
			QMoveData.LoadByResources("QMoveData");
		}
		if (CMoveData == null) {
			CMoveData = new AnDataTable();
			CMoveData.LoadByResources("CMoveData");
		}
	}

	public static float GetEffectiveness(string type1, string type2){
		// An empty type, such as a missing second type, applies no modifier.
		if (type1.Length == 0 || type2.Length == 0)
			return 1.0f;
		return float.Parse (EffectivenessData.GetData(type1,type2));
	}

	public static string GetText(string key){
		return GlobalTextData.GetData (key, UserInfo.instance.language);
	}

	public static int GetCMoveCount(Poketmon pkmon){
		int useEP = int.Parse (DataManager.CMoveData.GetData(pkmon.cmove,"EPU"));
		// Number of charged moves the EP covers, e.g. 90 EP at 50 per move gives 1.
		return (int)Mathf.Floor ((float)pkmon.ep / (float)useEP);
	}
}
