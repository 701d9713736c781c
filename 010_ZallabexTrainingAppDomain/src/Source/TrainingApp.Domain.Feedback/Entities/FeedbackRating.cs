using System;
using System.Collections.Generic;
using System.Linq;

using Zallabex.Common.Localization;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// A feedback rating.
    /// </summary>
    public sealed class FeedbackRating
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FeedbackRating"/> class.
        /// </summary>
        /// <param name="caption"> The caption. </param>
        /// <param name="score">   The score. </param>
        /// <param name="explanations">   The explanations. </param>
        /// <exception cref="ArgumentNullException"> If <paramref name="caption"/> is <c>null</c>. </exception>
        public FeedbackRating([NotNull] IImmediateTranslations caption, int score, [ItemNotNull, NotNull] IEnumerable<IImmediateTranslations> explanations)
        {
            // Explanations is checked before caption, so when both are null the exception names
            // explanations.
            if (explanations == null)
            {
                throw new ArgumentNullException(nameof(explanations));
            }

            // Score is taken as given. Any int is accepted and no range is enforced.
            Caption = caption ?? throw new ArgumentNullException(nameof(caption));
            Score = score;
            // The sequence is copied once, so a lazy or later-changed source does not alter
            // Explanations. An empty sequence gives an empty array.
            _explanations = explanations.ToArray();
        }

        /// <summary>
        /// Gets the caption.
        /// </summary>
        /// <value> The caption. </value>
        [NotNull]
        public IImmediateTranslations Caption { get; }

        /// <summary>
        /// Gets the explanations.
        /// </summary>
        /// <value> The explanations. </value>
        [ItemNotNull, NotNull]
        public IEnumerable<IImmediateTranslations> Explanations => _explanations;

        /// <summary>
        /// Gets the score.
        /// </summary>
        /// <value> The score. </value>
        public int Score { get; }

        [NotNull]
        private readonly IImmediateTranslations[] _explanations;
    }
}
