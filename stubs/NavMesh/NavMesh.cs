// Stand-in for UnityEngine.AI's NavMesh (Unity engine, AI module): no baking here; the navigation mesh is the
// triangulation the host gives NavMeshHost.SetTriangulation (none by default).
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
        internal static NavMeshTriangulation s_Triangulation;

        public static NavMeshTriangulation CalculateTriangulation() => new NavMeshTriangulation
        {
            vertices = (Vector3[])(s_Triangulation.vertices ?? Array.Empty<Vector3>()).Clone(),
            indices = (int[])(s_Triangulation.indices ?? Array.Empty<int>()).Clone(),
            areas = (int[])(s_Triangulation.areas ?? Array.Empty<int>()).Clone()
        };
    }

    // The host's hook into the NavMesh stand-in (NOT Unity API): the baked navigation mesh, one area per triangle.
    public static class NavMeshHost
    {
        public static void SetTriangulation(Vector3[] vertices, int[] indices, int[] areas)
        {
            if (indices.Length != areas.Length * 3) throw new ArgumentException("One area per triangle (three indices).");
            NavMesh.s_Triangulation = new NavMeshTriangulation { vertices = vertices, indices = indices, areas = areas };
        }
    }
}
