/*
 * Makes chosen objects render through the home view camera while the home view is open. Awake
 * subscribes to the home view's open and close events and expands the serialized list to every
 * descendant before registering them. Registering records each object's layer and its descendants'
 * layers in _gameObjectOriginalLayerDictionary, and attaches a child observer so children added
 * later are recorded too. UpdateLayers moves every recorded object onto the ALRAREL_PauseCamera
 * layer while the view is open and back to its recorded layer when it closes. Removal restores the
 * layers, drops the entries and destroys the observers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ALRAREL
{
    [RequireComponent(typeof(ALRAREL_XR_HomeView))]
    public class ALRAREL_XR_HomeView_VisibleObjects : ALRAREL_XR_Element, I_ALRAREL_XR_HomeView_VisibleObjects
    {
        [SerializeField][Tooltip("These objects and their children are rendered by the Homeview Camera when the Homeview is active.")] internal List<GameObject> _visibleWhenHomeViewActive = new List<GameObject>();
        /// <summary>
        /// The keys cover every registered root and descendant. Each value is the layer at
        /// registration, used both to restore it and to skip objects already covered.
        /// </summary>
        internal Dictionary<GameObject, int> _gameObjectOriginalLayerDictionary = new Dictionary<GameObject, int>();
        internal I_ALRAREL_XR_HomeView _homeView;

        internal void Awake()
        {
            _homeView = GetComponent<I_ALRAREL_XR_HomeView>();
            _homeView.AddListenerOnOpen(() => UpdateLayers(true));
            _homeView.AddListenerOnClose(() => UpdateLayers(false));

            // Add children to the list as wells. Hierarchy does not matter at this point.
            List<Transform> children = _visibleWhenHomeViewActive.SelectMany(x => x.GetComponentsInChildren<Transform>(true)).ToList();
            // The flattened list includes each listed object itself, so [A] with child B and
            // grandchild C becomes [A, B, C]; clearing first keeps the Contains check in
            // AddVisibleObject from rejecting them.
            _visibleWhenHomeViewActive.Clear();
            foreach (Transform child in children)
            {
                // Registering A already records B and C through UpdateLayerDictionary, so their
                // own AddVisibleObject calls are rejected and the list ends as [A].
                AddVisibleObject(child.gameObject);
            }
        }

        private void UpdateLayerDictionary(GameObject gameObj)
        {
            foreach (Transform child in gameObj.GetComponentsInChildren<Transform>(true))
            {
                // If the child already exists in the dictionary we know it is already handled. We so not have to check again.
                if (!_gameObjectOriginalLayerDictionary.ContainsKey(child.gameObject))
                {
                    _gameObjectOriginalLayerDictionary.Add(child.gameObject, child.gameObject.layer);
                    // Listen to new children being added to the object, so they can be added to the visible list as well.
                    ALRAREL_XR_ChildObserver childObserver = child.gameObject.GetOrAddComponent<ALRAREL_XR_ChildObserver>();
                    childObserver.RemoveListenerOnChildrenChanged((changedObj, childCount) => UpdateLayerDictionary(changedObj));
                    childObserver.AddListenerOnChildrenChanged((changedObj, childCount) => UpdateLayerDictionary(changedObj));
                }
            }
            // Brings newly recorded objects to the current layer state, so objects added while the
            // view is open switch immediately.
            UpdateLayers(_homeView.IsActivated());
        }

        private void UpdateLayers(bool homeViewActive)
        {
            // Following layer is only rendered by the homeview camera.
            int cameraLayerIndex = LayerMask.NameToLayer("ALRAREL_PauseCamera");
            // NameToLayer returns -1 when the project defines no such layer, and then no layer
            // changes.
            if (_gameObjectOriginalLayerDictionary != null && cameraLayerIndex != -1)
            {
                foreach (KeyValuePair<GameObject, int> entry in _gameObjectOriginalLayerDictionary)
                {
                    // Destroyed GameObjects compare equal to null in Unity, so they are skipped,
                    // though their entries stay.
                    if (entry.Key != null)
                    {
                        // An object on layer 0, with the pause layer at 8, goes to 8 on open and
                        // back to 0 on close.
                        entry.Key.layer = homeViewActive ? cameraLayerIndex : entry.Value;
                    }
                } 
            }
        }

        public void AddVisibleObject(GameObject obj)
        {
            Ensure.ArgumentNotNull(obj, "obj");
            // Rejects objects already listed or already recorded as a descendant of a registered
            // object.
            if (_visibleWhenHomeViewActive != null && !_visibleWhenHomeViewActive.Contains(obj) && !_gameObjectOriginalLayerDictionary.ContainsKey(obj))
            {
                _visibleWhenHomeViewActive.Add(obj);
                UpdateLayerDictionary(obj);
            }
        }

        public void RemoveVisibleObject(GameObject obj)
        {
            Ensure.ArgumentNotNull(obj, "obj");
            // Only listed roots pass this check; a descendant recorded only in the dictionary is
            // ignored.
            if (_visibleWhenHomeViewActive != null && _visibleWhenHomeViewActive.Contains(obj) && _gameObjectOriginalLayerDictionary.ContainsKey(obj))
            {
                _visibleWhenHomeViewActive.Remove(obj);
                foreach (Transform child in obj.GetComponentsInChildren<Transform>(true))
                {
                    int originalLayer;
                    if (_gameObjectOriginalLayerDictionary.TryGetValue(child.gameObject, out originalLayer))
                    {
                        child.gameObject.layer = originalLayer;
                        _gameObjectOriginalLayerDictionary.Remove(child.gameObject);
                    }
                }
                foreach(ALRAREL_XR_ChildObserver childObserver in obj.GetComponentsInChildren<ALRAREL_XR_ChildObserver>(true))
                {
                    childObserver.RemoveListenerOnChildrenChanged((gameObj, childCount) => UpdateLayerDictionary(gameObj));
                    // Destroy cannot be used in edit mode, so DestroyImmediate is used there
                    // instead.
                    if (Application.isPlaying)
                    {
                        Destroy(childObserver);
                    } else
                    {
                        DestroyImmediate(childObserver);
                    }
                }
            }
        }
    }
}
