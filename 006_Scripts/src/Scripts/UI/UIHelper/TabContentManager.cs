/*
 * Shows one tab page at a time among the CanvasGroups found under this object.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zallabex.TrainingApp.UI
{
    [RequireComponent(typeof(CanvasGroup))]
    public sealed class TabContentManager : MonoBehaviour
    {
        private List<CanvasGroup> _items;
        
        internal void SwitchActiveContent(int index)
        {
            for (var itemIndex = 0; itemIndex < _items.Count; itemIndex++)
            {
                // An index outside the list matches no item, so every page is hidden and none take
                // clicks.
                _items[itemIndex].alpha = itemIndex == index ? 1 : 0;
                _items[itemIndex].blocksRaycasts = itemIndex == index;
            }
        }

        private void Awake()
        {
            // The list skips this object's own CanvasGroup and contains only children active at
            // Awake. Indices follow hierarchy order.
            _items = GetComponentsInChildren<CanvasGroup>().Where(item => item.gameObject != gameObject).ToList();
        }

        private void Start()
        {
           SwitchActiveContent(0);
        }
    }
}
