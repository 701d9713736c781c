/*
 * Read side of progress. ProgressStarted hands out each new stream of float values, and
 * CurrentProgress may be null, so callers must check it before subscribing.
 */
using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI
{
    public interface IProgressReportingService
    {
        #region Public Events

        event Action<IObservable<float>> ProgressStarted;

        #endregion

        #region Public Properties

        [CanBeNull]
        IObservable<float> CurrentProgress { get; }

        #endregion
    }
}
