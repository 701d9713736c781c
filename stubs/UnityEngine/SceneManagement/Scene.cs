// Stand-in for UnityEngine.SceneManagement's Scene (Unity engine): a handle on a loaded scene and its root objects.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Scene values wrap one shared record and compare by it.
    /// </summary>
    internal sealed class SceneData
    {
        private static int s_NextHandle;
        public readonly int handle = ++s_NextHandle;
        public readonly List<GameObject> roots = new List<GameObject>();
        public string name;
        public int buildIndex = -1;
        public bool isLoaded;
    }

    public struct Scene : IEquatable<Scene>
    {
        private readonly SceneData m_Data;

        internal Scene(SceneData data) { m_Data = data; }

        internal SceneData Data => m_Data;

        public int handle => m_Data?.handle ?? 0;
        public string name => m_Data?.name;
        /// <summary>
        /// Made up from the name, unlike Unity's real asset path.
        /// </summary>
        public string path => m_Data == null ? "" : $"Assets/Scenes/{m_Data.name}.unity";
        public bool isLoaded => m_Data?.isLoaded ?? false;

        public bool IsValid() => m_Data != null;

        public GameObject[] GetRootGameObjects() => m_Data?.roots.ToArray() ?? Array.Empty<GameObject>();

        public static bool operator ==(Scene a, Scene b) => a.m_Data == b.m_Data;
        public static bool operator !=(Scene a, Scene b) => a.m_Data != b.m_Data;
        public bool Equals(Scene other) => m_Data == other.m_Data;
        public override bool Equals(object other) => other is Scene s && Equals(s);
        public override int GetHashCode() => handle;
        public override string ToString() => name ?? "";
    }
}
