/*
 * Adds one author per AddAuthor call, each with a localized name, a localized description and a
 * portrait sprite, all non-null.
 */
using Zallabex.Common.Localization;
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    public interface IWorkflowAuthorsBlockView
    {
        void AddAuthor(
            [NotNull] IImmediateTranslations authorName,
            [NotNull] IImmediateTranslations description,
            [NotNull] Sprite portrait);
    }
}
