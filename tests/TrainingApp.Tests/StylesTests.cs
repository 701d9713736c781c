/*
 * Builds small UI hierarchies of ALRAREL components under a root from Ui.Start and assigns
 * serialized fields by name through Ui.Set before Ui.Wake starts them. It then drives the
 * components by calls or through PointerInput and reads named fields back with Ui.Get. Engine
 * frames are run where a change is only read after the next update, as after a theme switch or a
 * return to English.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zallabex.ALRAREL;
using Zallabex.ALRAREL.Components;
using Zallabex.ALRAREL.StyleComponents;
using Zallabex.ALRAREL.StyleSettings;
using Zallabex.Common.Localization;
using Xunit;

namespace TrainingApp.Tests
{
    /// <summary>Job 35: the ALRAREL styles follow the theme; its controls and notifications work.</summary>
    [Collection("Engine")]
    public sealed class StylesTests
    {
        [Fact]
        public void SwitchingTheThemeRestylesGraphicsTextsAndSelectables()
        {
            var root = Ui.Start();
            var mode = Ui.Add<DarkModeToggle>(root, "DarkMode", typeof(Animator));
            Ui.Add<Toggle>(mode.transform, "Toggle");
            var sliderStyle = Ui.Add<SliderStyle>(root, "Slider");
            var text = Ui.Add<ConditionalTextStyle>(root, "Text", typeof(Text));
            Ui.Wake(root);
            var (slider, label, background) = (sliderStyle.GetComponent<Slider>(), text.GetComponent<Text>(), Ui.Get<Image>(sliderStyle, "_background"));
            // These colours are taken before the switch so the end can check that they are no
            // longer the same tuple.
            var light = (background.color, slider.colors.normalColor, label.color);

            mode.SwitchMode(true);
            // The restyling is checked after one frame.
            Engine.RunFrame();

            var settings = Ui.Get<SliderStyleSettings>(sliderStyle, "_style");
            var font = settings.Fundamentals.Typography.GetFontStyle(new FontSettings(FontType.Body1, FontOpacity.Primary));
            // After the switch, the slider's background, normal and highlighted colours equal the
            // style settings' colours. The label takes the font, size and colour of the Body1
            // primary font style.
            Assert.Equal((settings.GetBackgroundColor(), settings.IdleColor, settings.HoverColor), (background.color, slider.colors.normalColor, slider.colors.highlightedColor));
            Assert.Equal((font.Font, font.Size, font.Color), (label.font, label.fontSize, label.color));
            Assert.NotEqual(light, (background.color, slider.colors.normalColor, label.color));
        }

        [Fact]
        public void ADropdownShowsItsItemsAndTakesTheChosenOne()
        {
            var root = Ui.Start();
            var dropdown = Ui.Add<DropdownControl>(root, "Dropdown", typeof(Button), typeof(ToggleGroup));
            // The item template is set before Wake so the dropdown has it when it starts.
            Ui.Set(dropdown, "_template", Ui.Prefab<DropdownItem>(typeof(HoverToggle)));
            Ui.Add<DropdownValue>(dropdown.transform, "Value", typeof(Text));
            Ui.Wake(root);
            var popup = Ui.Get<DropdownPopup>(dropdown, "_popup").gameObject;
            var chosen = new List<string>();
            dropdown.AddItem(Ui.Text("Too long", "Zu lang"), () => chosen.Add("long"));
            dropdown.AddItem(Ui.Text("Too short", "Zu kurz"), () => chosen.Add("short"));
            string reported = null;
            dropdown.ValueChanged += value => reported = value;

            // Clicking the dropdown opens its popup. Clicking the last item then runs that item's
            // action, closes the popup, makes its English text the value and reports it through
            // ValueChanged.
            PointerInput.Click(dropdown.gameObject);
            var opened = popup.activeSelf;
            PointerInput.Click(dropdown.Items.Last().gameObject);

            Assert.Equal((true, false), (opened, popup.activeSelf));
            Assert.Equal(("short", "Too short", "Too short"), (chosen.Single(), dropdown.Value, reported));
        }

        [Fact]
        public void ASwitchKeepsItsSelectionUnlessUnlocked()
        {
            var root = Ui.Start();
            var control = Ui.Add<SwitchControl>(root, "Switch", typeof(ToggleGroup));
            var template = Ui.Prefab<SwitchItem>(typeof(HoverToggle));
            Ui.Set(template, "_textStyle", Ui.Get<Text>(template, "_caption").gameObject.AddComponent<ConditionalTextStyle>());
            Ui.Set(control, "_template", template);
            Ui.Wake(root);
            var good = control.AddItem(Ui.Text("Good", "Gut"), () => { });
            var bad = control.AddItem(Ui.Text("Bad", "Schlecht"), () => { });
            var toggles = control.Items.Select(i => i.GetComponent<Toggle>()).ToArray();
            // Runs a frame after the items are added and before any clicks.
            Engine.RunFrame();

            good.Select();
            PointerInput.Click(toggles[0].gameObject);
            // While the selection is locked, clicking the selected toggle leaves it on.
            var kept = toggles[0].isOn;
            control.UnlockSelection();
            PointerInput.Click(toggles[0].gameObject);
            // After unlocking, the same click switches it off.
            var released = !toggles[0].isOn;
            control.LockSelection();
            bad.Select();
            // With the selection locked again, selecting the second item and clicking it leaves it
            // on.
            PointerInput.Click(toggles[1].gameObject);

            Assert.Equal((true, true, true), (kept, released, toggles[1].isOn));
        }

        [Fact]
        public void APasswordFieldTakesTypedTextObscuredUntilRevealed()
        {
            var root = Ui.Start();
            var field = Ui.Add<TextInputField>(root, "Password");
            var input = Ui.Get<TextInputValue>(field, "_input").GetComponent<InputField>();
            var password = field.gameObject.AddComponent<ToggleInputPasswordButton>();
            Ui.Set(password, "_input", input);
            Engine.FillSerializedFields(field.gameObject);
            Ui.Wake(root);
            string reported = null;
            field.ValueChanged += value => reported = value;

            PointerInput.Type(input.gameObject, "secret");
            // The text component shows six asterisks for the six typed characters until Reveal is
            // called.
            var obscured = input.textComponent.text;
            password.Reveal();

            Assert.Equal(("secret", "secret", "******"), (field.Value, reported, obscured));
            // Reveal shows the plain text, hides the reveal button and shows the obscure button.
            Assert.Equal(("secret", false, true), (input.textComponent.text, Ui.Get<GameObject>(password, "_revealButton").activeSelf,
                                                   Ui.Get<GameObject>(password, "_obscureButton").activeSelf));
            field.Locked = true;
            // A locked field refuses typing, which Type reports by returning false.
            Assert.False(PointerInput.Type(input.gameObject, "other"));
        }

        [Fact]
        public void ASliderShowsItsValueInPercentWhileHovered()
        {
            var root = Ui.Start();
            var control = Ui.Add<SliderControl>(root, "Slider");
            Ui.Set(control, "_toolTipText", Ui.Add<TextMeshProUGUI>(control.transform, "ToolTip"));
            Ui.Wake(root);
            var canvas = Ui.Get<CanvasGroup>(control, "_canvas");

            control.GetComponent<Slider>().value = 0.42f;
            // The tooltip shows the value times 100, so 0.42 gives "42". Hovering raises the
            // canvas group's alpha to 1, and leaving drops it to 0.
            PointerInput.Hover(control.gameObject);
            var shown = canvas.alpha;
            PointerInput.Exit(control.gameObject);

            Assert.Equal(("42", 1f, 0f), (Ui.Get<TMP_Text>(control, "_toolTipText").text, shown, canvas.alpha));
        }

        [Fact]
        public void ASubMenuFadesInOverFourTenthsOfASecond()
        {
            var root = Ui.Start();
            var menu = Ui.Add<SubMenu>(root, "SubMenu");
            Ui.Wake(root);
            var group = menu.GetComponent<CanvasGroup>();

            menu.Show();
            Engine.RunFor(0.2f);
            // At 0.2 s, halfway through the 0.4 s fade, alpha must be between 0.35 and 0.65. After
            // 0.45 s in total it is 1 and the menu blocks raycasts.
            var halfway = group.alpha;
            Engine.RunFor(0.25f);

            Assert.InRange(halfway, 0.35f, 0.65f);
            Assert.Equal((1f, true), (group.alpha, group.blocksRaycasts));
        }

        [Fact]
        public void HotspotsOfAGroupReportTheirSelection()
        {
            var root = Ui.Start();
            var group = root.gameObject.AddComponent<ToggleGroup>();
            // Switch-off is allowed so that Deselect can leave the group with nothing selected.
            group.allowSwitchOff = true;
            var first = Ui.Add<Hotspot>(root, "First");
            var second = Ui.Add<Hotspot>(root, "Second");
            first.SetGroup(group);
            second.SetGroup(group);
            Ui.Wake(root);
            var events = new List<string>();
            first.Selected += s => events.Add("first " + s);
            second.Selected += s => events.Add("second " + s);

            first.Select();
            PointerInput.Click(second.gameObject);
            second.Deselect();

            // Clicking the second hotspot unselects the first before selecting the second, and
            // Deselect then reports the second as unselected.
            Assert.Equal(new[] { "first Selected", "first Unselected", "second Selected", "second Unselected" }, events);
        }

        [Fact]
        public void TranslatedMenuItemsFollowTheLanguage()
        {
            var root = Ui.Start();
            var generator = Ui.Add<TranslatedMenuItemGenerator>(root, "Menu");
            Ui.Set(generator, "_topic", "menu/");
            Ui.Wake(root);
            var translations = Ui.Get<Translations>(generator, "_translations");
            var container = Ui.Get<MenuItemContainer>(generator, "_container").transform;
            // Only active children count, so the list leaves out menu items the generator has
            // hidden.
            string[] Items() => container.OfType<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.GetComponent<Text>().text).ToArray();

            translations.SelectLanguage("de");
            // The German texts are read right after the language change, with no frame run.
            var german = Items();
            translations.SelectLanguage("en");
            // The switch back to English is read only after a frame has run.
            Engine.RunFrame();

            Assert.Equal(new[] { "Hilfe", "Über" }, german);
            Assert.Equal(new[] { "Help", "About" }, Items());
        }

        [Fact]
        public void NotificationsShowOneAfterAnotherEachForItsDuration()
        {
            var root = Ui.Start();
            var notifications = Ui.Add<Notifications>(root, "Notifications");
            Ui.Wake(root);
            var (label, message) = (Ui.Get<Text>(notifications, "_label"), Ui.Get<Text>(notifications, "_message"));

            notifications.Display(new Notification(Ui.Text("Saved", "Gespeichert"))
                                  { LabelText = Ui.Text("Done", "Fertig"), Duration = NotificationDuration.Short });
            notifications.Display(new Notification(Ui.Text("Failed", "Fehlgeschlagen")) { Duration = NotificationDuration.Persistent });
            var first = (label.text, message.text, message.gameObject.activeSelf);
            // After 4.1 s the short notification is over and the persistent one is shown. Thirty
            // more seconds leave it shown until the close button is clicked and a frame runs.
            Engine.RunFor(4.1f);
            var second = message.text;
            Engine.RunFor(30f);
            var persisting = message.gameObject.activeSelf;
            PointerInput.Click(Ui.Get<Button>(notifications, "_close").gameObject);
            Engine.RunFrame();

            Assert.Equal(("Done", "Saved", true), first);
            Assert.Equal(("Failed", true, false), (second, persisting, message.gameObject.activeSelf));
        }
    }
}
