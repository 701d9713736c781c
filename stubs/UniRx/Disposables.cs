// Stand-in for UniRx (Reactive Extensions for Unity): Disposable and CompositeDisposable.
namespace UniRx
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using RxDisposables = System.Reactive.Disposables;

    public static class Disposable
    {
        public static readonly IDisposable Empty = RxDisposables.Disposable.Empty;

        public static IDisposable Create(Action dispose) => RxDisposables.Disposable.Create(dispose);
    }

    /// <summary>Disposes what it holds when disposed; what is added after that is disposed at once.</summary>
    public sealed class CompositeDisposable : IEnumerable<IDisposable>, IDisposable
    {
        private readonly RxDisposables.CompositeDisposable _items = new RxDisposables.CompositeDisposable();

        public void Add(IDisposable item) => _items.Add(item);

        public void Clear() => _items.Clear();

        public void Dispose() => _items.Dispose();

        public IEnumerator<IDisposable> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
