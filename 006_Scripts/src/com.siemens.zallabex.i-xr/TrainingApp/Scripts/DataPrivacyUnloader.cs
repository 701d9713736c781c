using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Zallabex.TrainingApp.UI
{
    /// <summary>
    ///     Represents a behaviour which allows unloading of the <see cref="GameObject"/>'s scene.
    /// </summary>
    public sealed class DataPrivacyUnloader : MonoBehaviour
    {
        public void Unload()
        {
            // The coroutine runs on this behaviour, which belongs to the scene being unloaded.
            this.StartCoroutine(this.UnloadRoutine());
        }

        /// <summary>
        ///     A single frame routine which unloads this scene.
        /// </summary>
        /// <returns><see cref="IEnumerator" /> routine.</returns>
        private IEnumerator UnloadRoutine()
        {
            // Waits for the asynchronous unload of the scene this object lives in.
            yield return SceneManager.UnloadSceneAsync(this.gameObject.scene);
        }
    }
}
