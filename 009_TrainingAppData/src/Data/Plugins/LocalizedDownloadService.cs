/*
 * Wraps a download service and replaces each progress report's description with its translation in
 * the current language, keeping the progress value as it is.
 */
using System;
using JetBrains.Annotations;
using UniRx;
using Zallabex.Common.Localization;
using Zallabex.TrainingApp.Domain;

namespace Zallabex.TrainingApp.Data
{
    /// <summary>
    /// Shows a download's step descriptions (translation keys such as 'assets' or 'product/hotspots') in the current language.
    /// </summary>
    public sealed class LocalizedDownloadService<T> : IEntityDownloadService<T>
        where T : IInstallableEntity
    {
        [NotNull] private readonly IEntityDownloadService<T> _downloadService;
        [NotNull] private readonly ITranslations _translations;

        public LocalizedDownloadService([NotNull] IEntityDownloadService<T> downloadService, [NotNull] ITranslations translations)
        {
            _downloadService = downloadService ?? throw new ArgumentNullException(nameof(downloadService));
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
        }

        public IObservable<CurrentDownloadProgress> Download(T installable) =>
            _downloadService.Download(installable).Select(p => new CurrentDownloadProgress(p.Progress, Localize(p.Description)));

        [CanBeNull]
        private string Localize([CanBeNull] string description) =>
            description == null ? null : _translations.GetText(new TranslationKey(description)) ?? description;
    }
}
