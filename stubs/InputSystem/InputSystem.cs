// Stand-in for the Input System package (UnityEngine.InputSystem, .Interactions): actions, action maps and action assets
// keep their enabled state; no device drives them. The host or a test performs an action with a value and cancels it
// (InputAction.Perform/Cancel, NOT Input System API): started (first), performed and canceled run only while the action
// is enabled, as with a real control. ReadValue<T> returns the value performed when it is a T, else default.
// An InputActionAsset's maps and actions are plain serialized fields, so an asset can be read from settings/ JSON:
// {"m_ActionMaps":[{"m_Name":"XRI LeftHand","m_Actions":[{"m_Name":"Select"}]}]}.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    /// <summary>
    /// There is no Canceled value, unlike the Input System's enum, which has one, so an action here
    /// is back in Waiting when canceled runs.
    /// </summary>
    public enum InputActionPhase { Disabled, Waiting, Started, Performed }

    public interface IInputInteraction { }

    [Serializable]
    public sealed class InputAction
    {
        [SerializeField] private string m_Name;
        [NonSerialized] private InputActionPhase m_Phase;
        [NonSerialized] private object m_Value;
        [NonSerialized] private int m_PerformedFrame = -1;

        public InputAction() { }
        public InputAction(string name) { m_Name = name; }

        public string name => m_Name;
        public bool enabled => m_Phase != InputActionPhase.Disabled;

        public event Action<CallbackContext> started;
        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        public void Enable()
        {
            if (!enabled) m_Phase = InputActionPhase.Waiting;
        }

        public void Disable()
        {
            Cancel();
            m_Phase = InputActionPhase.Disabled;
        }

        /// <summary>
        /// A value of another type gives default here, unlike the Input System, which throws an
        /// InvalidOperationException when TValue does not match the control's value type.
        /// </summary>
        public TValue ReadValue<TValue>() where TValue : struct => m_Value is TValue value ? value : default;

        // Hook: the action's control moved to `value` (a button press when null: 1f); false when the action is disabled.
        public bool Perform(object value = null, IInputInteraction interaction = null)
        {
            if (!enabled) return false;
            m_Value = value ?? 1f;
            if (m_Phase == InputActionPhase.Waiting)
            {
                m_Phase = InputActionPhase.Started;
                started?.Invoke(new CallbackContext(this, interaction));
            }
            m_Phase = InputActionPhase.Performed;
            m_PerformedFrame = Time.frameCount;
            performed?.Invoke(new CallbackContext(this, interaction));
            return true;
        }

        // Hook: the control went back to rest; false when nothing was in progress.
        public bool Cancel(IInputInteraction interaction = null)
        {
            if (m_Phase != InputActionPhase.Started && m_Phase != InputActionPhase.Performed) return false;
            m_Value = null;
            m_Phase = InputActionPhase.Waiting;
            canceled?.Invoke(new CallbackContext(this, interaction));
            return true;
        }

        public override string ToString() => m_Name;

        public readonly struct CallbackContext
        {
            internal CallbackContext(InputAction action, IInputInteraction interaction)
            {
                this.action = action;
                this.interaction = interaction;
            }

            public InputAction action { get; }
            public IInputInteraction interaction { get; }
        }
    }

    [Serializable]
    public sealed class InputActionMap
    {
        [SerializeField] private string m_Name;
        [SerializeField] private List<InputAction> m_Actions = new List<InputAction>();

        public InputActionMap() { }
        public InputActionMap(string name) { m_Name = name; }

        public string name => m_Name;

        public InputAction AddAction(string name)
        {
            var action = new InputAction(name);
            m_Actions.Add(action);
            return action;
        }

        /// <summary>
        /// Only names match here, unlike the Input System, which also finds an action by its ID.
        /// </summary>
        public InputAction FindAction(string actionName) =>
            m_Actions.FirstOrDefault(a => string.Equals(a.name, actionName, StringComparison.OrdinalIgnoreCase));

        public void Enable()
        {
            foreach (var action in m_Actions) action.Enable();
        }

        public void Disable()
        {
            foreach (var action in m_Actions) action.Disable();
        }
    }

    public class InputActionAsset : ScriptableObject
    {
        [SerializeField] private List<InputActionMap> m_ActionMaps = new List<InputActionMap>();

        public InputActionMap AddActionMap(string name)
        {
            var map = new InputActionMap(name);
            m_ActionMaps.Add(map);
            return map;
        }

        public InputActionMap FindActionMap(string nameOrId, bool throwIfNotFound = false)
        {
            var map = m_ActionMaps.FirstOrDefault(m => string.Equals(m.name, nameOrId, StringComparison.OrdinalIgnoreCase));
            if (map == null && throwIfNotFound) throw new ArgumentException($"Cannot find action map '{nameOrId}' in '{name}'");
            return map;
        }

        // "Map/Action", or an action name searched in every map.
        public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false)
        {
            var slash = actionNameOrId.IndexOf('/');
            var action = slash >= 0
                ? FindActionMap(actionNameOrId.Substring(0, slash))?.FindAction(actionNameOrId.Substring(slash + 1))
                : m_ActionMaps.Select(m => m.FindAction(actionNameOrId)).FirstOrDefault(a => a != null);
            if (action == null && throwIfNotFound) throw new ArgumentException($"Cannot find action '{actionNameOrId}' in '{name}'");
            return action;
        }

        public void Enable() => m_ActionMaps.ForEach(m => m.Enable());
    }

    public class InputActionReference : ScriptableObject
    {
        [SerializeField] private InputActionAsset m_Asset;
        [SerializeField] private string m_ActionId;
        [NonSerialized] private InputAction m_Action;

        /// <summary>
        /// m_ActionId goes through FindAction, so it must be an action name or "Map/Action", unlike
        /// the Input System, where it holds the action's ID.
        /// </summary>
        public InputAction action => m_Action ??= m_Asset != null && !string.IsNullOrEmpty(m_ActionId) ? m_Asset.FindAction(m_ActionId) : null;

        public static InputActionReference Create(InputAction action)
        {
            var reference = CreateInstance<InputActionReference>();
            reference.name = action?.name;
            reference.m_Action = action;
            return reference;
        }
    }

    [Serializable]
    public struct InputActionProperty : IEquatable<InputActionProperty>
    {
        [SerializeField] private bool m_UseReference;
        [SerializeField] private InputAction m_Action;
        [SerializeField] private InputActionReference m_Reference;

        public InputActionProperty(InputAction action)
        {
            m_UseReference = false;
            m_Action = action;
            m_Reference = null;
        }

        public InputActionProperty(InputActionReference reference)
        {
            m_UseReference = true;
            m_Action = null;
            m_Reference = reference;
        }

        public InputAction action => m_UseReference ? (m_Reference != null ? m_Reference.action : null) : m_Action;
        public InputActionReference reference => m_UseReference ? m_Reference : null;

        public bool Equals(InputActionProperty other) =>
            m_UseReference == other.m_UseReference && ReferenceEquals(m_Action, other.m_Action) && m_Reference == other.m_Reference;
        public override bool Equals(object obj) => obj is InputActionProperty other && Equals(other);
        public override int GetHashCode() => HashCode.Combine(m_UseReference, m_Action, m_Reference);
        public static bool operator ==(InputActionProperty left, InputActionProperty right) => left.Equals(right);
        public static bool operator !=(InputActionProperty left, InputActionProperty right) => !left.Equals(right);
    }
}

namespace UnityEngine.InputSystem.Interactions
{
    /// <summary>
    /// This is empty, unlike the Input System's hold interaction, which has a duration and press
    /// point and delays performed until the hold time passes; here Perform fires at once with it.
    /// </summary>
    public class HoldInteraction : IInputInteraction
    {
    }
}
