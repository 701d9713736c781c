// Stand-in for UniRx (Reactive Extensions for Unity): the main-thread scheduler, on the player loop's game time.
namespace UniRx
{
    using System;
    using System.Collections.Generic;
    using System.Reactive.Concurrency;
    using System.Threading;
    using UnityEngine;
    using Loop = UnityEngine.MainThread;

    /// <summary>
    /// Its clock starts at the Unix epoch and moves by Time.deltaTime after each frame's Update, where what has come due
    /// runs, in due order, on the main thread (what is scheduled while that runs waits for the next frame). Work may be
    /// scheduled from any thread; Engine.Reset drops it and restarts the clock.
    /// </summary>
    internal sealed class MainThreadScheduler : IScheduler
    {
        private readonly List<Item> _queue = new List<Item>();
        private long _ticks;
        private long _order;

        internal MainThreadScheduler()
        {
            Loop.Updated += Advance;
            Loop.Resetting += Clear;
        }

        public DateTimeOffset Now => DateTimeOffset.UnixEpoch.AddTicks(Interlocked.Read(ref _ticks));

        public IDisposable Schedule<TState>(TState state, Func<IScheduler, TState, IDisposable> action) =>
            Schedule(state, TimeSpan.Zero, action);

        public IDisposable Schedule<TState>(TState state, DateTimeOffset dueTime, Func<IScheduler, TState, IDisposable> action) =>
            Schedule(state, dueTime - Now, action);

        public IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
        {
            var item = new Item(this, Interlocked.Read(ref _ticks) + Math.Max(0L, dueTime.Ticks), () => action(this, state));
            lock (_queue)
            {
                item.Order = _order++;
                _queue.Add(item);
            }

            return item;
        }

        private void Advance()
        {
            var now = Interlocked.Add(ref _ticks, TimeSpan.FromSeconds(Time.deltaTime).Ticks);
            long last;
            lock (_queue) last = _order;
            while (true)
            {
                Item next = null;
                lock (_queue)
                {
                    foreach (var item in _queue)
                    {
                        if (item.Due <= now && item.Order < last && (next == null || item.Due < next.Due)) next = item;
                    }

                    if (next == null) return;
                    _queue.Remove(next);
                }

                next.Run();
            }
        }

        private void Clear()
        {
            lock (_queue) _queue.Clear();
            Interlocked.Exchange(ref _ticks, 0L);
        }

        private sealed class Item : IDisposable
        {
            private readonly MainThreadScheduler _scheduler;
            private readonly Func<IDisposable> _action;
            private IDisposable _inner;
            private bool _disposed;

            internal Item(MainThreadScheduler scheduler, long due, Func<IDisposable> action)
            {
                _scheduler = scheduler;
                Due = due;
                _action = action;
            }

            internal long Due { get; }

            internal long Order { get; set; }

            internal void Run()
            {
                if (_disposed) return;
                try
                {
                    _inner = _action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }

            public void Dispose()
            {
                _disposed = true;
                _inner?.Dispose();
                lock (_scheduler._queue) _scheduler._queue.Remove(this);
            }
        }
    }
}
