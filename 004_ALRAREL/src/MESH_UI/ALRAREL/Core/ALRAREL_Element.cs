using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace ALRAREL
{
    // NOT_SET: before SetupUI; SETUP: components looked up; SET: values may be applied (InitializeUI and after).
    public enum UIState
    {
        NOT_SET,
        SETUP,
        SET
    }

    /// <summary>
    /// Base of the ALRAREL components: Awake looks the components up (SetupUI), Start applies the values
    /// (InitializeUI) and registers the element with the ALRAREL scheme, which recolours it on every scheme change.
    /// </summary>
    public abstract class ALRAREL_Element : MonoBehaviour, I_ALRAREL_Element, IPointerEnterHandler, IPointerExitHandler
    {
        internal UIState _uiState = UIState.NOT_SET;
        private ALRAREL_ToolTip.Info _toolTipInfo;
        private readonly UnityEvent _onPointerEnter = new UnityEvent();
        private readonly UnityEvent _onPointerExit = new UnityEvent();

        public abstract void SetupUI();
        public abstract void InitializeUI();

        public void Awake() => Enable(true);

        // Sets the element up once (the editor's scheme update calls this for elements Unity has not awoken) and enables or disables it.
        public void Enable(bool enable)
        {
            if (enable && _uiState == UIState.NOT_SET)
            {
                SetupUI();
                _uiState = UIState.SETUP;
            }
            enabled = enable;
        }

        public void Start()
        {
            _uiState = UIState.SET;
            InitializeUI();
            var alrarel = ALRAREL._instance;
            if (alrarel != null) alrarel.Register(this);
            SetFonts();
            SetColors(alrarel != null ? alrarel.GetScheme() : SchemeType.DARK);
        }

        public void OnDestroy()
        {
            if (ALRAREL._instance != null) ALRAREL._instance.Unregister(this);
        }

        public virtual void SetColors(SchemeType scheme) { }
        public virtual void SetFonts() { }

        // The editor's inspector changed the serialized values: apply them again.
        public virtual void OnInspectorUpdate()
        {
            if (_uiState == UIState.SET) InitializeUI();
        }

        public void SetActive(bool active) => gameObject.SetActive(active);
        public bool IsActive() => gameObject.activeSelf;
        public GameObject GetGameObject() => gameObject;
        public Transform GetTransform() => transform;

        public void SetToolTipInfo(ALRAREL_ToolTip.Info info) => _toolTipInfo = info;

        public virtual void SetToolTip(string text, string title = "", Sprite sprite = null,
            ALRAREL_ToolTip.Position position = ALRAREL_ToolTip.Position.BOTTOM, bool? delay = null) =>
            SetToolTipInfo(new ALRAREL_ToolTip.Info { _text = text, _title = title, _sprite = sprite, _position = position, _delay = delay });

        public void AddListenerToPointerEnter(UnityAction actionEnter) => _onPointerEnter.AddListener(actionEnter);
        public void AddListenerToPointerExit(UnityAction actionExit) => _onPointerExit.AddListener(actionExit);

        public virtual void RemoveAllListeners()
        {
            _onPointerEnter.RemoveAllListeners();
            _onPointerExit.RemoveAllListeners();
        }

        public virtual void OnPointerEnter(PointerEventData eventData) => _onPointerEnter.Invoke();
        public virtual void OnPointerExit(PointerEventData eventData) => _onPointerExit.Invoke();

        // InitializeUI again on the next frame (after the editor changed a value).
        protected void UpdateNextFrame()
        {
            if (isActiveAndEnabled) StartCoroutine(DoNextFrame(InitializeUI));
        }

        protected IEnumerator DoNextFrame(Action action)
        {
            yield return null;
            action();
        }
    }
}
