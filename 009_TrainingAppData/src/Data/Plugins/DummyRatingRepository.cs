/*
 * Provides a fixed set of five feedback ratings, scored 1 through 5, as a repository. Each
 * rating's caption and its three explanations are wrapped as static text, so they fit the
 * translation interfaces without any lookup. An iterator yields the ratings and ToObservable
 * enumerates it on each subscription, so every subscription builds new rating objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

using UniRx;

using Zallabex.TrainingApp.Domain;
using Zallabex.Common.Localization;

namespace Zallabex.TrainingApp.Data
{
    public sealed class DummyRatingRepository : IRepository<FeedbackRating>
    {
        public IObservable<FeedbackRating> GetAll()
        {
            return GenerateDummyRatings().ToObservable();
        }

        [NotNull]
        private static FeedbackRating Rating(
            [NotNull] string caption,
            int score,
            [ItemNotNull] [NotNull] params string[] explanations)
        {
            // The caption string selects the single-string Translate overload. The explanations
            // array selects the params overload, which returns one translation per text.
            return new FeedbackRating(Translate(caption), score, Translate(explanations));
        }

        [NotNull]
        private static IImmediateTranslations Translate([NotNull] string text)
        {
            return new StaticImmediateText(text);
        }


        [ItemNotNull]
        [NotNull]
        private static IEnumerable<IImmediateTranslations> Translate([ItemNotNull] [NotNull] params string[] texts)
        {
            // Select is lazy, so the static texts are created again each time the explanations are
            // enumerated.
            return texts.Select(Translate);
        }

        [ItemNotNull]
        [NotNull]
        private static IEnumerable<FeedbackRating> GenerateDummyRatings()
        {
            yield return Rating("Terrible", 1, "Utterly crap.", "Plain stupid.", "No reason. Just bad.");
            yield return Rating("Bad", 2, "Plain stupid.", "No reason. Just bad.", "No comment.");
            yield return Rating("Average", 3, "No comment.", "Not sure what to say.", "Just shut up.");
            yield return Rating("Good", 4, "Could be better.", "Not bad.", "Hold my beer.");
            yield return Rating("Very Good", 5, "Really impressed.", "Just kidding", "More of this.");
        }
    }
}
