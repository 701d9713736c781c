using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

namespace Zallabex.TrainingApp.UI.Components
{
	/// <summary>
	/// This class implements different touch gestures.
	/// </summary>
	public sealed class TouchGestureManager : MonoBehaviour
	{
		/// <summary>
		/// Generic event handler for a single touch gesture.
		/// </summary>
		public delegate void TouchEventHandler(Vector2 position);

		/// <summary>
		/// Event handler for the rotation gesture.
		/// </summary>
		/// <param name="deltaRotation">Delta in degrees.</param>
		public delegate void RotationEventHandler(float deltaRotation);

		/// <summary>
		/// Event handler for the scaling gesture.
		/// </summary>
		/// <param name="deltaScale">Delta in screen percentage.</param>
		public delegate void ScaleEventHandler(float deltaScale);

		private enum Mode
		{
			Single,
			Multi,
			None
		}

		/// <summary>
		/// Event handler for a touch and release after a short time.
		/// </summary>
		public event TouchEventHandler OnClick;

		/// <summary>
		/// Event handler for a touch with movement.
		/// </summary>
		public event TouchEventHandler OnDrag;

		/// <summary>
		/// Event handler for the rotate gesture with two touches.
		/// </summary>
		public event RotationEventHandler OnRotate;

		/// <summary>
		/// Event handler for the scale gesture with two touches.
		/// </summary>
		public event ScaleEventHandler OnScale;

		private int _lastTouchCount;

		private Vector2 _currentTouchPos1;
		private Vector2 _currentTouchPos2;

		private bool _isLongTouching;

		private Vector2 _lastTouchPos1;
		private Vector2 _lastTouchPos2;

		private Mode _mode = Mode.None;
		private bool _startedTouching;

		private float _startTouchTime;

		private Vector2 _startTouchPos1;
		private Vector2 _startTouchPos2;
		[FormerlySerializedAs("scaleFactor")] [Header("Settings")] [SerializeField] private float _scaleFactor = 0.2f;
		[FormerlySerializedAs("minScaleDist")] [SerializeField] private float _minScaleDist = 100f;
		[FormerlySerializedAs("minRotation")] [SerializeField] private float _minRotation = 5f;
		[FormerlySerializedAs("requiredMinTouchTime")] [SerializeField] private float _requiredMinTouchTime = 0.1f;

		private static bool IsEarlyRelease(int touchCount)
		{
			return touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Ended;
		}

		private bool IsLongPress()
		{
			return Time.time - _startTouchTime > _requiredMinTouchTime;
		}

		private void ReadInput()
		{
			var touchCount = Input.touchCount;

			switch (touchCount)
			{
				case 1:
					_currentTouchPos1 = Input.touches[0].position;
					break;
				case 2:
					_currentTouchPos1 = Input.touches[0].position;
					_currentTouchPos2 = Input.touches[1].position;
					break;
			}
		}

		private void Update()
		{
			UpdateMode();
			ReadInput();

			switch (_mode)
			{
				case Mode.None:
					// Last count and positions are stored in every mode, so deltas always span
					// exactly one frame.
					_lastTouchCount = Input.touchCount;
					_lastTouchPos1 = _currentTouchPos1;
					_lastTouchPos2 = _currentTouchPos2;
					break;
				case Mode.Single:
					UpdateSingleTouch();
					_lastTouchCount = Input.touchCount;
					_lastTouchPos1 = _currentTouchPos1;
					_lastTouchPos2 = _currentTouchPos2;
					break;
				case Mode.Multi:
					UpdateRotation();
					UpdateScale();
					_lastTouchCount = Input.touchCount;
					_lastTouchPos1 = _currentTouchPos1;
					_lastTouchPos2 = _currentTouchPos2;
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		private void UpdateMode()
		{
			var touchCount = Input.touchCount;
			// Reset touch 
			if (touchCount == 0)
			{
				_mode = Mode.None;
				_isLongTouching = false;
				_startedTouching = false;
				return;
			}

			// A gesture starts only on a Began first touch that is not over UI. A touch that
			// starts over UI is ignored until all fingers lift.
			if (!_startedTouching && Input.GetTouch(0).phase == TouchPhase.Began)
			{
				if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId)) return;

				_startedTouching = true;
				_startTouchTime = Time.time;
				return;
			}

			// Starting touch
			if (_startedTouching && !_isLongTouching)
			{
				// Check for long touch
				if (IsLongPress())
				{
					// The finger count when the hold time passes decides between Single and Multi
					// for the whole gesture. A finger added later does not switch the mode, which
					// resets only at zero touches.
					_isLongTouching = true;
					_startTouchPos1 = Input.GetTouch(0).position;
					_currentTouchPos1 = _startTouchPos1;

					if (touchCount >= 2)
					{
						_startTouchPos2 = Input.GetTouch(1).position;
						_currentTouchPos2 = Input.GetTouch(1).position;
						_mode = Mode.Multi;
					}
					else
					{
						_mode = Mode.Single;
					}
				}
				else if (IsEarlyRelease(touchCount))
				{
					// A single touch released before the hold time passes counts as a click.
					OnClick?.Invoke(Input.GetTouch(0).position);
				}
			}
		} 
		  
		private void UpdateRotation()
		{
			// Two fingers are required both last frame and this frame; otherwise the delta would
			// mix positions from different fingers.
			if (_lastTouchCount != 2 || Input.touchCount != 2) return;

			// Calculate vectors from touch 1 to touch 2 for all frames
			var startVec = _startTouchPos2 - _startTouchPos1;
			var lastVec = _lastTouchPos2 - _lastTouchPos1;
			var currentVec = _currentTouchPos2 - _currentTouchPos1;

			// Calculate angles from X axis to vectors
			var startAngle = Vector2.SignedAngle(Vector2.right, startVec);
			var lastAngle = Vector2.SignedAngle(Vector2.right, lastVec);
			var currentAngle = Vector2.SignedAngle(Vector2.right, currentVec);
			
			// Check for minimum rotation
			if (Mathf.Abs(currentAngle - startAngle) < _minRotation) return;
			
			// Calculate rotation in degrees
			var diff = currentAngle - lastAngle;
			// The threshold is measured from the gesture start, but the reported value is per
			// frame, so the first _minRotation degrees are never reported. The sign is flipped
			// because SignedAngle is positive counterclockwise.
			OnRotate?.Invoke(-diff);
		}

		private void UpdateScale()
		{
			if (_lastTouchCount != 2 || Input.touchCount != 2) return;

			// Calculate distance between touch 1 and 2
			var startVec = _startTouchPos2 - _startTouchPos1;
			var lastVec = _lastTouchPos2 - _lastTouchPos1;
			var currentVec = _currentTouchPos2 - _currentTouchPos1;
			
			// Positive Delta: Zoom in
			// Negative Delta: Zoom out
			var startDist = startVec.magnitude;
			var lastDist = lastVec.magnitude;
			var currentDist = currentVec.magnitude;
			
			// Check for Minimum Scale Distance
			if (Mathf.Abs(startDist - currentDist) < _minScaleDist) return;

			// Like rotation, the threshold is measured from the start distance while the delta is
			// per frame.
			var deltaDist = currentDist - lastDist;
			// For example, a width of 1000 with _scaleFactor 0.2 gives 5000, so a 50 px spread
			// reports 0.01. A smaller _scaleFactor damps scaling.
			var screenWidth = Screen.width / _scaleFactor;

			// Event
			OnScale?.Invoke(deltaDist / screenWidth);
		}

		private void UpdateSingleTouch() { OnDrag?.Invoke(_currentTouchPos1); }
	}
}
