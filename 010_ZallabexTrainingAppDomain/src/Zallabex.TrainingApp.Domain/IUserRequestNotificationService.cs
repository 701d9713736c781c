using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Describes a notification service for asynchronous user requests
    /// specified by the type <see cref="TRequest"/> and the user's response,
    /// given as type <see cref="TResponse"/>.
    /// </summary>
    /// <typeparam name="TRequest">The type of request.</typeparam>
    /// <typeparam name="TResponse">The type of user response.</typeparam>
    public interface IUserRequestNotificationService<TRequest, in TResponse>
    {
        /// <summary>
        /// Fires when a user response is requested.
        /// </summary>
        event Action<TRequest> ResponseRequested;

        /// <summary>
        /// Submits a response to a user request.
        /// </summary>
        /// <param name="request">The request to submit the response to.</param>
        /// <param name="response">The user response.</param>
        void SubmitResponse([NotNull] TRequest request, [NotNull] TResponse response);
    }
}
