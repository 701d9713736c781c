// The ALRAREL component library (004) on the Unity stand-in: builds a few components from their prefabs under one
// ALRAREL scheme, drives them as a pointer would (PointerInput), runs frames (Engine) and prints what changed.
using System;
using System.Collections.Generic;
using System.Linq;
using ALRAREL;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// Resources and prefab builders are registered first, so that the prefab lookups in Create and the
// later Resources.Load can find them.
ALRAREL_Prefabs.RegisterResources(Engine.RegisterResource, Engine.CreatePrefab);
var canvas = new GameObject("Canvas", typeof(RectTransform));
// The scheme component goes on the canvas that parents every component created below; the loop at
// the end switches it and reads their colours.
var scheme = canvas.AddComponent<ALRAREL.ALRAREL>();
// Gets the prefab named after the component type from the engine, instantiates a copy under the
// canvas and returns that copy's T component.
T Create<T>(Action<GameObject> build) where T : Component =>
    Object.Instantiate(Engine.CreatePrefab(typeof(T).Name, build), canvas.transform).GetComponent<T>();

var title = Create<ALRAREL_Text>(ALRAREL_Prefabs.Text);
title.SetText("Settings");
title.SetFont(FontType.HEADER1, FontColor.PRIMARY);
var button = Create<ALRAREL_Button>(ALRAREL_Prefabs.Button);
button.SetText("Save");
button.AddListener(() => Console.WriteLine("button 'Save': clicked"));
var toggle = Create<ALRAREL_ToggleButton>(ALRAREL_Prefabs.ToggleButton);
toggle.SetText("Sound");
toggle.AddListener(on => Console.WriteLine($"toggle button 'Sound': {(on ? "on" : "off")}"));
var checkbox = Create<ALRAREL_Checkbox>(ALRAREL_Prefabs.Checkbox);
checkbox.SetLabel("Remember me");
checkbox.AddListenerOnToggle(on => Console.WriteLine($"checkbox 'Remember me': {(on ? "checked" : "unchecked")}"));
var dropdown = Create<ALRAREL_Dropdown>(ALRAREL_Prefabs.Dropdown);
// The second argument makes the first option, 'Small', the initial choice.
dropdown.SetOptions(new List<string> { "Small", "Medium", "Large" }, 0);
dropdown.AddListenerOnChange(e => Console.WriteLine($"dropdown: '{e._text}' chosen (index {e._index})"));
var slider = Create<ALRAREL_Slider>(ALRAREL_Prefabs.Slider);
slider.SetShowValue(true);
slider.AddListener(v => Console.WriteLine($"slider: {v}"));
var tabs = Create<ALRAREL_TabBar>(ALRAREL_Prefabs.TabBar);
var pages = new[] { new GameObject("Overview"), new GameObject("Details") };
// Each page is paired with a tab labelled by its name, so a tab selection can be checked by which
// page is active.
tabs.SetTabs(pages.Select(p => new ALRAREL_TabButton.TabButtonInfo { label = p.name, gameObject = p }).ToList());
tabs.SetCurrentTab("Overview");
tabs.AddListener(label => Console.WriteLine($"tab bar: '{label}' selected"));
// A frame is run before the simulated clicks, so the input reaches components that have already
// had an update.
Engine.RunFrame();

PointerInput.Click(button.gameObject);
PointerInput.Click(toggle.gameObject);
PointerInput.Click(checkbox.gameObject);
// Clicks the dropdown's Input child, then runs a frame before the list under Input/Dropdown List
// is looked up.
PointerInput.Click(dropdown.transform.Find("Input").gameObject);
Engine.RunFrame();
var list = dropdown.transform.Find("Input/Dropdown List").GetComponentsInChildren<Toggle>();
Console.WriteLine($"dropdown list shows: {string.Join(", ", list.Select(i => i.GetComponentInChildren<TMP_Text>().text))}");
// Clicks the third toggle in the list; with the options set above in order, that is 'Large'.
PointerInput.Click(list[2].gameObject);
var field = slider.GetComponentInChildren<TMP_InputField>();
// The field is typed into first and the value set in code second, so the printed text shows which
// of the two the field ends up showing.
PointerInput.Type(field.gameObject, "0.25");
slider.SetValue(0.6f);
Console.WriteLine($"slider's input field shows '{field.text}'");
PointerInput.Click(tabs.GetComponentsInChildren<ALRAREL_TabButton>()[1].gameObject);
Console.WriteLine($"pages shown: {string.Join(", ", pages.Where(p => p.activeSelf).Select(p => p.name))}");
// Runs half a second of frames after the clicks.
Engine.RunFor(0.5f);

