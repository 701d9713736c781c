/*
 * List-style selection view that takes non-null entities and can be cleared. T is contravariant,
 * so a view for a base type also serves a derived type.
 */
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI
{
    public interface IEntitySelectionView<in T> : IView where T : class
    {
        void Add([NotNull] T entity);
        void Clear();
    }
}
