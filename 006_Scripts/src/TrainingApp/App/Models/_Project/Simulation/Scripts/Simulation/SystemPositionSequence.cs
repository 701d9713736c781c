using JetBrains.Annotations;
using System;

namespace Zallabex.TrainingApp.Simulation
{
  /// <remarks>
  /// Workaround to store generic data in an non generic dictionary. Storing the enum as value
  /// within the dictionary would cause several heap allocations.
  /// </remarks>
  public sealed class SystemPositionSequence<TSystemPosition> where TSystemPosition : Enum
  {
    internal SystemPositionSequence(TSystemPosition systemPosition, [NotNull] IClip clip)
    {
      // A null clip is rejected here, so Clip is never null. The position is not checked.
      Clip = clip ?? throw new ArgumentNullException(nameof(clip));
      SystemPosition = systemPosition;
    }

    [NotNull]
    internal IClip Clip { get; }

    internal TSystemPosition SystemPosition { get; }
  }
}
