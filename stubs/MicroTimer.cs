// Stand-in for the MicroLibrary.MicroTimer component, which no package registry serves: a small
// working replacement with only the members RecordForm uses. It raises MicroTimerElapsed from its
// own thread every Interval microseconds.
using System;
using System.Diagnostics;
using System.Threading;

namespace MicroLibrary
{
	public class MicroTimerEventArgs : EventArgs
	{
		public int TimerCount { get; private set; }
		public long ElapsedMicroseconds { get; private set; }

		public MicroTimerEventArgs(int timerCount, long elapsedMicroseconds)
		{
			TimerCount = timerCount;
			ElapsedMicroseconds = elapsedMicroseconds;
		}
	}

	public class MicroTimer
	{
		public delegate void MicroTimerElapsedEventHandler(object sender, MicroTimerEventArgs timerEventArgs);
		public event MicroTimerElapsedEventHandler MicroTimerElapsed;

		private Thread threadTimer;
		private volatile bool stopTimer = true;
		private bool running;
		private readonly object sync = new object();

		/// <summary>Microseconds between events.</summary>
		public long Interval { get; set; }
		/// <summary>An event due more than this many microseconds ago is skipped; 0 never skips.</summary>
		public long IgnoreEventIfLateBy { get; set; }

		public MicroTimer()
		{
			Interval = 1000;
		}

		/// <summary>Starts the timer; a Start soon after Stop keeps the thread that has not yet ended.</summary>
		public void Start()
		{
			lock (sync)
			{
				stopTimer = false;
				if (running)
					return;
				running = true;
			}
			threadTimer = new Thread(NotificationTimer);
			threadTimer.IsBackground = true;
			threadTimer.Priority = ThreadPriority.Highest;
			threadTimer.Start();
		}

		public void Stop()
		{
			stopTimer = true;
		}

		/// <summary>Stops and waits up to timeoutInMilliSec for the thread; true if it ended.</summary>
		public bool StopAndWait(int timeoutInMilliSec)
		{
			stopTimer = true;
			if (threadTimer == null || !threadTimer.IsAlive || threadTimer == Thread.CurrentThread)
				return true;
			return threadTimer.Join(timeoutInMilliSec);
		}

		public void Abort()
		{
			stopTimer = true;
			if (threadTimer != null && threadTimer.IsAlive)
				threadTimer.Abort();
			lock (sync)
				running = false;
		}

		private void NotificationTimer()
		{
			int timerCount = 0;
			long nextNotification = 0;
			Stopwatch watch = Stopwatch.StartNew();
			while (true)
			{
				lock (sync)
				{
					if (stopTimer)
					{
						running = false;
						return;
					}
				}
				nextNotification += Interval;
				timerCount++;
				long elapsed;
				while ((elapsed = watch.ElapsedTicks * 1000000 / Stopwatch.Frequency) < nextNotification)
				{
					if (nextNotification - elapsed > 2000)
						Thread.Sleep(1);
					else
						Thread.SpinWait(10);
				}
				if (stopTimer)
					continue;
				long late = elapsed - nextNotification;
				if (IgnoreEventIfLateBy > 0 && late > IgnoreEventIfLateBy)
					continue;
				MicroTimerElapsedEventHandler handler = MicroTimerElapsed;
				if (handler != null)
					handler(this, new MicroTimerEventArgs(timerCount, elapsed));
			}
		}
	}
}
