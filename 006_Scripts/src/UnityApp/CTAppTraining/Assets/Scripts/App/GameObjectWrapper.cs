using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp
{
    /// <summary>
    /// Finds game objects of the loaded scenes.
    /// </summary>
    public interface IGameObjectWrapper
    {
        [CanBeNull]
        GameObject FindByName([NotNull] string name);
    }

    /// <inheritdoc />
    internal sealed class GameObjectWrapper : IGameObjectWrapper
    {
        /// <inheritdoc />
        public GameObject FindByName(string name) => GameObject.Find(name);
    }
}
