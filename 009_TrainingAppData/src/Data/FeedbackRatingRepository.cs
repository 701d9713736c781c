/*
 * Builds a fixed chain over the loader: the globals/translations document is read as entries,
 * turned into translations, and turned into ratings using the given prefixes; GetAll only
 * delegates to that chain.
 */
using System;
using JetBrains.Annotations;
using Zallabex.TrainingApp.Domain;

namespace Zallabex.TrainingApp.Data
{
    /// <summary>
    /// The feedback ratings and their explanations as the server's translations define them ('feedback/rating/…').
    /// </summary>
    public sealed class FeedbackRatingRepository : IRepository<FeedbackRating>
    {
        [NotNull] private readonly IRepository<FeedbackRating> _ratings;

        public FeedbackRatingRepository([NotNull] IDataLoader loader, [NotNull] TranslationBasedFeedbackRatingPrefixes prefixes)
        {
            var translations = new DataRepository<TranslationEntryRemoteData>(loader, "globals/translations", null);
            _ratings = new TranslationBasedFeedbackRatingRepository(new DataBasedTranslationRepository(translations), prefixes);
        }

        public IObservable<FeedbackRating> GetAll() => _ratings.GetAll();
    }
}
