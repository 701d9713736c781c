/*
 * Wraps one marker's sibling Toggle, HotspotStyle and RectTransform, fetching all three together
 * in Wire the first time any is needed, whether in Awake or an earlier call. Wire also subscribes
 * to the toggle's value changes, so each change made by Select, Deselect or the user comes back
 * out as the Selected event with a Selection value.
 */
using System;
using System.Runtime.CompilerServices;
using Zallabex.ALRAREL.StyleComponents;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Zallabex.ALRAREL.Components
{
	/// <summary>
	/// Represents an interactive, selectable hotspot marker.
	/// </summary>
	[RequireComponent(typeof(HotspotStyle))]
	[RequireComponent(typeof(RectTransform))]
	[RequireComponent(typeof(Toggle))]
	public sealed class Hotspot : MonoBehaviour
	{

		// Enum

		public enum Selection { Selected, Unselected }

		// Property

		[NotNull]
		private Toggle Toggle
		{
			get
			{
				if (_toggle is null)
				{
					// Wire sets all three fields at once, so after this the toggle is also
					// subscribed and safe to use.
					Wire();
				}
				return _toggle;
			}
		}


		// Event

		public event Action<Selection> Selected;


		// Method

		public void Deselect() => Toggle.isOn = false;

		public void Select() => Toggle.isOn = true;

		public void SetGroup([NotNull] ToggleGroup group) => Toggle.group = group;

		public void SetRelativePosition(Vector2 position)
		{
			if (_transform is null)
			{
				Wire();
			}
			// Setting both anchors to one point pins the marker at that fraction of the parent
			// rect, so (0.5, 0.5) centres it; zeroing anchoredPosition removes any leftover
			// offset.
			_transform.anchorMax = _transform.anchorMin = position;
			_transform.anchoredPosition = Vector2.zero;
		}

		/// <summary>
		/// Sets the graphical type of the hotspot marker for visualization purposes.
		/// </summary>
		/// <param name="type">The type of marker to be used for the hotspot.</param>
		public void SetType(HotspotType type)
		{
			if (_style is null)
			{
				Wire();
			}
			_style.Type = type;
		}

		private void Awake()
		{
			if (_toggle is null)
			{
				Wire();
			}
		}

		/// <summary>
		/// true maps to Selected and false to Unselected; with no subscribers nothing is raised.
		/// </summary>
		private void OnSelected(bool selected) => Selected?.Invoke(selected ? Selection.Selected : Selection.Unselected);

		private void TrackToggle(bool state) => OnSelected(state);

		private HotspotStyle _style;
		private Toggle _toggle;
		private RectTransform _transform;

		private void Wire()
		{
			_style = GetComponent<HotspotStyle>();
			_toggle = GetComponent<Toggle>();
			_transform = GetComponent<RectTransform>();

			// Each Wire call adds one listener.
			_toggle.onValueChanged.AddListener(TrackToggle);
		}
	}
}
