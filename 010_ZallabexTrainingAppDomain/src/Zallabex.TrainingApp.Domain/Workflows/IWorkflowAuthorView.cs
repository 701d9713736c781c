/*
 * Fills one author entry through three separate setters: a localized description, a localized name
 * and a portrait sprite, all non-null.
 */
using Zallabex.Common.Localization;
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    public interface IWorkflowAuthorView
    {
        void SetDescription([NotNull] IImmediateTranslations description);
        void SetName([NotNull] IImmediateTranslations authorName);
        void SetPortrait([NotNull] Sprite portrait);
    }
}
