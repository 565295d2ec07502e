// Stand-in for Mono.Android's Android.OS.Looper/Handler: one main loop with a SynchronizationContext,
// so await continuations, Handler posts and RunOnUiThread all run on the main thread in order.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Android.OS
{
	public sealed class Looper : Java.Lang.Object
	{
		sealed class WorkItem
		{
			public long Sequence;
			public long DueTicks;
			public Action Action;
			public object Token;
		}

		static Looper _mainLooper;
		static readonly object _mainLock = new object();

		readonly object _lock = new object();
		readonly List<WorkItem> _items = new List<WorkItem>();
		readonly Stopwatch _clock = Stopwatch.StartNew();
		long _sequence;

		Looper(Thread thread)
		{
			Thread = thread;
			SynchronizationContext = new LooperSynchronizationContext(this);
		}

		/// <summary>The main thread's loop; made on first use, bound to the thread that first runs it.</summary>
		public static Looper MainLooper
		{
			get
			{
				lock (_mainLock)
				{
					if (_mainLooper == null)
						_mainLooper = new Looper(Thread.CurrentThread);
					return _mainLooper;
				}
			}
		}

		public Thread Thread { get; private set; }

		public SynchronizationContext SynchronizationContext { get; }

		public bool IsCurrentThread => Thread == System.Threading.Thread.CurrentThread;

		/// <summary>Makes the calling thread the main thread and installs the loop's SynchronizationContext on it.</summary>
		public void BindToCurrentThread()
		{
			Thread = System.Threading.Thread.CurrentThread;
			SynchronizationContext.SetSynchronizationContext(SynchronizationContext);
		}

		internal void Enqueue(Action action, long delayMillis, object token)
		{
			lock (_lock)
			{
				_items.Add(new WorkItem
				{
					Sequence = ++_sequence,
					DueTicks = _clock.ElapsedMilliseconds + Math.Max(0, delayMillis),
					Action = action,
					Token = token
				});
				Monitor.PulseAll(_lock);
			}
		}

		WorkItem TakeDue()
		{
			long now = _clock.ElapsedMilliseconds;
			WorkItem best = null;
			foreach (var item in _items)
			{
				if (item.DueTicks <= now && (best == null || item.DueTicks < best.DueTicks || (item.DueTicks == best.DueTicks && item.Sequence < best.Sequence)))
					best = item;
			}
			if (best != null)
				_items.Remove(best);
			return best;
		}

		long NextDueIn()
		{
			long now = _clock.ElapsedMilliseconds;
			long next = long.MaxValue;
			foreach (var item in _items)
				next = Math.Min(next, item.DueTicks - now);
			return next;
		}

		/// <summary>Runs every item that is due now; returns how many ran.</summary>
		public int RunPending()
		{
			EnsureOnLoopThread();
			int count = 0;
			while (true)
			{
				WorkItem item;
				lock (_lock)
					item = TakeDue();
				if (item == null)
					return count;
				item.Action();
				count++;
			}
		}

		/// <summary>
		/// Runs the loop until it is idle: nothing due, no delayed item left, no async void method of the
		/// main thread still awaiting, and <paramref name="isBusy"/> (for example, requests still in flight)
		/// false for a quiet period; stops at the time-out. Returns true when idle was reached, false on time-out.
		/// </summary>
		public bool RunUntilIdle(TimeSpan timeout, Func<bool> isBusy = null, int quietMillis = 50)
		{
			EnsureOnLoopThread();
			var watch = Stopwatch.StartNew();
			long quietSince = -1;
			while (watch.Elapsed < timeout)
			{
				if (RunPending() > 0)
				{
					quietSince = -1;
					continue;
				}
				bool busy = ((LooperSynchronizationContext)SynchronizationContext).OutstandingOperations > 0 || (isBusy != null && isBusy());
				long nextDue;
				lock (_lock)
					nextDue = NextDueIn();
				if (!busy && nextDue == long.MaxValue)
				{
					if (quietSince < 0)
						quietSince = watch.ElapsedMilliseconds;
					else if (watch.ElapsedMilliseconds - quietSince >= quietMillis)
						return true;
				}
				else
				{
					quietSince = -1;
				}
				long wait = Math.Min(nextDue, 10);
				long left = (long)(timeout - watch.Elapsed).TotalMilliseconds;
				wait = Math.Max(1, Math.Min(wait, left));
				lock (_lock)
				{
					if (_items.Count == 0 || NextDueIn() > 0)
						Monitor.Wait(_lock, (int)wait);
				}
			}
			return false;
		}

		void EnsureOnLoopThread()
		{
			if (!IsCurrentThread)
				throw new InvalidOperationException("The main loop runs on the thread that owns it.");
			if (SynchronizationContext.Current != SynchronizationContext)
				SynchronizationContext.SetSynchronizationContext(SynchronizationContext);
		}

		public void Quit()
		{
			lock (_lock)
				_items.Clear();
		}
	}

	/// <summary>Posts continuations onto the main loop; Send runs inline on the main thread, else waits.</summary>
	public sealed class LooperSynchronizationContext : SynchronizationContext
	{
		readonly Looper _looper;

		public LooperSynchronizationContext(Looper looper)
		{
			_looper = looper;
		}

		public override void Post(SendOrPostCallback d, object state)
		{
			_looper.Enqueue(() => d(state), 0, null);
		}

		public override void Send(SendOrPostCallback d, object state)
		{
			if (_looper.IsCurrentThread)
			{
				d(state);
				return;
			}
			using (var done = new ManualResetEventSlim())
			{
				System.Exception error = null;
				_looper.Enqueue(() =>
				{
					try { d(state); }
					catch (System.Exception e) { error = e; }
					finally { done.Set(); }
				}, 0, null);
				done.Wait();
				if (error != null)
					throw error;
			}
		}

		public override SynchronizationContext CreateCopy() => this;

		int _operations;

		/// <summary>async void methods started on the main thread that have not finished yet.</summary>
		public int OutstandingOperations => Volatile.Read(ref _operations);

		public override void OperationStarted() => Interlocked.Increment(ref _operations);

		public override void OperationCompleted() => Interlocked.Decrement(ref _operations);
	}

	public class Handler : Java.Lang.Object
	{
		readonly Looper _looper;

		public Handler() : this(Looper.MainLooper)
		{
		}

		public Handler(Looper looper)
		{
			_looper = looper ?? Looper.MainLooper;
		}

		public bool Post(Action action)
		{
			_looper.Enqueue(action, 0, this);
			return true;
		}

		public bool PostDelayed(Action action, long delayMillis)
		{
			_looper.Enqueue(action, delayMillis, this);
			return true;
		}
	}
}
