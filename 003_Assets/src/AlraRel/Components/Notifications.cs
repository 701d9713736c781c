/*
 * Shows queued notifications one at a time through a coroutine. Each one stays at the head of the
 * queue while it is shown and is removed only when its time runs out or the close button is
 * pressed. Display starts the coroutine unless one is already running, and OnEnable resumes it
 * after a disable has stopped it. The head notification, still queued, is then shown again from
 * the start. Show places the panel in the requested corner and fills the label, message and icon
 * from the translations asset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Zallabex.ALRAREL.StyleSettings;
using Zallabex.Common.Localization;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace Zallabex.ALRAREL.Components
{
    /// <summary>
    /// Shows the notifications it is given one after another in their screen corner, each for its duration (a
    /// persistent one until it is closed). Its children are the notification's controls, shown only meanwhile.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public sealed class Notifications : MonoBehaviour
    {
        [SerializeField] private Translations          _translations  = null;
        [SerializeField] private NotificationTypeIcons _icons         = null;
        [SerializeField] private Text                  _label         = null;
        [SerializeField] private Text                  _message       = null;
        [SerializeField] private Image                 _icon          = null;
        [SerializeField] private Button                _close         = null;
        [SerializeField] private float                 _shortDuration = 4f;
        [SerializeField] private float                 _longDuration  = 8f;

        private readonly Queue<Notification> _pending = new Queue<Notification>();
        private bool _showing;
        private bool _closed;

        public void Display([NotNull] Notification notification)
        {
            // A null notification throws here instead of failing later inside the coroutine.
            _pending.Enqueue(notification ?? throw new ArgumentNullException(nameof(notification)));
            if (!_showing) StartCoroutine(ShowPending());
        }

        private void Awake()
        {
            _close.onClick.AddListener(() => _closed = true);
            SetVisible(false);
        }

        private void OnEnable()
        {
            if (!_showing && _pending.Count > 0) StartCoroutine(ShowPending());
        }

        private void OnDisable()
        {
            StopAllCoroutines();
            _showing = false;
        }

        private float GetSeconds(NotificationDuration duration)
        {
            switch (duration)
            {
                case NotificationDuration.Persistent:
                    // With infinite time, only the close button ends a persistent notification.
                    return float.PositiveInfinity;
                case NotificationDuration.Long:
                    return _longDuration;
                // Any other duration, Automatic included, uses the short time.
                default:
                    return _shortDuration;
            }
        }

        private void SetVisible(bool visible)
        {
            foreach (Transform child in transform) child.gameObject.SetActive(visible);
        }

        private void Show([NotNull] Notification notification)
        {
            var left = notification.Position == ScreenCorner.TopLeft || notification.Position == ScreenCorner.BottomLeft;
            var top = notification.Position == ScreenCorner.TopLeft || notification.Position == ScreenCorner.TopRight;
            var rect = (RectTransform) transform;
            // Anchors and pivot share the corner point, so the panel sits flush in that corner:
            // TopLeft gives (0, 1), TopRight gives (1, 1), and any other position gives (1, 0).
            rect.anchorMin = rect.anchorMax = rect.pivot = new Vector2(left ? 0f : 1f, top ? 1f : 0f);

            SetVisible(true);
            _label.text = _translations.GetText(notification.LabelText);
            _message.text = _translations.GetText(notification.Message);
            // Hides the icon when the type has none.
            _icon.gameObject.SetActive(_icons.TryGetIcon(notification.Type, out var icon));
            _icon.sprite = icon;
        }

        private IEnumerator ShowPending()
        {
            _showing = true;
            while (_pending.Count > 0)
            {
                var notification = _pending.Peek();
                Show(notification);
                // Cleared after showing, so a close click from the previous notification does not
                // end this one.
                _closed = false;
                // Example: a Long notification shown at time 10 with the default 8 seconds ends at
                // 18.
                var end = Time.time + GetSeconds(notification.Duration);
                yield return new WaitUntil(() => _closed || Time.time >= end);
                _pending.Dequeue();
            }
            SetVisible(false);
            _showing = false;
        }
    }
}
