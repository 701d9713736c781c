/*
 * Extends Toggle to report when its visual state enters or leaves the Highlighted, Pressed and
 * Selected states, raising HoverChanged and keeping IsHover current.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Zallabex.ALRAREL.Components
{
	/// <summary>
	/// Unity's <see cref="Toggle"/> with exposed hover event.
	/// </summary>
	public sealed class HoverToggle : Toggle
	{
		private static readonly HashSet<SelectionState> HoverStates = new HashSet<SelectionState>
		{
			SelectionState.Highlighted,
			SelectionState.Pressed,
			SelectionState.Selected
		};

		internal event Action<bool> HoverChanged;

		internal bool IsHover { get; private set; }

		protected override void DoStateTransition(SelectionState state, bool instant)
		{
			base.DoStateTransition(state, instant);

			var wasHover = IsHover;
			var isNowHover = HoverStates.Contains(state);

			// Fires only on a change: Highlighted to Pressed stays hover and raises nothing, while
			// Pressed to Normal raises false.
			if (wasHover == isNowHover)
			{
				return;
			}
			IsHover = isNowHover;
			OnHoverChanged(IsHover);
		}

		private void OnHoverChanged(bool hover) => HoverChanged?.Invoke(hover);

	}
}
