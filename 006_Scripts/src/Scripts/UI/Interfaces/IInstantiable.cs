/*
 * Factory that creates a non-null T. T is covariant, so a factory for a derived type also serves
 * as one for its base.
 */
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI
{
    public interface IInstantiable<out T>
    {
        [NotNull]
        T Instantiate();
    }
}
