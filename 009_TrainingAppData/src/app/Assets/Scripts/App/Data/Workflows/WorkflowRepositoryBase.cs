/*
 * Loads the workflow list from the constructor's path and builds one Workflow per entry. Each
 * thumbnail is loaded from the texture path the subclass supplies. Key, title and description are
 * required; configuration, device configuration, business unit and licence information pass
 * through as read.
 */
using System;
using JetBrains.Annotations;
using UniRx;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;

namespace Zallabex.TrainingApp.Data.Workflows
{
    /// <summary>
    /// The workflows of a workflow list, each with its thumbnail from where the subclass resolves it.
    /// </summary>
    public abstract class WorkflowRepositoryBase : IRepository<Workflow>
    {
        [NotNull] private readonly string _path;
        [NotNull] private readonly IDataLoader _loader;

        protected WorkflowRepositoryBase([NotNull] string path, [NotNull] IDataLoader loader)
        {
            _path = path ?? throw new ArgumentNullException(nameof(path));
            _loader = loader ?? throw new ArgumentNullException(nameof(loader));
        }

        /// <summary>
        /// Build runs per entry as the array streams, so an incomplete entry's
        /// IncompleteDataException ends the whole stream with an error.
        /// </summary>
        public IObservable<Workflow> GetAll() => _loader.LoadDataArray<WorkflowData>(_path).Select(Build);

        /// <summary>
        /// The result is passed straight to LoadTexture, so it must be a path the loader can
        /// resolve.
        /// </summary>
        [NotNull]
        protected abstract string ResolveTexturePath([NotNull] WorkflowData workflow);

        [NotNull]
        private Workflow Build([NotNull] WorkflowData data)
        {
            var key = data.Key ?? throw new IncompleteDataException(nameof(data.Key));
            // The key is resolved first so that title or description errors can name the workflow.
            return new Workflow(data, key, data.Configuration, data.DeviceConfiguration,
                                data.Title?.ConvertToTranslationData().ToTranslation() ?? throw new IncompleteDataException(key, nameof(data.Title)),
                                data.Description?.ConvertToTranslationData().ToTranslation() ?? throw new IncompleteDataException(key, nameof(data.Description)),
                                _loader.LoadTexture(ResolveTexturePath(data)), data.BusinessUnit, data.LicenseInformation);
        }
    }
}
