// Stand-in for ActionBasedControllerManager, the XR Interaction Toolkit starter sample's controller state machine (global
// namespace, as in the sample): Select state (base controller object active, teleport object inactive) is entered on
// Start; teleportModeActivate performed enters Teleport (teleport object active, base inactive), its cancel or
// teleportModeCancel performed goes back to Select; a selection made by the base controller's interactor enters Interact
// until it ends. Each state raises onEnter/onExit with its id and tells whether it is the current one (enabled).
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.XR.Interaction.Toolkit;

public class ActionBasedControllerManager : MonoBehaviour
{
    public enum StateId { None, SelectState, TeleportState, InteractState }

    [Serializable] public class StateEnterEvent : UnityEvent<StateId> { }
    [Serializable] public class StateExitEvent : UnityEvent<StateId> { }

    [Serializable]
    public class ControllerState
    {
        [SerializeField] private StateId m_Id;
        [SerializeField] private StateEnterEvent m_OnEnter = new StateEnterEvent();
        [SerializeField] private StateExitEvent m_OnExit = new StateExitEvent();

        public ControllerState() { }
        public ControllerState(StateId id) { m_Id = id; }

        public StateId id => m_Id;
        public bool enabled { get; internal set; }
        public StateEnterEvent onEnter => m_OnEnter;
        public StateExitEvent onExit => m_OnExit;
    }

    [SerializeField] private GameObject m_BaseControllerGameObject;
    [SerializeField] private GameObject m_TeleportControllerGameObject;
    [SerializeField] private InputActionReference m_TeleportModeActivate;
    [SerializeField] private InputActionReference m_TeleportModeCancel;
    [SerializeField] private ControllerState m_SelectState = new ControllerState(StateId.SelectState);
    [SerializeField] private ControllerState m_TeleportState = new ControllerState(StateId.TeleportState);
    [SerializeField] private ControllerState m_InteractState = new ControllerState(StateId.InteractState);

    private ControllerState m_Current;
    private XRBaseInteractor m_WatchedInteractor;

    public GameObject baseControllerGameObject
    {
        get => m_BaseControllerGameObject;
        set
        {
            m_BaseControllerGameObject = value;
            WatchBaseInteractor();
            if (m_Current != null) ApplyObjects(m_Current);
        }
    }

    public GameObject teleportControllerGameObject { get => m_TeleportControllerGameObject; set => m_TeleportControllerGameObject = value; }
    public InputActionReference teleportModeActivate { get => m_TeleportModeActivate; set => m_TeleportModeActivate = value; }
    public ControllerState selectState => m_SelectState;
    public ControllerState teleportState => m_TeleportState;
    public ControllerState interactState => m_InteractState;

    protected void OnEnable()
    {
        var activate = m_TeleportModeActivate != null ? m_TeleportModeActivate.action : null;
        var cancel = m_TeleportModeCancel != null ? m_TeleportModeCancel.action : null;
        if (activate != null)
        {
            activate.performed += OnTeleportActivate;
            activate.canceled += OnTeleportCancel;
        }
        if (cancel != null) cancel.performed += OnTeleportCancel;
        WatchBaseInteractor();
    }

    protected void OnDisable()
    {
        var activate = m_TeleportModeActivate != null ? m_TeleportModeActivate.action : null;
        var cancel = m_TeleportModeCancel != null ? m_TeleportModeCancel.action : null;
        if (activate != null)
        {
            activate.performed -= OnTeleportActivate;
            activate.canceled -= OnTeleportCancel;
        }
        if (cancel != null) cancel.performed -= OnTeleportCancel;
        Watch(null);
    }

    protected void Start() => TransitionTo(m_SelectState);

    private void OnTeleportActivate(InputAction.CallbackContext context)
    {
        if (m_Current != m_InteractState) TransitionTo(m_TeleportState);
    }

    private void OnTeleportCancel(InputAction.CallbackContext context)
    {
        if (m_Current == m_TeleportState) TransitionTo(m_SelectState);
    }

    private void OnSelectEntered(SelectEnterEventArgs args) => TransitionTo(m_InteractState);

    private void OnSelectExited(SelectExitEventArgs args)
    {
        if (m_Current == m_InteractState) TransitionTo(m_SelectState);
    }

    private void WatchBaseInteractor() =>
        Watch(isActiveAndEnabled && m_BaseControllerGameObject != null ? m_BaseControllerGameObject.GetComponent<XRBaseInteractor>() : null);

    private void Watch(XRBaseInteractor interactor)
    {
        if (m_WatchedInteractor != null)
        {
            m_WatchedInteractor.selectEntered.RemoveListener(OnSelectEntered);
            m_WatchedInteractor.selectExited.RemoveListener(OnSelectExited);
        }
        m_WatchedInteractor = interactor;
        if (interactor == null) return;
        interactor.selectEntered.AddListener(OnSelectEntered);
        interactor.selectExited.AddListener(OnSelectExited);
    }

    private void TransitionTo(ControllerState next)
    {
        if (next == m_Current) return;
        var previous = m_Current;
        if (previous != null)
        {
            previous.enabled = false;
            previous.onExit.Invoke(next.id);
        }
        m_Current = next;
        next.enabled = true;
        ApplyObjects(next);
        next.onEnter.Invoke(previous?.id ?? StateId.None);
    }

    private void ApplyObjects(ControllerState state)
    {
        var teleporting = state == m_TeleportState;
        if (m_BaseControllerGameObject != null) m_BaseControllerGameObject.SetActive(!teleporting);
        if (m_TeleportControllerGameObject != null) m_TeleportControllerGameObject.SetActive(teleporting);
    }
}
