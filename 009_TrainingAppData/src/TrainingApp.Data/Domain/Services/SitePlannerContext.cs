/*
 * Four site planner contexts; ISiteType stores one of them, or null.
 */
namespace Zallabex.TrainingApp.Data
{
    public enum SitePlannerContext
    {
        CustomerArea,
        SampleSites,
        LatestProducts,
        ShowCaseSites,
    }
}
