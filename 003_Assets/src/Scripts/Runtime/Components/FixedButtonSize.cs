/*
 * Empty component that requires a RectTransform and also runs in edit mode.
 */
using UnityEngine;

namespace Zallabex.ALRAREL.Components
{
    [ExecuteInEditMode, RequireComponent(typeof(RectTransform))]
    public sealed class FixedButtonSize : MonoBehaviour { }
}
