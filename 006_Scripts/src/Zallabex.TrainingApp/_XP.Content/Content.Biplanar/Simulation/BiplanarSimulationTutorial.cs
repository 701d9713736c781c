/*
 * Runs a chain of tutorial dialogs tied to a toggle. Start links each dialog's close to showing
 * the next step and links the last step's close to switching the toggle off. When the stored
 * preference flag is unset, Start also switches the toggle on. Switching the toggle on blocks
 * rays, records the flag and shows the first step.
 */
using Zallabex.TrainingApp.UI.Components;
using Sirenix.OdinInspector;
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Zallabex.TrainingApp.Content.Biplanar.Simulation
{
    public sealed class BiplanarSimulationTutorial : MonoBehaviour
    {
        /// <summary>
        /// Show opens the dialog first. Items in show that have a CanvasGroup fade in over 0.4 s
        /// and the others are activated; items in hide fade out or are deactivated in the same way.
        /// </summary>
        [Serializable]
        public sealed class TutorialStep
        {
            [FormerlySerializedAs("dialog"), SerializeField]
            private DialogBase _dialog;
            [SerializeField] private GameObject[] hide = new GameObject[0];
            [SerializeField] private GameObject[] show = new GameObject[0];

            /// <summary>
            /// Subscriptions go straight to the dialog's Closed event, so _dialog must be assigned
            /// before anyone subscribes.
            /// </summary>
            internal event Action DialogClosed
            {
                add { _dialog.Closed += value; }
                remove { _dialog.Closed -= value; }
            }

            internal void Show()
            {
                _dialog.Show();

                foreach (var item in show)
                {
                    var cg = item.GetComponent<CanvasGroup>();

                    if (cg != null)
                    {
                        cg.DOFade(1, 0.4f).SetEase(Ease.InOutQuad);
                    }
                    else
                    {
                        item.SetActive(true);
                    }
                }

                foreach (var item in hide)
                {
                    var cg = item.GetComponent<CanvasGroup>();

                    if (cg != null)
                    {
                        cg.DOFade(0, 0.4f).SetEase(Ease.InOutQuad);
                    }
                    else
                    {
                        item.SetActive(false);
                    }
                }
            }
        }

        private const string PlayerPreferencesTutorialID = "BIPLANAR_TUTORIAL_SHOWN";

        [Required, SerializeField]
        private Toggle openTutorialBtn;
        [Required, SerializeField] 
        private GameObject rayBlock;
        [Required, SerializeField]
        private TutorialStep[] _dialogChain = new TutorialStep[0];

        private void Start()
        {
            openTutorialBtn.onValueChanged.AddListener(Show);
            
            // The loop stops one short of the last step. Because next is declared inside the loop,
            // each closure keeps its own index, so closing step 0 shows step 1.
            for (int i = 0; i < _dialogChain.Length - 1; i++)
            {
                var next = i + 1;
                _dialogChain[i].DialogClosed += () => { _dialogChain[next].Show(); };
            }

            // With an empty chain this index is -1 and the access throws.
            _dialogChain[_dialogChain.Length - 1].DialogClosed += () =>
            {
                openTutorialBtn.isOn = false;
            };
            
            // A stored 0, which is also the default when the key is missing, turns the toggle on,
            // and that calls Show(true) through the listener added above.
            var shown = PlayerPrefs.GetInt(PlayerPreferencesTutorialID, 0);
            if (shown == 0)
            {
                openTutorialBtn.isOn = true;
            }
        }

        /// <summary>
        /// Switching off only removes the ray blocker. Switching on marks the tutorial as shown and
        /// always restarts from the first step.
        /// </summary>
        private void Show(bool value)
        {
            rayBlock.SetActive(value);

            if (!value) return;
            
            PlayerPrefs.SetInt(PlayerPreferencesTutorialID, 1);
            _dialogChain[0].Show();
        }

        /// <summary>
        /// Writes into the existing array, so index must be within its length. The close links are
        /// made in Start, so only steps set before Start are linked into the chain.
        /// </summary>
        public void SetDialog(TutorialStep step, int index)
        {
            _dialogChain[index] = step;
        }
    }
}
