/*
 * Base for views that appear and disappear by animating the alpha of their CanvasGroup with
 * DOTween. FadeIn and FadeOut animate over 0.25 seconds and return observables that complete when
 * the tween ends. Hide, Show and ShowView switch visibility at once. Each of these kills any
 * running tween first, so only one animation drives the alpha at a time. Awake hides the view
 * unless something already showed it, then calls the subclass's OnAwake.
 */
using System;
using System.Collections;
using DG.Tweening;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;
using Zenject;

namespace Zallabex.TrainingApp.UI
{
    [RequireComponent(typeof(CanvasGroup))]
    public abstract class ViewBase : MonoBehaviour, IView
    {
        [NotNull]
        private CanvasGroup CanvasGroup => GetComponent<CanvasGroup>();

        [SerializeField]
        private bool _autoHide = true;

        [CanBeNull]
        private Tween _tween;

        public IObservable<Unit> FadeIn()
        {
            // Killing a running FadeOut also drops its completion callback, so that callback no
            // longer deactivates the object.
            _tween?.Kill();

            _autoHide = false;

            OnShow();

            var canvasGroup = CanvasGroup;

            // Alpha is zeroed before activation so the fade starts from invisible.
            canvasGroup.alpha = 0f;
            gameObject.SetActive( true );

            _tween = canvasGroup.DOFade( 1f, 0.25f ).SetEase( Ease.InOutQuad ).OnComplete( FadedIn );

            return Observe( _tween );
        }

        public IObservable<Unit> FadeOut()
        {
            _tween?.Kill();

            _tween = CanvasGroup.DOFade( 0f, 0.25f ).SetEase( Ease.InOutQuad ).OnComplete( () =>
                                                                                         {
                                                                                             _tween = null;
                                                                                             // Deactivation waits for the fade to finish, so the
                                                                                             // view stays visible while it fades.
                                                                                             gameObject.SetActive( false );
                                                                                         } );

            return Observe( _tween );
        }

        public void Hide()
        {
            _tween?.Kill();
            _tween            = null;
            CanvasGroup.alpha = 0f;

            gameObject.SetActive( false );
        }

        public void Show()
        {
            _tween?.Kill();
            _tween      = null;
            _autoHide   = false;

            OnShow();

            gameObject.SetActive( true );
            CanvasGroup.alpha = 1f;
        }
        
        /// <summary>
        /// Unlike Show, skips OnShow, so Showing is not raised.
        /// </summary>
        public void ShowView()
        {
            _tween?.Kill();
            _tween      = null;
            _autoHide   = false;
            
            gameObject.SetActive( true );
            CanvasGroup.alpha = 1f;
        }

        public event Action Showing;

        protected abstract void OnAwake();

        protected virtual void OnDestroy() { }

        protected virtual void OnShow() { Showing?.Invoke(); }

        [NotNull]
        private static IObservable<Unit> Observe([NotNull] Tween tween)
        {
            // The coroutine starts only on subscription. The tween runs whether or not anyone
            // subscribes.
            return Observable.FromCoroutine<Unit>( o => ObserveCoroutine( tween, o ) );
        }

        [NotNull]
        private static IEnumerator ObserveCoroutine([NotNull] Tween tween, [NotNull] IObserver<Unit> observer)
        {
            // DOTween resumes this when the tween completes or is killed, so an interrupted fade
            // also completes the observable. No value is emitted before completion.
            yield return tween.WaitForCompletion();

            observer.OnCompleted();
        }

        private void Awake()
        {
            if( _autoHide )
            {
                Hide();
            }

            OnAwake();
        }

        private void FadedIn()
        {
            _tween = null;
        }
    }
}
