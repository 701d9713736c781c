/*
 * A Unity ScriptableObject asset, created from the "TrainingApp/Workflow Hotspot Glyphs" menu,
 * that maps each hotspot glyph value to an assigned sprite.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp.Data.Workflows
{
    /// <summary>
    ///   The sprites the workflow hotspots show for their glyphs.
    /// </summary>
    [CreateAssetMenu(menuName = "TrainingApp/Workflow Hotspot Glyphs")]
    public sealed class WorkflowHotspotGlyphRepository : ScriptableObject
    {
        [SerializeField] private Sprite _arrow;
        [SerializeField] private Sprite _spot;
        [SerializeField] private Sprite _pointer;

        /// <summary>
        /// An unassigned sprite field yields null. A value other than Arrow, Spot or Pointer throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        [CanBeNull]
        internal Sprite GetGlyph(WorkflowHotspotGlyph type) =>
            type switch
            {
                WorkflowHotspotGlyph.Arrow   => _arrow,
                WorkflowHotspotGlyph.Spot    => _spot,
                WorkflowHotspotGlyph.Pointer => _pointer,
                _ => throw new ArgumentOutOfRangeException(nameof(type), type, null)
            };
    }
}
