/*
 * Row of icons laid out by a HorizontalLayoutGroup, where each icon is resized to one shared icon
 * size and given a square layout slot before it is parented here. InitializeUI first shows or
 * hides the whole row from the serialized flag and then passes the collected list to SetElements,
 * which destroys any child not in that list. AddElement appends one prepared icon, and SetIconSize
 * pushes a new size to the icons already held.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace ALRAREL
{
    public class ALRAREL_GlobalFunctionsContainer : ALRAREL_Container<I_ALRAREL_Icon, ALRAREL_Icon>, I_ALRAREL_GlobalFunctionsContainer
    {
        [SerializeField] internal bool _showGlobalFunctions = true;
        [SerializeField] internal ALRAREL_Icon.IconSize _iconSize = ALRAREL_Icon.IconSize.M;
        internal HorizontalLayoutGroup _layoutGroup;

        public override void SetupUI()
        {
            base.SetupUI();
            _layoutGroup = GetComponent<HorizontalLayoutGroup>();
        }

        public override void InitializeUI()
        {
            base.InitializeUI();
            ShowGlobalFunctions(_showGlobalFunctions);
            SetElements(_elementReference);
        }

        public void ShowGlobalFunctions(bool show)
        {
            _showGlobalFunctions = show;
            gameObject.SetActive(_showGlobalFunctions);
        }

        public bool IsGlobalFunctionsShown()
        {
            return _showGlobalFunctions;
        }

        public HorizontalLayoutGroup GetLayoutGroup()
        {
            return _layoutGroup;
        }

        public override void SetElements(List<I_ALRAREL_Icon> icons)
        {
            Ensure.ArgumentNotNull(icons, "icons");
            // The caller's list object itself is kept, not a copy, so later AddElement calls add
            // to that same list.
            _elementReference = icons;

            var functionIcons = _elementReference.Where(x => x != null).ToList();
            var content = functionIcons.Select(x => PrepareIconForFunctionsSlot(x, _iconSize).transform).ToList();

            // Icons in the new list are skipped here and only reparented by AddContainerChildren,
            // so they survive while every other child is destroyed.
            RemoveContainerChildren(transform, content);
            AddContainerChildren(transform, content);

            LayoutRebuilder.MarkLayoutForRebuild(GetComponent<RectTransform>());
        }

        public override void AddElement(I_ALRAREL_Icon icon)
        {
            Ensure.ArgumentNotNull(icon, "icon");
            _elementReference.Add(icon);

            var iconGO = PrepareIconForFunctionsSlot(icon, _iconSize);

            iconGO.transform.SetParent(transform, false);
            iconGO.SetActive(true);

            LayoutRebuilder.MarkLayoutForRebuild(GetComponent<RectTransform>());
        }

        public void SetIconSize(ALRAREL_Icon.IconSize iconSize)
        {
            _iconSize = iconSize;

            // Only SetIconSize is called on each non-null icon; the LayoutElement sizes are
            // written again only when an icon goes through PrepareIconForFunctionsSlot.
            if (_elementReference != null && _elementReference.Count > 0)
                foreach (var element in _elementReference) if (element != null) element.SetIconSize(_iconSize);
        }

        public ALRAREL_Icon.IconSize GetIconSize()
        {
            return _iconSize;
        }

        private GameObject PrepareIconForFunctionsSlot(I_ALRAREL_Icon icon, ALRAREL_Icon.IconSize iconSize)
        {
            Ensure.ArgumentNotNull(icon, "icon");
            
            icon.SetIconSize(iconSize);

            var iconGO = icon.GetGameObject();
            var layout = iconGO.GetOrAddComponent<LayoutElement>();
            int size = icon.GetIconSizeInPixels();
            
            // Minimum and preferred width and height all get the same value, so an icon reporting
            // 24 pixels gets a 24 by 24 slot in the layout group, and the ContentSizeFitter below
            // sizes the rect to that preferred size.
            layout.minHeight = size;
            layout.preferredHeight = size;
            layout.minWidth = size;
            layout.preferredWidth = size;
            
            var sizeFitter =  iconGO.GetOrAddComponent<ContentSizeFitter>();
            sizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
            sizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;

            return iconGO;
        }
    }
}
