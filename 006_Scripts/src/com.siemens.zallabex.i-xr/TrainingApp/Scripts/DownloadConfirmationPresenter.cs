using System;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;
using SimpleDiskUtils;

namespace Zallabex.TrainingApp.UI
{
    /// <summary>
    ///     Represents the presenter for the <see cref="IDownloadConfirmationView" />.
    /// </summary>
    public sealed class DownloadConfirmationPresenter : IDisposable
    {
        /// <summary>
        ///     The view which will be controlled.
        /// </summary>
        [NotNull] private readonly IDownloadConfirmationView _view;

        /// <summary>
        ///     The service responsible for notification delivery and response handling.
        /// </summary>
        [NotNull] private readonly IUserRequestNotificationService<EntityInstallationRequest, ConfirmationOption>
            _requestService;

        /// <summary>
        ///     Contains the current request, if any.
        /// </summary>
        [CanBeNull] private EntityInstallationRequest _request;

        /// <summary>
        ///     The subscription held by this presenter, if any.
        /// </summary>
        [CanBeNull] private IDisposable _subscription;

        /// <summary>
        ///     Initializes a new instance of the <see cref="DownloadConfirmationPresenter" /> class.
        /// </summary>
        /// <param name="view">The view to be controlled.</param>
        /// <param name="requestService">The request service which supplies notifications.</param>
        /// <exception cref="ArgumentNullException">Any argument is <see langword="null" />.</exception>
        public DownloadConfirmationPresenter(
            [NotNull] IDownloadConfirmationView view,
            [NotNull] IUserRequestNotificationService<EntityInstallationRequest, ConfirmationOption>
                requestService)
        {
            _view = view ?? throw new ArgumentNullException(nameof(view));
            _requestService = requestService ?? throw new ArgumentNullException(nameof(requestService));
            _view.Cancel += this.HandleCancel;
            _view.Confirm += this.HandleConfirm;
            // Requests reach this presenter through the service event, not through _subscription.
            requestService.ResponseRequested += this.HandleRequest;
        }

        /// <summary>
        ///     Disposes all disposables.
        /// </summary>
        public void Dispose()
        {
            // Resetting to null makes a second Dispose a no-op.
            _subscription?.Dispose();
            _subscription = null;
        }

        /// <summary>
        ///     Handles requests.
        /// </summary>
        /// <param name="request">The request to be handled.</param>
        private void HandleRequest([NotNull] EntityInstallationRequest request)
        {
            // A newer request overwrites an unanswered one, so only the latest request gets a
            // response.
            _request = request;
            
            // Available space is checked on the "C:/" path, and both values go to view setters
            // that take megabytes.
            _view.SetAvailableMemory(DiskUtils.CheckAvailableSpace("C:/"));
            _view.SetRequiredMemory(request.RequiredSpace);
            _view.Show();
        }

        /// <summary>
        ///     Handles view's request for cancellation.
        /// </summary>
        private void HandleCancel()
        {
            this.SubmitResponse(ConfirmationOption.Cancel);
        }

        /// <summary>
        ///     Handles view's request for confirmation.
        /// </summary>
        private void HandleConfirm()
        {
            this.SubmitResponse(ConfirmationOption.Confirm);
        }

        /// <summary>
        ///     Submits a response to the underlying service.
        /// </summary>
        /// <param name="response">The response to be submitted.</param>
        private void SubmitResponse(ConfirmationOption response)
        {
            // The response is sent only while a request is pending. A second click after answering
            // only hides the view.
            if (!(_request is null))
            {
                _requestService.SubmitResponse(_request, response);
            }

            // Clearing the request guarantees each request is answered at most once.
            _request = null;
            _view.Hide();
        }
    }
}
