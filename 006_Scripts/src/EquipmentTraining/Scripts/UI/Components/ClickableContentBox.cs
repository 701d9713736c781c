using UnityEngine.UI;

namespace Zallabex.TrainingApp.UI.Components
{
    /// <summary>
    /// A content box that is also clickable.
    /// </summary>
    [UnityEngine.RequireComponent(typeof(Button))]
    public abstract class ClickableContentBox : ContentBox
    {
        /// <summary>
        /// Callback to handle being selected.
        /// </summary>
        protected abstract void OnSelected();

        /// <summary>
        /// A subclass that declares its own Awake would replace this one, and clicks would then
        /// never reach OnSelected.
        /// </summary>
        private void Awake()
        {
            GetComponent<Button>().onClick.AddListener(HandleClick);
        }

        private void HandleClick()
        {
            OnSelected();
        }
    }
}
