/*
 * Resizes a UI box between minHeight and maxHeight with touch or mouse drags, and scrolls its
 * inner ScrollRect once the box cannot change height further. Each Update follows the drag through
 * TouchUtil, turns the vertical screen movement into canvas units and passes it to PerformScroll.
 * PerformScroll calls GetScrollMode to decide whether to resize the box, move the content or do
 * nothing. After release, the last delta fades out linearly over the inertia duration. Tapping the
 * handle animates the box to min or max height, and a newer animation stops an older one through
 * _animationVersion.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zallabex.TrainingApp.UI.Components
{
	/// <summary>
	///     This is a scrollable rectangle box with a resizing area and a scrollable content area.
	///     Can be used for scrollable content or for resizing the UI element that has it.
	/// </summary>
	[RequireComponent(typeof(RectTransform))]
	public sealed class ScrollableBox : MonoBehaviour
	{
		private Vector2 _currentTouchPos = Vector2.zero;
		private Camera _camera;
		private float _currentHeight;
		/// <summary>
		/// Each AnimateToEndHeight call increments this value, and a running animation stops as
		/// soon as its captured copy no longer matches.
		/// </summary>
		private int _animationVersion;
		private TouchInformation _currentTouch;
		private bool _isDragging;
		private float _lastCanvasDelta;
		private Vector2 _lastTouchPos = Vector2.zero;
		private float _releasedTime;
		/// <summary>
		/// Screen pixels times this factor gives canvas reference units. It stays 1 when no
		/// ancestor has a CanvasScaler.
		/// </summary>
		private float _scaleFactor;
		private Vector2 _startTouchPos = Vector2.zero;
		[SerializeField] private float maxHeight = 500f;

		[Header("Components")] [SerializeField]
		private Button handle;

		[SerializeField] private Transform handleImage;

		/// <summary>
		///     Duration of the inertia after letting go.
		///     0 = no inertia
		/// </summary>
		[SerializeField] private float inertia;
		[Header("Settings")] [SerializeField] private float minHeight = 100f;
		[SerializeField] private RectTransform rectTransform;
		[SerializeField] private float resetSpeed = 10f;
		[SerializeField] private ScrollRect scrollRect;

		internal ScrollRect ScrollRect => scrollRect;

		/// <summary>
		///     Event Handler for when the scroll height is changed and the animation is finished.
		/// </summary>
		public event Action OnTargetHeightReached;

		internal void ResetBoxHeight()
		{
			scrollRect.verticalNormalizedPosition = 1.0f;
			AnimateToEndHeight(minHeight);
		}

		private void Awake()
		{
			_camera = Camera.main;
			scrollRect.verticalNormalizedPosition = 1f;
			// ScrollRect's own dragging is turned off, so content moves only through
			// PerformScroll.
			scrollRect.vertical = false;
			scrollRect.movementType = ScrollRect.MovementType.Clamped;
			_scaleFactor = 1f;

			var currentTransform = transform;
			while (currentTransform.parent != null)
			{
				currentTransform = currentTransform.parent;
				var canvasScaler = currentTransform.GetComponent<CanvasScaler>();
				if (canvasScaler == null) continue;

				// Example: a reference height of 1920 on a 960-pixel screen gives 2, so a 10-pixel
				// drag changes the height by 20 units.
				_scaleFactor = canvasScaler.referenceResolution.y / Screen.height;
				break;
			}

			handle.onClick.AddListener(AutoScroll);
		}

		private async void AnimateToEndHeight(float targetHeight)
		{
			// The target is clamped first so the loop conditions can be met. From 100 to 500 with
			// resetSpeed 10, the animation takes 40 frames.
			targetHeight = Mathf.Clamp(targetHeight, minHeight, maxHeight);
			var version = ++_animationVersion;

			if (_currentHeight > targetHeight) // Scroll Down animation
				while (rectTransform != null && gameObject != null && _currentHeight > targetHeight && version == _animationVersion)
				{
					_currentHeight = Mathf.Clamp(_currentHeight - resetSpeed, minHeight, maxHeight);
					rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, _currentHeight);

					await new WaitForEndOfFrame();
				}
			else // Scroll Up animation
				while (rectTransform != null && gameObject != null && _currentHeight < targetHeight &&
				       !Mathf.Approximately(scrollRect.verticalScrollbar.size, 1f) && version == _animationVersion)
				{
					_currentHeight = Mathf.Clamp(_currentHeight + resetSpeed, minHeight, maxHeight);
					rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, _currentHeight);

					await new WaitForEndOfFrame();
				}

			// A superseded animation returns without rebuilding the layout or raising the event.
			if (version != _animationVersion) return;

			// Reset Layout stuff
			LayoutRebuilder.ForceRebuildLayoutImmediate(scrollRect.content.GetComponent<RectTransform>());
			await new WaitForEndOfFrame();
			UpdateHandleIcon();
			LayoutRebuilder.ForceRebuildLayoutImmediate(scrollRect.GetComponent<RectTransform>());
			await new WaitForEndOfFrame();
			UpdateHandleIcon();
			LayoutRebuilder.ForceRebuildLayoutImmediate(rectTransform);
			await new WaitForEndOfFrame();
			UpdateHandleIcon();
			OnTargetHeightReached?.Invoke();
		}

		private void AutoScroll()
		{
			// At max height, or when the content already fits, a tap collapses the box; otherwise
			// it expands it.
			if (Mathf.Approximately(_currentHeight, maxHeight) || Mathf.Approximately(scrollRect.verticalScrollbar.size, 1f))
			{
				AnimateToEndHeight(minHeight);
				return;
			}

			AnimateToEndHeight(maxHeight);
		}

		private ScrollMode GetScrollMode(float deltaScroll)
		{
			var progress = scrollRect.verticalNormalizedPosition;
			var isScrollMaximum = Mathf.Approximately(scrollRect.verticalScrollbar.size, 1f);
			var isScrollTop = progress >= 1f || isScrollMaximum;
			var isScrollBottom = progress <= 0f || isScrollMaximum;

			// Scroll mode
			var scrollMode = ScrollMode.None;
			// Scroll down
			if (deltaScroll >= 0f)
			{
				// A positive delta (finger moving up) grows the box until max height or until the
				// content fits. After that it scrolls the content, unless the content is already
				// at the bottom.
				if (!isScrollMaximum && !Mathf.Approximately(_currentHeight, maxHeight))
					scrollMode = ScrollMode.Box;
				else if (!isScrollBottom) scrollMode = ScrollMode.Content;
			}
			// Scroll up
			else if (deltaScroll <= 0f)
			{
				// A negative delta first scrolls the content back to the top, and only then
				// shrinks the box.
				if (isScrollTop && !Mathf.Approximately(_currentHeight, minHeight))
					scrollMode = ScrollMode.Box;
				else if (!isScrollTop) scrollMode = ScrollMode.Content;
			}
			return scrollMode;
		}

		private void LateUpdate()
		{
			// Near min height, the content is held at the top.
			if (_currentHeight <= minHeight + 2f) scrollRect.verticalNormalizedPosition = 1f;
		}

		private void PerformScroll(float canvasDeltaY)
		{
			var scrollMode = GetScrollMode(canvasDeltaY);

			switch (scrollMode)
			{
				case ScrollMode.Box:
					SetBoxHeight(_currentHeight + canvasDeltaY);
					break;
				case ScrollMode.Content:
					// A drag as long as the content's overflow beyond maxHeight covers the full
					// range. Example: content 1500, max 500, delta 100 gives 0.1 toward the
					// bottom.
					var progressDelta = canvasDeltaY / (scrollRect.content.sizeDelta.y - maxHeight);
					scrollRect.verticalNormalizedPosition -= progressDelta;
					break;
				case ScrollMode.None:
					if (_currentHeight < maxHeight) scrollRect.verticalNormalizedPosition = 1f;
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}

			// The next delta is measured from this frame's position.
			_lastTouchPos = _currentTouchPos;
		}

		private void SetBoxHeight(float height)
		{
			_currentHeight = Mathf.Clamp(height, minHeight, maxHeight);

			rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, _currentHeight);
			if (!Mathf.Approximately(_currentHeight, maxHeight)) scrollRect.verticalNormalizedPosition = 1f;
			UpdateHandleIcon();
		}

		private void Start()
		{
			_currentHeight = minHeight;
			rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, _currentHeight);
			ScrollRect.verticalNormalizedPosition = 1.0f;
			UpdateHandleIcon();
		}

		private void Update()
		{
			UpdateTouch();

			if (_isDragging)
			{
				// Screen y grows upward, so dragging up gives a positive delta.
				var canvasDeltaY = (_currentTouchPos.y - _lastTouchPos.y) * _scaleFactor;
				PerformScroll(canvasDeltaY);
				_lastCanvasDelta = canvasDeltaY;
				// Updated on every dragging frame, so after release it holds the time of the last
				// drag frame.
				_releasedTime = Time.time;
			}
			else
			{
				// Inertia
				//   If we are currently interpolating
				if (inertia > 0f && Time.time - _releasedTime <= inertia)
				{
					// Example: with inertia 0.5, at 0.25 s after release t is 0.5, so half of the
					// last delta is applied each frame.
					var t = (Time.time - _releasedTime) / inertia;
					var canvasDelta = Mathf.Lerp(_lastCanvasDelta, 0f, t);
					PerformScroll(canvasDelta);
				}
			}
		}

		private async void UpdateHandleIcon()
		{
			// The handle is hidden only when the content fits and the box is at min height.
			if (!Mathf.Approximately(scrollRect.verticalScrollbar.size, 1.0f) || !Mathf.Approximately(_currentHeight, minHeight))
			{
				handle.gameObject.SetActive(true);
				LayoutRebuilder.ForceRebuildLayoutImmediate(rectTransform);
				await new WaitForEndOfFrame();
				var state = Mathf.Approximately(_currentHeight, maxHeight) || Mathf.Approximately(scrollRect.verticalScrollbar.size, 1f);
				// The icon is flipped when the next tap would collapse the box.
				handleImage.localScale = state ? new Vector3(1, -1, 1) : Vector3.one;
			}
			else
			{
				handle.gameObject.SetActive(false);
			}
		}

		private void UpdateTouch()
		{
			if (_isDragging)
				if (TouchUtil.FindTouch(_currentTouch, out _currentTouch))
					_currentTouchPos = _currentTouch.ScreenPosition;
				else
					_isDragging = false;
			else
				//If we are not dragging, we are starting to drag
				if (TouchUtil.IsTouchingGameObject(gameObject, out _currentTouch, _camera))
			{
				_isDragging = true;
				_startTouchPos = _currentTouch.ScreenPosition;
				_currentTouchPos = _startTouchPos;
				_lastTouchPos = _startTouchPos;
			}
		}

		private enum ScrollMode
		{
			Box,
			Content,
			None
		}
	}
}
