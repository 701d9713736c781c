/*
 * GameObject helpers. One fetches a component or adds it when absent. The other collects
 * components from direct children only, skipping grandchildren and, unless asked, inactive
 * children.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ALRAREL
{
    public static class GameObjectExtensions
    {
        public static T GetOrAddComponent<T>(this GameObject go) where T : Component
        {
            var component = go.GetComponent<T>();
            if (component == null)
            {
                component = go.AddComponent<T>();
            }

            return component;
        }

        public static List<T> GetComponentsInChildrenOnly<T>(this GameObject parent, bool includeInactive = false) where T : Component
        {
            var list = new List<T>();
            foreach (Transform child in parent.transform)
            {
                var childComponent = child.GetComponent<T>();
                // activeInHierarchy is false when the child or any of its ancestors is inactive,
                // so an inactive parent excludes every child unless includeInactive is true.
                if ((child.gameObject.activeInHierarchy || includeInactive) && childComponent != null)
                {
                    list.Add(childComponent);
                }
            }

            return list;
        }
    }
}
