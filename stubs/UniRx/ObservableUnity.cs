// Stand-in for UniRx (Reactive Extensions for Unity): the player-loop parts of Observable — ObserveOnMainThread,
// FromCoroutine, EveryUpdate and AsyncOperation as an observable.
namespace UniRx
{
    using System;
    using System.Collections;
    using System.Threading;
    using UnityEngine;
    using Loop = UnityEngine.MainThread;
    using Rx = System.Reactive.Linq.Observable;

    public static partial class Observable
    {
        /// <summary>Passes each notification on in the next frame after Update, on the main thread, in order.</summary>
        public static IObservable<T> ObserveOnMainThread<T>(this IObservable<T> source) =>
            Rx.Create<T>(observer =>
            {
                var disposed = false;
                void Deliver(Action action) => Loop.Post(() =>
                {
                    if (!Volatile.Read(ref disposed)) action();
                });

                var subscription = source.Subscribe(
                    value => Deliver(() => observer.OnNext(value)),
                    error => Deliver(() => observer.OnError(error)),
                    () => Deliver(observer.OnCompleted));
                return Disposable.Create(() =>
                {
                    Volatile.Write(ref disposed, true);
                    subscription.Dispose();
                });
            });

        /// <summary>
        /// Each subscription runs the coroutine on the main thread (started at once there, else in the next frame),
        /// the coroutine telling the observer; disposing stops it.
        /// </summary>
        public static IObservable<T> FromCoroutine<T>(Func<IObserver<T>, IEnumerator> coroutine) =>
            Rx.Create<T>(observer =>
            {
                Coroutine running = null;
                var stopped = false;
                Loop.Run(() =>
                {
                    if (!stopped) running = Loop.StartCoroutine(ForwardingErrors(coroutine(observer), observer));
                });
                return Disposable.Create(() => Loop.Run(() =>
                {
                    stopped = true;
                    Loop.StopCoroutine(running);
                }));
            });

        // As UniRx does: an exception the coroutine throws ends it and goes to the observer's OnError.
        private static IEnumerator ForwardingErrors<T>(IEnumerator routine, IObserver<T> observer)
        {
            while (true)
            {
                try
                {
                    if (!routine.MoveNext()) yield break;
                }
                catch (Exception e)
                {
                    observer.OnError(e);
                    yield break;
                }
                yield return routine.Current;
            }
        }

        /// <summary>Counts the frames from 0, once each frame from the next one on.</summary>
        public static IObservable<long> EveryUpdate() => FromCoroutine<long>(CountFrames);

        /// <summary>Reports the operation's progress each frame; gives the operation and completes once it is done.</summary>
        public static IObservable<AsyncOperation> AsObservable(this AsyncOperation asyncOperation, IProgress<float> progress = null) =>
            asyncOperation.AsAsyncOperationObservable(progress);

        /// <inheritdoc cref="AsObservable"/>
        public static IObservable<T> AsAsyncOperationObservable<T>(this T asyncOperation, IProgress<float> progress = null)
            where T : AsyncOperation =>
            FromCoroutine<T>(observer => AwaitOperation(asyncOperation, progress, observer));

        private static IEnumerator CountFrames(IObserver<long> observer)
        {
            for (var count = 0L; ; count++)
            {
                yield return null;
                observer.OnNext(count);
            }
        }

        private static IEnumerator AwaitOperation<T>(T operation, IProgress<float> progress, IObserver<T> observer)
            where T : AsyncOperation
        {
            while (!operation.isDone)
            {
                progress?.Report(operation.progress);
                yield return null;
            }

            progress?.Report(operation.progress);
            observer.OnNext(operation);
            observer.OnCompleted();
        }
    }
}
