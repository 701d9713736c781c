/*
 * Workflow introduction item that adds an estimated duration and info and back-navigation requests
 * to the IItemView setters.
 */
using System;
using Zallabex.TrainingApp.UI.Components;
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp.UI.Workflows
{
    public interface IWorkflowIntroductionView : IItemView
    {
        #region Public Events

        event Action InfoRequested;
        event Action BackNavigationRequested;

        #endregion

        #region Public Methods

        void SetEstimatedDuration(TimeSpan time);

        #endregion
    }
}
