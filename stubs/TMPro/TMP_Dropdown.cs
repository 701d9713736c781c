// Stand-in for TextMesh Pro's TMP_Dropdown (TMPro package): options and the chosen value (clamped, onValueChanged,
// caption refreshed). Show (or a click) builds the list as the dropdown does: a copy of the template under the dropdown,
// one copy of the template's item toggle per option (text, image, on for the chosen one); turning an item on chooses
// it and Hide removes the list.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Dropdown : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] private string m_Text;
            [SerializeField] private Sprite m_Image;

            public OptionData() { }
            public OptionData(string text, Sprite image) { m_Text = text; m_Image = image; }

            public string text { get => m_Text; set => m_Text = value; }
            public Sprite image { get => m_Image; set => m_Image = value; }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int> { }

        [SerializeField] private RectTransform m_Template;
        [SerializeField] private TMP_Text m_CaptionText;
        [SerializeField] private TMP_Text m_ItemText;
        [SerializeField] private Image m_ItemImage;
        [SerializeField] private int m_Value;
        [SerializeField] private List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] private DropdownEvent m_OnValueChanged = new DropdownEvent();

        private GameObject m_List;

        public RectTransform template { get => m_Template; set => m_Template = value; }
        public TMP_Text itemText { get => m_ItemText; set => m_ItemText = value; }
        public Image itemImage { get => m_ItemImage; set => m_ItemImage = value; }
        public List<OptionData> options { get => m_Options; set { m_Options = value; RefreshShownValue(); } }
        public DropdownEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public bool IsExpanded => m_List != null;

        public int value { get => m_Value; set => Set(value, true); }

        public void SetValueWithoutNotify(int input) => Set(input, false);

        private void Set(int input, bool notify)
        {
            // With no options the value is stored as given, unclamped, and the caption goes blank;
            // TMP_Dropdown ignores the set in play mode when there are no options.
            if (m_Options.Count > 0) input = Mathf.Clamp(input, 0, m_Options.Count - 1);
            if (m_Value == input) return;
            m_Value = input;
            RefreshShownValue();
            if (notify) m_OnValueChanged.Invoke(m_Value);
        }

        public void RefreshShownValue()
        {
            if (m_CaptionText != null) m_CaptionText.text = m_Value >= 0 && m_Value < m_Options.Count ? m_Options[m_Value].text : "";
        }

        public void AddOptions(List<OptionData> options)
        {
            m_Options.AddRange(options);
            RefreshShownValue();
        }

        public void ClearOptions()
        {
            m_Options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }

        protected override void Start()
        {
            base.Start();
            if (m_Template != null) m_Template.gameObject.SetActive(false);
            RefreshShownValue();
        }

        protected override void OnDisable()
        {
            Hide();
            base.OnDisable();
        }

        public virtual void OnPointerClick(PointerEventData eventData) => Show();

        public void Show()
        {
            // A missing template returns silently here; TMP_Dropdown logs an error that the
            // template is not assigned.
            if (!IsActive() || !IsInteractable() || m_List != null || m_Template == null) return;
            var templateItem = m_Template.GetComponentInChildren<Toggle>(true);
            if (templateItem == null || templateItem.transform == m_Template)
            {
                Debug.LogError("The dropdown template is not valid. The template must have a child GameObject with a Toggle component serving as the item.", this);
                return;
            }
            var texts = templateItem.GetComponentsInChildren<TMP_Text>(true);
            var images = templateItem.GetComponentsInChildren<Image>(true);
            var textIndex = Array.IndexOf(texts, m_ItemText);
            var imageIndex = Array.IndexOf(images, m_ItemImage);
            var itemPath = PathBelow(m_Template, templateItem.transform);

            // No blocker is made behind the list, so a click outside leaves it open until an item
            // is chosen, Hide is called or the dropdown is disabled; TMP_Dropdown adds a blocker
            // that closes the list on such a click.
            m_List = Instantiate(m_Template.gameObject, transform, false);
            m_List.name = "Dropdown List";
            m_List.SetActive(true);
            var itemTransform = m_List.transform;
            foreach (var sibling in itemPath) itemTransform = itemTransform.GetChild(sibling);
            var item = itemTransform.GetComponent<Toggle>();
            item.gameObject.SetActive(false);
            for (var i = 0; i < m_Options.Count; i++)
            {
                var index = i;
                var toggle = Instantiate(item, item.transform.parent, false);
                toggle.name = $"Item {i}: {m_Options[i].text}";
                toggle.gameObject.SetActive(true);
                if (textIndex >= 0) toggle.GetComponentsInChildren<TMP_Text>(true)[textIndex].text = m_Options[i].text;
                if (imageIndex >= 0)
                {
                    var image = toggle.GetComponentsInChildren<Image>(true)[imageIndex];
                    image.sprite = m_Options[i].image;
                    image.enabled = m_Options[i].image != null;
                }
                toggle.SetIsOnWithoutNotify(i == m_Value);
                toggle.onValueChanged.AddListener(_ => Choose(index));
            }
        }

        private void Choose(int index)
        {
            value = index;
            Hide();
        }

        public void Hide()
        {
            if (m_List == null) return;
            // The list goes at once here; TMP_Dropdown fades it out and destroys it after a short
            // delay.
            Destroy(m_List);
            m_List = null;
        }

        // sibling indices from the root down to t
        private static List<int> PathBelow(Transform root, Transform t)
        {
            var path = new List<int>();
            for (; t != root; t = t.parent) path.Insert(0, t.GetSiblingIndex());
            return path;
        }
    }
}
