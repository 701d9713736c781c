using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.EventSystems;
using Input = UnityEngine.Input;
using Physics = UnityEngine.Physics;
using Touch = UnityEngine.Touch;

namespace Zallabex.TrainingApp.UI.Components
{
	/// <summary>
	/// Helper Class for touch related methods
	/// </summary>
	public static class TouchUtil
	{
		/// <summary>
		/// Marks info created from the mouse, so FindTouch follows the mouse button instead of
		/// touches.
		/// </summary>
		private const int MouseFingerID = -1;
		
		public static bool IsTouchingGameObject(GameObject targetObject, out TouchInformation info, [NotNull] Camera camera)
		{
			// If the camera is disabled, no touches are detected
			if (!camera.isActiveAndEnabled)
			{
				info = default;
				return false;
			}

			// Only touches beginning this frame can start a drag, and the first one over the
			// target wins.
			var touches = Input.touches;
			
			// First test Unity touches
			foreach (var touch in touches)
				if (touch.phase == TouchPhase.Began)
					if (IsScreenPositionOverGameObject(targetObject, touch.position, camera))
					{
						info = new TouchInformation(touch.fingerId, touch.position);
						return true;
					}
			
			// Then test mouse input (for editor purpose)
			if (Input.GetMouseButtonDown(0) && IsScreenPositionOverGameObject(targetObject, Input.mousePosition, camera))
			{
				info = new TouchInformation(MouseFingerID, Input.mousePosition);
				return true;
			}
			
			// No touch, return default
			info = default;
			return false;
		}

		//! Tries to find the touch in the current frame. Returns true if a touch was found.
		public static bool FindTouch(TouchInformation touch, out TouchInformation newTouchInfo, float maxOffset = 20f)
		{
			// Handle Editor Mouse DragMouse
			if (touch.FingerID == MouseFingerID && Input.GetMouseButton(0))
			{
				newTouchInfo = new TouchInformation(MouseFingerID, Input.mousePosition);
				return true;
			}
			
			newTouchInfo = default;
			// The finger id is matched first. Otherwise the first touch within maxOffset pixels of
			// the last position is taken.
			return FindExactTouch(touch, ref newTouchInfo) || FindCloseTouch(touch, ref newTouchInfo, maxOffset);
		}

		private static bool FindCloseTouch(TouchInformation touch, ref TouchInformation newTouchInfo, float maxOffset)
		{
			var touches = Input.touches;
			foreach (var currentTouch in touches)
			{
				var newOffset = touch.ScreenPosition - currentTouch.position;
				if (newOffset.magnitude < maxOffset)
				{
					newTouchInfo = new TouchInformation(currentTouch.fingerId, currentTouch.position);
					return true;
				}
			}

			return false;
		}

		private static bool FindExactTouch(TouchInformation touch, ref TouchInformation newTouchInfo)
		{
			// Exact check by finger id
			var touches = Input.touches;
			foreach (var currentTouch in touches)
				if (currentTouch.fingerId == touch.FingerID)
				{
					newTouchInfo = new TouchInformation(currentTouch.fingerId, currentTouch.position);
					return true;
				}

			return false;
		}

		private static bool IsScreenPositionOverGameObject([NotNull] GameObject targetObject, Vector2 screenPosition, [NotNull] Camera camera)
		{
			// UI RectTransform
			// need to test rect transform as it cannot be hit by 3D physics Raycast
			if (targetObject.transform is RectTransform rectTrans) return IsScreenPositionOverRectTransform(screenPosition, rectTrans);
			
			// Physics Raycast for 3D
			// Check if we are touching the UI before raycasting
			if (Input.touchCount > 0)
				if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
					return false;

			// 3D targets are never hit while the first touch is over UI, whichever touch is being
			// tested.
			if (!Physics.Raycast(camera.ScreenPointToRay(screenPosition), out var hit)) return false;

			// The walk goes up from the hit collider, so a hit on any descendant of the target
			// counts.
			var hitTransform = hit.collider.transform;

			// Do while to check if collider itself or any upward object is the target object
			do
			{
				if (hitTransform.gameObject == targetObject) return true;
				hitTransform = hitTransform.parent;
			}
			while (hitTransform != null);

			return false;
		}
		
		/// <summary>
		/// The rect is built from world position, pivot and lossy scale and compared directly with
		/// screen coordinates, ignoring rotation, with edges excluded. For example, a 200x100 rect
		/// with pivot (0.5, 0.5) at (500, 300) covers x 400..600 and y 250..350.
		/// </summary>
		private static bool IsScreenPositionOverRectTransform(Vector2 screenPosition, [NotNull] RectTransform transform)
		{
			// Size of rect
			var rectMaxSize = Vector2.Scale(transform.rect.size, transform.lossyScale);
			
			// Center pos of transform
			var centerPos = (Vector2) transform.position;
			
			// Calculation of sticking out sides
			var deltaLeftBottomPos = Vector2.Scale(transform.pivot, rectMaxSize);
			
			// Calculation of leftMost pos
			var leftBottomPos = centerPos - deltaLeftBottomPos;
			
			// Calculating rect from bottom left corner
			var actualRect = new Rect(leftBottomPos, rectMaxSize);
			
			// Checking if in rect
			return screenPosition.x > actualRect.xMin && screenPosition.x < actualRect.xMax &&
			       screenPosition.y > actualRect.yMin && screenPosition.y < actualRect.yMax;
		}
	}
}
