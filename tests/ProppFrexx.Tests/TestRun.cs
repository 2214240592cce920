using System;
using System.Reflection;
using System.Threading;
using Xunit.Abstractions;
using Xunit.Sdk;

[assembly: Xunit.TestFramework("ProppFrexx.Tests.TestRun", "ProppFrexx.Tests")]

namespace ProppFrexx.Tests
{
	// The test run. At its end the console runner unloads the tests' AppDomain, and Mono aborts the threads in it. The BASS
	// stand-in's clock, a 15 ms timer made with the first played channel and never stopped, keeps Mono's timer thread sorting
	// its timers; an abort that lands in that sort comes out as an InvalidOperationException, on which the runner exits
	// from that thread while the unload waits for it, so the run hangs after "Finished". The clock stops first, and the timer
	// thread gets the time to drop it.
	public class TestRun : XunitTestFramework
	{
		/// <summary>
		/// The assembly attribute above names this type and assembly by string, so a rename must
		/// change it too.
		/// </summary>
		public TestRun(IMessageSink sink) : base(sink)
		{
			AppDomain.CurrentDomain.DomainUnload += (s, e) =>
			{
				((Timer)typeof(Un4seen.Bass.Bass).GetField("_ticker", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null))?.Dispose();
				Thread.Sleep(100);
			};
		}
	}
}
