/*
 * Two visibility levels for the site planner: private or public.
 */
namespace Zallabex.TrainingApp.Data.SitePlanner
{
    public enum Accessibility
    {
        Private,
        Public,
    }
}
