/*
 * Container that holds a list of generic elements and makes the GameObjects behind them children
 * of its own transform. The base SetupUI gathers references, then InitializeUI syncs them and
 * hands the list to SetElements, which reparents the listed transforms and destroys every other
 * child. AddElement appends one element later without touching the rest, and GetContent returns
 * the list cast to a caller-chosen interface type.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace ALRAREL
{
    public class ALRAREL_ElementContainer : ALRAREL_Container<I_ALRAREL_Element, ALRAREL_Element>, I_ALRAREL_ElementContainer
    {
        public override void SetupUI()
        {
            base.SetupUI();
        }

        public override void InitializeUI()
        {
            base.InitializeUI();
            // Passing the field itself is fine because SetElements copies the list before reading
            // it.
            SetElements(_elementReference);
        }

        public override void SetElements(List<I_ALRAREL_Element> elements)
        {
            Ensure.ArgumentNotNull(elements, "elements");
            _elementReference = new List<I_ALRAREL_Element>(elements);

            List<Transform> elementsTransforms =
                (from x in elements where x != null
                select x.GetTransform() into transform where transform != null select transform)
                .ToList();
            
            // A non-empty list, even one holding only nulls, replaces the children; an empty list
            // leaves the children alone and refills the new reference list from the inspector
            // list.
            if (_elementReference.Any())
            {
                // Children whose transforms are in the new list are skipped here and reparented on
                // the next line, so they are kept rather than destroyed.
                RemoveContainerChildren(transform, elementsTransforms);
                AddContainerChildren(transform, elementsTransforms);
                _elementReferenceInspector = _elementReference.OfType<ALRAREL_Element>().ToList();
                LayoutRebuilder.MarkLayoutForRebuild(GetComponent<RectTransform>());
            }
            else
            {
                SyncInspectorAndReferenceElements(_elementReferenceInspector.Cast<I_ALRAREL_Element>().ToList(), _elementReference);
            }
        }

        public override void AddElement(I_ALRAREL_Element element)
        {
            Ensure.ArgumentNotNull(element, "element");
            AddElementToContainer(element, _elementReference, transform);
        }

        /// <summary>
        /// Add an element to the container and reference, sets its transform parent and activates it
        /// </summary>
        private void AddElementToContainer(I_ALRAREL_Element element, List<I_ALRAREL_Element> reference, Transform container)
        {
            Ensure.ArgumentNotNull(element, "element");
            Ensure.ArgumentNotNull(reference, "reference");
            Ensure.ArgumentNotNull(container, "container");

            reference.Add(element);
            element.GetTransform().SetParent(container, false);
            element.SetActive(true);
            LayoutRebuilder.MarkLayoutForRebuild(GetComponent<RectTransform>());
        }

        /// <summary>
        /// Get a list of all cast children of current container
        /// </summary>
        public List<T> GetContent<T>() where T : I_ALRAREL_Element
        {
            return _elementReference.Cast<T>().ToList();
        }
    }
}
