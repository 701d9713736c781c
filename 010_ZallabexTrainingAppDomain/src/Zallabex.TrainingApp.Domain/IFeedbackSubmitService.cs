/*
 * Ends a feedback request either by rejecting it or by submitting a scene, an integer rating and
 * an optional localized explanation.
 */
using Zallabex.Common.Localization;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain
{
    public interface IFeedbackSubmitService
    {
        void RejectFeedback();
        void SubmitFeedback([NotNull] string scene, int rating, [CanBeNull] IImmediateTranslations explanation);
    }
}
