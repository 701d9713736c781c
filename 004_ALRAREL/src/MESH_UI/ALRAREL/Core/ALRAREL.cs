/*
 * Scene-wide scheme manager. It keeps a static reference to the most recently enabled instance and
 * a static list of UI elements. On Start, or when asked, it pushes the current light or dark
 * scheme to each listed element by calling SetFonts and then SetColors, and afterwards immediately
 * rebuilds the layout of every active RectTransform. Outside play mode it first replaces the list
 * with all ALRAREL_Element objects found in the scene. It also records whether the pointer is over
 * its own object.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using UnityEngine.UI;

namespace ALRAREL
{
    /// <summary>
    /// Makes Awake, OnEnable and Start run in the editor too, which is why UpdateScheme has an
    /// edit-mode branch.
    /// </summary>
    [ExecuteInEditMode]
    public class ALRAREL : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        /// <summary>
        /// Assigned in both Awake and OnEnable, so it points at whichever instance was enabled
        /// last.
        /// </summary>
        public static ALRAREL _instance;
        public SchemeType _scheme;

        /// <summary>
        /// Static, so all instances share it. SetElements swaps in the caller's list rather than
        /// copying it, and Register adds an element without checking for duplicates.
        /// </summary>
        private static List<I_ALRAREL_Element> _elements = new List<I_ALRAREL_Element>();

        private bool _pointerIsOnUI = false;

        private void Awake()
        {
            _instance = this;
        }

        private void OnEnable()
        {
            _instance = this;
        }

        public void Start()
        {
            UpdateScheme();
        }

        public void UpdateScheme()
        {
            if (!Application.isPlaying)            
            {
                var elements = new List<I_ALRAREL_Element>();
                elements.AddRange(FindObjectsOfType<ALRAREL_Element>());
                
                foreach (var e in elements)
                {
                    e.Enable(true);
                }
                
                SetElements(elements);
            }
            
            SetScheme(_scheme);
        }

        public void ToggleScheme(bool light)
        {
            _scheme = light
                ? SchemeType.LIGHT
                : SchemeType.DARK;

            UpdateScheme();
        }

        public void SetScheme(SchemeType scheme)
        {
            Colors.UpdateOpacity(scheme);
            _scheme = scheme;

            // Calling Register or Unregister from inside SetFonts or SetColors would change this
            // list mid-loop and throw InvalidOperationException.
            foreach (var e in _elements)
            {
                UpdateText(e);
                UpdateColor(e);
            }
            
            foreach (var item in FindObjectsOfType<RectTransform>())
            {
                LayoutRebuilder.ForceRebuildLayoutImmediate(item);
            }
        }
        
        public void SetElements(List<I_ALRAREL_Element> elements)
        {
            _elements = elements;
        }
        
        public SchemeType GetScheme() => _scheme;

        public void Register(I_ALRAREL_Element element) => _elements.Add(element);
        public void Unregister(I_ALRAREL_Element element) => _elements.Remove(element);

        public void UpdateText(I_ALRAREL_Element element) => element.SetFonts();
        public void UpdateColor(I_ALRAREL_Element element) => element.SetColors(GetScheme());

        public void OnPointerEnter(PointerEventData eventData)
        {
            _pointerIsOnUI = true;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            _pointerIsOnUI = false;
        }

        public bool IsPointerOnUI() => _pointerIsOnUI;
    }
}
