using System;
using System.Collections.Generic;
using System.Linq;
using ALRAREL;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace TrainingApp.Tests
{
    /// <summary>
    /// Job 36: the ALRAREL components (004) built from their prefabs under one ALRAREL scheme, driven as a pointer would.
    /// Every test fails on an error or exception logged while it runs.
    /// </summary>
    [Collection("Engine")]
    public class AlrarelComponentTests : IDisposable
    {
        private readonly GameObject _canvas;
        private readonly ALRAREL.ALRAREL _scheme;
        private readonly List<string> _errors = new List<string>();

        public AlrarelComponentTests()
        {
            Engine.Reset();
            Application.logMessageReceived += OnLog;
            ALRAREL_Prefabs.RegisterResources(Engine.RegisterResource, Engine.CreatePrefab);
            _canvas = new GameObject("Canvas", typeof(RectTransform));
            _scheme = _canvas.AddComponent<ALRAREL.ALRAREL>();
            _scheme.SetElements(new List<I_ALRAREL_Element>());
        }

        public void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            Assert.Empty(_errors);
        }

        private void OnLog(string message, string stackTrace, LogType type)
        {
            if (type == LogType.Error || type == LogType.Exception) _errors.Add(message);
        }

        private T Create<T>(Action<GameObject> build) where T : Component =>
            Object.Instantiate(Engine.CreatePrefab(typeof(T).Name, build), _canvas.transform).GetComponent<T>();

        // every graphic's colour and every selectable's normal colour below the component
        private static string Colours(Component component) =>
            string.Join(" ", component.GetComponentsInChildren<Graphic>(true).Select(g => g.color)
                .Concat(component.GetComponentsInChildren<Selectable>(true).Select(s => s.colors.normalColor)));

        [Fact]
        public void SchemeSwitchRecoloursEveryRegisteredElement()
        {
            var text = Create<ALRAREL_Text>(ALRAREL_Prefabs.Text);
            text.SetFont(FontType.BODY1, FontColor.PRIMARY);
            var button = Create<ALRAREL_Button>(ALRAREL_Prefabs.Button);
            button.SetColorType(ColorType.SECONDARY);
            var switcher = Create<ALRAREL_Switch>(ALRAREL_Prefabs.Switch);
            switcher.SetOptions(new List<string> { "A", "B" });
            var tabs = Create<ALRAREL_TabBar>(ALRAREL_Prefabs.TabBar);
            tabs.SetTabs(new List<ALRAREL_TabButton.TabButtonInfo> { new ALRAREL_TabButton.TabButtonInfo { label = "A" } });
            var elements = new Component[]
            {
                text, button, switcher, tabs, Create<ALRAREL_ToggleButton>(ALRAREL_Prefabs.ToggleButton),
                Create<ALRAREL_Checkbox>(ALRAREL_Prefabs.Checkbox), Create<ALRAREL_Dropdown>(ALRAREL_Prefabs.Dropdown),
                Create<ALRAREL_Slider>(ALRAREL_Prefabs.Slider), CreateTable().table
            };
            Engine.RunFrame();
            var light = elements.Select(Colours).ToList();

            _scheme.ToggleScheme(false);
            var dark = elements.Select(Colours).ToList();
            _scheme.ToggleScheme(true);
            var lightAgain = elements.Select(Colours).ToList();

            for (var i = 0; i < elements.Length; i++)
            {
                Assert.True(dark[i] != light[i], elements[i].name + " kept its light colours");
                Assert.True(lightAgain[i] != dark[i], elements[i].name + " kept its dark colours");
            }
        }

        [Fact]
        public void BadgeIconTakesItsNewTypesColour()
        {
            var badge = Create<ALRAREL_Badge>(go =>
            {
                new GameObject("Icon", typeof(RectTransform), typeof(Image), typeof(LayoutElement)).transform.SetParent(go.transform);
                var counter = new GameObject("Counter", typeof(RectTransform));
                counter.transform.SetParent(go.transform);
                ALRAREL_Prefabs.Text(counter);
                go.AddComponent<LayoutElement>();
                go.AddComponent<ALRAREL_Badge>();
            });
            Engine.RunFrame();
            var icon = badge.transform.GetChild(0).GetComponent<Image>();
            Assert.Equal(Colors.UI0_Light, icon.color);

            badge.SetBadgeType(ALRAREL_Badge.Type.ERROR);

            Assert.Equal(Color.white, icon.color);
        }

        [Fact]
        public void ButtonClickInvokesItsListenersUnlessDisabled()
        {
            var button = Create<ALRAREL_Button>(ALRAREL_Prefabs.Button);
            var clicks = 0;
            button.AddListener(() => clicks++);
            Engine.RunFrame();

            PointerInput.Click(button.gameObject);
            button.SetDisabled(true);
            PointerInput.Click(button.gameObject);

            Assert.Equal(1, clicks);
        }

        [Fact]
        public void ButtonHeldPastItsHoldTimeActivates()
        {
            var button = Create<ALRAREL_Button>(ALRAREL_Prefabs.Button);
            button._holdActivateTimeInSec = 0.5f;
            var clicks = 0;
            button.AddListener(() => clicks++);
            Engine.RunFrame();
            var centre = PointerInput.ScreenPosition(button.gameObject);

            PointerInput.Drag(button.gameObject, centre, centre, holdSeconds: 0.4f);
            Assert.Equal(0, clicks);
            PointerInput.Drag(button.gameObject, centre, centre, holdSeconds: 0.6f);
            Assert.Equal(1, clicks);
        }

        [Fact]
        public void ToggleButtonClickTogglesAndSlidesItsDot()
        {
            var toggle = Create<ALRAREL_ToggleButton>(ALRAREL_Prefabs.ToggleButton);
            var values = new List<bool>();
            toggle.AddListener(values.Add);
            Engine.RunFor(0.5f);
            var dot = toggle.transform.GetChild(0).GetChild(0).GetChild(0);
            var off = dot.localPosition.x;

            PointerInput.Click(toggle.gameObject);
            Engine.RunFor(0.5f);

            Assert.Equal(new[] { true }, values);
            Assert.True(toggle.GetValue());
            Assert.Equal(off + 20f, dot.localPosition.x, 3);
        }

        [Fact]
        public void SwitchClickSelectsOneOption()
        {
            var switcher = Create<ALRAREL_Switch>(ALRAREL_Prefabs.Switch);
            switcher.SetOptions(new List<string> { "A", "B", "C" });
            var changes = new List<string>();
            switcher.AddListener((index, label) => changes.Add(index + label));
            Engine.RunFrame();
            var options = switcher.GetComponentsInChildren<Toggle>();

            PointerInput.Click(options[1].gameObject);

            Assert.Equal(new[] { "1B" }, changes);
            Assert.Equal(1, switcher.GetValue());
            Assert.Equal(new[] { false, true, false }, options.Select(o => o.isOn));
        }

        [Fact]
        public void CheckboxShowsCheckedAndIndeterminate()
        {
            var checkbox = Create<ALRAREL_Checkbox>(ALRAREL_Prefabs.Checkbox);
            var values = new List<bool>();
            checkbox.AddListenerOnToggle(values.Add);
            Engine.RunFrame();
            var icon = checkbox.transform.GetChild(0).GetChild(0).GetComponent<Image>();
            Assert.False(icon.gameObject.activeSelf);

            PointerInput.Click(checkbox.gameObject);
            Assert.Equal(new[] { true }, values);
            Assert.True(checkbox.IsChecked());
            Assert.Equal("Checkmark_32x32px_96dpi", icon.sprite.name);

            checkbox.SetIndeterminate(true);
            Assert.Equal("Minus_32x32px_96dpi", icon.sprite.name);
            Assert.True(icon.gameObject.activeSelf);
        }

        [Fact]
        public void DropdownListsItsOptionsAndTakesTheClickedOne()
        {
            var dropdown = Create<ALRAREL_Dropdown>(ALRAREL_Prefabs.Dropdown);
            dropdown.SetOptions(new List<string> { "One", "Two", "Three" });
            var chosen = new List<string>();
            dropdown.AddListenerOnChange(e => chosen.Add(e._index + e._text));
            Engine.RunFrame();

            PointerInput.Click(dropdown.transform.Find("Input").gameObject);
            Engine.RunFrame();
            var items = dropdown.GetComponentsInChildren<Toggle>().Where(t => t.name.StartsWith("Item ")).ToList();
            Assert.Equal(new[] { "One", "Two", "Three" }, items.Select(i => i.GetComponentInChildren<TMP_Text>().text));
            PointerInput.Click(items[2].gameObject);

            Assert.Equal(new[] { "2Three" }, chosen);
            Assert.Equal("Three", dropdown.GetStringValue());
            Engine.RunFrame();
            Assert.DoesNotContain(dropdown.GetComponentsInChildren<Toggle>(), t => t.name.StartsWith("Item "));
        }

        [Fact]
        public void SliderAndItsInputFieldFollowEachOther()
        {
            var slider = Create<ALRAREL_Slider>(ALRAREL_Prefabs.Slider);
            slider.SetShowValue(true);
            var values = new List<float>();
            slider.AddListener(values.Add);
            Engine.RunFrame();
            var field = slider.GetComponentInChildren<TMP_InputField>();

            PointerInput.Type(field.gameObject, "0.75");
            Assert.Equal(0.75f, slider.GetValue());
            Assert.Equal(new[] { 0.75f }, values);

            slider.SetValue(0.4f);
            Assert.Equal("0.4", field.text);
        }

        [Fact]
        public void TabBarShowsTheSelectedTabsContent()
        {
            var tabs = Create<ALRAREL_TabBar>(ALRAREL_Prefabs.TabBar);
            var contents = new[] { new GameObject("A content"), new GameObject("B content") };
            tabs.SetTabs(contents.Select(c => new ALRAREL_TabButton.TabButtonInfo { label = c.name[..1], gameObject = c }).ToList());
            tabs.SetCurrentTab("A");
            var selected = new List<string>();
            tabs.AddListener(selected.Add);
            Engine.RunFrame();
            Assert.Equal(new[] { true, false }, contents.Select(c => c.activeSelf));

            PointerInput.Click(tabs.GetComponentsInChildren<ALRAREL_TabButton>()[1].gameObject);

            Assert.Equal(new[] { "B" }, selected);
            Assert.Equal("B", tabs.GetSelectedTabLabel());
            Assert.Equal(new[] { false, true }, contents.Select(c => c.activeSelf));
        }

        [Fact]
        public void TableHeaderCheckboxChecksEveryRow()
        {
            var (table, rows) = CreateTable();
            Engine.RunFrame();

            PointerInput.Click(HeaderCheckbox(table).gameObject);

            Assert.All(RowCheckboxes(rows), c => Assert.True(c.IsChecked()));
            PointerInput.Click(HeaderCheckbox(table).gameObject);
            Assert.All(RowCheckboxes(rows), c => Assert.False(c.IsChecked()));
        }

        [Fact]
        public void TableParentRowFollowsItsCheckedChildren()
        {
            var (table, rows) = CreateTable();
            var checkedRows = new List<string>();
            table.AddListenerOnRowChecked((row, on) => checkedRows.Add(row.GetCells()[0].GetValueText() + on));
            Engine.RunFrame();
            var boxes = RowCheckboxes(rows);
            var parentIcon = boxes[1].transform.GetChild(0).GetChild(0).GetComponent<Image>();

            PointerInput.Click(boxes[2].gameObject);
            Assert.True(boxes[1].IsChecked());
            Assert.Equal("Minus_32x32px_96dpi", parentIcon.sprite.name);

            PointerInput.Click(boxes[3].gameObject);
            Assert.Equal("Checkmark_32x32px_96dpi", parentIcon.sprite.name);
            Assert.Equal(new[] { "child 1True", "child 2True" }, checkedRows);
        }

        [Fact]
        public void TableParentRowCollapsesItsChildren()
        {
            var (_, rows) = CreateTable();
            Engine.RunFrame();
            var collapse = rows.GetChild(1).Find("Cell/collapseButton").gameObject;

            PointerInput.Click(collapse);
            Assert.Equal(new[] { true, true, false, false }, Rows(rows).Select(r => r.gameObject.activeSelf));
            PointerInput.Click(collapse);
            Assert.All(Rows(rows), r => Assert.True(r.gameObject.activeSelf));
        }

        // rows "first" and "parent" (children "child 1", "child 2"), all with checkboxes; returns the rows' container
        private (ALRAREL_Table table, Transform rows) CreateTable()
        {
            var table = Create<ALRAREL_Table>(ALRAREL_Prefabs.Table);
            ((RectTransform)table.transform).sizeDelta = new Vector2(600f, 300f);
            ITableRow Row(string name, params ITableRow[] children) =>
                new TableRow(new List<ITableCell> { new TableCell(name), new TableCell(name.Length) }, children.ToList(), true);
            var header = new List<TableHeader> { new TableHeader("Name", ALRAREL_Table.CellType.TEXT), new TableHeader("Length", ALRAREL_Table.CellType.TEXT) };
            table.CreateTableGameObjects(new Table(header, new List<ITableRow> { Row("first"), Row("parent", Row("child 1"), Row("child 2")) }));
            return (table, table.transform.Find("Scroll/Content"));
        }

        private static IEnumerable<Transform> Rows(Transform rows) => rows.Cast<Transform>();

        private static List<ALRAREL_Checkbox> RowCheckboxes(Transform rows) =>
            Rows(rows).Select(r => r.GetComponentInChildren<ALRAREL_Checkbox>(true)).ToList();

        private static ALRAREL_Checkbox HeaderCheckbox(ALRAREL_Table table) =>
            table.transform.GetChild(0).GetComponentInChildren<ALRAREL_Checkbox>();
    }
}
