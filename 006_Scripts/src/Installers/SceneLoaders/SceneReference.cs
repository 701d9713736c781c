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
            return false;
        }

        public override bool ValidateAsset(string path)
        {
            return false;
        }
    }
}
