// Stands in for the library's prefab assets (not Unity code): each builder gives a GameObject the components and children
// its ALRAREL component looks up, the component itself last. The host, the example and the tests build prefabs with
// them; RegisterResources hands the host the ones the components load from Resources, with blank fonts of the names
// Fonts looks for (sprites are left to the Resources placeholders).
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ALRAREL
{
    /// <summary>
    /// Every builder adds the ALRAREL component after the children it looks up, because an active
    /// GameObject wakes a component as it is added and ALRAREL_Element's Awake runs SetupUI at
    /// once.
    /// </summary>
    public static class ALRAREL_Prefabs
    {
        // e.g. ALRAREL_Prefabs.RegisterResources(Engine.RegisterResource, Engine.CreatePrefab)
        public static void RegisterResources(Action<string, Func<UnityEngine.Object>> register, Func<string, Action<GameObject>, GameObject> createPrefab)
        {
            // Keys are the Resources paths the components load; each value builds that prefab into
            // the GameObject that createPrefab hands it.
            var prefabs = new Dictionary<string, Action<GameObject>>
            {
                ["TextPrefab"] = Text, ["CheckboxPrefab"] = Checkbox, ["DropdownPrefab"] = Dropdown,
                ["TabButtonPrefab"] = TabButton, ["ToolButtonPrefab"] = ToolButton
            };
            // register gets a factory rather than a prefab, so each prefab is built only when the
            // host invokes it; the deconstructed loop variables are fresh on each iteration, so
            // each lambda keeps its own path and builder.
            foreach (var (path, build) in prefabs) register(path, () => createPrefab(path, build));
            // Legacy fonts and TMP font assets go under the same Fonts/ folder; the TMP ones
            // differ by a trailing " SDF" in the name.
            foreach (var font in new[] { "SH-Bree-Headline-Regular", "SiemensSans-Roman" })
                register("Fonts/" + font, () => new UnityEngine.Font(font));
            foreach (var font in new[] { "SH-Bree-Headline-Regular SDF", "SiemensSans-Roman SDF", "SiemensSans-Bold SDF" })
                register("Fonts/" + font, () =>
                {
                    // A blank TMP font asset; only its name is set, and it matches the resource
                    // name.
                    var asset = ScriptableObject.CreateInstance<TMP_FontAsset>();
                    asset.name = font;
                    return asset;
                });
        }

        /// <summary>
        /// Every label is built through this, so each gets both TMP text and ALRAREL_Text.
        /// </summary>
        public static void Text(GameObject go) => Add(go, typeof(TextMeshProUGUI), typeof(ALRAREL_Text));

        public static void Button(GameObject go)
        {
            // The label goes two levels down, at TextContainer/Text, and the icon at
            // IconContainer/Icon.
            Text(Child(Child(go, "TextContainer"), "Text"));
            Child(Child(go, "IconContainer"), "Icon", typeof(Image));
            Add(go, typeof(Image), typeof(UnityEngine.UI.Button), typeof(ALRAREL_Button));
        }

        public static void ToggleButton(GameObject go)
        {
            // Border, Background and Dot each carry their own Toggle as well as an Image.
            var border = Child(go, "Border", typeof(Image), typeof(Toggle));
            Child(Child(border, "Background", typeof(Image), typeof(Toggle)), "Dot", typeof(Image), typeof(Toggle));
            Text(Child(go, "Label"));
            Add(go, typeof(Toggle), typeof(ALRAREL_ToggleButton));
        }

        public static void Switch(GameObject go)
        {
            Child(Child(go, "Panel"), "Buttons");
            Add(go, typeof(ALRAREL_Switch));
        }

        public static void Checkbox(GameObject go)
        {
            Child(Child(go, "Box", typeof(Image)), "Icon", typeof(Image));
            Text(Child(go, "Label"));
            Add(go, typeof(Toggle), typeof(HorizontalLayoutGroup), typeof(ALRAREL_Checkbox));
        }

        // title, then the TMP dropdown (current icon and text, arrow button, inactive list template), bottom line last
        public static void Dropdown(GameObject go)
        {
            Text(Child(Child(go, "Texts", typeof(LayoutElement)), "Title"));
            var input = Child(go, "Input", typeof(Image), typeof(TMP_Dropdown));
            var content = Child(input, "Content", typeof(HorizontalLayoutGroup));
            Child(content, "Icon", typeof(Image));
            Text(Child(content, "Current"));
            Child(input, "Arrow", typeof(Image), typeof(UnityEngine.UI.Button));
            var template = Child(input, "Template", typeof(Image), typeof(ScrollRect));
            var item = Child(template, "Item", typeof(Image), typeof(Toggle));
            // The item's Toggle tints this Image when its state changes.
            item.GetComponent<Toggle>().targetGraphic = item.GetComponent<Image>();
            var dropdown = input.GetComponent<TMP_Dropdown>();
            // TMP_Dropdown copies the template's Item for each option and fills the copy's
            // itemText and itemImage; without these references it has nothing to fill.
            dropdown.template = (RectTransform)template.transform;
            dropdown.itemImage = Child(item, "Icon", typeof(Image)).GetComponent<Image>();
            var itemText = Child(item, "Text");
            Text(itemText);
            dropdown.itemText = itemText.GetComponent<TMP_Text>();
            // Hidden, so only the copies the dropdown makes appear.
            template.SetActive(false);
            Child(go, "BottomLine", typeof(Image));
            Add(go, typeof(LayoutElement), typeof(ContentSizeFitter), typeof(HorizontalLayoutGroup), typeof(ALRAREL_Dropdown));
        }

        public static void InputField(GameObject go) => Add(go, typeof(TMP_InputField), typeof(ALRAREL_InputField));

        public static void Slider(GameObject go)
        {
            Text(Child(go, "Label"));
            Child(Child(go, "Track", typeof(UnityEngine.UI.Slider)), "Fill", typeof(Image));
            // The value is shown in a full ALRAREL_InputField.
            InputField(Child(go, "Value"));
            Add(go, typeof(ALRAREL_Slider));
        }

        public static void TabButton(GameObject go)
        {
            Child(go, "Label", typeof(LayoutElement), typeof(TextMeshProUGUI), typeof(ALRAREL_Text));
            Child(go, "Line", typeof(Image));
            Add(go, typeof(Toggle), typeof(ALRAREL_TabButton));
        }

        // needs a parent: it lays out its parent's rect
        public static void TabBar(GameObject go)
        {
            // Tabs go under Viewport, whose HorizontalLayoutGroup lines them up.
            Child(Child(go, "Viewport", typeof(HorizontalLayoutGroup)), "Tabs");
            Add(go, typeof(ContentSizeFitter), typeof(ALRAREL_TabBar));
        }

        // its options dropdown stays inactive until it has options
        public static void ToolButton(GameObject go)
        {
            Text(Child(Child(go, "TextView", typeof(ScrollRect)), "Text"));
            Child(go, "Icon", typeof(Image));
            var options = Child(go, "Dropdown");
            // Built as a full dropdown and then deactivated, so ALRAREL_Element's Awake, and with
            // it the dropdown's SetupUI, waits until the object is activated.
            Dropdown(options);
            options.SetActive(false);
            Add(go, typeof(Image), typeof(Toggle), typeof(LayoutElement), typeof(ALRAREL_ToolButton));
        }

        // give it a width: the columns share it
        public static void Table(GameObject go)
        {
            Child(go, "Header");
            var scroll = Child(go, "Scroll", typeof(ScrollRect)).GetComponent<ScrollRect>();
            // The ScrollRect moves Content.
            scroll.content = (RectTransform)Child(scroll.gameObject, "Content").transform;
            Add(go, typeof(ALRAREL_Table));
        }

        public static void Scrollbar(GameObject go) => Add(go, typeof(Image), typeof(UnityEngine.UI.Scrollbar), typeof(CanvasGroup), typeof(ALRAREL_Scrollbar));

        // header (icon, title, functions slot), body > scroll view > viewport > content container, footer container
        public static void Card(GameObject go)
        {
            var header = Child(go, "Header", typeof(HorizontalLayoutGroup));
            Child(header, "HeaderIcon", typeof(Image));
            Text(Child(Child(header, "TitleContainer"), "Title"));
            Child(header, "Functions", typeof(HorizontalLayoutGroup), typeof(ALRAREL_GlobalFunctionsContainer));
            var scroll = Child(Child(go, "Body"), "ScrollView", typeof(ScrollRect)).GetComponent<ScrollRect>();
            // With the viewport and content wired, the scroll view clips to the viewport and moves
            // the content container that holds the body elements.
            scroll.viewport = (RectTransform)Child(scroll.gameObject, "Viewport").transform;
            scroll.content = (RectTransform)Child(scroll.viewport.gameObject, "Content", typeof(VerticalLayoutGroup), typeof(ALRAREL_ElementContainer)).transform;
            Child(go, "Footer", typeof(HorizontalLayoutGroup), typeof(ALRAREL_ElementContainer));
            Add(go, typeof(VerticalLayoutGroup), typeof(ALRAREL_Card));
        }

        private static void Add(GameObject go, params Type[] components)
        {
            // Each object built here gets a RectTransform before the listed components, which are
            // added in the listed order.
            go.AddComponent<RectTransform>();
            foreach (var type in components) go.AddComponent(type);
        }

        private static GameObject Child(GameObject parent, string name, params Type[] components)
        {
            var child = new GameObject(name);
            // false keeps the child's local position, rotation and scale relative to the parent
            // instead of preserving world values.
            child.transform.SetParent(parent.transform, false);
            Add(child, components);
            return child;
        }
    }
}
