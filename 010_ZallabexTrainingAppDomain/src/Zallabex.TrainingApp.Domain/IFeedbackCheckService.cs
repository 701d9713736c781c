/*
 * Answers asynchronously, as an observable boolean, whether feedback can currently be provided.
 */
using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain
{
    public interface IFeedbackCheckService
    {
        [NotNull]
        IObservable<bool> CanProvideFeedback();
    }
}
