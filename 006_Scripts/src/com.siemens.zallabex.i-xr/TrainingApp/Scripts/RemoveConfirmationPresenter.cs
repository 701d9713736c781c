/*
 * Pairs each removal request with the confirmation dialog: a request from the service puts the
 * item's title in the view and opens it, and the user's confirm or cancel click goes back as the
 * response for that request before the view closes.
 */
using System;
using Zallabex.TrainingApp.Data;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI
{
    /// <summary>
    ///     Represents the presenter for the <see cref="IRemoveConfirmationView" />: it asks the user to confirm each removal request.
    /// </summary>
    public sealed class RemoveConfirmationPresenter : IDisposable
    {
        [NotNull] private readonly IRemoveConfirmationView _view;

        [NotNull] private readonly IUserRequestNotificationService<ContentRemovalRequest, ConfirmationOption>
            _requestService;

        /// <summary>
        /// Pending request; set when one arrives and cleared after a response, so a click with
        /// nothing pending only hides the view.
        /// </summary>
        [CanBeNull] private ContentRemovalRequest _request;

        public RemoveConfirmationPresenter(
            [NotNull] IRemoveConfirmationView view,
            [NotNull] IUserRequestNotificationService<ContentRemovalRequest, ConfirmationOption> requestService)
        {
            _view = view ?? throw new ArgumentNullException(nameof(view));
            _requestService = requestService ?? throw new ArgumentNullException(nameof(requestService));
            _view.Cancel += () => SubmitResponse(ConfirmationOption.Cancel);
            _view.Confirm += () => SubmitResponse(ConfirmationOption.Confirm);
            requestService.ResponseRequested += HandleRequest;
        }

        /// <summary>
        /// Detaches from the request service so no further requests open this view.
        /// </summary>
        public void Dispose()
        {
            _requestService.ResponseRequested -= HandleRequest;
        }

        private void HandleRequest([NotNull] ContentRemovalRequest request)
        {
            // A request arriving while another is shown replaces it; only the latest one gets the
            // response.
            _request = request;
            _view.SetItemDescription(request.Entity.Title);
            _view.Show();
        }

        private void SubmitResponse(ConfirmationOption response)
        {
            if (!(_request is null))
            {
                _requestService.SubmitResponse(_request, response);
            }

            _request = null;
            _view.Hide();
        }
    }
}
