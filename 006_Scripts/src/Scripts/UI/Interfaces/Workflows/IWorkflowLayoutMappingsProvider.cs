/*
 * Supplies a never-null map from string keys to layouts, plus a fallback layout that may be null.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI.Workflows
{
    internal interface IWorkflowLayoutMappingsProvider
    {
        #region Public Properties

        [NotNull]
        IDictionary<string, IWorkflowLayout> LayoutMappings { get; }

        [CanBeNull]
        IWorkflowLayout Fallback { get; }

        #endregion
    }
}
