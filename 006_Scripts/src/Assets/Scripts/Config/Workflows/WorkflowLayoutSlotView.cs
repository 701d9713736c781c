using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Zallabex.TrainingApp.Domain.Workflows;
using UnityEngine;

namespace Zallabex.TrainingApp.UI.Workflows
{
    /// <summary>
    /// A visual component that receives layout assets from a <see cref="IWorkflowLayout"/> and
    /// distributes them to other <see cref="IWorkflowLayoutSlot"/> instances relative to the
    /// hierarchy root.
    /// </summary>
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    public sealed class WorkflowLayoutSlotView : MonoBehaviour, IWorkflowLayoutSlot
    {
        readonly List<IWorkflowLayoutSlot> _assetViews = new();

        /// <summary>
        /// The assets are materialized once so every child slot enumerates the same array instead
        /// of re-running the caller's query.
        /// </summary>
        void IWorkflowLayoutSlot.Display(IEnumerable<WorkflowAssetBase> assets)
        {
            var assetSet = assets.ToArray();

            foreach (var assetView in _assetViews)
                assetView.Display(assetSet);
        }

        void Awake()
        {
            // Includes inactive children; this component is also returned and is removed so
            // Display does not recurse into itself.
            GetComponentsInChildren(true, _assetViews);
            _assetViews.Remove(this);
        }
    }
}
