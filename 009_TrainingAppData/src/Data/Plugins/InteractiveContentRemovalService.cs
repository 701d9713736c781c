/*
 * Asks the user to confirm removal of an entity and passes it to the wrapped removal service only
 * on Confirm. Any other answer is filtered out, so the result completes without a value and
 * nothing is removed.
 */
using System;
using JetBrains.Annotations;
using UniRx;
using Zallabex.TrainingApp.Domain;

namespace Zallabex.TrainingApp.Data
{
    /// <summary>
    /// Removes an entity once the user has confirmed the removal.
    /// </summary>
    public sealed class InteractiveContentRemovalService<T> : IContentRemovalService<T>
        where T : IInstallableEntity
    {
        [NotNull] private readonly IContentRemovalService<T> _removalService;
        [NotNull] private readonly IUserResponseRequestService<ContentRemovalRequest, ConfirmationOption> _requestService;

        public InteractiveContentRemovalService([NotNull] IContentRemovalService<T> removalService,
            [NotNull] IUserResponseRequestService<ContentRemovalRequest, ConfirmationOption> requestService)
        {
            _removalService = removalService ?? throw new ArgumentNullException(nameof(removalService));
            _requestService = requestService ?? throw new ArgumentNullException(nameof(requestService));
        }

        /// <summary>
        /// Each subscription asks again, and every Confirm the request service emits starts one
        /// removal.
        /// </summary>
        public IObservable<Unit> Remove(T entity) =>
            _requestService.RequestResponse(new ContentRemovalRequest(entity))
                           .Where(option => option == ConfirmationOption.Confirm)
                           .SelectMany(_ => _removalService.Remove(entity));
    }
}
