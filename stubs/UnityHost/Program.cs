// The host's part (written for this project), standing in for the Android app that runs the engine:
// it loads the first scene, runs about sixty frames a second in real time, and takes each line of
// standard input as a UnitySendMessage, "ObjectName MethodName [argument]", until the input ends.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	public static void Main()
	{
		ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
		bool inputEnded = false;
		Thread reader = new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null)
				lines.Enqueue(line);
			inputEnded = true;
		});
		reader.IsBackground = true;
		reader.Start();

		Scenes.Register();
		SceneManager.LoadScene("sceneDispatcher");
		System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		double last = 0.0;
		while (true)
		{
			double now = clock.Elapsed.TotalSeconds;
			Engine.RunFrame((float)(now - last));
			last = now;
			Thread.Sleep(16);
			bool ended = inputEnded;
			string message;
			if (lines.TryDequeue(out message))
				UnitySendMessage(message);
			else if (ended)
				break;
		}
		Engine.Reset();
	}

	// The rest of the line after the method name is one string argument.
	public static void UnitySendMessage(string line)
	{
		string[] parts = line.Trim().Split(new char[] { ' ' }, 3);
		if (parts[0].Length == 0)
			return;
		GameObject target = GameObject.Find(parts[0]);
		if (target == null || parts.Length < 2)
		{
			Debug.LogWarning("UnitySendMessage: no object " + parts[0] + " to take " + line);
			return;
		}
		target.SendMessage(parts[1], parts.Length > 2 ? parts[2] : string.Empty);
	}
}
