using System;

using JetBrains.Annotations;

using UniRx;

namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// A thread-aware action invocation.
    /// </summary>
    /// <typeparam name="T">
    /// The callback parameter type.
    /// </typeparam>
    public sealed class SynchronizedAction<T> : IDisposable
        where T : class
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SynchronizedAction{T}"/> class.
        /// </summary>
        public SynchronizedAction()
        {
            // Invoke may be called from any thread. Values pass through ObserveOnMainThread, so
            // Invoked handlers run on the main thread, possibly after Invoke returns.
            _subject = new Subject<T>();
            _subscription = _subject.ObserveOnMainThread().Subscribe(OnInvoked);
        }

        /// <summary>
        /// Occurs when the action is invoked.
        /// </summary>
        public event Action<T> Invoked;

        /// <inheritdoc />
        public void Dispose()
        {
            // After this, Invoke still feeds the subject but no handler is reached. The subject is
            // not completed.
            _subscription.Dispose();
        }

        /// <summary>
        /// Invokes the action.
        /// </summary>
        /// <param name="parameter">
        /// The parameter.
        /// </param>
        public void Invoke(T parameter)
        {
            _subject.OnNext(parameter);
        }

        private void OnInvoked(T parameter)
        {
            Invoked?.Invoke(parameter);
        }

        /// <summary>
        /// The subject.
        /// </summary>
        [NotNull]
        private readonly ISubject<T> _subject;

        /// <summary>
        /// The subscription.
        /// </summary>
        [NotNull]
        private readonly IDisposable _subscription;
    }
}
