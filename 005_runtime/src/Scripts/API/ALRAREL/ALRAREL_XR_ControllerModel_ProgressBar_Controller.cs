/*
 * Each frame, Update walks the button dictionary and asks the stored input device for a bool
 * feature whose usage name is the dictionary key. While that read succeeds and is true, the
 * button's progress grows by frame time over the hold duration, capped at 1; otherwise it drops
 * straight to 0. The value is written to the bar image's fillAmount.
 * SetButtonnameButtoninfoDictionary replaces the whole dictionary, and
 * UpdateListenersForHoldInteraction sets which device is read.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.XR;

namespace ALRAREL
{
    /// <summary>
    /// Fills a progress bar at each of the controller model's buttons while its device holds that button down, empty on release;
    /// the buttons are named by their XR usage (e.g. "PrimaryButton").
    /// </summary>
    public class ALRAREL_XR_ControllerModel_ProgressBar_Controller : ALRAREL_XR_Element, I_ALRAREL_XR_ControllerModel_ProgressBar_Controller
    {
        public class ButtonInfo
        {
            public Transform _transform;
            public Image _progressBar;
            public float _progress;

            public ButtonInfo(Transform transform, Image progressBar)
            {
                _transform = transform;
                _progressBar = progressBar;
            }
        }

        [SerializeField] private float _holdDurationInSecs = 1f;

        private Dictionary<string, ButtonInfo> _buttonInfos = new Dictionary<string, ButtonInfo>();
        private InputDevice _device;

        private void Update()
        {
            foreach (KeyValuePair<string, ButtonInfo> kvp in _buttonInfos)
            {
                bool held = _device.TryGetFeatureValue(new InputFeatureUsage<bool>(kvp.Key), out bool pressed) && pressed;
                ButtonInfo info = kvp.Value;
                // With the default 1 s duration at 60 fps, progress rises about 0.0167 per frame
                // and reaches 1 after about a second; a failed read counts as released.
                info._progress = held ? Mathf.Clamp01(info._progress + Time.deltaTime / _holdDurationInSecs) : 0f;
                if (info._progressBar != null) { info._progressBar.fillAmount = info._progress; }
            }
        }

        public void SetButtonnameButtoninfoDictionary(Dictionary<string, ButtonInfo> dictionary)
        {
            Ensure.ArgumentNotNull(dictionary, nameof(dictionary));
            // The caller's dictionary is kept as given, not copied.
            _buttonInfos = dictionary;
        }

        public bool TryGetButtonInfoByUsageName(string usageName, out ButtonInfo buttonInfo)
        {
            // An unknown usage name gives false and a null buttonInfo.
            return _buttonInfos.TryGetValue(usageName, out buttonInfo);
        }

        public void UpdateListenersForHoldInteraction(InputDevice device)
        {
            _device = device;
        }
    }
}
