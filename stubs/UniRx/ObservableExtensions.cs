// Stand-in for UniRx (Reactive Extensions for Unity): the Subscribe overloads, handed on to System.Reactive.
namespace UniRx
{
    using System;
    using Rx = System.ObservableExtensions;

    /// <summary>Without onError, an error is thrown at the source's OnError call, as UniRx does.</summary>
    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source) => Rx.Subscribe(source);

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) =>
            Rx.Subscribe(source, onNext);

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action onCompleted) =>
            Rx.Subscribe(source, onNext, onCompleted);

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError) =>
            Rx.Subscribe(source, onNext, onError);

        public static IDisposable Subscribe<T>(
            this IObservable<T> source, Action<T> onNext, Action<Exception> onError, Action onCompleted) =>
            Rx.Subscribe(source, onNext, onError, onCompleted);
    }
}
