/*
 * Builds the axis configuration for one named device from the content of the entity that is
 * currently installed. The entity is read when the call is made. Its resolved relative path points
 * to an axes.json file, which is loaded as an array of categories. The single category whose
 * trimmed key matches the device name is picked and turned into a DeviceAxisSetup. That setup
 * holds lists of rotation, translation and virtual axes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zallabex.TrainingApp.Data.Equipment;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Equipment;
using Zallabex.TrainingApp.Domain.Simulation;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;

namespace Zallabex.TrainingApp.Data
{
    /// <summary>
    /// The class constraint on the installed entity type allows the null check on the current
    /// entity.
    /// </summary>
    public sealed class ContentAxisRepository<TInstallableEntity> : IAxisRepository
    where TInstallableEntity : class
    {
        [NotNull] private readonly IDataLoader _loader;
        [NotNull] private readonly IEntityPathResolver<TInstallableEntity> _pathResolver;
        [NotNull] private readonly ICurrentEntityProvider<TInstallableEntity> _entityProvider;

        public ContentAxisRepository([NotNull] IDataLoader loader,
                                     [NotNull] ICurrentEntityProvider<TInstallableEntity> entityProvider,
                                     [NotNull] IEntityPathResolver<TInstallableEntity> pathResolver)
        {
            _loader = loader ?? throw new ArgumentNullException(nameof(loader));
            _entityProvider = entityProvider ?? throw new ArgumentNullException(nameof(entityProvider));
            _pathResolver = pathResolver ?? throw new ArgumentNullException(nameof(pathResolver));
        }

        public IObservable<IDeviceAxisSetup> GetDeviceAxisSetup(string device)
        {
            // The path is fixed to the entity installed at call time, not at subscription time.
            TInstallableEntity installedEntity = _entityProvider.Current;

            // When nothing is installed, the result completes with no setup rather than failing.
            if (installedEntity == null)
            {
                return Observable.Empty<IDeviceAxisSetup>();
            }

            // Matching trims the category key but not the device name, and ignores case, so key "
            // Robot " matches device "robot". No match yields a default null. More than one match
            // makes the sequence fail.
            return _loader.LoadDataArray<AxisCategoryData>(_pathResolver.ResolveRelativePath(installedEntity) + "/axes.json")
                          .SingleOrDefault(category => string.Equals(category.Key?.Trim(), device, StringComparison.OrdinalIgnoreCase))
                          .Where(category => category != null)
                          .Select(BuildSetup);
        }

        [NotNull]
        private static IDeviceAxisSetup BuildSetup([NotNull] AxisCategoryData category)
        {
            // The key is trimmed again so the setup carries the same form that was used for
            // matching.
            string deviceKey = category.Key?.Trim();

            // This is reached only for a category without a key, for example when a null device
            // name matched a keyless category.
            if (deviceKey == null)
            {
                throw new IncompleteDataException(category.Key, nameof(category.Key));
            }

            // Any of the three axis lists may be absent from the data, and each is handled
            // separately.
            return new DeviceAxisSetup(deviceKey,
                                       LoadAxes(category.RotationAxes),
                                       LoadAxes(category.TranslationAxes),
                                       LoadAxes(category.VirtualAxes));
        }

        /// <summary>
        /// Each overload builds its axes lazily through Select. A missing key therefore throws
        /// IncompleteDataException only when the sequence is enumerated, which may be after
        /// BuildSetup returns.
        /// </summary>
        [ItemNotNull, NotNull]
        private static IEnumerable<IRotationAxis> LoadAxes([CanBeNull] IEnumerable<RotationAxisData> axes)
        {
            return axes?.Select((a, i) =>
                                {
                                    string key = a.Key?.Trim();

                                    if (key == null)
                                    {
                                        // The index is the position within this list, so the third
                                        // rotation axis is reported as 2.
                                        throw new IncompleteDataException(i, nameof(a.Key));
                                    }

                                    return new RotationAxis(key,
                                                            a.StartValue,
                                                            a.MaxSpeed,
                                                            a.Acceleration,
                                                            a.Deceleration,
                                                            a.Type == AxisType.Looped,
                                                            LockState.Unlocked,
                                                            new Vector3(a.AxisX, a.AxisY, a.AxisZ),
                                                            a.Offset,
                                                            a.Range);
                                }) ?? Array.Empty<RotationAxis>();
        }

        [ItemNotNull, NotNull]
        private static IEnumerable<ITranslationAxis> LoadAxes([CanBeNull] IEnumerable<TranslationAxisData> axes)
        {
            return axes?.Select((a, i) =>
                                {
                                    string key = a.Key?.Trim();

                                    if (key == null)
                                    {
                                        throw new IncompleteDataException(i, nameof(a.Key));
                                    }

                                    return new TranslationAxis(key,
                                                               a.StartValue,
                                                               a.MaxSpeed,
                                                               a.Acceleration,
                                                               a.Deceleration,
                                                               a.Type == AxisType.Looped,
                                                               LockState.Unlocked,
                                                               new Vector3(a.AxisX, a.AxisY, a.AxisZ),
                                                               new Vector3(a.OffsetX, a.OffsetY, a.OffsetZ),
                                                               a.Range);
                                }) ?? Array.Empty<TranslationAxis>();
        }

        [ItemNotNull, NotNull]
        private static IEnumerable<IVirtualAxis> LoadAxes([CanBeNull] IEnumerable<VirtualAxisData> axes)
        {
            return axes?.Select((a, i) =>
                                {
                                    string key = a.Key?.Trim();

                                    if (key == null)
                                    {
                                        throw new IncompleteDataException(i, nameof(a.Key));
                                    }

                                    // Virtual axes carry only motion parameters, with no
                                    // direction, offset or range.
                                    return new VirtualAxis(key,
                                                           a.StartValue,
                                                           a.MaxSpeed,
                                                           a.Acceleration,
                                                           a.Deceleration,
                                                           a.Type == AxisType.Looped,
                                                           LockState.Unlocked);
                                }) ?? Array.Empty<VirtualAxis>();
        }
    }
}
