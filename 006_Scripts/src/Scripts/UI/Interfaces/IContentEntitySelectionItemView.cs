/*
 * Selectable content item that adds a launch request and flags for AR support and completion to
 * the IItemView setters.
 */
using System;
using Zallabex.TrainingApp.UI.Components;

namespace Zallabex.TrainingApp.UI
{
    public interface IContentEntitySelectionItemView : IItemView
    {
        #region Public Events

        event Action LaunchRequested;

        #endregion

        #region Public Methods

        void SetARSupport(bool supported);
        void SetCompletion(bool completed);

        #endregion
    }
}
