/*
 * Shows the table's transversal position in centimetres and lets the user hold a button to drive
 * the table back toward zero. Holding the adjust button sets a speed opposite in sign to the
 * current offset, and releasing it clears that speed. Each frame Update applies the speed to the
 * table's Z translation while the offset exceeds 0.09 and otherwise forces a stop. Enabling the
 * panel resets it to the start screen, the transversal button moves to the select screen, and the
 * back button hides the panel.
 */
using Zallabex.TrainingApp.Content.Biplanar.Simulation.Devices;
using Zallabex.TrainingApp.Simulation.Input;
using TMPro;
using UnityEngine;

namespace Zallabex.TrainingApp.Content.Biplanar.Simulation.Controller.TouchDisplay
{
    public sealed class TransversalTableInterruption : MonoBehaviour
    {
        private IconoTable _table;

        private float _tableSpeed;

        [SerializeField]
        private VirtualButton adjustTableButton;

        [SerializeField]
        private VirtualButton backButton;

        [Header("Components")]
        [SerializeField]
        private TextMeshProUGUI positionDisplay;

        [SerializeField]
        private GameObject selectScreen;

        [SerializeField]
        private GameObject startScreen;

        [SerializeField]
        private VirtualButton transversalButton;

        private void Awake()
        {
            backButton.Pressed += () => { gameObject.SetActive(false); };

            transversalButton.Pressed += Select;
            adjustTableButton.Hold += AutoAdjustTable;
            adjustTableButton.Released += () => { _tableSpeed = 0; };

            // Resolved once at Awake; the UpdateText and UpdateTable calls made each frame assume
            // a table was found.
            _table = FindObjectOfType<IconoTable>();
        }

        private void OnEnable()
        {
            startScreen.SetActive(true);
            selectScreen.SetActive(false);
        }

        private void Update()
        {
            UpdateText();
            UpdateTable();
        }

        private void Select()
        {
            startScreen.SetActive(false);
            selectScreen.SetActive(true);
        }

        private void UpdateText()
        {
            // The magnitude is rounded up before the sign is applied, so values round away from
            // zero. For example, -0.123 gives 12.3, then 13, and the text reads "-13 cm".
            // Mathf.Sign(0) is 1, so zero shows "0 cm".
            var absoluteVal = (int)Mathf.Ceil(Mathf.Abs(_table.TransversalPosition) * 100);
            var signedVal = (int)Mathf.Sign(_table.TransversalPosition) * absoluteVal;
            positionDisplay.text = $"{signedVal} cm";
        }

        private void UpdateTable()
        {
            // Once the offset is 0.09 or less the table stops even while the button is still held.
            if (_tableSpeed != 0 && Mathf.Abs(_table.TransversalPosition) > 0.09f)
            {
                var tableTargetSpeedSign = Mathf.Sign(_tableSpeed);
                var tableConfigSpeed = Mathf.Abs(_table.ZTranslationSpeedFactor);
                var tableSelectedSpeed = Mathf.Abs(_tableSpeed);
                // Keeps the larger magnitude. With a configured 0.5 and a selected 0.8 the result
                // is 0.8, carrying the sign of _tableSpeed. Because the value is written back, the
                // magnitude never falls while the button is held.
                var targetSpeed = tableTargetSpeedSign * Mathf.Max(tableConfigSpeed, tableSelectedSpeed);
                _table.ZTranslationSpeedFactor = targetSpeed;
                _table.ZTranslation.SetRelativeTargetSpeedFactor(targetSpeed);
            }
            else
            {
                _table.ZTranslationSpeedFactor = 0;
                _table.ZTranslation.ForceStop();
            }
        }

        private void AutoAdjustTable()
        {
            var tableOffset = _table.TransversalPosition;

            // An offset of 0.3 gives -0.8 and an offset of -0.3 gives +0.8, so the table always
            // moves toward zero.
            _tableSpeed = -Mathf.Sign(tableOffset) * AutomatedSequenceScreen.MaxTouchSpeed;
        }
    }
}
