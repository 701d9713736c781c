using System;
using JetBrains.Annotations;
using UniRx;
using Zallabex.TrainingApp.Domain;

namespace Zallabex.TrainingApp.Data
{
    /// <summary>
    /// Passes the server's translation entries on with their keys in the app's form (trimmed, lower case), so that the
    /// entries of one key form one translation whatever case the server wrote them in.
    /// </summary>
    public sealed class KeyConvertingTranslationDataRepository : IRepository<TranslationEntryRemoteData>
    {
        [NotNull] private readonly IRepository<TranslationEntryRemoteData> _repository;

        public KeyConvertingTranslationDataRepository([NotNull] IRepository<TranslationEntryRemoteData> repository)
        {
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
        }

        public IObservable<TranslationEntryRemoteData> GetAll() =>
            _repository.GetAll().Select(entry => new TranslationEntryRemoteData
            {
                Key = entry.Key?.Trim().ToLowerInvariant(),
                Value = entry.Value,
                LanguageKey = entry.LanguageKey,
                LanguageName = entry.LanguageName
            });
    }
}
