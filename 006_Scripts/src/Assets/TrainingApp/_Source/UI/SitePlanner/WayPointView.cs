/*
 * Waypoint marker that rotates itself to a set orientation on Start and turns its button transform
 * toward Target every frame. Clicks are reported through OnClickWayPoint with the waypoint itself
 * as argument. The click listener is added on enable and removed on disable.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zallabex.TrainingApp.UI.SitePlanner
{
    public class WayPointView : ViewBase
    {
        /// <summary>
        /// Hidden from the inspector, so code sets it; it is read only once, in Start.
        /// </summary>
        [HideInInspector] public Vector3 Orientation;

        [HideInInspector] public Transform Target;

        [SerializeField] private Transform _button;

        [HideInInspector] public Action<WayPointView> OnClickWayPoint;

        private void WayPointClicked()
        {
            OnClickWayPoint?.Invoke(this);
        }

        private void Start()
        {
            transform.rotation = Quaternion.Euler(Orientation);
        }

        protected override void OnAwake()
        {
        }

        private void OnEnable()
        {
            // Without includeInactive, this finds a Button only on an active object.
            GetComponentInChildren<Button>().onClick.AddListener(WayPointClicked);
        }

        private void Update()
        {
            // Runs every frame, so the button keeps facing Target as either one moves.
            _button.LookAt(Target);
        }

        private void OnDisable()
        {
            // Passing true finds the button even if it is inactive, so the listener added in
            // OnEnable can still be removed.
            GetComponentInChildren<Button>(true).onClick.RemoveListener(WayPointClicked);
        }
    }
}
