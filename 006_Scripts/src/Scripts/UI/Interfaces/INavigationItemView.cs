/*
 * Navigation entry that raises Selected when chosen and can be marked with Highlight.
 */
using System;

namespace Zallabex.TrainingApp.UI
{
    public interface INavigationItemView
    {
        #region Public Events

        event Action Selected;

        #endregion

        #region Public Methods

        void Highlight();

        #endregion
    }
}
