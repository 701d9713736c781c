using System;
using System.Globalization;
using System.Text.RegularExpressions;

using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Provides translation lookup services for their prefix.
    /// </summary>
    public sealed class TranslationBasedFeedbackRatingPrefixes
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="TranslationBasedFeedbackRatingPrefixes" /> class.
        /// </summary>
        /// <param name="ratingPrefix">
        ///     The caption prefix.
        /// </param>
        /// <param name="explanationPrefix">
        ///     The explanation prefix.
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///     If <paramref name="ratingPrefix"/> is <c> null </c>
        ///     -or-
        ///     <paramref name="explanationPrefix"/> is <c> null </c>
        /// </exception>
        public TranslationBasedFeedbackRatingPrefixes([NotNull] string ratingPrefix, [NotNull] string explanationPrefix)
        {
            // ratingPrefix is checked first, so with both null the exception names it.
            if (ratingPrefix == null)
            {
                throw new ArgumentNullException(nameof(ratingPrefix));
            }

            _explanationPrefix = explanationPrefix ?? throw new ArgumentNullException(nameof(explanationPrefix));
            // Prefixes are used as regex text as given. Matching ignores case and is not anchored.
            // With explanation prefix "exp", the key "exp3/text" gives score 3. With rating prefix
            // "rate", "rate42" and "myrate42x" both give 42.
            _explanationExpression = new Regex($"{explanationPrefix}(\\d+)/.*", RegexOptions.Compiled | RegexOptions.IgnoreCase);
            _ratingExpression = new Regex($"{ratingPrefix}(\\d+)", RegexOptions.Compiled | RegexOptions.IgnoreCase);
        }
        
        internal bool TryMatchExplanation([NotNull] string key, out int score)
        {
            // A key that starts with the prefix but has no digits and slash still returns true,
            // with score -1. For example, "exp/abc" does this.
            return TryParseMatch(_explanationExpression.Match(key), out score) || key.StartsWith(_explanationPrefix, StringComparison.OrdinalIgnoreCase);
        }
 
        internal bool TryMatchRating([NotNull] string key, out int score)
        {
            return TryParseMatch(_ratingExpression.Match(key), out score);
        }
 
        private static bool TryParseMatch([NotNull] Match match, out int score)
        {
            // -1 is the score reported whenever there is no match.
            score = -1;
            if (!match.Success)
            {
                return false;
            }

            var half = match.Groups[1].Value;
            // A digit run beyond int range makes int.Parse throw OverflowException, for example
            // "99999999999".
            score = int.Parse(half, NumberStyles.Integer);
            return true;
        }

        [NotNull]
        private readonly Regex _explanationExpression;

        [NotNull]
        private readonly string _explanationPrefix;
        
        [NotNull]
        private readonly Regex _ratingExpression;
    }
}
