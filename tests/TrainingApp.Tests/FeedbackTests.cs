using System;
using System.IO;
using System.Linq;
using Zallabex.TrainingApp.Data;
using Zallabex.TrainingApp.Domain;
using Xunit;

namespace TrainingApp.Tests
{
    /// <summary>The feedback ratings made from the server's translations, whose keys come once per language.</summary>
    [Collection("Engine")]
    public sealed class FeedbackTests
    {
        [Fact]
        public void EachRatingIsOfferedOnceWithItsOwnExplanationsThenTheGeneralOnes()
        {
            Start.Configure();
            var root = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(root.FullName, "host", "cognito-users.json"))) root = root.Parent;
            var globals = new LocalDataLoader(Path.Combine(root.FullName, "stubs", "ContentServer", "data", "eg", "globals"));
            var translations = new DataBasedTranslationRepository(new DataRepository<TranslationEntryRemoteData>(globals, "translations.json", null));

            var ratings = Backend.Run(new TranslationBasedFeedbackRatingRepository(translations,
                new TranslationBasedFeedbackRatingPrefixes("feedback/rating/", "feedback/explanation/")).GetAll());

            Assert.Equal(new[] { "Poor", "Fair", "Good", "Very good", "Excellent" }, ratings.Select(r => r.Caption.GetText("en")));
            Assert.Equal(new[] { "The instructions were unclear.", "I want more content." }, ratings[0].Explanations.Select(e => e.GetText("en")));
        }
    }
}
