// Stand-in for UniRx (Reactive Extensions for Unity): Observable's factories and operators, handed on to System.Reactive.
namespace UniRx
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reactive.Threading.Tasks;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using Rx = System.Reactive.Linq.Observable;

    /// <summary>
    /// UniRx names and shapes over System.Reactive: Single/SingleOrDefault and ToArray are asynchronous (Rx's
    /// SingleAsync…), Wait blocks, time-based operators and Start run on <see cref="Scheduler.MainThread"/>;
    /// Return and Empty complete at once, ToObservable of a sequence trampolines on the current thread.
    /// </summary>
    public static partial class Observable
    {
        // Creation

        public static IObservable<T> Create<T>(Func<IObserver<T>, IDisposable> subscribe) => Rx.Create(subscribe);

        public static IObservable<T> CreateWithState<T, TState>(TState state, Func<TState, IObserver<T>, IDisposable> subscribe) =>
            Rx.Create<T>(observer => subscribe(state, observer));

        public static IObservable<T> Return<T>(T value) => Rx.Return(value);

        public static IObservable<T> Empty<T>() => Rx.Empty<T>();

        public static IObservable<T> Defer<T>(Func<IObservable<T>> observableFactory) => Rx.Defer(observableFactory);

        /// <summary>
        /// The action runs on Scheduler.MainThread, in a later frame's Update, unlike UniRx, whose
        /// Start without a scheduler runs on the thread pool except under WebGL.
        /// </summary>
        public static IObservable<Unit> Start(Action action) =>
            Rx.Select(Rx.Start(action, Scheduler.MainThread), _ => Unit.Default);

        public static IObservable<long> Interval(TimeSpan period) => Rx.Interval(period, Scheduler.MainThread);

        public static IObservable<T> ToObservable<T>(this IEnumerable<T> source) => Rx.ToObservable(source);

        /// <summary>Passes on the task's result, or its error, where the task completes.</summary>
        public static IObservable<T> ToObservable<T>(this Task<T> task) => TaskObservableExtensions.ToObservable(task);

        public static IObservable<Unit> ToObservable(this Task task) =>
            Rx.Select(TaskObservableExtensions.ToObservable(task), _ => Unit.Default);

        // Filtering and projection

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) => Rx.Where(source, predicate);

        public static IObservable<T> Distinct<T>(this IObservable<T> source) => Rx.Distinct(source);

        public static IObservable<TR> Select<T, TR>(this IObservable<T> source, Func<T, TR> selector) => Rx.Select(source, selector);

        public static IObservable<TR> Select<T, TR>(this IObservable<T> source, Func<T, int, TR> selector) => Rx.Select(source, selector);

        public static IObservable<TR> SelectMany<T, TR>(this IObservable<T> source, Func<T, IObservable<TR>> selector) =>
            Rx.SelectMany(source, selector);

        public static IObservable<TR> SelectMany<T, TR>(this IObservable<T> source, Func<T, IEnumerable<TR>> selector) =>
            Rx.SelectMany(source, selector);

        public static IObservable<TR> SelectMany<T, TR>(this IObservable<T> source, IObservable<TR> other) =>
            Rx.SelectMany(source, other);

        public static IObservable<IGroupedObservable<TKey, T>> GroupBy<T, TKey>(this IObservable<T> source, Func<T, TKey> keySelector) =>
            Rx.Select(Rx.GroupBy(source, keySelector), g => (IGroupedObservable<TKey, T>)new Grouped<TKey, T>(g));

        public static IObservable<T> TakeWhile<T>(this IObservable<T> source, Func<T, bool> predicate) => Rx.TakeWhile(source, predicate);

        public static IObservable<T> DefaultIfEmpty<T>(this IObservable<T> source) => Rx.DefaultIfEmpty(source);

        public static IObservable<T> DefaultIfEmpty<T>(this IObservable<T> source, T defaultValue) => Rx.DefaultIfEmpty(source, defaultValue);

        // Elements and aggregates (asynchronous, as in UniRx)

        public static IObservable<T> Single<T>(this IObservable<T> source) => Rx.SingleAsync(source);

        public static IObservable<T> Single<T>(this IObservable<T> source, Func<T, bool> predicate) => Rx.SingleAsync(source, predicate);

        public static IObservable<T> SingleOrDefault<T>(this IObservable<T> source, Func<T, bool> predicate) =>
            Rx.SingleOrDefaultAsync(source, predicate);

        public static IObservable<T[]> ToArray<T>(this IObservable<T> source) => Rx.ToArray(source);

        public static IObservable<T> Aggregate<T>(this IObservable<T> source, Func<T, T, T> accumulator) => Rx.Aggregate(source, accumulator);

        /// <summary>Blocks until the source completes and returns its last value.</summary>
        public static T Wait<T>(this IObservable<T> source) => Rx.Wait(source);

        /// <summary>Awaiting a sequence gives its last value once it completes (the continuation runs as a task's would).</summary>
        public static TaskAwaiter<T> GetAwaiter<T>(this IObservable<T> source) => source.ToTask().GetAwaiter();

        // Combining

        public static IObservable<T> Concat<T>(this IEnumerable<IObservable<T>> sources) => Rx.Concat(sources);

        public static IObservable<T> Concat<T>(this IObservable<IObservable<T>> sources) => Rx.Concat(sources);

        public static IObservable<T> Concat<T>(this IObservable<T> first, params IObservable<T>[] seconds) =>
            Rx.Concat(seconds.Prepend(first));

        public static IObservable<TR> Zip<TL, TRight, TR>(
            this IObservable<TL> left, IObservable<TRight> right, Func<TL, TRight, TR> selector) => Rx.Zip(left, right, selector);

        // Side effects and errors

        public static IObservable<T> Do<T>(this IObservable<T> source, Action<T> onNext) => Rx.Do(source, onNext);

        public static IObservable<T> DoOnError<T>(this IObservable<T> source, Action<Exception> onError) =>
            Rx.Do(source, _ => { }, onError);

        public static IObservable<T> DoOnCompleted<T>(this IObservable<T> source, Action onCompleted) =>
            Rx.Do(source, _ => { }, onCompleted);

        /// <summary>Runs the action before the source's OnError or OnCompleted is passed on.</summary>
        public static IObservable<T> DoOnTerminate<T>(this IObservable<T> source, Action onTerminate) =>
            Rx.Do(source, _ => { }, _ => onTerminate(), onTerminate);

        public static IObservable<T> Catch<T, TException>(this IObservable<T> source, Func<TException, IObservable<T>> errorHandler)
            where TException : Exception => Rx.Catch(source, errorHandler);

        /// <summary>Ends the sequence without error when the source fails.</summary>
        public static IObservable<T> CatchIgnore<T>(this IObservable<T> source) => Rx.Catch(source, Rx.Empty<T>());

        public static IObservable<T> Timeout<T>(this IObservable<T> source, TimeSpan dueTime) =>
            Rx.Timeout(source, dueTime, Scheduler.MainThread);

        // Sharing

        public static IConnectableObservable<T> Multicast<T>(this IObservable<T> source, ISubject<T> subject) =>
            new ConnectableObservable<T>(source, subject);

        /// <summary>Replays every value to each subscriber once connected.</summary>
        public static IConnectableObservable<T> Replay<T>(this IObservable<T> source) =>
            source.Multicast(new ReplaySubject<T>(int.MaxValue));
    }

    /// <summary>
    /// Groups here give no Key, unlike UniRx, whose IGroupedObservable has a Key property with the
    /// group's key; callers can only subscribe to a group.
    /// </summary>
    public interface IGroupedObservable<out TKey, out TElement> : IObservable<TElement>
    {
    }

    /// <summary>
    /// Wraps a System.Reactive group but keeps only its Subscribe, so the group's key is dropped
    /// here.
    /// </summary>
    internal sealed class Grouped<TKey, T> : IGroupedObservable<TKey, T>
    {
        private readonly System.Reactive.Linq.IGroupedObservable<TKey, T> _group;

        internal Grouped(System.Reactive.Linq.IGroupedObservable<TKey, T> group) => _group = group;

        public IDisposable Subscribe(IObserver<T> observer) => _group.Subscribe(observer);
    }
}
