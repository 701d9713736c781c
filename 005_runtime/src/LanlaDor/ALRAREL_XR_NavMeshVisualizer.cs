/*
 * Builds a renderable copy of the scene's navigation mesh and controls its visibility, tint and a
 * small positional lift. Start triangulates the navmesh into one submesh per area. It then
 * reapplies the serialized visibility, color and offset through the same setters that OnValidate
 * uses. Each setter stores its value in the serialized field before applying it, so the fields
 * always reflect the last call. SetPositionOffset adds to the local position captured in Awake, so
 * Awake has to run before it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace ALRAREL
{
    /// <summary>
    /// Creates a mesh out of the navigation mesh.
    /// The script is applied on the child of the GameObject, which it should represent. 
    /// </summary>
    [RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
    public class ALRAREL_XR_NavMeshVisualizer : ALRAREL_XR_Element, I_ALRAREL_XR_NavMeshVisualizer
    {
        #region Fields

        /// <summary>
        /// Applied in Start and whenever OnValidate runs; ShowMesh also writes back to it.
        /// </summary>
        [SerializeField]
        internal bool _meshVisible = false;
        [SerializeField]
        internal Color _color;
        /// <summary>
        /// The default places the visual 0.01 units above its original local position, for example
        /// (0, 0.01, 0).
        /// </summary>
        [SerializeField]
        internal Vector3 _positionOffset = Vector3.up * 0.01f;

        private MeshFilter _meshFilter;
        internal MeshRenderer _meshRenderer;
        /// <summary>
        /// Optional: GetComponent returns null if there is no collider, and UpdateMesh then updates
        /// only the filter.
        /// </summary>
        private MeshCollider _meshCollider;

        /// <summary>
        /// Captured once in Awake, so repeated SetPositionOffset calls replace the offset instead
        /// of accumulating it.
        /// </summary>
        internal Vector3 _originalPosition;

        #endregion

        #region MonoBehaviour

        internal void Awake()
        {
            _meshFilter = GetComponent<MeshFilter>();
            _meshRenderer = GetComponent<MeshRenderer>();
            _meshCollider = GetComponent<MeshCollider>();

            _originalPosition = transform.localPosition;
        }

        private void Start()
        {
            UpdateMesh();
            // Reuses OnValidate to push the serialized fields to the renderer and transform at
            // runtime.
            OnValidate();
        }

        private void OnValidate()
        {
            ShowMesh(_meshVisible);
            SetColor(_color);

            SetPositionOffset(_positionOffset);
        }

        #endregion

        #region Methods

        public void UpdateMesh()
        {
            NavMeshTriangulation triangulatedNavMesh = NavMesh.CalculateTriangulation();

            // Create subMeshes based on areas
            Dictionary<int, List<int>> vertexIndicesForSubMeshes = new Dictionary<int, List<int>>();

            // The triangulation has one area entry per triangle and three indices per triangle, so
            // triangle i uses indices 3i, 3i+1 and 3i+2. For example, areas [0, 2, 0] put
            // triangles 0 and 2 under key 0 and triangle 1 under key 2.
            for (int i = 0; i < triangulatedNavMesh.areas.Length; i++)
            {
                if (!vertexIndicesForSubMeshes.ContainsKey(triangulatedNavMesh.areas[i]))
                    vertexIndicesForSubMeshes.Add(triangulatedNavMesh.areas[i], new List<int>());

                vertexIndicesForSubMeshes[triangulatedNavMesh.areas[i]].Add(triangulatedNavMesh.indices[3 * i]);
                vertexIndicesForSubMeshes[triangulatedNavMesh.areas[i]].Add(triangulatedNavMesh.indices[3 * i + 1]);
                vertexIndicesForSubMeshes[triangulatedNavMesh.areas[i]].Add(triangulatedNavMesh.indices[3 * i + 2]);
            }

            // Setup Mesh
            Mesh navMesh = new Mesh();
            navMesh.vertices = triangulatedNavMesh.vertices;
            // There is one submesh per distinct area, and submesh numbers follow the dictionary's
            // enumeration order rather than the area values.
            navMesh.subMeshCount = vertexIndicesForSubMeshes.Count;

            //Add vertices from source to different triangles
            int index = 0;
            foreach (KeyValuePair<int, List<int>> pair in vertexIndicesForSubMeshes)
            {
                navMesh.SetTriangles(pair.Value.ToArray(), index++);
            }

            navMesh.RecalculateNormals();

            _meshFilter.mesh = navMesh;
            // If a collider is present, it gets the same mesh so it matches the visual.
            if (_meshCollider != null)
            {
                _meshCollider.sharedMesh = navMesh;
            }
        }

        public void SetColor(Color color)
        {
            _color = color;

            if (_meshRenderer != null)
            {
                // Outside play mode the shared material is edited, which affects every renderer
                // using it. In play mode, .material gives this renderer its own instance, so the
                // tint stays local.
                if (!Application.isPlaying)
                {
                    _meshRenderer.sharedMaterial.color = _color;
                }
                else
                {
                    _meshRenderer.material.color = _color;
                }
            }
        }

        public void ShowMesh(bool show)
        {
            _meshVisible = show;

            if (_meshRenderer != null)
            {
                _meshRenderer.enabled = _meshVisible;
            }
        }

        public void SetPositionOffset(Vector3 offset)
        {
            _positionOffset = offset;
            // For example, an original position of (0, 1, 0) with an offset of (0, 0.01, 0) gives
            // (0, 1.01, 0).
            transform.localPosition = _originalPosition + _positionOffset;
        }

        #endregion
    }
}
