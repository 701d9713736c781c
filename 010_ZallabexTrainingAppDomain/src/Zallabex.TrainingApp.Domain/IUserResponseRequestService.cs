using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Describes a service for asynchronous user requests specified by the
    /// type <see cref="TRequest"/> and the user's response, given as type
    /// <see cref="TResponse"/>.
    /// </summary>
    /// <typeparam name="TRequest">The type of request.</typeparam>
    /// <typeparam name="TResponse">The type of user response.</typeparam>
    public interface IUserResponseRequestService<in TRequest, out TResponse>
    {
        /// <summary>
        /// Requests a user's response, given as type <see cref="TResponse"/>
        /// specified by the type <see cref="TRequest"/>.
        /// </summary>
        /// <param name="request">The type of request.</param>
        /// <returns>An observable, providing the user response type asynchronously.</returns>
        [NotNull]
        IObservable<TResponse> RequestResponse([NotNull] TRequest request);
    }
}
