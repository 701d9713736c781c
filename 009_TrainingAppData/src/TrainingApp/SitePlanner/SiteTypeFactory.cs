/*
 * Builds a domain Site from a SiteData record. The key comes from the IContentData view, which is
 * the _id. Name and description are wrapped as fixed texts, the thumbnail comes from the given
 * repository, and the business unit is parsed from the custom metadata.
 */
using Zallabex.Common.Localization;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;
using Zenject;

namespace Zallabex.TrainingApp.Data.SitePlanner
{
    public sealed class SiteFactory : IContentEntityFactory<SiteData, Domain.SitePlanner.Site>
    {
        /// <summary>
        /// Zenject fills this readonly field after construction, so Create depends on injection
        /// having run first.
        /// </summary>
        [Inject] [NotNull] private readonly ISiteCustomMetaDataHandler _siteCustomMetaDataHandler;
        public Domain.SitePlanner.Site Create(
            SiteData data,
            Equipment.EntityWithThumbnailsRepository<SiteData> repository) =>
            new Domain.SitePlanner.Site(data,
                ((IContentData) data).Key,
                new StaticImmediateText(data.Name),
                new StaticImmediateText(data.Description),
                repository.GetThumbnail(data),
                _siteCustomMetaDataHandler.ParseCustomMetaDataForSite(data.CustomMetaData));
    }
}
