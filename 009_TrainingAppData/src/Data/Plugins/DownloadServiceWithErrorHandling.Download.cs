using System;
using UniRx;
using Zallabex.TrainingApp.Domain;

namespace Zallabex.TrainingApp.Data
{
    public sealed partial class DownloadServiceWithErrorHandling<T>
    {
        /// <summary>A failed download is notified to the user and ends the progress without error.</summary>
        public IObservable<CurrentDownloadProgress> Download(T installable) =>
            _downloadService.Download(installable).Catch<CurrentDownloadProgress, Exception>(exception =>
            {
                _emitter.EmitNotification(exception);
                return Observable.Empty<CurrentDownloadProgress>();
            });
    }
}
