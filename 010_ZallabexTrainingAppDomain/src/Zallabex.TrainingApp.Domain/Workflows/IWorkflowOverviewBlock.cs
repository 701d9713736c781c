using System;
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// Finishes asynchronous processing of an <see cref="BaseOverviewBlock"/>,
    /// constructing the final object.
    /// <remarks>
    /// Implementations are expected to possibly retrieve asynchronous resources
    /// during construction.
    /// </remarks>
    /// </summary>
    public interface IWorkflowOverviewBlock
    {
        /// <summary>
        /// Builds the block's view using a given container.
        /// </summary>
        /// <param name="repository">The client-provided view repository.</param>
        /// <param name="container">The parent container.</param>
        /// <returns>An observable which signals when construction was finished.</returns>
        [NotNull]
        IObservable<UniRx.Unit> BuildView(
            [NotNull] IWorkflowOverviewBlockViewRepository repository,
            [NotNull] Transform container);
    }
}
