/*
 * Gives the product translations download step an effort weight of 0.1, the same as the axes step.
 */
namespace Zallabex.TrainingApp.Data.Equipment
{
    public sealed partial class ProductTranslationsDownloadService : IFragmentDownloadService<ContentWithVersion<DeviceOverviewData, DeviceVersionData>>
    {

        #region IDataDownloadService

        public float EstimatedEffort => 0.1f;

        
        #endregion
    }
}
