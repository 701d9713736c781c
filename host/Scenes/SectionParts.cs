// What the site planner, site viewer and technician training scenes share: UI objects on a canvas, as the scenes held them.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Zallabex.TrainingApp.Host.Scenes
{
    internal static class SectionParts
    {
        // A canvas over the screen with an event system.
        internal static Transform Canvas()
        {
            new GameObject("EventSystem").AddComponent<EventSystem>();
            return new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).transform;
        }

        // A UI object spanning its parent.
        internal static RectTransform Panel(Transform parent, string name)
        {
            var rect = (RectTransform)new GameObject(name, typeof(RectTransform)).transform;
            rect.SetParent(parent, false);
            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector2.one;
            rect.sizeDelta = Vector2.zero;
            return rect;
        }

        // Its anchors (fractions of the parent), no offsets.
        internal static RectTransform Anchor(RectTransform rect, float xMin, float yMin, float xMax, float yMax)
        {
            rect.anchorMin = new Vector2(xMin, yMin);
            rect.anchorMax = new Vector2(xMax, yMax);
            rect.sizeDelta = Vector2.zero;
            return rect;
        }

        // A UI object carrying the components (in order) and T, its unset serialized fields filled.
        internal static T Ui<T>(Transform parent, string name, params Type[] components) where T : Component
        {
            var go = Panel(parent, name).gameObject;
            foreach (var type in components) go.AddComponent(type);
            var added = go.GetComponent<T>() ?? go.AddComponent<T>();
            Engine.FillSerializedFields(go);
            return added;
        }

        // A button with its label.
        internal static Button Button(Transform parent, string name, string label)
        {
            var button = Ui<Button>(parent, name, typeof(Image));
            Ui<Text>(button.transform, "Label").text = label;
            return button;
        }
    }
}
