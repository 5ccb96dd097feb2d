using System;
using System.Diagnostics;
using System.Threading;
using Nettention.Proud;
using Xunit;

// Waits, pumping what must be pumped, until a condition holds; fails after a few seconds.
static class Net
{
	public static void Until(Func<bool> condition, params NetCore[] cores)
	{
		Stopwatch clock = Stopwatch.StartNew();
		while (!condition())
		{
			Assert.True(clock.ElapsedMilliseconds < 5000, "timed out");
			foreach (NetCore core in cores)
				core.FrameMove();
			Thread.Sleep(5);
		}
	}

	public static NetClient Connect(NetServer server)
	{
		NetClient client = new NetClient();
		client.Connect("127.0.0.1", server.Port);
		Until(client.HasServerConnection);
		return client;
	}
}