var table = Create<ALRAREL_Table>(ALRAREL_Prefabs.Table);
((RectTransform)table.transform).sizeDelta = new Vector2(600f, 300f);
// Each row's cells are the name and its length, so 'Tube' gives 4 and 'Detector' gives 8.
ITableRow Row(string name) => new TableRow(new List<ITableCell> { new TableCell(name), new TableCell(name.Length) }, null, true);
table.CreateTableGameObjects(new Table(new List<TableHeader> { new TableHeader("Part", ALRAREL_Table.CellType.TEXT),
    new TableHeader("Letters", ALRAREL_Table.CellType.TEXT) }, new List<ITableRow> { Row("Tube"), Row("Detector") }));
// Prints the first cell's text of the row whose checkbox changed.
table.AddListenerOnRowChecked((row, on) => Console.WriteLine($"table row '{row.GetCells()[0].GetValueText()}': {(on ? "checked" : "unchecked")}"));
var card = Create<ALRAREL_Card>(ALRAREL_Prefabs.Card);
card.SetTitle("Biplane X1");
card.SetHeaderIcon(Resources.Load<Sprite>("Icons/Info"));
var info = Create<ALRAREL_Text>(ALRAREL_Prefabs.Text);
info.SetText("Installed, version 1.0.0");
card.SetContent(info);
var open = Create<ALRAREL_Button>(ALRAREL_Prefabs.Button);
open.SetText("Open");
open.AddListener(() => Console.WriteLine("card button 'Open': clicked"));
card.GetFooterContainer().AddElement(open);
// Only the Scrollbar component of the created object is kept, for the size and value changes
// below.
var scrollbar = Create<ALRAREL_Scrollbar>(ALRAREL_Prefabs.Scrollbar).GetComponent<Scrollbar>();
// The cursor is made directly rather than from a prefab; the TEXT type given to the text's cursor
// field is what the hover below is checked against.
var cursor = new GameObject("Cursor", typeof(RectTransform), typeof(Image), typeof(ALRAREL_MouseCursor)).GetComponent<ALRAREL_MouseCursor>();
info.gameObject.AddComponent<ALRAREL_MouseCursorField>().SetCursorType(ALRAREL_MouseCursor.CursorType.TEXT);
Engine.RunFrame();

// Clicks the first checkbox found under the table's Scroll/Content, which fires the row-checked
// listener.
PointerInput.Click(table.transform.Find("Scroll/Content").GetComponentInChildren<ALRAREL_Checkbox>().gameObject);
Console.WriteLine($"card '{card.GetComponentInChildren<TMP_Text>().text}' shows '{info.GetComponent<TMP_Text>().text}'");
PointerInput.Click(open.gameObject);
// Alpha is read before size and value change, so the printed line shows it both before and after.
var scrollbarAlpha = scrollbar.GetComponent<CanvasGroup>().alpha;
// A handle size of 0.5 covers half the track, meaning content twice the view, as the printed line
// says.
scrollbar.size = 0.5f;
scrollbar.value = 0.3f;
Console.WriteLine($"scrollbar: alpha {scrollbarAlpha}, scrolled to {scrollbar.value} over twice the view: alpha {scrollbar.GetComponent<CanvasGroup>().alpha}");
// Hovering and then leaving the text shows the cursor type the field sets and the cursor that
// follows.
PointerInput.Hover(info.gameObject);
Console.WriteLine($"cursor over the card's text: {cursor.GetCurrentCursor()}");
PointerInput.Exit(info.gameObject);
Console.WriteLine($"cursor after leaving it: {cursor.GetCurrentCursor()}");

foreach (var dark in new[] { true, false })
{
    // Gets !dark, so false on the first pass and true on the second; each pass prints the colours
    // after the switch.
    scheme.ToggleScheme(!dark);
    Console.WriteLine($"scheme {scheme.GetScheme()}: title colour {title.GetComponent<TMP_Text>().color}, " +
                      $"slider track {slider.GetComponentInChildren<Slider>().GetComponentInChildren<Image>().color}, " +
                      $"scrollbar {scrollbar.GetComponent<Image>().color}");
}
