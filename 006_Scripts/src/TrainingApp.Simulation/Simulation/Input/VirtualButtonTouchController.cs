/*
 * Feeds two input paths into the VirtualButton on the same object. UI pointer down and up events,
 * and XR select enter and exit events from an XRSimpleInteractable added in Awake, are both mapped
 * to Press and Release. Awake also adds a kinematic, gravity-free Rigidbody and, depending on the
 * object's layer, a BoxCollider sized from the RectTransform. Disabling the component releases the
 * button.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.XR.Interaction.Toolkit;

namespace Zallabex.TrainingApp.Simulation.Input
{
    /// <inheritdoc cref="IPointerUpHandler" />
    /// <inheritdoc cref="IPointerDownHandler" />
    /// <summary>
    /// A simple touch controller for a virtual button.
    /// Forwards pointer down and up events to the attached virtual button component.
    /// </summary>
    [RequireComponent(typeof(VirtualButton))]
    [RequireComponent(typeof(RectTransform))]
    public sealed class VirtualButtonTouchController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        private VirtualButton  _button;
        private XRBaseInteractable _vrInteractable;

        Boolean _buttonPressed;

        #region IPointerDownHandler
        public void OnPointerDown(PointerEventData eventData)
        {
            // VirtualButton ignores a Press while already pressed, so overlapping pointer and XR
            // input produce only one Pressed event.
            _button.Press();
        }
        #endregion

        #region IPointerUpHandler
        public void OnPointerUp(PointerEventData eventData)
        {
            _button.Release();
        }
        #endregion

        #region MonoBehaviour
        public void Awake()
        {
            _button = GetComponent<VirtualButton>();
            AddBoxCollider();
            _vrInteractable = gameObject.AddComponent<XRSimpleInteractable>();
            if (_vrInteractable != null)
            {
                _vrInteractable.selectEntered.AddListener(x => { XRSelectEntered(x); });
                _vrInteractable.selectExited.AddListener(x => { XRSelectExited(x); });
            }
        }

        public void OnDisable()
        {
            // Releasing on disable keeps the button from staying pressed, and from raising Hold
            // every frame, once its controller goes away.
            _button.Release();

            if (_vrInteractable != null)
            {
                _vrInteractable.selectEntered.RemoveListener(XRSelectEntered);
                _vrInteractable.selectExited.RemoveListener(XRSelectExited);
            }
        }

        private void XRSelectEntered(SelectEnterEventArgs args)
        {
            _button.Press();
        }

        private void XRSelectExited(SelectExitEventArgs args)
        {
            _button.Release();
        }

        private void AddBoxCollider()
        {
            //add Rigidbody so the OnTrigger functions work, kinematic and without gravity so it does not fall on play
            var rigidBody = gameObject.AddComponent<Rigidbody>();
            rigidBody.useGravity = false;
            rigidBody.isKinematic = true;

            var layer = gameObject.layer;

            // Layer 9 gets the 3D collider and layer 10 the 2D one; on any other layer only the
            // Rigidbody is added and no collider is created.
            switch (layer)
            {
                case 9:
                    AddBoxColliderToTui3D();
                    break;

                case 10:
                    AddBoxColliderToTui2D();
                    break;
            }
        }

        private void AddBoxColliderToTui2D()
        {
            var rectTransform = gameObject.GetComponent<RectTransform>();

            Vector2 virtualButtonSize = rectTransform.sizeDelta;

            var boxCollider = gameObject.AddComponent<BoxCollider>();
            // Width and height come from sizeDelta, and the depth of 5 gives the flat element a
            // fixed thickness.
            boxCollider.size = new Vector3(virtualButtonSize.x, virtualButtonSize.y, 5f);
        }

        private void AddBoxColliderToTui3D()
        {
            var rectTransform = gameObject.GetComponent<RectTransform>();

            Vector2 virtualButtonSize = rectTransform.sizeDelta;

            var boxCollider = gameObject.AddComponent<BoxCollider>();
            var size = new Vector3(virtualButtonSize.x, virtualButtonSize.y, 5f);
            boxCollider.size = size;

            // for some reason, without applying this offest it does not line up properly
            var offset = new Vector3(virtualButtonSize.x / 2f, virtualButtonSize.y / 2f, 0f);
            // Shifting the center by half the size makes the box span from the local origin to the
            // full size instead of around the origin. For a 100 x 40 button the center is (50, 20,
            // 0), covering x 0..100 and y 0..40.
            boxCollider.center = offset;
        }

        private void AddColliderToInteractable(XRBaseInteractable interactable)
        {
            interactable.colliders.Add(gameObject.GetComponent<BoxCollider>());
        }
        #endregion
    }
}
