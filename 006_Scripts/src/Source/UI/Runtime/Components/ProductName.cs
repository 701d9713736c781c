/*
 * Shows the application's product name in the Text on the same GameObject; it is set once in
 * Awake, in edit mode as well as in play mode.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zallabex.TrainingApp.UI.Components
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(Text))]
    public sealed class ProductName : MonoBehaviour
    {
        private Text _text;

        private void Awake()
        {
            _text = GetComponent<Text>();
            _text.text = Application.productName;
        }
    }
}
