/*
 * Immutable set of a device's axes under a key, split into rotation, translation and virtual
 * groups. The constructor rejects every null argument and copies each sequence into a private
 * array. Later changes to the caller's collections therefore don't show through the properties,
 * which hand the arrays back as IEnumerable.
 */
using Zallabex.TrainingApp.Domain.Simulation;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zallabex.TrainingApp.Data.Equipment
{
    internal sealed class DeviceAxisSetup : IDeviceAxisSetup
    {
        [NotNull] private readonly IRotationAxis[] _rotationAxes;
        [NotNull] private readonly ITranslationAxis[] _translationAxes;
        [NotNull] private readonly IVirtualAxis[] _virtualAxes;

        internal DeviceAxisSetup(
            [NotNull] string key,
            [NotNull] IEnumerable<IRotationAxis> rotationAxes,
            [NotNull] IEnumerable<ITranslationAxis> translationAxes,
            [NotNull] IEnumerable<IVirtualAxis> virtualAxes)
        {
            // The sequences are validated before anything is stored, so a bad argument throws
            // before the key is checked or any array is built.
            if (rotationAxes == null) throw new ArgumentNullException(nameof(rotationAxes));
            if (translationAxes == null) throw new ArgumentNullException(nameof(translationAxes));
            if (virtualAxes == null) throw new ArgumentNullException(nameof(virtualAxes));

            Key = key ?? throw new ArgumentNullException(nameof(key));
            // ToArray enumerates each sequence exactly once here; an empty sequence gives an empty
            // array, never null.
            _rotationAxes = rotationAxes.ToArray();
            _translationAxes = translationAxes.ToArray();
            _virtualAxes = virtualAxes.ToArray();
        }

        public string Key { get; }
        public DeviceResetBehavior ResetBehavior { get; }
        public IEnumerable<IRotationAxis> RotationAxes => _rotationAxes;
        public IEnumerable<ITranslationAxis> TranslationAxes => _translationAxes;
        public IEnumerable<IVirtualAxis> VirtualAxes => _virtualAxes;
    }
}
