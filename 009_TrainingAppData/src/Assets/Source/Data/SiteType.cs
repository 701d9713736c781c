/*
 * Holds the selected planner context and business unit as nullable values in memory; both start as
 * null, which SiteplannerRelativePathProcessor treats as no site type and leaves paths unchanged.
 */
using Zallabex.TrainingApp.Data;

namespace Zallabex.TrainingApp.Data
{
    public class SiteType : ISiteType
    {
        private SitePlannerContext? _currentSiteType;
        private BusinessUnit? _currentSiteBusinessUnitType;

        public SiteType()
        {
            _currentSiteBusinessUnitType = null;
            _currentSiteType = null;
        }

        public SitePlannerContext? GetSiteType()
        {
            return _currentSiteType;
        }

        /// <summary>
        /// Accepts any value, including null, and path processing reads it again on each call.
        /// </summary>
        public void SetSiteType(SitePlannerContext? siteType)
        {
            _currentSiteType = siteType;

            return;
        }

        public BusinessUnit? GetSiteBusinessCategoryType()
        {
            return _currentSiteBusinessUnitType;
        }

        public void SetSiteSiteBusinessCategoryType(BusinessUnit? businessUnitType)
        {
            _currentSiteBusinessUnitType = businessUnitType;

            return;
        }
    }
}
