/*
 * Holds one battle Poketmon's fixed stats and its changing HP, energy and casting flag. The
 * helpers keep hp at or above 0 and ep at or below maxep.
 */
using UnityEngine;

public class Poketmon  {
	public int slot;

	public int id;

	public string name;

	public int attack;

	public int defense;

	public string type1;

	public string type2;

	public int maxhp;

	public int maxep;

	public string qmove;

	public string cmove;



	public int hp;

	public int ep;

	public bool casting = false;

	/// <summary>
	/// True once hp reaches 0, which SubHP clamps to.
	/// </summary>
	public bool death {
		get{ return (hp <= 0);}
	}

	public void SubHP(int subhp) {
		hp-=subhp;
		hp = Mathf.Max (0, hp);
	}

	// True if ep is sufficient
	public bool SubEP(int subep) {

		// When energy is short, ep stays unchanged.
		if (ep < subep)
			return false;

		ep = ep - subep;
		return true;
	}

	public void AddEP(int addep) {

		ep = ep + addep;
		// Example: ep 90, maxep 100, adding 20 gives 100.
		ep = Mathf.Min(maxep, ep);
	}
	
	public override string ToString ()
	{
		return string.Format ("({0}) {1} {2}/{3}",slot, name, hp, maxhp);
	
	}

	public string ToStringDetailed(){

		return string.Format ("slot{0}, id{1}, name{2}, attack{3}, defense{4}, type1{5}, type2{6}, maxhp{7}, maxep{8}, qmove{9}, cmove{10}, hp{11}, ep{12}, casting{13}", 
		                      slot, id, name, attack, defense, type1, type2, maxhp, maxep, qmove, cmove, hp, ep, casting);
	}


}
