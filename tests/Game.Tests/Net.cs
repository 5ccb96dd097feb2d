/*
 * Polls a condition every 2 ms, running FrameMove on the given network cores between checks, and
 * fails the test once the limit passes, five seconds by default; Connect opens a local client to
 * the server and waits until it reports a server connection.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Nettention.Proud;
using Xunit;

// Waits, pumping what must be pumped, until a condition holds; fails after a few seconds.
static class Net
{
	public static void Until(Func<bool> condition, System.Action pump, int milliseconds)
	{
		Stopwatch clock = Stopwatch.StartNew();
		while (!condition())
		{
			Assert.True(clock.ElapsedMilliseconds < milliseconds, "timed out");
			pump();
			Thread.Sleep(2);
		}
	}

	public static void Until(Func<bool> condition, params NetCore[] cores)
	{
		Until(condition, () => Array.ForEach(cores, core => core.FrameMove()), 5000);
	}

	public static NetClient Connect(NetServer server)
	{
		NetClient client = new NetClient();
		client.Connect("127.0.0.1", server.Port);
		Until(client.HasServerConnection);
		return client;
	}
}
