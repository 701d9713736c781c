// Stand-in for UnityEngine.AI's NavMesh (Unity AI module): nothing is baked; the walkable surface is the upward face
// (tilted at most 45 degrees) of every active, solid BoxCollider in the loaded scenes, and CalculateTriangulation returns
// those faces as two triangles each, in area 0 (Walkable).
using System.Collections.Generic;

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
        public static NavMeshTriangulation CalculateTriangulation()
        {
            var vertices = new List<Vector3>();
            var indices = new List<int>();
            foreach (var box in Object.FindObjectsOfType<BoxCollider>())
            {
                if (!box.enabled || box.isTrigger || !TopFace(box, out var corners)) continue;
                var first = vertices.Count;
                vertices.AddRange(corners);
                indices.AddRange(new[] { first, first + 1, first + 2, first, first + 2, first + 3 });
            }
            return new NavMeshTriangulation { vertices = vertices.ToArray(), indices = indices.ToArray(), areas = new int[indices.Count / 3] };
        }

        // The box face whose outward normal is closest to world up, corners wound clockwise seen from above.
        private static bool TopFace(BoxCollider box, out Vector3[] corners)
        {
            corners = null;
            var t = box.transform;
            int axis = 0;
            float best = 0f;
            for (var i = 0; i < 3; i++)
            {
                var local = Vector3.zero;
                local[i] = 1f;
                var dot = Vector3.Dot(t.TransformDirection(local).normalized, Vector3.up);
                if (Mathf.Abs(dot) > Mathf.Abs(best)) { best = dot; axis = i; }
            }
            if (Mathf.Abs(best) < Mathf.Cos(45f * Mathf.Deg2Rad)) return false;
            int u = (axis + 1) % 3, v = (axis + 2) % 3;
            var half = box.size * 0.5f;
            corners = new Vector3[4];
            var signs = new[] { (-1f, -1f), (-1f, 1f), (1f, 1f), (1f, -1f) };
            for (var k = 0; k < 4; k++)
            {
                var p = box.center;
                p[axis] += Mathf.Sign(best) * half[axis];
                p[u] += signs[k].Item1 * half[u];
                p[v] += signs[k].Item2 * half[v];
                corners[k] = t.TransformPoint(p);
            }
            if (Vector3.Cross(corners[1] - corners[0], corners[2] - corners[0]).y < 0f) System.Array.Reverse(corners);
            return true;
        }
    }
}
