/*
 * Workflow overview view. AddPage adds a titled page and returns a non-null Transform for it,
 * Clear removes the pages, and Closed reports closing.
 */
using System;
using Zallabex.Common.Localization;
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp.UI.Workflows
{
    public interface IWorkflowOverviewView : IView
    {
        #region Public Events

        event Action Closed;

        #endregion

        #region Public Methods

        [NotNull]
        Transform AddPage([NotNull] IImmediateTranslations title);

        void Clear();

        #endregion
    }
}
