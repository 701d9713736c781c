/*
 * Wraps another page repository and rewrites style markup in page contents as pages pass through.
 * Each page is rebuilt from its name and title, and each content entry is rebuilt with <Style
 * class="X"> changed to <Style="x">, the class lowercased. Pages keep the order and count of the
 * inner repository.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.Data
{
    public sealed class StyleConvertingPageDataRepository : IRepository<PageData>
    {
        /// <summary>
        /// Case-insensitive, so &lt;style CLASS="Bold"&gt; also matches; group 1 captures the class
        /// text up to the next quote.
        /// </summary>
        [NotNull] private static readonly Regex ContentStylePattern = new Regex(@"<Style class=""([^""]+)"">", RegexOptions.IgnoreCase);

        [NotNull] private readonly IRepository<PageData> _repository;

        public StyleConvertingPageDataRepository([NotNull] IRepository<PageData> repository) =>
            _repository = repository ?? throw new ArgumentNullException("repository");

        public IObservable<PageData> GetAll() => _repository.GetAll().Select(Mangle);

        [NotNull]
        private static string GetRawStyleFrom([NotNull] Match match) => match.Groups[1].Value;

        [NotNull]
        private static string GetStyleFrom([NotNull] Match match) => GetRawStyleFrom(match).ToLower();

        /// <summary>
        /// Null Contents stay null, and only Name, Title and Contents are set on the copy.
        /// </summary>
        [NotNull]
        private static PageData Mangle([NotNull] PageData page) => new PageData
        {
            Name = page.Name,
            Title = page.Title,
            Contents = page.Contents?.Select(Mangle).ToArray()
        };

        [NotNull]
        private static TranslationEntryRemoteData Mangle([NotNull] TranslationEntryRemoteData entry) => new TranslationEntryRemoteData
        {
            Value = Mangle(entry.Value),
            Key = entry.Key,
            LanguageName = entry.LanguageName,
            LanguageKey = entry.LanguageKey,
        };

        [CanBeNull]
        private static string Mangle([CanBeNull] string content) =>
            content == null ? null : ContentStylePattern.Replace(content, Mangle);

        /// <summary>
        /// Example: &lt;Style class="Heading"&gt; becomes &lt;Style="heading"&gt;.
        /// </summary>
        [NotNull]
        private static string Mangle([NotNull] Match match) => @"<Style=""" + GetStyleFrom(match) + @""">";
    }
}
