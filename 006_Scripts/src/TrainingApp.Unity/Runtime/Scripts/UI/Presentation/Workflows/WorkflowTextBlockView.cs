/*
 * Passes a set of translations to the localized text component that RequireComponent guarantees on
 * the same GameObject, replacing what it shows.
 */
namespace Zallabex.TrainingApp.UI.Workflows
{
    using JetBrains.Annotations;
    using Zallabex.Common.Localization;
    using Zallabex.TrainingApp.Domain.Workflows;
    using UnityEngine;

    [RequireComponent(typeof(ImmediateLocalizedTextBase))]
    public sealed class WorkflowTextBlockView : MonoBehaviour,
                                                IWorkflowTextBlockView
    {
        public void SetText([NotNull] IImmediateTranslations text)
        {
            GetComponent<ImmediateLocalizedTextBase>()
                .ResetTranslations(text);
        }
    }
}
