/*
 * Contract for showing a nav mesh, with controls for rebuilding the mesh, its color, its
 * visibility and its position offset.
 */
using UnityEngine;

namespace ALRAREL
{
    public interface I_ALRAREL_XR_NavMeshVisualizer : I_ALRAREL_XR_Element
    {
        public void UpdateMesh();
        public void SetColor(Color color);
        public void ShowMesh(bool show);
        public void SetPositionOffset(Vector3 offset);
    }
}
