/*
 * Caches another repository's results. The first GetAll connects a Replay of the backing stream
 * and hands the same replayed observable to every later caller. When the reset trigger fires, the
 * subscription is dropped and the cache cleared, so the next GetAll queries the backing repository
 * afresh.
 */
using System;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.Data
{
    public sealed class ReplayRepository<T> : IRepository<T>, IDisposable
    {
        [NotNull] private readonly IRepository<T> _backingRepository;

        [CanBeNull] private IObservable<T> _replay;

        [CanBeNull] private IDisposable _subscription;

        public ReplayRepository(
            [NotNull] IRepository<T> backingRepository,
            [NotNull] IResetTrigger resetTrigger)
        {
            if (resetTrigger == null)
            {
                throw new ArgumentNullException(nameof(resetTrigger));
            }

            _backingRepository = backingRepository ?? throw new ArgumentNullException(nameof(backingRepository));

            resetTrigger.Reset += HandleReset;
        }

        public IObservable<T> GetAll() => _replay ?? CreateReplay();

        public void Dispose()
        {
            _subscription?.Dispose();
        }

        private void HandleReset()
        {
            _subscription?.Dispose();

            _replay = null;
        }

        [NotNull]
        private IObservable<T> CreateReplay()
        {
            _subscription?.Dispose();

            IConnectableObservable<T> connectableReplayObservable =
                _backingRepository.GetAll().Replay();

            // Connect subscribes to the backing repository at once, before any caller subscribes,
            // and Replay buffers every item so later subscribers receive them all.
            _subscription = connectableReplayObservable.Connect();

            return _replay = connectableReplayObservable;
        }
    }
}
