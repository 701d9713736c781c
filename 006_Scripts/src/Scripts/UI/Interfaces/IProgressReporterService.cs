/*
 * Starts a progress report and returns a non-null observer that takes float progress values.
 */
using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI
{
    public interface IProgressReporterService
    {
        #region Public Methods

        [NotNull]
        IObserver<float> StartReporting();

        #endregion
    }
}
