/*
 * Pairs another entity download service with an exception notification emitter. The constructor
 * refuses null for either one, and both are kept in readonly fields for the class's members.
 */
using System;
using JetBrains.Annotations;
using UniRx;
using Zallabex.TrainingApp.Domain;

namespace Zallabex.TrainingApp.Data
{
    public sealed partial class DownloadServiceWithErrorHandling<T> : IEntityDownloadService<T>
        where T : IInstallableEntity
    {
        [NotNull]
        private readonly IEntityDownloadService<T> _downloadService;

        [NotNull]
        private readonly IExceptionNotificationEmitter _emitter;

        public DownloadServiceWithErrorHandling(
            [NotNull] IEntityDownloadService<T> downloadService,
            [NotNull] IExceptionNotificationEmitter emitter)
        {
            _downloadService = downloadService ?? throw new ArgumentNullException(nameof(downloadService));
            _emitter = emitter ?? throw new ArgumentNullException(nameof(emitter));
        }
    }
}
