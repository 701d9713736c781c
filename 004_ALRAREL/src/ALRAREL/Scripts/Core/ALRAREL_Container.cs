using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ALRAREL
{
    public abstract class ALRAREL_Container<I, T> : ALRAREL_Element, I_ALRAREL_Container<I> where I : I_ALRAREL_Element where T : ALRAREL_Element
    {
        [SerializeReference] internal List<T> _elementReferenceInspector = new List<T>();
        internal List<I> _elementReference = new List<I>();

        public abstract void AddElement(I icon);

        public abstract void SetElements(List<I> icons);

        public override void SetupUI()
        {
            // Drop missing inspector references and fall back to the child elements if none are left
            _elementReferenceInspector = _elementReferenceInspector.Where(x => x != null).ToList();
            // An empty inspector list after dropping nulls is filled from the child components, so
            // a container left unassigned still finds its elements.
            if (!_elementReferenceInspector.Any())
            {
                List<T> references = gameObject.GetComponentsInChildrenOnly<T>(true);
                _elementReferenceInspector.AddRange(references);
            }

            _elementReference.AddRange(_elementReferenceInspector.Cast<I>().ToList());
            // Distinct stops entries from doubling when SetupUI runs more than once, because
            // AddRange appends to whatever is already there.
            _elementReference = _elementReference.Distinct().ToList();
        }

        public override void InitializeUI()
        {
            _elementReferenceInspector = _elementReferenceInspector.Where(x => x != null).ToList();
            // With an empty inspector list the runtime list is left as it is, so elements added
            // only at runtime survive.
            if (_elementReferenceInspector.Any()) SyncInspectorAndReferenceElements(_elementReferenceInspector.Cast<I>().ToList(), _elementReference);
        }

        /// <summary>
        /// Makes referenceElements hold the same non-null items as inspectorElements. Items already
        /// present keep their position, and missing ones are appended.
        /// </summary>
        protected void SyncInspectorAndReferenceElements<T0>(List<T0> inspectorElements, List<T0> referenceElements)
        {
            // Add all inspector icons to the reference list
            foreach (var i in inspectorElements)
                if (i != null && !referenceElements.Contains(i))
                    referenceElements.Add(i);

            // Remove null and destroyed elements from reference list which have been deleted in the inspector
            foreach (T0 element in new List<T0>(referenceElements))
                if (element != null && !inspectorElements.Contains(element))
                    referenceElements.Remove(element);
            
            // remove empty elements from list
            referenceElements = referenceElements.Where(x => x!= null).ToList();
        }

        /// <summary>
        /// Instantiate and add child UI elements to container
        /// </summary>
        protected void AddContainerChildren(Transform container, List<Transform> newContent)
        {
            Ensure.ArgumentNotNull(container, "container");
            Ensure.ArgumentNotNull(newContent, "newContent");

            // Set parent for new content
            foreach (var child in newContent)
            {
                // worldPositionStays false keeps the child's local layout values instead of
                // preserving its world position under the new parent.
                child.SetParent(container, false);
                child.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Remove old UI elements children from container
        /// </summary>
        protected void RemoveContainerChildren(Transform container, List<Transform> skipFromRemoving = null)
        {
            Ensure.ArgumentNotNull(container, "container");

            // Destroy old content which has not been in newContent
            var destroyList = new List<Transform>();

            // Collects the children first so destroying them does not change the child list while
            // it is being enumerated.
            foreach (Transform child in container)
            {
                // A null skip list destroys every child.
                if (skipFromRemoving == null || !skipFromRemoving.Contains(child)) destroyList.Add(child);
            }

            // Destroy is not allowed in edit mode, and in play mode it defers removal to the end
            // of the frame.
            if (Application.isPlaying)
                destroyList.ForEach(x => Destroy(x.gameObject));
            else
                destroyList.ForEach(x => DestroyImmediate(x.gameObject));
        }
    }
}
