using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace ALRAREL
{
    /// <summary>
    /// # ALRAREL_TabButton
    /// Tab button for the ALRAREL_TabMenu.
    /// </summary>
    public class ALRAREL_TabButton : ALRAREL_Element, I_ALRAREL_TabButton
    {
        #region VARIABLES

        /// <summary>
        /// Tab button information type.
        /// </summary>
        [Serializable]
        public struct TabButtonInfo
        {
            /// <summary>
            /// GameObject to show/hide upon selecting.
            /// </summary>
            public GameObject gameObject;
            /// <summary>
            /// Tab button label text.
            /// </summary>
            public string label;
            /// <summary>
            /// Tab button icon (sprite graphic).
            /// </summary>
            public Sprite sprite;
            /// <summary>
            /// Is the tab button disabled or not.
            /// </summary>
            public bool disabled;
        };

        /// <summary>
        /// Tab button information pair.
        /// </summary>
        public TabButtonInfo _info;

        /// <summary>
        /// Tab button alignment within the tab menu.
        /// </summary>
        [SerializeField] private TextAlignmentOptions _alignment = TextAlignmentOptions.Center;
        /// <summary>
        /// Tab button width value (Default = 72px).
        /// </summary>
        [SerializeField] private float _width = 72.0f;
        /// <summary>
        /// Tab button height value (Default = 56px).
        /// </summary>
        private float _height = 56.0f;
        /// <summary>
        /// If tab button is currently on or off (selected).
        /// </summary>
        [SerializeField] private bool _isOn;
        /// <summary>
        /// Is tab button disabled or not.
        /// </summary>
        [SerializeField] private bool _disabled;
        /// <summary>
        /// Element toggle group.
        /// </summary>
        [SerializeField] private ToggleGroup _toggleGroup;
        /// <summary>
        /// Tab button toggled event.
        /// </summary>
        [SerializeField] private Events.UnityEventBool _toggledEvent = new Events.UnityEventBool();

        /// <summary>
        /// GameObject content container to show/hide on toggled state change.
        /// </summary>
        private GameObject _contentGameObject;
        /// <summary>
        /// Button label portion.
        /// </summary>
        internal ALRAREL_Text _label;
        /// <summary>
        /// Bottom line portion.
        /// </summary>
        private Image _bottomLine;
        /// <summary>
        /// Tab button label selected colors.
        /// </summary>
        private ColorBlock _tabColorsSelected;
        /// <summary>
        /// Tab button label unselected colors.
        /// </summary>
        private ColorBlock _tabColorsUnselected;
        /// <summary>
        /// Bottom line active color.
        /// </summary>
        private Color _lineActiveColor;
        /// <summary>
        /// Bottom line inactive color.
        /// </summary>
        private Color _lineInactiveColor;
        /// <summary>
        /// ALRAREL_TabButton used toggle object.
        /// </summary>
        private Toggle _toggle;
        /// <summary>
        /// Container element layout (width constraint).  
        /// </summary>
        private LayoutElement _textLayoutElement;

        #endregion // VARIABLES

        #region METHODS

        /// <summary>
        /// Setup the tab button UI values.
        /// The order of these setup methods does matter,
        /// so get a list of all elements first.
        /// </summary>
        public override void SetupUI()
        {
            // Set the tab size
            var rt = gameObject.GetComponent<RectTransform>();
            // The RectTransform width is set only here. SetWidth later resizes the bottom line
            // only.
            rt.SetWidth(_width);

            // Cache button UI elements
            _label = gameObject.GetComponentInChildren<ALRAREL_Text>(true);
            // The bottom line is taken as the last Image found among this object and its children,
            // including inactive ones. It must stay the last Image in hierarchy order.
            _bottomLine = gameObject.GetComponentsInChildren<Image>(true).Last();
            _toggle = gameObject.GetOrAddComponent<Toggle>();
            // The label text is the toggle's target graphic, so the ColorBlock tints the text.
            _toggle.targetGraphic = _label._textComponent;
            // Child 0 should carry a LayoutElement. If it does not, SetHeight only stores the
            // value.
            _textLayoutElement = transform.GetChild(0).GetComponent<LayoutElement>();
            _label.SetWrapping(false);
            _label.SetOverflow(TextOverflowModes.Overflow);

            // Listeners are cleared first so running SetupUI again does not register a second
            // callback.
            _toggle.onValueChanged.RemoveAllListeners();
            _toggle.onValueChanged.AddListener(enabled =>
            {
                OnValueChanged(enabled);
            });
        }

        /// <summary>
        /// Initialize UI elements of the tab btn.
        /// </summary>
        public override void InitializeUI()
        {
            // A toggle group assigned in the inspector is attached once the toggle exists.
            if(_toggleGroup != null)
            {
                SetToggleGroup(_toggleGroup);
            }

            // The initial state is set without notification, so neither OnValueChanged nor
            // _toggledEvent runs here.
            SetToggled(_isOn, true);
            // SetInfo copies _info.disabled into _disabled. The next line therefore applies the
            // info's disabled flag, not the separately serialized one.
            SetInfo(_info);
            SetDisabled(_disabled);

            // Configurables
            SetAlignment(_alignment);
            SetHeight(_height);
            SetWidth(_width);
            // Because the toggle callback was skipped, this applies colors and content visibility
            // for the initial state.
            UpdateContent();
            // This only marks the layout for rebuild. The layout updates on the next layout pass,
            // not immediately.
            LayoutRebuilder.MarkLayoutForRebuild(GetComponent<RectTransform>());
        }

        /// <summary>
        /// Unity's OnValidate callback.
        /// </summary>
        private void OnValidate()
        {
            // Update changes next frame
            UpdateNextFrame();
        }

        /// <summary>
        /// Return the label text.
        /// </summary>
        public string GetLabel()
        {
            // Before SetupUI the label is not cached, so the text from _info is returned instead.
            if(_label != null)
            {
                return _label.GetText();
            }

            return _info.label;
        }

        /// <summary>
        /// Update the colors of the tab button UI element.
        /// </summary>
        /// <param name="scheme"> Element color scheme, either LIGHT or DARK. </param>
        public override void SetColors(SchemeType scheme)
        {
            // SetTabColors reads these cached blocks and colors. Until SetColors runs they hold
            // default values.
            _tabColorsSelected = GetTabButtonLabelColors(scheme, true);
            _tabColorsUnselected = GetTabButtonLabelColors(scheme, false);
            _lineActiveColor = scheme == SchemeType.LIGHT ? Colors.UI2_Light : Colors.UI2_Dark;
            _lineActiveColor.a = Colors.Opacity1;
            _lineInactiveColor = scheme == SchemeType.LIGHT ? Colors.UI1_Light : Colors.UI1_Dark;
            _lineInactiveColor.a = Colors.Opacity6;

            // _toggle and _label are both assigned in SetupUI, so a non-null toggle implies the
            // label is cached.
            if (_toggle != null)
            {
                _label.SetColors(scheme);
                SetTabColors(_isOn);
            }
        }

        public override void RemoveAllListeners()
        {
            base.RemoveAllListeners();
            _toggledEvent.RemoveAllListeners();
        }

        /// <summary>
        /// Add a listener to the toggled event sub-list.
        /// </summary>
        /// <param name="action"> Action to invoke when toggled. </param> 
        public void AddListener(UnityAction<bool> action)
        {
            Ensure.ArgumentNotNull(action, nameof(action));
            _toggledEvent.AddListener(action);
        }

        /// <summary>
        /// Set the tab button information.
        /// </summary>
        /// <param name="info"> Tab button information, see TabButtonInfo. </param>
        public void SetInfo(TabButtonInfo info)
        {
            // TabButtonInfo is a struct, so _info holds its own copy of the caller's value.
            _info = info;

            // has it been initialized
            if (_label != null)
            {
                _label.SetText(info.label);
                // Only an empty label hides the label object. Any other text, including null,
                // leaves it active.
                _label.SetActive(info.label != "");
            }
            _contentGameObject = info.gameObject;
            // Only the flag is stored here. Toggle interactability changes through SetDisabled.
            _disabled = info.disabled;
        }

        /// <summary>
        /// Set the tab button width value.
        /// </summary>
        /// <param name="pixels"> Width value in pixels (px). </param>
        public void SetWidth(float pixels)
        {
            _width = pixels;

            if (_bottomLine != null)
            {
                _bottomLine.GetComponent<RectTransform>().SetWidth(pixels);
            }
        }

        /// <summary>
        /// Call when tab button value changes.
        /// </summary>
        /// <param name="enabled"> Is the button enabled or not. </param>
        public void OnValueChanged(bool enabled)
        {
            // This runs for both on and off changes and forwards the new state to _toggledEvent
            // after the content is shown or hidden.
            _isOn = enabled;
            UpdateContent();
            _toggledEvent.Invoke(enabled);
        }

        /// <summary>
        /// Set the tab button selected state as on or off.
        /// </summary>
        /// <param name="enabled"> On or off state, selected or not. </param>
        /// <param name="ignoreListeners"> If we should notify
        /// sub-listeners. </param>
        public void SetToggled(bool enabled, bool ignoreListeners = false)
        {
            _isOn = enabled;

            if (_toggle != null)
            {
                if(ignoreListeners)
                {
                    // The group and the visuals are updated without invoking OnValueChanged, so
                    // the content object and colors stay as they were until UpdateContent runs.
                    _toggle.SetIsOnWithoutNotify(enabled);
                }
                else
                {
                    // Setting isOn raises onValueChanged, which runs OnValueChanged and
                    // _toggledEvent.
                    _toggle.isOn = enabled;
                }
            }
        }

        /// <summary>
        /// Callback for updating tab button UI values.
        /// </summary>
        protected virtual void UpdateContent()
        {
            if(_toggle != null)
            {
                SetTabColors(_isOn);
            }

            // Show contents if we are enabled
            if (_contentGameObject != null)
            {
                // The content object is active only while this tab is selected.
                _contentGameObject.SetActive(_isOn);
            }
        }

        /// <summary>
        /// Set the tab button overlay information.
        /// </summary>
        /// <param name="selected"> What colors to use,
        /// selected or unselected. </param>
        private void SetTabColors(bool selected)
        {
            // Return: Toggle not yet initialized
            if (_toggle == null)
            {
                return;
            }

            // Configure toggle colors
            _toggle.colors = selected ? _tabColorsSelected : _tabColorsUnselected;

            // Configure label color
            if(_disabled)
            {
                _label.SetFont(FontType.TITLE1, FontColor.DISABLED);
            }
            else
            {
                if(selected)
                {
                    _label.SetFont(FontType.TITLE1, FontColor.PRIMARY);
                }
                else
                {
                    _label.SetFont(FontType.TITLE1, FontColor.SECONDARY);
                }
            }
            _label.SetWrapping(false);
            _label.SetOverflow(TextOverflowModes.Overflow);

            // Configure divider color
            _bottomLine.color = selected ? _lineActiveColor : _lineInactiveColor;
        }

        /// <summary>
        /// Set if the button is disabled or not.
        /// </summary>
        /// <param name="disabled"> Disabled state. </param>
        public void SetDisabled(bool disabled)
        {
            _disabled = disabled;

            // _info is kept in sync so a later SetInfo(_info), as in InitializeUI, keeps this
            // state.
            _info.disabled = disabled;

            if (_toggle != null)
            {
                _toggle.interactable = !disabled;
                SetTabColors(_isOn);
            }
        }

        /// <summary>
        /// Set the GameObject to display when selected.
        /// </summary>
        /// <param name="gameObject"> Content GameObject. </param>
        internal void SetContentGameObject(GameObject gameObject)
        {
            _contentGameObject = gameObject;
        }

        /// <summary>
        /// Return if the tab button is disabled or not.
        /// </summary>
        public bool IsDisabled()
        {
            return _disabled;
        }

        /// <summary>
        /// Short description of the text in the tab.
        /// </summary>
        /// <returns> Tooltip text. </returns>
        public string GetShortDescriptionText()
        {
            return _label.GetText();
        }

        #region STATIC

        /// <summary>
        /// Return a tab button label text color scheme.
        /// </summary>
        /// <param name="scheme"> LIGHT / DARK </param>
        /// <param name="toggled"> If the tab button is selected or not. </param>
        public static ColorBlock GetTabButtonLabelColors(SchemeType scheme, bool toggled)
        {
            var tabColors = new ColorBlock();

            // Text color
            var baseTextDark = scheme == SchemeType.LIGHT ? Color.black : Color.white;
            var color1 = baseTextDark;
            var color2 = baseTextDark;

            // Unselected text uses Opacity2 and selected text Opacity1. Hover uses Opacity1 in
            // both states.
            color1.a = toggled ? Colors.Opacity1 : Colors.Opacity2;
            color2.a = Colors.Opacity1;

            tabColors.normalColor = color1;
            tabColors.pressedColor = color1;
            tabColors.selectedColor = color1;
            tabColors.highlightedColor = color2;
            // The disabled color comes from the shared font colors, so it matches disabled labels
            // elsewhere.
            tabColors.disabledColor = ALRAREL_Text.GetFontColor(FontColor.DISABLED, scheme);

            // Normal Colors
            tabColors.colorMultiplier = 1.0f;
            tabColors.fadeDuration = Motion.GetDurationInSecs(Durations.FAST);

            return tabColors;
        }

        #endregion // STATIC

        /// <summary>
        /// Configure to vertical or horizontal layout type.
        /// </summary>
        /// <param name="vertical"> Use vertical configuration. </param>
        /// <param name="width"> For vertical mode, the width in pixels. </param>
        internal void SetVertical(bool vertical, float width)
        {
            var layout = GetComponent<LayoutGroup>();

            // In play mode Destroy is deferred. The wait lets the old layout group disappear
            // before GetOrAddComponent looks for one. Outside play mode DestroyImmediate removes
            // it at once.
            if (Application.isPlaying)
            {
                Destroy(layout);
                // A coroutine can only start on an active object, and it resumes after the next
                // fixed-update step.
                StartCoroutine(WaitForFixedUpdate(() => SwitchLayout(vertical, width)));
            }
            else
            {
                DestroyImmediate(layout);
                SwitchLayout(vertical, width);
            }
        }

        /// <summary>
        /// Wait one frame.
        /// </summary>
        /// <param name="actionAfterUpdate"> Action to call after wait. </param>
        /// <returns> Coroutine IEnumerator. </returns>
        private IEnumerator WaitForFixedUpdate(Action actionAfterUpdate)
        {
            yield return new WaitForFixedUpdate();
            actionAfterUpdate();
        }
        
        /// <summary>
        /// Switch layout groups based on vertical or not.
        /// </summary>
        /// <param name="vertical"> Use vertical configuration. </param>
        /// <param name="width"> For vertical mode, the width in pixels. </param>
        private void SwitchLayout(bool vertical, float width)
        {
            // In a vertical menu the button lays its own children out horizontally with a fixed
            // text width. In a horizontal menu it stacks them vertically.
            if (vertical)
            {
                // Update container layout
                var layoutGroup = gameObject.GetOrAddComponent<HorizontalLayoutGroup>();
                layoutGroup.childControlHeight = true;
                layoutGroup.childControlWidth = true;

                // Update text contstraints
                var layoutElement = transform.GetChild(0).gameObject.GetOrAddComponent<LayoutElement>();
                // Minimum and preferred width are both set so the layout cannot shrink the text
                // column below the given width.
                layoutElement.minWidth = width;
                layoutElement.preferredWidth = width;
            }
            else
            {
                // Update container layout
                var layoutGroup = gameObject.GetOrAddComponent<VerticalLayoutGroup>();
                layoutGroup.childControlWidth = true;
                layoutGroup.childControlHeight = true;
            }
        }

        /// <summary>
        /// Return if the tab button is selected or not.
        /// </summary>
        public bool IsSelected()
        {
            return _isOn;
        }

        /// <summary>
        /// Set the tab button label text alignment type.
        /// </summary>
        /// <param name="alignment"> Text alignment type, as
        /// UnityEngine.UI.TMPro.TextAlignmentOptions. </param>
        public void SetAlignment(TextAlignmentOptions alignment)
        {
            _alignment = alignment;

            if(_label != null)
            {
                _label.SetAlignment(alignment);
            }
        }

        /// <summary>
        /// Set a tab button toggle group.
        /// </summary>
        /// <param name="group"> Toggle group. </param>
        public void SetToggleGroup(ToggleGroup group)
        {
            Ensure.ArgumentNotNull(group, nameof(group));

            // The group is stored so InitializeUI can attach it if the toggle does not exist yet.
            _toggleGroup = group;

            if(_toggle != null)
            {
                _toggle.group = _toggleGroup;
            }
        }

        /// <summary>
        /// Set the tab button height value.
        /// </summary>
        /// <param name="height"> Height value in pixels (px). </param>
        public void SetHeight(float height)
        {
            _height = height;
            if (_textLayoutElement != null)
            {
                // Height goes to the text container's preferred height, not to the RectTransform.
                _textLayoutElement.preferredHeight = height;
            }
        }

        #endregion // METHODS
    }
}
