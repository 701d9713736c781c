/*
 * Three quality levels, with implicit values from High (0) to Low (2).
 */
namespace Zallabex.TrainingApp.Data.SitePlanner
{
    public enum Quality
    {
        High,
        Medium,
        Low
    }
}
