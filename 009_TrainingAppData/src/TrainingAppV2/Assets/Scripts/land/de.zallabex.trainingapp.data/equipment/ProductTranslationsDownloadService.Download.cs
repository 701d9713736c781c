using System;
using UniRx;

namespace Zallabex.TrainingApp.Data.Equipment
{
    public sealed partial class ProductTranslationsDownloadService
    {
        // A product's texts come inline with its features and hotspots, which their own services store; nothing is left to fetch.
        public IObservable<Unit> Download(ContentWithVersion<DeviceOverviewData, DeviceVersionData> deviceVersion, DownloadDriver driver)
        {
            return Observable.Return(Unit.Default);
        }
    }
}
