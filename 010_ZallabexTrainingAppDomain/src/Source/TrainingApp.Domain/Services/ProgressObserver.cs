using System;

using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// A progress implementation that forwards updates to an observer.
    /// </summary>
    /// <typeparam name="T">
    /// The progress value type.
    /// </typeparam>
    public sealed class ProgressObserver<T> : IProgress<T>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProgressObserver{T}"/> class.
        /// </summary>
        /// <param name="observer">
        /// The observer.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// If <paramref name="observer"/> is <c>null</c>.
        /// </exception>
        public ProgressObserver([NotNull] IObserver<T> observer)
        {
            // The observer is required because every Report goes straight to it.
            _observer = observer ?? throw new ArgumentNullException(nameof(observer));
        }

        /// <inheritdoc />
        public void Report(T value)
        {
            // Each value is forwarded on the caller's thread, with no filtering. The observer is
            // never completed or errored here, so whoever owns it must do that.
            _observer.OnNext(value);
        }

        /// <summary>
        /// The observer.
        /// </summary>
        [NotNull]
        private readonly IObserver<T> _observer;
    }
}
