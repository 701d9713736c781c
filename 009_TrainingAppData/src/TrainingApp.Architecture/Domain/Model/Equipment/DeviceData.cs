/*
 * Loads a device's version list from a remote endpoint, asking only for versions that match the
 * running app version. The constructor encodes the app version into a string once. Each GetAll
 * call builds a relative path from the device ID and that string, optionally runs it through the
 * path processor, and hands it to the data loader.
 */
namespace Zallabex.TrainingApp.Data.Equipment
{
    using System;
    using Zallabex.TrainingApp.Domain;
    using Zallabex.TrainingApp.Domain.Equipment;

    using JetBrains.Annotations;

    using Newtonsoft.Json;

    using UnityEngine;

    public sealed class RemoteDeviceVersionRepository : ISubRepository<DeviceOverviewData, DeviceVersionData>
    {
        [NotNull]
        private readonly IRemoteLoaderRelativePathProcessor _relativePathProcessor;

        [NotNull]
        private readonly string _appVersion;

        [NotNull]
        private readonly IDataLoader _loader;

        public RemoteDeviceVersionRepository([NotNull] IDataLoader loader, [NotNull] Version appVersion, IRemoteLoaderRelativePathProcessor relativePathProcessor)
        {
            if (appVersion == null)
            {
                throw new ArgumentNullException("appVersion");
            }

            _loader = loader ?? throw new ArgumentNullException("loader");
            // Formatting with the invariant culture keeps the query value the same whatever the
            // device locale is.
            _appVersion = EncodedVersion.Encode(appVersion).ToString(System.Globalization.CultureInfo.InvariantCulture);
            _relativePathProcessor = relativePathProcessor;
        }

        public IObservable<DeviceVersionData> GetAll(DeviceOverviewData key)
        {
            // For example, device ID 5 gives "devices/5/versions?appVersion=" followed by the
            // encoded version.
            string relativePath = $"devices/{key.ID}/versions?appVersion={_appVersion}";
            // The processor is optional; when it is null the relative path goes to the loader
            // unchanged.
            return _loader.LoadData<DeviceVersionData>(_relativePathProcessor != null ? _relativePathProcessor.GetProcessedPath(relativePath) : relativePath);
        }
    }
}
