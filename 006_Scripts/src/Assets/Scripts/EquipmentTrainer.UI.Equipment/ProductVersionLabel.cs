/*
 * Sets the sibling Text component to the application version once, in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zallabex.TrainingApp.UI.Equipment
{
    [RequireComponent(typeof(Text))]
    public sealed class ProductVersionLabel : MonoBehaviour
    {
        private void Awake() => GetComponent<Text>().text = Application.version;
    }
}
