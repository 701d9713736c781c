/*
 * Base contract for views. Show, Hide and ShowView change visibility, Showing is an event, and
 * FadeIn and FadeOut return non-null UniRx observables of Unit.
 */
using System;
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.UI
{
    public interface IView
    {
        #region Public Events

        event Action Showing;

        #endregion

        #region Public Methods

        /// <summary>
        /// The caller subscribes to the fade, and because Unit carries no data, only the
        /// notifications matter.
        /// </summary>
        [NotNull]
        IObservable<Unit> FadeIn();

        [NotNull]
        IObservable<Unit> FadeOut();

        void Hide();
        void Show();
        void ShowView();

        #endregion
    }
}
