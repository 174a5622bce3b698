// Stand-in for the HighResolutionTimer component, which no package registry serves: a small
// working replacement with only the members RecordForm uses. It raises Elapsed from its own
// thread every Interval milliseconds.
using System;
using System.Diagnostics;
using System.Threading;

namespace HighResolutionTimer
{
	public class HighResolutionTimerElapsedEventArgs : EventArgs
	{
		public double Delay { get; private set; }

		public HighResolutionTimerElapsedEventArgs(double delay)
		{
			Delay = delay;
		}
	}

	public class HighResolutionTimer
	{
		public event EventHandler<HighResolutionTimerElapsedEventArgs> Elapsed;

		private Thread thread;
		private volatile bool isRunning;

		/// <summary>Milliseconds between events.</summary>
		public float Interval { get; set; }

		public HighResolutionTimer()
		{
			Interval = 1;
		}

		public void Start()
		{
			isRunning = true;
			// A Start right after Stop, such as from the Elapsed handler, keeps the same thread.
			if (thread != null && thread.IsAlive)
				return;
			thread = new Thread(ExecuteTimer);
			thread.IsBackground = true;
			thread.Start();
		}

		/// <summary>Stops the timer; with joinThread, waits for its thread unless called from it.</summary>
		public void Stop(bool joinThread)
		{
			isRunning = false;
			if (joinThread && thread != null && thread != Thread.CurrentThread)
				thread.Join();
		}

		private void ExecuteTimer()
		{
			double nextTrigger = 0;
			Stopwatch watch = Stopwatch.StartNew();
			while (isRunning)
			{
				nextTrigger += Interval;
				double elapsed;
				while ((elapsed = watch.Elapsed.TotalMilliseconds) < nextTrigger)
				{
					if (!isRunning)
						return;
					if (nextTrigger - elapsed > 2)
						Thread.Sleep(1);
				}
				EventHandler<HighResolutionTimerElapsedEventArgs> handler = Elapsed;
				if (handler != null && isRunning)
					handler(this, new HighResolutionTimerElapsedEventArgs(elapsed - nextTrigger));
			}
		}
	}
}
