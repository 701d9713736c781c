// The host's hook into the UI stand-in (NOT Unity API): PointerInput delivers a touch to a GameObject as Unity's input
// module does once a raycast has hit it (enter, down, up, click, exit; or a drag), and types into input fields;
// UiDescribe gives the state of a UI component for the host's screen dump. Events run under the player loop's
// SynchronizationContext, as they would inside a frame.
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using TMPro;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public static class PointerInput
    {
        // The object's centre in screen pixels.
        public static Vector2 ScreenPosition(GameObject target)
        {
            if (target.transform is RectTransform rt)
            {
                var corners = new Vector3[4];
                rt.GetWorldCorners(corners);
                return RectTransformUtility.WorldToScreenPoint(EventCamera(target), (corners[0] + corners[2]) / 2f);
            }
            var main = Camera.main;
            return main != null ? (Vector2)main.WorldToScreenPoint(target.transform.position) : (Vector2)target.transform.position;
        }

        // Whether a pointer reaches the object: it is active and no enabled CanvasGroup above it stops raycasts.
        public static bool CanReach(GameObject target) =>
            target != null && target.activeInHierarchy && CanvasGroups.Allow(target.transform, g => g.blocksRaycasts);

        // A tap: enter, down, up, click (to the first handler up the hierarchy, if it is the one pressed), exit.
        // False if the object can't be reached or nothing handled the click.
        public static bool Click(GameObject target)
        {
            if (!CanReach(target)) return false;
            var clicked = false;
            InLoop(() =>
            {
                var data = Press(target, ScreenPosition(target));
                var pressed = data.pointerPress;
                // taken once pressed, also where the press closes the object (a display page's button)
                clicked = pressed != null;
                ExecuteEvents.Execute<IPointerUpHandler>(pressed, data, (h, d) => h.OnPointerUp((PointerEventData)d));
                if (pressed != null && pressed == ExecuteEvents.GetEventHandler<IPointerClickHandler>(target))
                    ExecuteEvents.Execute<IPointerClickHandler>(pressed, data, (h, d) => h.OnPointerClick((PointerEventData)d));
                Leave(target, data);
            });
            return clicked;
        }

        // The pointer enters the object (each object from it up to the root gets OnPointerEnter) or leaves it.
        public static void Hover(GameObject target)
        {
            if (CanReach(target)) InLoop(() => Enter(target, NewData(target, ScreenPosition(target))));
        }

        public static void Exit(GameObject target)
        {
            if (target != null) InLoop(() => Leave(target, NewData(target, ScreenPosition(target))));
        }

        // A touch pressed at `from` (screen pixels) and dragged to `to` in a few steps, held there for `holdSeconds`
        // of player-loop frames, then released: down, begin drag, drag..., up, end drag. False if unreachable.
        public static bool Drag(GameObject target, Vector2 from, Vector2 to, float holdSeconds = 0f, int steps = 5)
        {
            if (!CanReach(target)) return false;
            PointerEventData data = null;
            InLoop(() =>
            {
                data = Press(target, from);
                data.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(target);
                if (data.pointerDrag == null) return;
                ExecuteEvents.Execute<IBeginDragHandler>(data.pointerDrag, data, (h, d) => h.OnBeginDrag((PointerEventData)d));
                data.dragging = true;
                if (data.pointerPress != data.pointerDrag)
                {
                    ExecuteEvents.Execute<IPointerUpHandler>(data.pointerPress, data, (h, d) => h.OnPointerUp((PointerEventData)d));
                    data.pointerPress = null;
                }
                for (var i = 1; i <= steps; i++)
                {
                    var next = Vector2.Lerp(from, to, i / (float)steps);
                    data.delta = next - data.position;
                    data.position = next;
                    ExecuteEvents.Execute<IDragHandler>(data.pointerDrag, data, (h, d) => h.OnDrag((PointerEventData)d));
                }
            });
            if (holdSeconds > 0f) Engine.RunFor(holdSeconds);
            InLoop(() =>
            {
                data.delta = Vector2.zero;
                ExecuteEvents.Execute<IPointerUpHandler>(data.pointerPress, data, (h, d) => h.OnPointerUp((PointerEventData)d));
                if (data.dragging) ExecuteEvents.Execute<IEndDragHandler>(data.pointerDrag, data, (h, d) => h.OnEndDrag((PointerEventData)d));
                data.dragging = false;
                Leave(target, data);
            });
            return true;
        }

        // Types into the input field on the object (or below it): focuses it, sets the whole text (onValueChanged) and
        // presses Enter (TMP's onSubmit, then onEndEdit). False if there is none, or it is unreachable or not interactable.
        public static bool Type(GameObject target, string text)
        {
            if (!CanReach(target)) return false;
            var legacy = target.GetComponent<InputField>() ?? target.GetComponentInChildren<InputField>();
            var tmp = legacy == null ? target.GetComponent<TMP_InputField>() ?? target.GetComponentInChildren<TMP_InputField>() : null;
            var field = (Selectable)legacy ?? tmp;
            if (field == null || !field.IsInteractable()) return false;
            InLoop(() =>
            {
                field.Select();
                if (legacy != null)
                {
                    legacy.ActivateInputField();
                    legacy.text = text;
                    legacy.DeactivateInputField();
                }
                else
                {
                    tmp.ActivateInputField();
                    tmp.text = text;
                    tmp.Submit();
                }
            });
            return true;
        }

        // the camera of the object's canvas (null for screen-space overlay), as the raycaster reports it
        private static Camera EventCamera(GameObject target)
        {
            var canvas = target.GetComponentInParent<Canvas>();
            return canvas == null || canvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : canvas.worldCamera;
        }

        private static PointerEventData NewData(GameObject target, Vector2 position) =>
            new PointerEventData(EventSystem.current) { position = position, pressEventCamera = EventCamera(target) };

        // enter, deselect when pressing elsewhere, down to the first handler up the hierarchy (else the click handler)
        private static PointerEventData Press(GameObject target, Vector2 position)
        {
            var data = NewData(target, position);
            Enter(target, data);
            var system = EventSystem.current;
            if (system != null && ExecuteEvents.GetEventHandler<ISelectHandler>(target) != system.currentSelectedGameObject)
                system.SetSelectedGameObject(null);
            data.pointerPress = ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(target, data, (h, d) => h.OnPointerDown((PointerEventData)d))
                                ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
            return data;
        }

        private static void Enter(GameObject target, PointerEventData data)
        {
            data.pointerEnter = target;
            for (var t = target.transform; t != null; t = t.parent)
                ExecuteEvents.Execute<IPointerEnterHandler>(t.gameObject, data, (h, d) => h.OnPointerEnter((PointerEventData)d));
        }

        private static void Leave(GameObject target, PointerEventData data)
        {
            data.pointerEnter = target;
            for (var t = target != null ? target.transform : null; t != null; t = t.parent)
                ExecuteEvents.Execute<IPointerExitHandler>(t.gameObject, data, (h, d) => h.OnPointerExit((PointerEventData)d));
            data.pointerEnter = null;
        }

        private static void InLoop(Action action)
        {
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(Engine.s_Context);
            try
            {
                action();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public static class UiDescribe
    {
        // "text 'Hello'", "image 4x4" (a texture shown), "fill 0.5" (a filled image), "button (interactable)", "toggle on
        // (not interactable)", "slider 0.5", "input 'abc'" (as shown: passwords masked), "dropdown 'B' [A|B|C]"; null for
        // components that are not UI controls or text.
        public static string Describe(Component component)
        {
            switch (component)
            {
                case Text text:
                    return $"text '{text.text}'";
                case TMP_Text tmpText:
                    return $"text '{tmpText.text}'";
                case RawImage raw when raw.texture != null:
                    return $"image {raw.texture.width}x{raw.texture.height}";
                case Image { type: Image.Type.Filled } fill:
                    return "fill " + fill.fillAmount.ToString("0.##", CultureInfo.InvariantCulture);
                case Button button:
                    return "button" + State(button, true);
                case Toggle toggle:
                    return (toggle.isOn ? "toggle on" : "toggle off") + State(toggle, false);
                case Slider slider:
                    return "slider " + slider.value.ToString("0.###", CultureInfo.InvariantCulture) + State(slider, false);
                case InputField input:
                    var masked = input.contentType == InputField.ContentType.Password || input.contentType == InputField.ContentType.Pin;
                    return $"input '{(masked ? new string('*', input.text.Length) : input.text)}'" + State(input, false);
                case TMP_InputField input:
                    return $"input '{input.text}'" + State(input, false);
                case TMP_Dropdown dropdown:
                    var chosen = dropdown.value < dropdown.options.Count ? dropdown.options[dropdown.value].text : "";
                    return $"dropdown '{chosen}' [{string.Join("|", dropdown.options.Select(o => o.text))}]" + State(dropdown, false);
                default:
                    return null;
            }
        }

        private static string State(Selectable selectable, bool always) =>
            selectable.IsInteractable() ? always ? " (interactable)" : "" : " (not interactable)";
    }
}
