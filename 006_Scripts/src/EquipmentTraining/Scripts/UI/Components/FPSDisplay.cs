using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Zallabex.TrainingApp.UI.Components
{
    /// <summary>
    /// Text component that shows the current FPS of the application.
    /// </summary>
    [RequireComponent(typeof(Text))]
    public sealed class FPSDisplay : MonoBehaviour
    {
        /// <summary>
        /// Wires components and destroys the game object in non-Debug builds.
        /// </summary>
        private void Awake()
        {
            _label = GetComponent<Text>();

            if (!Debug.isDebugBuild)
            {
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// Updates the text with the display frame rate.
        /// </summary>
        private void Update()
        {
            // This is an exponential moving average that moves 10% toward each new frame time. For
            // example, with an average of 0.020 s and a new frame of 0.010 s, the result is 0.019
            // s.
            _deltaTime += (Time.unscaledDeltaTime - _deltaTime) * 0.1f;
            var time = _deltaTime * 1000.0f;
            var fps = 1f / _deltaTime;

            _builder.Clear();

            // Digits are built by hand by adding 48 ('0') to each, with one decimal place. For
            // example, 16.7 ms gives '7', then '.', then '6' and '1', which reads "16.7".
            time *= 10.0f;
            _builder.Insert(0, (char)(ushort)(time % 10.0f + 48f));
            time /= 10.0f;
            _builder.Insert(0, '.');
            do
            {
                _builder.Insert(0, (char)(ushort)(time % 10.0f + 48f));
                time /= 10.0f;
            } while (time >= 1.0f);

            _builder.Append(" ms (");

            // FPS digits are inserted at a fixed position, so each higher digit lands in front.
            // FPS is truncated to an integer, so 59.9 shows "59".
            var length = _builder.Length;
            do
            {
                _builder.Insert(length, (char)(ushort)(fps % 10.0f + 48f));
                fps /= 10.0f;
            } while (fps >= 1.0f);

            _builder.Append(" fps)");

            _label.text = _builder.ToString();
        }

        private readonly StringBuilder _builder = new StringBuilder();

        private Text  _label;
        private float _deltaTime;
    }
}
