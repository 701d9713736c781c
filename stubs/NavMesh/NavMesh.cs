// Stand-in for UnityEngine.AI's NavMesh (Unity engine, AI module): no baking here, so the navigation mesh is empty.
using System;

namespace UnityEngine.AI
{
    public struct NavMeshTriangulation
    {
        public Vector3[] vertices;
        public int[] indices;
        public int[] areas;
    }

    public static class NavMesh
    {
        public static NavMeshTriangulation CalculateTriangulation() => new NavMeshTriangulation
        {
            vertices = Array.Empty<Vector3>(), indices = Array.Empty<int>(), areas = Array.Empty<int>()
        };
    }
}
