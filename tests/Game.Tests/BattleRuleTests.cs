/*
 * Checks the battle's damage, energy and switching rules by starting a bot battle through the Play
 * helpers, halting it, then setting fighters' stats by hand and running single moves or a private
 * method. Fighter puts known attack, defense, types and 200 HP into a slot, so each expected loss
 * reads as 200 minus the damage. FixedRandom pins the roll that decides a critical hit.
 */
using System.Reflection;
using Xunit;

// The rules the battle rests on, checked on a battle stopped after its first frame.
public class BattleRuleTests
{
	class FixedRandom : System.Random
	{
		readonly double value;
		public FixedRandom(double value) { this.value = value; }
		public override double NextDouble() { return value; }
	}

	static void StoppedBattle()
	{
		Play.Battle(Play.User("KR/1/me/9", Play.Strong, Play.Weak));
		ActionManager.Instance.isPlay = false;
	}

	static Poketmon Fighter(int slot, int attack, int defense, string type1, string type2)
	{
		Poketmon p = UserInfo.instance.GetPkmon(slot);
		p.attack = attack;
		p.defense = defense;
		p.type1 = type1;
		p.type2 = type2;
		p.hp = p.maxhp = 200;
		return p;
	}

	[Theory]
	[InlineData("ice", "")]
	[InlineData("water", "ice")]
	public void QuickMoveDealsStabAndTypeEffectivenessAndGainsEnergy(string type1, string type2)
	{
		StoppedBattle();
		Poketmon attacker = Fighter(0, 20, 50, type1, type2);
		Poketmon target = Fighter(10, 50, 10, "grass", "flying");
		attacker.qmove = "Ice Shard";
		new QMove { pkmon = attacker }.Execute();
		// 0.5 * 15 * 20/10 * 1.25 (STAB) * 1.25 * 1.25 (the move's ice on grass and on flying, whatever the attacker's types), floored, plus one
		Assert.Equal(200 - 30, target.hp);
		Assert.Equal(12, attacker.ep);
		Assert.Contains("[0000FF]효과가 굉장했다![-]", Play.Output.ToString());
	}

	/// <summary>
	/// Roll 0.0 gives the critical hit and 0.99 does not: 55 times 0.8 is 44, plus one is 45;
	/// doubled, 88 plus one is 89.
	/// </summary>
	[Theory]
	[InlineData(0.0, 89, true, "normal")]
	[InlineData(0.99, 45, false, "fighting")]
	public void ChargedMoveDoublesOnACriticalHit(double roll, int damage, bool critical, string type)
	{
		StoppedBattle();
		BattleManager.Instance.random = new FixedRandom(roll);
		Poketmon attacker = Fighter(10, 20, 50, type, "");
		Poketmon target = Fighter(0, 50, 10, "rock", "");
		attacker.cmove = "Sludge Bomb";
		attacker.casting = true;
		new CMove { pkmon = attacker }.Execute();
		// 0.5 * 55 * 20/10, no STAB, 0.8 for the move's poison on rock, times 2 on a critical hit
		Assert.Equal(200 - damage, target.hp);
		Assert.False(attacker.casting);
		Assert.Equal(critical, Play.Output.ToString().Contains("[FF0000]효과가 별로인 듯하다... 급소에 맞았다![-]"));
	}

	[Fact]
	public void EnergyIsCappedSpentOnlyWhenThereAndCountsChargedMoves()
	{
		DataManager.Initalize();
		Poketmon p = new Poketmon { maxep = 100, cmove = "Sludge Bomb" };
		// 90 + 30 is capped at maxep 100; at Sludge Bomb's cost of 50 that makes two charged
		// moves, and one after spending 50.
		p.AddEP(90);
		p.AddEP(30);
		Assert.Equal(100, p.ep);
		Assert.Equal(2, DataManager.GetCMoveCount(p));
		Assert.True(p.SubEP(50));
		// A cost above the energy left fails and takes nothing.
		Assert.False(p.SubEP(60));
		Assert.Equal(50, p.ep);
		Assert.Equal(1, DataManager.GetCMoveCount(p));
	}

	[Fact]
	public void NextPoketmonAfterAFaintWrapsRoundAndIsNoneWhenAllAreDown()
	{
		StoppedBattle();
		MethodInfo next = typeof(ActionManager).GetMethod("NextPkmon", BindingFlags.NonPublic | BindingFlags.Instance);
		UserInfo.instance.GetPkmon(4).hp = 0;
		UserInfo.instance.GetPkmon(5).hp = 0;
		// From slot 3 the fainted 4 and 5 are passed over and the search wraps within 0 to 5 to
		// slot 0; the enemy's side gives 11 after 10.
		Assert.Equal(0, next.Invoke(ActionManager.Instance, new object[] { 3 }));
		Assert.Equal(11, next.Invoke(ActionManager.Instance, new object[] { 10 }));
		for (int slot = 0; slot < 6; slot++)
			UserInfo.instance.GetPkmon(slot).hp = 0;
		Assert.Equal(-1, next.Invoke(ActionManager.Instance, new object[] { 3 }));
	}
}
