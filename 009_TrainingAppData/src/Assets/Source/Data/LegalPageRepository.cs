/*
 * Maps each page from the underlying repository to a LegalPage, converting its title and contents
 * arrays into translations.
 */
using System;
using JetBrains.Annotations;
using UniRx;
using Zallabex.TrainingApp.Domain;

namespace Zallabex.TrainingApp.Data
{
    /// <summary>
    /// The legal pages (terms of use, data consent), keyed by their names.
    /// </summary>
    public sealed class LegalPageRepository : IRepository<LegalPage>
    {
        [NotNull] private readonly IRepository<PageData> _pages;

        public LegalPageRepository([NotNull] IRepository<PageData> pages)
        {
            _pages = pages ?? throw new ArgumentNullException(nameof(pages));
        }

        public IObservable<LegalPage> GetAll() =>
            _pages.GetAll().Select(page =>
            {
                var name = page.Name ?? throw new IncompleteDataException(nameof(page.Name));
                // A missing field throws IncompleteDataException; for a page named terms without
                // Title, the message reads: Incomplete data: 'Title' is missing in 'terms'. An
                // array that is present but empty gives a translation with no entries instead.
                return new LegalPage(name, page.Title?.ConvertToTranslationData().ToTranslation() ?? throw new IncompleteDataException(name, nameof(page.Title)),
                                     page.Contents?.ConvertToTranslationData().ToTranslation() ??
                                     throw new IncompleteDataException(name, nameof(page.Contents)));
            });
    }
}
