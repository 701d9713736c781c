using System;

using Zallabex.Common.Localization;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// A legal page.
    /// </summary>
    public sealed class LegalPage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LegalPage"/> class.
        /// </summary>
        /// <param name="key">
        /// The key.
        /// </param>
        /// <param name="title">
        /// The title.
        /// </param>
        /// <param name="content">
        /// The content.
        /// </param>
        public LegalPage([NotNull] string key, [NotNull] IImmediateTranslations title, [NotNull] IImmediateTranslations content)
        {
            // The checks run content, key, then title. With several nulls, the exception names the
            // first in that order. An empty key passes.
            Content = content ?? throw new ArgumentNullException(nameof(content));
            Key = key ?? throw new ArgumentNullException(nameof(key));
            Title = title ?? throw new ArgumentNullException(nameof(title));
        }

        /// <summary>
        /// Gets the content.
        /// </summary>
        /// <value>
        /// The content.
        /// </value>
        [NotNull]
        public IImmediateTranslations Content { get; }

        /// <summary>
        /// Gets the page key.
        /// </summary>
        /// <value>
        /// The key.
        /// </value>
        [NotNull]
        public string Key { get; }

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        [NotNull]
        public IImmediateTranslations Title { get; }
    }
}
