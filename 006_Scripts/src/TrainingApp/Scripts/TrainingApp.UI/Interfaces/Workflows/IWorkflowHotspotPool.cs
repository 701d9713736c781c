/*
 * Pool that places a hotspot under a non-null transform and returns it. T is covariant, so a pool
 * of a derived hotspot type also counts as a pool of its base.
 */
using UnityEngine;


using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI.Workflows
{
    public interface IWorkflowHotspotPool<out T> where T : IWorkflowHotspot
    {
        #region Methods

        [NotNull]
        T PlaceHotspot([NotNull] Transform transform);

        #endregion
    }
}
