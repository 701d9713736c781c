/*
 * Runs each frame: while the label reads "System Introduction" and the item sits at sibling index
 * 1, it moves the item to first place; otherwise it removes itself.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zallabex.TrainingApp.UI.Equipment {
    public class SetTrainingSelectionOrder : MonoBehaviour
    {
        [SerializeField] private Text label;
        [SerializeField] private Transform trainingItem;
        private void Update()
        {
            if (label.text == "System Introduction" && trainingItem.GetSiblingIndex() == 1)
            {
                trainingItem.SetAsFirstSibling();
            }
            else
            {
                // After a move the index is 0, so the next frame ends up here and the component
                // removes itself.
                DestroyImmediate(this.GetComponent<SetTrainingSelectionOrder>());
            }
        }
    }
}
