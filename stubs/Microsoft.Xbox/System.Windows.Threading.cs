// Stand-in for the Silverlight runtime's System.Windows.Threading: the one UI thread.
// Deployment.Current.Dispatcher owns a single background thread (started on first use) that runs
// queued actions in order; BeginInvoke only queues. An action that throws is recorded in
// Dispatcher.UnhandledExceptions and the thread goes on. DispatcherTimer ticks on that thread, never
// before its Interval has passed.
// Host/test controls: Dispatcher.WaitUntilIdle(timeout) waits until the queue is empty and nothing
// runs (true) or the timeout passes (false).
namespace System.Windows.Threading
{
	using System.Collections.Concurrent;
	using System.Collections.Generic;
	using System.Threading;

	public class Dispatcher
	{
		private readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();

		private readonly object idleLock = new object();

		private readonly Thread thread;

		private int pending;

		internal Dispatcher()
		{
			this.UnhandledExceptions = new List<Exception>();
			this.thread = new Thread(this.Run) { IsBackground = true, Name = "UI thread" };
			this.thread.Start();
		}

		public List<Exception> UnhandledExceptions { get; private set; }

		public bool CheckAccess()
		{
			return Thread.CurrentThread == this.thread;
		}

		public void BeginInvoke(Action a)
		{
			lock (this.idleLock)
			{
				this.pending++;
			}

			this.queue.Add(a);
		}

		public bool WaitUntilIdle(TimeSpan timeout)
		{
			DateTime end = DateTime.UtcNow + timeout;
			lock (this.idleLock)
			{
				while (this.pending > 0)
				{
					TimeSpan left = end - DateTime.UtcNow;
					if (left <= TimeSpan.Zero || !Monitor.Wait(this.idleLock, left))
					{
						return this.pending == 0;
					}
				}
			}

			return true;
		}

		private void Run()
		{
			foreach (Action action in this.queue.GetConsumingEnumerable())
			{
				try
				{
					action();
				}
				catch (Exception e)
				{
					lock (this.UnhandledExceptions)
					{
						this.UnhandledExceptions.Add(e);
					}

					Console.Error.WriteLine("Unhandled exception on the UI thread: " + e);
				}

				lock (this.idleLock)
				{
					this.pending--;
					Monitor.PulseAll(this.idleLock);
				}
			}
		}
	}

	public class DispatcherTimer
	{
		private static readonly HashSet<DispatcherTimer> running = new HashSet<DispatcherTimer>();

		private Timer timer;

		private int generation;

		public TimeSpan Interval { get; set; }

		public event EventHandler Tick;

		public void Start()
		{
			lock (running)
			{
				this.StopCore();
				running.Add(this);
				this.Arm(this.generation);
			}
		}

		public void Stop()
		{
			lock (running)
			{
				this.StopCore();
			}
		}

		private void StopCore()
		{
			this.generation++;
			running.Remove(this);
			if (this.timer != null)
			{
				this.timer.Dispose();
				this.timer = null;
			}
		}

		private void Arm(int armedGeneration)
		{
			// Never before the interval by the clock the app reads (DateTime.Now); the timer thread may be a little early.
			DateTime due = DateTime.Now + this.Interval;
			this.timer = new Timer(_ => { for (; DateTime.Now < due; Thread.Sleep(1)) { } Deployment.Current.Dispatcher.BeginInvoke(() => this.OnTick(armedGeneration)); }, null, this.Interval, Timeout.InfiniteTimeSpan);
		}

		private void OnTick(int armedGeneration)
		{
			if (armedGeneration != this.generation)
			{
				return;
			}

			try
			{
				if (this.Tick != null)
				{
					this.Tick(this, EventArgs.Empty);
				}
			}
			finally
			{
				lock (running)
				{
					if (armedGeneration == this.generation)
					{
						this.timer.Dispose();
						this.Arm(armedGeneration);
					}
				}
			}
		}
	}
}
