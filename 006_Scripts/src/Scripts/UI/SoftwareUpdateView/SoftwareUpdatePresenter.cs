/*
 * Decides whether to show an update prompt by comparing the running app version with the latest
 * frontend version reported by the update service. The constructor hooks the view's Yes and No
 * events and then subscribes to the service at once. Each reported version fades the view in with
 * the new version text when it is newer, and fades it out otherwise. Dispose cancels the
 * subscription and unhooks both view events.
 */
using System;
using UnityEngine;
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.UI
{
    public sealed class SoftwareUpdatePresenter : IDisposable
    {
        [NotNull] private readonly ISoftwareUpdateView   _view;
        [NotNull] private readonly ISoftwareUpdateService _service;

        [CanBeNull]
        private IDisposable _subscription;

        public SoftwareUpdatePresenter([NotNull] ISoftwareUpdateService service
                                , [NotNull] ISoftwareUpdateView view)
        {
            _view    = view    ?? throw new ArgumentNullException(nameof(view));
            _service = service ?? throw new ArgumentNullException(nameof(service));

            _view.No  += HandleNoPressed;
            _view.Yes += HandleYesPressed;

            SetupPopup();
        }

        public void Dispose()
        {
            _subscription?.Dispose();

            _view.No  -= HandleNoPressed;
            _view.Yes -= HandleYesPressed;
        }

        private void HandleNoPressed()
        {
            _view.Hide();
        }

        private void HandleYesPressed()
        {
            _view.Show();
            // Opens a fixed download page in the system browser after showing the view.
            Application.OpenURL( "https://downloads.example/" );
        }

        private void SetupPopup()
        {
            // System.Version throws if Application.version is not a dotted number string, so a
            // malformed version fails here before any subscription.
            var presentAppVersion = new Version( Application.version );

            // Drops any earlier query so that only one version subscription is ever active.
            _subscription?.Dispose();
            _subscription = null;

            _subscription = _service.GetLatestAppVersion()
                                    .Subscribe( version =>
                                                {
                                                    var latestAppVersion = new Version( version.FrontendVersion );
                                                    
                                                    // Version compares each part as a number. For
                                                    // example, 1.2.0 against 1.10.0 compares 2 with 10,
                                                    // so the prompt fades in.
                                                    if ( presentAppVersion.CompareTo( latestAppVersion ) < 0 )
                                                    {
                                                        _view.SetText( version.FrontendVersion );
                                                        _view.FadeIn();
                                                    }
                                                    else
                                                    {
                                                        _view.FadeOut();
                                                    }
                                                } );
        }
    }
}
