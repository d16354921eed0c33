// Stand-in for the phone's UI thread: its message queue, its synchronization context, its timers and the animation ticker.
using System;
using System.Collections.Generic;
using System.Threading;
using Xamarin.Forms.Internals;

namespace DeviceStandIn
{
    /// <summary>The main thread's queue: work posted from any thread runs on the thread that pumps it.</summary>
    public static class MainLoop
    {
        static readonly Queue<Action> queue = new Queue<Action>();
        static readonly object gate = new object();
        static int mainThreadId = -1;
        static MainContext context;

        /// <summary>Runs after each step of work, before the loop waits (the screen uses it to follow the shown page).</summary>
        internal static Action AfterWork;

        public static bool IsMainThread => Thread.CurrentThread.ManagedThreadId == mainThreadId;

        /// <summary>Makes the calling thread the main thread, with a synchronization context that posts to this loop.</summary>
        public static void UseThisThread()
        {
            mainThreadId = Thread.CurrentThread.ManagedThreadId;
            SynchronizationContext.SetSynchronizationContext(context ??= new MainContext());
        }

        /// <summary>A fresh start of the app's process: nothing left queued, the calling thread is the main thread.</summary>
        public static void Restart()
        {
            lock (gate) queue.Clear();
            context = null;
            UseThisThread();
        }

        public static void Post(Action action)
        {
            lock (gate)
            {
                queue.Enqueue(action);
                Monitor.PulseAll(gate);
            }
        }

        /// <summary>Runs queued work until nothing has been queued for <paramref name="idle"/> and no async void handler of the
        /// app is still running, unless it waits for an answer to a dialog (at most <paramref name="limit"/> in all).</summary>
        public static void Settle(TimeSpan idle, TimeSpan limit)
        {
            var deadline = DateTime.UtcNow + limit;
            while (DateTime.UtcNow < deadline && (RunNext(idle) || (context?.Running > 0 && Dialogs.Open.Count == 0))) { }
        }

        /// <summary>Runs queued work as it comes for the given time.</summary>
        public static void RunFor(TimeSpan time)
        {
            var deadline = DateTime.UtcNow + time;
            for (var left = time; left > TimeSpan.Zero; left = deadline - DateTime.UtcNow)
                RunNext(left);
        }

        /// <summary>Runs queued work as it comes until the wait handle is set (time passes on the phone while nobody touches it).</summary>
        public static void RunUntil(WaitHandle done)
        {
            while (!done.WaitOne(0))
                RunNext(TimeSpan.FromMilliseconds(50));
        }

        static bool RunNext(TimeSpan wait)
        {
            Action next;
            lock (gate)
            {
                if (queue.Count == 0 && !Monitor.Wait(gate, wait) && queue.Count == 0)
                    return false;
                if (queue.Count == 0) return true;
                next = queue.Dequeue();
            }
            Run(next);
            bool empty;
            lock (gate) empty = queue.Count == 0;
            if (empty && AfterWork != null) Run(AfterWork);
            return true;
        }

        static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Screen.Crash(ex);
            }
        }

        /// <summary>Device.StartTimer: calls back on the main thread every interval until the callback answers false.</summary>
        public static void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => Post(() =>
            {
                if (!callback())
                    timer.Dispose();
                else
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
            }), null, interval, Timeout.InfiniteTimeSpan);
        }

        sealed class MainContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => MainLoop.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state)
            {
                if (IsMainThread) { d(state); return; }
                using (var done = new ManualResetEventSlim())
                {
                    MainLoop.Post(() => { try { d(state); } finally { done.Set(); } });
                    done.Wait();
                }
            }

            public override SynchronizationContext CreateCopy() => this;

            /// <summary>This launch's async void handlers still running; a handler of an earlier launch that ends late counts on its own context.</summary>
            internal int Running;

            public override void OperationStarted() => Interlocked.Increment(ref Running);

            public override void OperationCompleted() => Interlocked.Decrement(ref Running);
        }
    }

    /// <summary>The animation ticker: signals about 60 times a second on the main loop while animations run.</summary>
    sealed class LoopTicker : Ticker
    {
        Timer timer;

        protected override void EnableTimer()
        {
            timer = new Timer(_ => MainLoop.Post(() => SendSignals()), null, 16, 16);
        }

        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
        }
    }
}
