/*
 * Selection view that can also show a loading indicator and raises RefreshButtonClick. As in the
 * base interface, T is contravariant and limited to classes.
 */
using System;

namespace Zallabex.TrainingApp.UI
{
    public interface IEntityLoadingSelectionView<in T> : IEntitySelectionView<T>,
      IView where T : class
    {
        void SetLoadingVisible(bool visible);
        event Action RefreshButtonClick;
    }
}
