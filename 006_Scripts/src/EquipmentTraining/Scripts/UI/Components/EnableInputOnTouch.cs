using DG.Tweening;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Zallabex.TrainingApp.UI.Components
{
    /// <summary>
    /// A component that will activate an input field on touch or pointer down, enabling the field by animating the height
    /// of the containing rectangle (default from zero to 20).  
    /// </summary>
    [UnityEngine.RequireComponent(typeof(RectTransform))]
    public sealed class EnableInputOnTouch : MonoBehaviour, IPointerDownHandler
    {
        /// <summary>
        /// The width of the target.
        /// </summary>
        private float Width => _targetTransform.sizeDelta.x;

        /// <summary>
        /// Enables the target input field.
        /// </summary>
        [UsedImplicitly]
        public void EnableInput()
        {
            // The field must be active before ActivateInputField, because a finished collapse
            // deactivates it.
            _target.gameObject.SetActive(true);
            _target.ActivateInputField();
            
            // A running collapse is killed so its OnComplete cannot deactivate the field that was
            // just opened. Killing does not run OnComplete.
            _animation?.Kill();
            // The reference is cleared on completion so a finished tween is not killed later.
            _animation = Animate(_heightAnimation.y).OnComplete(() => _animation = null);
        }

        /// <summary>
        /// Called when the user clicks or touches the containing rectangle.
        /// </summary>
        /// <param name="eventData">The touch event data.</param>
        public void OnPointerDown(PointerEventData eventData)
        {
            EnableInput();
        }

        /// <summary>
        /// Animates the height for the target transform. 
        /// </summary>
        /// <param name="targetHeight">The target height.</param>
        /// <returns></returns>
        [NotNull]
        private Tweener Animate(float targetHeight) =>
             DOTween.To(GetHeight, SetHeight, targetHeight, _animationDuration).SetEase(_animationEase);

        /// <summary>
        /// Wires the component and prepares the input field.
        /// </summary>
        private void Awake()
        {
            // onValueChanged covers text set from code, and onEndEdit collapses the field if it
            // was left blank.
            _target.onValueChanged.AddListener(TrackTargetValue);
            _target.onEndEdit.AddListener(DisableIfEmpty);

            _targetTransform = _target.GetComponent<RectTransform>();
            _transform       = GetComponent<RectTransform>();
            
            // The starting height matches the starting text without animation: blank gives x
            // (default 0), otherwise y (default 20).
            UpdateHeight(_target.text);

            // _nextInput is read once here, so assigning it later does not chain submission.
            if (_nextInput != null) _target.onSubmit.AddListener(FocusNext);
        }

        /// <summary>
        /// Disables the input field if the submitted value is empty / null.
        /// </summary>
        /// <param name="text">The entered text.</param>
        private void DisableIfEmpty([CanBeNull] string text)
        {
            // Whitespace-only text counts as empty, and the field collapses.
            if (!string.IsNullOrWhiteSpace(text)) return;
            
            _animation?.Kill();
            _animation = Animate(_heightAnimation.x).OnComplete
            (
                () =>
                {
                    _animation = null;
                    // The field is deactivated only after the height reaches x, so the collapse
                    // stays visible.
                    _target.gameObject.SetActive(false);
                }
            );
        }

        /// <summary>
        /// Focuses the next input (if applicable).
        /// </summary>
        /// <param name="submittedText">The submitted text.</param>
        private void FocusNext([CanBeNull] string submittedText)
        {
            // A blank submit does not move focus on, because onEndEdit is collapsing this field.
            if (!string.IsNullOrWhiteSpace(submittedText) && _nextInput != null) _nextInput.EnableInput();
        }

        /// <summary>
        /// The height getter for the animation.
        /// </summary>
        private float GetHeight()
        {
            return _targetTransform.sizeDelta.y;
        }

        /// <summary>
        /// The height setter for the animation.
        /// </summary>
        /// <param name="value">The new height.</param>
        private void SetHeight(float value)
        {
            _targetTransform.sizeDelta = new Vector2(Width, value);
            // The layout is rebuilt on every tween step so the parent follows the height in the
            // same frame.
            LayoutRebuilder.ForceRebuildLayoutImmediate(_transform);
        }

        /// <summary>
        /// Changes the height of the layout as the inputs value changes.
        /// </summary>
        /// <param name="newValue">The new value of the input field.</param>
        private void TrackTargetValue(string newValue)
        {
            // While the user types, height is left to EnableInput and DisableIfEmpty. Only text
            // changed while unfocused snaps it.
            if (!_target.isFocused) UpdateHeight(newValue);
        }

        /// <summary>
        /// Updates the height as necessary.
        /// </summary>
        /// <param name="text">The current text.</param>
        private void UpdateHeight([CanBeNull] string text)
        {
            var height = string.IsNullOrWhiteSpace(text) ? _heightAnimation.x : _heightAnimation.y;
            SetHeight(height);
        }

        /// <summary>
        /// Target input field to be enabled on a touch / pointer down event.
        /// </summary>
        [SerializeField, Required, Tooltip("Target input field to be enabled on a touch / pointer down event.")]
        private TMP_InputField _target = null;

        /// <summary>
        /// Height animation range when enabling or disabling the input field.
        /// </summary>
        [SerializeField, Tooltip("Height animation range when enabling or disabling the input field.")]
        private Vector2 _heightAnimation = new Vector2(0f, 20f);
        
        /// <summary>
        /// Duration of the height animation in seconds (default is 0.1s).
        /// </summary>
        [SerializeField, Tooltip("Duration of the height animation in seconds (default is 0.1s).")]
        private float _animationDuration = 0.1f;
        
        /// <summary>
        /// Ease for the height animation (default is InOutQuad).
        /// </summary>
        [SerializeField, Tooltip("Ease for the height animation (default is InOutQuad).")]
        private Ease _animationEase = Ease.InOutQuad;
        
        [SerializeField] private EnableInputOnTouch _nextInput;
        
        private Tweener       _animation;
        private RectTransform _targetTransform;
        private RectTransform _transform;
    }
}
