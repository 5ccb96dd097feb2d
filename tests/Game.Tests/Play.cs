using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Drives the game as UnityHost joins it: its scenes, its UnitySendMessage, frames at a fixed delta time.
static class Play
{
	public const float Delta = 0.05f;
	public static StringWriter Output;

	public static string Pkmon(string name, int attack, int defense, int hp, string qmove, string cmove)
	{
		return string.Format("1/{0}/{1}/{2}/normal//{3}/{4}/{5}", name, attack, defense, hp, qmove, cmove);
	}

	// The app's string: language, mode, (friend), user, level, then six Poketmon a team.
	public static string User(string head, string my, string enemy)
	{
		string team = string.Join("/", Enumerable.Repeat(my, 6));
		return enemy == null ? head + "/" + team : head + "/" + team + "/" + string.Join("/", Enumerable.Repeat(enemy, 6));
	}

	public static readonly string Strong = Pkmon("STRONG", 50, 50, 100, "Tackle", "Struggle");
	public static readonly string Weak = Pkmon("WEAK", 5, 5, 1, "Tackle", "Struggle");

	public static void Start(string scene)
	{
		Output = new StringWriter();
		Console.SetOut(Output);
		Scenes.Register();
		Engine.Reset();
		SceneManager.LoadScene(scene);
		Frames(1);
	}

	// From pre_matching, the app hands over the user string; the next scene loads.
	public static void HandOver(string user)
	{
		Start("pre_matching");
		Send("scCommunicateWithAndroid SetPokemonsStr " + user);
		Frames(1);
	}

	// Offline from pre_matching to the battle's first frame.
	public static void Battle(string user)
	{
		HandOver(user);
		Frames(1);
		Assert.NotNull(BattleManager.Instance);
	}

	public static void Send(string line) { Program.UnitySendMessage(line); }

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			Engine.RunFrame(Delta);
	}

	public static void Until(Func<bool> condition, int maxFrames)
	{
		for (int i = 0; !condition(); i++)
		{
			Assert.True(i < maxFrames, "not reached in " + maxFrames + " frames");
			Engine.RunFrame(Delta);
		}
	}

	public static bool Called(string call) { return AndroidJavaObject.CallLog.Contains(call); }
}
