using Object = UnityEngine.Object;
using UnityEngine.AddressableAssets;
using System;

namespace Zallabex.TrainingApp
{
    [Serializable]
    internal sealed class SceneReference : AssetReference
    {
        public override bool ValidateAsset(Object obj)
        {
#if UNITY_EDITOR
            return obj is UnityEditor.SceneAsset;
#else
            return false;
#endif
        }

        public override bool ValidateAsset(string path)
        {
            return path != null && path.EndsWith(".unity", StringComparison.OrdinalIgnoreCase);
        }
    }
}
