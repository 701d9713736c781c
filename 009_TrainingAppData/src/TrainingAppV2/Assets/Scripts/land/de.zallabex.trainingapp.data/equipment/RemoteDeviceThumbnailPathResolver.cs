/*
 * Returns the description's thumbnail path unchanged as the remote relative path. Missing data
 * throws IncompleteDataException.
 */
namespace Zallabex.TrainingApp.Data.Equipment
{
    public sealed class RemoteDeviceThumbnailPathResolver : IEntityPathResolver<DeviceOverviewData>
    {
        #region IEntityPathResolver[DeviceOverviewData]

        public string ResolveRelativePath(DeviceOverviewData entity)
        {
            return entity.GetThumbnailPath();
        }

        #endregion
    }
}
