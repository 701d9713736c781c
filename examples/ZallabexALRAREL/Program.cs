// The Zallabex.ALRAREL styles and controls (003) on the Unity stand-in: builds, on the settings/ assets, the controls the
// program does not create as their prefabs held them (the events wired in the editor wired here), drives them as a
// pointer would (PointerInput), runs frames (Engine), switches the theme through a DarkModeToggle and prints the colours.
// The assets are read from ./settings: run it from the checkout's root.
using System;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zallabex.ALRAREL.Components;
using Zallabex.ALRAREL.StyleComponents;
using Zallabex.ALRAREL.StyleSettings;

// Builds a settings screen of styled controls from the settings assets, drives it as a user would,
// and prints what it shows. Listeners and private references that prefabs would carry are wired
// here by hand before the canvas is switched on. PointerInput then clicks, drags, hovers and types
// on the controls, and Engine runs frames so that each effect can show. The theme is switched on
// and back off, and Colours prints the colours under each theme.
var canvas = new GameObject("Canvas", typeof(RectTransform));
// The canvas stays inactive while the controls are assembled and is switched on only after all of
// them are wired, just before the first frame runs.
canvas.SetActive(false);
// a child carrying the components and T, set up, then its unset serialized fields filled from settings/
T Add<T>(string name, Transform parent, Action<T> setup = null, params Type[] components) where T : Component
{
    var go = new GameObject(name, typeof(RectTransform));
    go.transform.SetParent(parent, false);
    foreach (var type in components) go.AddComponent(type);
    // If one of the extra components already brought a T along, that one is reused rather than
    // adding a second.
    var added = go.GetComponent<T>() ?? go.AddComponent<T>();
    // Setup runs before the fill, so any field it sets is no longer unset and keeps its value.
    setup?.Invoke(added);
    Engine.FillSerializedFields(go);
    return added;
}
void Set(object target, string field, object value)
{
    var type = target.GetType();
    while (type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) == null) type = type.BaseType;
    type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).SetValue(target, value);
}
var root = canvas.transform;

var darkMode = Add<DarkModeToggle>("DarkMode", root, null, typeof(Animator));
var themeToggle = Add<Toggle>("Toggle", darkMode.transform);
// Each change of the toggle calls SwitchMode with the new isOn value.
themeToggle.onValueChanged.AddListener(darkMode.SwitchMode);
var textStyle = Resources.Load<TextStyleSettings>(nameof(TextStyleSettings));
var heading = Add<TextStyle>("Heading", root, t => Set(t, "_style", textStyle), typeof(Text)).GetComponent<Text>();
heading.text = "Settings";
// The Line child is added in setup, before the fill, and is searched for including inactive
// objects.
var divider = Add<DividerStyle>("Divider", root, d => Add<RawImage>("Line", d.transform), typeof(LayoutElement)).GetComponentInChildren<RawImage>(true);
var logo = Add<ThemeDependentImageStyle>("Logo", root).GetComponent<Image>();
var button = Add<ButtonControl>("Save", root);
var label = Add<ButtonTextStyle>("Label", button.transform, t => Set(t, "_buttonStyle", button.GetComponent<ButtonStyle>()), typeof(Text))
    .GetComponent<Text>();
label.text = "Save";
button.Clicked += () => Console.WriteLine("button 'Save': clicked");
var slider = Add<SliderControl>("Volume", root, s =>
{
    var tip = Add<TextMeshProUGUI>("ToolTip", s.transform, null, typeof(CanvasGroup));
    // The tooltip's CanvasGroup alpha is what the hover and exit lines below report as shown.
    Set(s, "_canvas", tip.GetComponent<CanvasGroup>());
    Set(s, "_toolTipText", tip);
});
((RectTransform)slider.transform).sizeDelta = new Vector2(200f, 20f);
var field = Add<TextInputField>("Password", root);
var input = field.GetComponentInChildren<InputField>(true);
var password = field.gameObject.AddComponent<ToggleInputPasswordButton>();
Set(password, "_input", input);
// A second fill is needed because the password button was added after Add had filled this object;
// _input is set first so it is kept.
Engine.FillSerializedFields(field.gameObject);
var reveal = field.transform.Find("RevealButton").gameObject.AddComponent<Button>();
reveal.onClick.AddListener(password.Reveal);
var hide = field.transform.Find("ObscureButton").gameObject.AddComponent<Button>();
hide.onClick.AddListener(password.Obscure);
field.ValueChanged += value => Console.WriteLine($"password field: value '{value}'");
var subMenu = Add<SubMenu>("SubMenu", root);
var menu = Add<Button>("Menu", root, null, typeof(Image));
menu.onClick.AddListener(subMenu.Show);
// The search starts at the spinner itself, so any Image it carries comes before the ActiveBar
// child; Colours prints index 1 on index 0.
var spinner = Add<Spinner>("Spinner", root, s => Add<Image>("ActiveBar", s.transform), typeof(SpinnerStyle)).GetComponentsInChildren<Image>(true);
canvas.SetActive(true);
Engine.RunFrame();

void Colours(string when) => Console.WriteLine($"{when}: heading {heading.color}, divider {divider.color}, image '{logo.sprite.name}',\n" +
    $"  button {button.GetComponent<Button>().colors.normalColor} with label {label.color}, spinner {spinner[1].color} on {spinner[0].color}");
Colours($"theme {textStyle.Fundamentals.Theme}");
PointerInput.Click(button.gameObject);
var centre = PointerInput.ScreenPosition(slider.gameObject);
// The drag runs from the slider's screen centre to 50 pixels to its right.
PointerInput.Drag(slider.gameObject, centre, centre + new Vector2(50f, 0f));
PointerInput.Hover(slider.gameObject);
var tooltip = slider.GetComponentInChildren<TMP_Text>();
Console.WriteLine($"slider dragged to {slider.GetComponent<Slider>().value}, hovered: tooltip '{tooltip.text}' shown {tooltip.GetComponent<CanvasGroup>().alpha}");
PointerInput.Exit(slider.gameObject);
Console.WriteLine($"slider left: tooltip shown {tooltip.GetComponent<CanvasGroup>().alpha}");
PointerInput.Type(input.gameObject, "Demo-Pass1");
Console.WriteLine($"password field shows '{input.textComponent.text}'");
PointerInput.Click(reveal.gameObject);
Console.WriteLine($"revealed: shows '{input.textComponent.text}'");
PointerInput.Click(hide.gameObject);
Console.WriteLine($"hidden: shows '{input.textComponent.text}'");
PointerInput.Click(menu.gameObject);
// The first 0.2 s catches the submenu mid-fade; another 0.25 s brings the total to 0.45 s.
Engine.RunFor(0.2f);
var halfway = subMenu.GetComponent<CanvasGroup>().alpha;
Engine.RunFor(0.25f);
Console.WriteLine($"submenu opened: alpha {halfway:0.00} after 0.2 s, {subMenu.GetComponent<CanvasGroup>().alpha} after 0.45 s");

// Two clicks switch dark mode on and then back off, so both themes get printed; the frame after
// each click lets the styles update before the colours are read.
for (var i = 0; i < 2; i++)
{
    PointerInput.Click(themeToggle.gameObject);
    Engine.RunFrame();
    Colours($"dark mode toggle {(themeToggle.isOn ? "on" : "off")}, theme {textStyle.Fundamentals.Theme}");
}
