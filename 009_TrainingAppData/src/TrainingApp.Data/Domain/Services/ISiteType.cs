/*
 * Gets and sets the current site planner context and business unit; both values are nullable.
 */
namespace Zallabex.TrainingApp.Data
{
    public interface ISiteType
    {
        public SitePlannerContext? GetSiteType();
        public void SetSiteType(SitePlannerContext? siteType);
        public BusinessUnit? GetSiteBusinessCategoryType();
        public void SetSiteSiteBusinessCategoryType(BusinessUnit? businessUnitType);
    }
}
