/*
 * Software update prompt. SetText receives the version string, Yes and No report the answer, and
 * GetVersionRelativePath returns a path string from the view.
 */
using System;

namespace Zallabex.TrainingApp.UI
{
    public interface ISoftwareUpdateView : IView
    {
        #region Public Methods

        void SetText(string version);

        #endregion

        #region Public Events

        event Action Yes;
        event Action No;

        #endregion

        string GetVersionRelativePath();
    }
}
