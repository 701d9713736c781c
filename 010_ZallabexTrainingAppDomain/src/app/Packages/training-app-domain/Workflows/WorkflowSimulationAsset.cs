using JetBrains.Annotations;
using System;
using System.Collections.Generic;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// Represents a simulation asset.
    /// </summary>
    [PublicAPI]
    public sealed class WorkflowSimulationAsset : WorkflowAssetBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowSimulationAsset" /> class.
        /// </summary>
        /// <param name="target">Asset target.</param>
        /// <param name="cameraTag">Camera tag.</param>
        /// <param name="hotspots">Collection of hotspots.</param> 
        /// <exception cref="ArgumentNullException">
        /// <paramref name="target"/>, <paramref name="cameraTag" />, or <paramref name="hotspots"/> is <see langword="null"/>.
        /// </exception>    
        /// <exception cref="ArgumentException"><paramref name="target"/> is empty.</exception>
        public WorkflowSimulationAsset(
            [NotNull] string target,
            [NotNull] string cameraTag,
            [ItemNotNull, NotNull] IEnumerable<WorkflowHotspotBase> hotspots
        ): base(target, hotspots){
            // The base constructor runs first, so any failure it raises for target or hotspots
            // takes precedence over a null cameraTag.
            CameraTag = cameraTag ?? throw new ArgumentNullException(nameof(cameraTag));
        }
        
        /// <summary>
        /// Gets a camera tag.
        /// </summary>
        [NotNull]
        public string CameraTag { get; }
    }
}
