/*
 * Status values for an asset: staging mode, product ready or development mode.
 */
namespace Zallabex.TrainingApp.Data.SitePlanner
{
    public enum AssetStatus
    {
        StagingMode,
        ProductReady,
        DevelopmentMode
    }
}
