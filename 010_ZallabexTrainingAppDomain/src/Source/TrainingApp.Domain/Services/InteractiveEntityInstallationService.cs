/*
 * Wraps another installation service so that starting a new install first asks the user for
 * confirmation, while cancellation and status checks pass straight through. Install uses the
 * wrapped service's IsInstalling to decide whether to ask at all.
 */
using System;

using JetBrains.Annotations;

using UniRx;
using UnityEngine.Assertions;

namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    ///     A user interactive decorator for an installation service.
    /// </summary>
    public sealed class InteractiveEntityInstallationService : IEntityInstallationService
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="InteractiveEntityInstallationService" /> class.
        /// </summary>
        /// <param name="installationService">
        ///     The base installation service.
        /// </param>
        /// <param name="requestService">
        ///     The request service.
        /// </param>
        public InteractiveEntityInstallationService([NotNull] IEntityInstallationService installationService, [NotNull] IUserResponseRequestService<EntityInstallationRequest, ConfirmationOption> requestService)
        {
            _installationService = installationService ?? throw new ArgumentNullException(nameof(installationService));
            _requestService = requestService ?? throw new ArgumentNullException(nameof(requestService));
        }

        /// <inheritdoc />
        public void CancelInstallation(IInstallableEntity entity)
        {
            _installationService.CancelInstallation(entity);
        }

        /// <inheritdoc />
        public IObservable<CurrentDownloadProgress> Install(IInstallableEntity entity)
        {
            // If the entity is already installing, the wrapped service's progress stream is
            // returned without a prompt. Otherwise an EntityInstallationRequest is sent. A Confirm
            // answer chains into the wrapped Install through SelectMany. Any other answer is
            // filtered out, leaving a stream that yields no progress values.
            return _installationService.IsInstalling(entity) ? _installationService.Install(entity) : _requestService.RequestResponse(new EntityInstallationRequest(entity)).Where(o => o == ConfirmationOption.Confirm).SelectMany(_ => _installationService.Install(entity));
        }

        /// <inheritdoc />
        public bool IsInstalling(IInstallableEntity entity)
        {
            // Answers come only from the wrapped service; a pending confirmation prompt does not
            // count as installing.
            return _installationService.IsInstalling(entity);
        }

        [NotNull]
        private readonly IEntityInstallationService _installationService;

        [NotNull]
        private readonly IUserResponseRequestService<EntityInstallationRequest, ConfirmationOption> _requestService;
    }
}
