// Stand-in for UniRx (Reactive Extensions for Unity): Unit, subjects, connectable observables and the main-thread scheduler.
namespace UniRx
{
    using System;
    using System.Reactive.Concurrency;
    using RxSubjects = System.Reactive.Subjects;

    /// <summary>
    /// Unlike UniRx's Unit, this one defines no == or != operators.
    /// </summary>
    [Serializable]
    public readonly struct Unit : IEquatable<Unit>
    {
        public static Unit Default => default;

        public bool Equals(Unit other) => true;

        public override bool Equals(object obj) => obj is Unit;

        public override int GetHashCode() => 0;

        public override string ToString() => "()";
    }

    public interface ISubject<T> : IObserver<T>, IObservable<T>
    {
    }

    public interface IConnectableObservable<out T> : IObservable<T>
    {
        IDisposable Connect();
    }

    public sealed class Subject<T> : ISubject<T>, IDisposable
    {
        private readonly RxSubjects.Subject<T> _subject = new RxSubjects.Subject<T>();

        public void OnNext(T value) => _subject.OnNext(value);

        public void OnError(Exception error) => _subject.OnError(error);

        public void OnCompleted() => _subject.OnCompleted();

        public IDisposable Subscribe(IObserver<T> observer) => _subject.Subscribe(observer);

        public void Dispose() => _subject.Dispose();
    }

    /// <summary>Replays the last <c>bufferSize</c> values to each new subscriber.</summary>
    public sealed class ReplaySubject<T> : ISubject<T>, IDisposable
    {
        private readonly RxSubjects.ReplaySubject<T> _subject;

        public ReplaySubject(int bufferSize) => _subject = new RxSubjects.ReplaySubject<T>(bufferSize);

        public void OnNext(T value) => _subject.OnNext(value);

        public void OnError(Exception error) => _subject.OnError(error);

        public void OnCompleted() => _subject.OnCompleted();

        public IDisposable Subscribe(IObserver<T> observer) => _subject.Subscribe(observer);

        public void Dispose() => _subject.Dispose();
    }

    public static class Scheduler
    {
        /// <summary>
        /// Where UniRx's time-based operators (Interval, Timeout) and Observable.Start run: the main thread, on the
        /// player loop's game time (see <see cref="MainThreadScheduler"/>); a test may put a scheduler of its own here.
        /// </summary>
        public static IScheduler MainThread { get; set; } = new MainThreadScheduler();
    }

    /// <summary>Subscribers subscribe to the subject; Connect subscribes the subject to the source, once until disposed.</summary>
    internal sealed class ConnectableObservable<T> : IConnectableObservable<T>
    {
        private readonly IObservable<T> _source;
        private readonly ISubject<T> _subject;
        private IDisposable _connection;

        internal ConnectableObservable(IObservable<T> source, ISubject<T> subject)
        {
            _source = source ?? throw new ArgumentNullException(nameof(source));
            _subject = subject ?? throw new ArgumentNullException(nameof(subject));
        }

        public IDisposable Connect()
        {
            // Connect takes no lock here, while UniRx's connectable observable connects under a
            // lock.
            if (_connection != null) return _connection;
            var subscription = _source.Subscribe(_subject);
            return _connection = Disposable.Create(() =>
            {
                subscription.Dispose();
                _connection = null;
            });
        }

        public IDisposable Subscribe(IObserver<T> observer) => _subject.Subscribe(observer);
    }
}
