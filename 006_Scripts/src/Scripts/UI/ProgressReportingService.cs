using System;
using UniRx;

namespace Zallabex.TrainingApp.UI
{
    /// <summary>
    /// Hands each progress reported through <see cref="StartReporting"/> on to those who show it,
    /// until the reporter completes it.
    /// </summary>
    internal sealed class ProgressReportingService : IProgressReportingService, IProgressReporterService
    {
        public event Action<IObservable<float>> ProgressStarted;

        public IObservable<float> CurrentProgress { get; private set; }

        public IObserver<float> StartReporting()
        {
            var progress = new Subject<float>();
            CurrentProgress = progress;
            progress.Subscribe(_ => { }, _ => Finish(progress), () => Finish(progress));
            ProgressStarted?.Invoke(progress);
            return progress;
        }

        private void Finish(IObservable<float> progress)
        {
            if (CurrentProgress == progress) CurrentProgress = null;
        }
    }
}
