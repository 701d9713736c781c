/*
 * Drives one hand's XR controller. It picks and swaps the visible controller model, switches
 * between a ray interactor and a direct interactor, and forces the ray while a menu is open. Awake
 * resolves the hand and child components and loads every model prefab from Resources, and Start
 * then applies the serialized settings through OnValidate. When device information arrives, the
 * device name is matched against keywords to choose a ModelType, the old model is replaced by the
 * side-specific prefab under the same parent, listeners are notified, and a second later the new
 * model's progress bar listeners are rewired. Menu open/close handlers are added in OnEnable and
 * removed in OnDisable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Scripting;
using UnityEngine.XR;
using UnityEngine.XR.Interaction.Toolkit;

namespace ALRAREL
{
    public class ALRAREL_XR_Controller : ALRAREL_XR_BaseDevice, I_ALRAREL_XR_Controller
    {
        public enum ControllerType
        {
            LASERPOINTER,
            DIRECT,
        }

        public enum ModelType
        {
            NONE,
            UNKNOWN,
            WMR_650A,
            WMR_650C,
            OCULUS_TOUCH_QUEST_RIFTS,
            OCULUS_TOUCH_QUEST2,
            VALVE_INDEX,
            HTC_VIVE,
            HTC_FOCUS3
        }

        #region FIELDS AND PROPERTIES

        /// <summary>
        /// Each serialized setting is written by its matching setter and applied again through
        /// OnValidate, both at Start and whenever the inspector changes it.
        /// </summary>
        [SerializeField]
        internal bool _laserPointerActive = true;

        [SerializeField]
        internal bool _showControllerModel = true;

        [SerializeField]
        internal ControllerType _controllerType;

        [SerializeField]
        internal ModelType _modelType;

        [SerializeField]
        internal ALRAREL_XR_HandMenu _handMenu;

        [SerializeField]
        internal ALRAREL_XR_HomeView _homeView;

        /// <summary>
        /// Per-menu delegates handed to the menu's open listener, kept so RemoveListenersFromMenu
        /// can pass back the exact same instance; a newly created lambda would not match the
        /// registered one.
        /// </summary>
        private Dictionary<I_ALRAREL_XR_BaseMenu, UnityAction> _openMenuActionDictionary = new Dictionary<I_ALRAREL_XR_BaseMenu, UnityAction>();
        private Dictionary<I_ALRAREL_XR_BaseMenu, UnityAction> _closeMenuActionDictionary = new Dictionary<I_ALRAREL_XR_BaseMenu, UnityAction>();
        /// <summary>
        /// Last known open state of each menu that has raised an event; OnMenuActive restores the
        /// base controller type only when no entry is true.
        /// </summary>
        private Dictionary<I_ALRAREL_XR_BaseMenu, bool> _menuIsOpenDictionary = new Dictionary<I_ALRAREL_XR_BaseMenu, bool>();


        /// <summary>
        /// Concrete UnityEvent subclass so Unity can serialize the event and show it in the
        /// inspector; SetModelType raises it with the ModelType cast to int.
        /// </summary>
        [Serializable]
        public class IntEvent : UnityEvent<int> { }
        [SerializeField]
        protected IntEvent _modelTypeChangedEvent;


        [Serializable]
        public class ModelEvent : UnityEvent<ModelType> { }
        [SerializeField]
        protected ModelEvent _modelTypeChangedModelEvent;

        internal ActionBasedController _xrController;
        internal I_ALRAREL_XR_RayInteractorLine _rayInteractorLine;
        internal I_ALRAREL_XR_DirectInteractor _directInteractor;
        internal I_ALRAREL_XR_Hand _hand;
        /// <summary>
        /// The lasting controller type, set by the public setter and restored when every menu has
        /// closed; the switch to LASERPOINTER while a menu is open does not overwrite it.
        /// </summary>
        internal ControllerType _baseControllerType;
        #endregion

        #region MONO FUNCTIONS

        #region Controller model prefab fields
        private GameObject _wmrControllerModel650ALeftPrefab;
        private GameObject _wmrControllerModel650ARightPrefab;
        private GameObject _oculusQandRiftSLeftPrefab;
        private GameObject _oculusQandRiftSRightPrefab;
        private GameObject _oculusQuest2LeftPrefab;
        internal GameObject _oculusQuest2RightPrefab;
        private GameObject _htcViveLeftPrefab;
        private GameObject _htcViveRightPrefab;
        private GameObject _htcFocus3LeftPrefab;
        private GameObject _htcFocus3RightPrefab;
        #endregion

        /// <summary>
        /// Requires an I_ALRAREL_XR_Hand on this object or a parent. The controller, ray line and
        /// direct interactor are searched in children including inactive ones, so they are found
        /// even while disabled.
        /// </summary>
        internal void Awake()
        {
            _hand = GetComponentInParent<I_ALRAREL_XR_Hand>();
            Ensure.ArgumentNotNull(_hand, nameof(_hand));

            _xrController = GetComponentInChildren<ActionBasedController>(true);
            _rayInteractorLine = GetComponentInChildren<I_ALRAREL_XR_RayInteractorLine>(true);
            _directInteractor = GetComponentInChildren<I_ALRAREL_XR_DirectInteractor>(true);
            // Seeds the base type from the serialized value so that closing a menu has a type to
            // return to even before any setter runs.
            _baseControllerType = _controllerType;

            // Only logged, not enforced; OnEnable, OnDisable and SetHomeView all handle a missing
            // home view.
            if (_homeView == null) { Debug.LogError($"HomeView not set for {this}"); }

            LoadControllerModels();
        }

        /// <summary>
        /// Loads both hands' prefabs for every model up front, so switching models later never hits
        /// Resources. Resources.Load yields null for a path it cannot find, and each result is then
        /// passed to Ensure.ArgumentNotNull.
        /// </summary>
        private void LoadControllerModels()
        {
            _wmrControllerModel650ALeftPrefab = Resources.Load<GameObject>("ControllerModels/WMR/MotionController650A/LeftController");
            _wmrControllerModel650ARightPrefab = Resources.Load<GameObject>("ControllerModels/WMR/MotionController650A/RightController");
            _oculusQandRiftSLeftPrefab = Resources.Load<GameObject>("ControllerModels/Oculus/Oculus Touch for Quest & Rift S/LeftController");
            _oculusQandRiftSRightPrefab = Resources.Load<GameObject>("ControllerModels/Oculus/Oculus Touch for Quest & Rift S/RightController");
            _oculusQuest2LeftPrefab = Resources.Load<GameObject>("ControllerModels/Oculus/Oculus Touch for Quest 2/LeftController");
            _oculusQuest2RightPrefab = Resources.Load<GameObject>("ControllerModels/Oculus/Oculus Touch for Quest 2/RightController");
            _htcViveLeftPrefab = Resources.Load<GameObject>("ControllerModels/HTC/Vive/LeftController");
            _htcViveRightPrefab = Resources.Load<GameObject>("ControllerModels/HTC/Vive/RightController");
            _htcFocus3LeftPrefab = Resources.Load<GameObject>("ControllerModels/HTC/Focus3/LeftController");
            _htcFocus3RightPrefab = Resources.Load<GameObject>("ControllerModels/HTC/Focus3/RightController");
            Ensure.ArgumentNotNull(_wmrControllerModel650ALeftPrefab, nameof(_wmrControllerModel650ALeftPrefab));
            Ensure.ArgumentNotNull(_wmrControllerModel650ARightPrefab, nameof(_wmrControllerModel650ARightPrefab));
            Ensure.ArgumentNotNull(_oculusQandRiftSLeftPrefab, nameof(_oculusQandRiftSLeftPrefab));
            Ensure.ArgumentNotNull(_oculusQandRiftSRightPrefab, nameof(_oculusQandRiftSRightPrefab));
            Ensure.ArgumentNotNull(_oculusQuest2LeftPrefab, nameof(_oculusQuest2LeftPrefab));
            Ensure.ArgumentNotNull(_oculusQuest2RightPrefab, nameof(_oculusQuest2RightPrefab));
            Ensure.ArgumentNotNull(_htcViveLeftPrefab, nameof(_htcViveLeftPrefab));
            Ensure.ArgumentNotNull(_htcViveRightPrefab, nameof(_htcViveRightPrefab));
            Ensure.ArgumentNotNull(_htcFocus3LeftPrefab, nameof(_htcFocus3LeftPrefab));
            Ensure.ArgumentNotNull(_htcFocus3RightPrefab, nameof(_htcFocus3RightPrefab));
        }

        /// <summary>
        /// Applies the serialized settings at runtime through the same path Unity uses for
        /// inspector edits.
        /// </summary>
        private void Start()
        {
            OnValidate();
        }
        /// <summary>
        /// The interactor type is set before the laser state. Visibility is applied to the current
        /// model before SetModelType replaces it with a new instance. When Awake has not run, the
        /// references are null and each setter only stores its field.
        /// </summary>
        private void OnValidate()
        {
            SetControllerType(_controllerType);
            SetLaserPointerActive(_laserPointerActive);
            ShowControllerModel(_showControllerModel);
            SetModelType(_modelType);
        }

        /// <summary>
        /// Runs on every enable; AddListenersToMenu skips menus already registered, so a menu set
        /// through SetHandMenu is not subscribed twice.
        /// </summary>
        private void OnEnable()
        {
            if (_handMenu != null) { AddListenersToMenu(_handMenu); }
            if (_homeView != null) { AddListenersToMenu(_homeView); }
        }

        private void OnDisable()
        {
            if (_handMenu != null) { RemoveListenersFromMenu(_handMenu); }
            if (_homeView != null) { RemoveListenersFromMenu(_homeView); }
        }
        #endregion

        /// <summary>
        /// Acts on the model assigned at the moment of the call; a model created later by
        /// SetModelType is not affected by this call.
        /// </summary>
        public void ShowControllerModel(bool show)
        {
            _showControllerModel = show;
            if (_xrController != null && _xrController.model != null) { _xrController.model.gameObject.SetActive(show); }
        }

        /// <summary>
        /// The flag is stored even when no ray line was found, so OnValidate can apply it again
        /// later.
        /// </summary>
        public void SetLaserPointerActive(bool active)
        {
            _laserPointerActive = active;
            if (_rayInteractorLine != null) { _rayInteractorLine.SetLaserPointerActive(active); }
        }

        /// <summary>
        /// Falls back to LEFT with a warning when no hand was found, so callers always receive a
        /// side.
        /// </summary>
        public ALRAREL_XR_Hand.Side GetSide()
        {
            if (_hand != null) { return _hand.GetSide(); }
            Debug.LogWarning($"No {nameof(_hand)} set. Returning {ALRAREL_XR_Hand.Side.LEFT} as a default value");
            return ALRAREL_XR_Hand.Side.LEFT;
        }

        public I_ALRAREL_XR_RayInteractorLine GetRayInteractorLine()
        {
            return _rayInteractorLine;
        }

        /// <summary>
        /// Indexes the declared values in order, so 0 is NONE, 1 UNKNOWN and 4
        /// OCULUS_TOUCH_QUEST_RIFTS; an index outside 0 to 8 throws ArgumentOutOfRangeException
        /// from the list indexer.
        /// </summary>
        public void SetModelTypeByIndex(int index)
        {
            ModelType type = Enum.GetValues(typeof(ModelType)).Cast<ModelType>().ToList()[index];
            SetModelType(type);
        }

        /// <summary>
        /// The type is stored before the null check, so a call made before Awake only records it.
        /// </summary>
        public void SetModelType(ModelType type)
        {
            _modelType = type;
            if (_xrController == null) { return; }

            GameObject modelPrefab = null;

            // Chooses the prefab matching the hand's side; NONE and UNKNOWN reach the default
            // branch and get the 650A prefabs.
            switch (type)
            {
                case ModelType.WMR_650A:
                    modelPrefab = _hand.GetSide() == ALRAREL_XR_Hand.Side.LEFT ? _wmrControllerModel650ALeftPrefab : _wmrControllerModel650ARightPrefab;
                    break;
                case ModelType.WMR_650C:
                    modelPrefab = _hand.GetSide() == ALRAREL_XR_Hand.Side.LEFT ? _wmrControllerModel650ALeftPrefab : _wmrControllerModel650ARightPrefab;
                    break;
                case ModelType.OCULUS_TOUCH_QUEST_RIFTS:
                    modelPrefab = _hand.GetSide() == ALRAREL_XR_Hand.Side.LEFT ? _oculusQandRiftSLeftPrefab : _oculusQandRiftSRightPrefab;
                    break;
                case ModelType.OCULUS_TOUCH_QUEST2:
                    modelPrefab = _hand.GetSide() == ALRAREL_XR_Hand.Side.LEFT ? _oculusQuest2LeftPrefab : _oculusQuest2RightPrefab;
                    break;
                case ModelType.VALVE_INDEX:
                    modelPrefab = _hand.GetSide() == ALRAREL_XR_Hand.Side.LEFT ? _wmrControllerModel650ALeftPrefab : _wmrControllerModel650ARightPrefab;
                    break;
                case ModelType.HTC_VIVE:
                    modelPrefab = _hand.GetSide() == ALRAREL_XR_Hand.Side.LEFT ? _htcViveLeftPrefab : _htcViveRightPrefab;
                    break;
                case ModelType.HTC_FOCUS3:
                    modelPrefab = _hand.GetSide() == ALRAREL_XR_Hand.Side.LEFT ? _htcFocus3LeftPrefab : _htcFocus3RightPrefab;
                    break;
                default:
                    modelPrefab = _hand.GetSide() == ALRAREL_XR_Hand.Side.LEFT ? _wmrControllerModel650ALeftPrefab : _wmrControllerModel650ARightPrefab;
                    break;
            }

            Transform lastModel = _xrController.model;
            Transform lastPaernt = _xrController.modelParent;

            // In play mode Destroy removes the old model at the end of the frame, while outside
            // play mode, as in OnValidate, Destroy cannot be used and DestroyImmediate is called
            // instead.
            if (lastModel != null)
            {
                if (Application.isPlaying)
                {
                    Destroy(lastModel.gameObject);
                }
                else
                {
                    DestroyImmediate(lastModel.gameObject);
                }
            }

            // The instance is created under the old model's parent and assigned at once, so
            // GetControllerModel sees the new model before the old one is gone.
            _xrController.model = Instantiate(modelPrefab, lastPaernt).transform;

            // Both events fire with the same type, first as its int value and then as the enum.
            _modelTypeChangedEvent.Invoke((int)type);
            _modelTypeChangedModelEvent.Invoke(type);

            // Rewiring is delayed by one second; if this object is disabled or destroyed first,
            // Unity stops the coroutine and the rewire never runs.
            StartCoroutine(WaitUntilAction(1, () =>
            {
                UpdateProgressBarController();
            }));
        }

        /// <summary>
        /// Waits a fixed number of seconds rather than for a condition, then runs the action once.
        /// </summary>
        private System.Collections.IEnumerator WaitUntilAction(int timeOutInSecs, Action action)
        {
            yield return new WaitForSeconds(timeOutInSecs);
            action();
        }

        /// <summary>
        /// Hands the inherited _device to the current model's progress bar controller so its
        /// hold-interaction listeners follow the device; a model without a progress bar controller
        /// is left alone.
        /// </summary>
        private void UpdateProgressBarController()
        {
            var pgb = GetControllerModel().GetProgressBarController();
            if (pgb != null)
            {
                InputDevice device = _device;
                pgb.UpdateListenersForHoldInteraction(device);
            }
        }

        /// <summary>
        /// Each device update runs detection again and rebuilds the model, even when the device
        /// name has not changed.
        /// </summary>
        public override void UpdateDeviceInformation(InputDevice device)
        {
            base.UpdateDeviceInformation(device);
            SetModelTypeByDevice(device);
        }


        #region Device modelling
        /// <summary>
        /// Each ModelType is flagged when the device name contains its keyword, ignoring case; for
        /// a name such as "Oculus Touch Controller" both Oculus entries match and the first
        /// matching entry taken from the table is used. With no match the type becomes UNKNOWN.
        /// </summary>
        private void SetModelTypeByDevice(InputDevice device)
        {
            Debug.Log("Trying to set controller model of device '" + device.name + "'");
            Dictionary<ModelType, bool> modelDictionary = new Dictionary<ModelType, bool> {
            { ModelType.WMR_650A, ContainsName(device, "Windows") },
            { ModelType.WMR_650C, ContainsName(device, "Windows") },
            { ModelType.OCULUS_TOUCH_QUEST_RIFTS , ContainsName(device, "Oculus") },
            { ModelType.OCULUS_TOUCH_QUEST2, ContainsName(device, "Oculus") },
            { ModelType.VALVE_INDEX, ContainsName(device, "Index") },
            { ModelType.HTC_VIVE, ContainsName(device, "HTC") },
            { ModelType.HTC_FOCUS3, ContainsName(device, "HTC ?") }
            };

            var types = modelDictionary.Where(x => x.Value).ToList();

            if (!types.Any())
            {
                Debug.LogWarning($"Unknown controller name.");

                SetModelType(ModelType.UNKNOWN);
            }
            else
            {
                var type = types.First().Key;
                Debug.Log($"Detected controller type: '{type}' on hand '{_hand.GetSide()}'");
                SetModelType(types.First().Key);
            }

            // Presence is taken from the device's validity after the model switch has already been
            // made.
            _isPresent = device.isValid;
        }

        /// <summary>
        /// Wrapping the keyword in ".*" on both sides makes this a case-insensitive contains test;
        /// the keyword is read as a regular expression, so any metacharacters in it are not matched
        /// literally.
        /// </summary>
        private bool ContainsName(InputDevice device, string name)
        {
            Ensure.ArgumentNotNull(name, nameof(name));
            return Regex.IsMatch(device.name, ".*" + name + ".*", RegexOptions.IgnoreCase);
        }
        #endregion

        /// <summary>
        /// Searches the current model's hierarchy for the model component; logs and returns null
        /// when the controller or its model is missing.
        /// </summary>
        public I_ALRAREL_XR_ControllerModel_Base GetControllerModel()
        {
            if (_xrController == null || _xrController.model == null)
            {
                Debug.LogError($"No controller model found in '{this}'");
                return null;
            }

            return _xrController.model.GetComponentInChildren<I_ALRAREL_XR_ControllerModel_Base>();
        }

        /// <summary>
        /// Returns a fresh empty list for ModelType NONE or when no model is assigned; otherwise
        /// forwards to the model component's own list.
        /// </summary>
        internal List<ALRAREL_XR_ControllerModel_Base.TransformActionPair> GetActiveActions()
        {
            List<ALRAREL_XR_ControllerModel_Base.TransformActionPair> empty = new List<ALRAREL_XR_ControllerModel_Base.TransformActionPair>();

            if (_modelType == ModelType.NONE) { return empty; }

            // Get all child actions
            Transform model = _xrController.model;

            if (model == null)
            {
                Debug.LogWarning($"No XR Controller model assigned to '{_hand.GetSide()}' controller");
                return empty;
            }

            return model.GetComponentInChildren<ALRAREL_XR_ControllerModel_Base>().GetActiveActions();
        }

        #region MENU
        public I_ALRAREL_XR_HandMenu GetHandMenu()
        {
            return _handMenu;
        }

        /// <summary>
        /// handMenu must be an ALRAREL_XR_HandMenu, because it is cast to that class; the previous
        /// menu's listeners are removed before the new menu is subscribed.
        /// </summary>
        public void SetHandMenu(I_ALRAREL_XR_HandMenu handMenu)
        {
            Ensure.ArgumentNotNull(handMenu, nameof(handMenu));
            if (_handMenu != null) { RemoveListenersFromMenu(_handMenu); }
            _handMenu = (ALRAREL_XR_HandMenu)handMenu;
            AddListenersToMenu(_handMenu);
        }

        public I_ALRAREL_XR_HomeView GetHomeView()
        {
            return _homeView;
        }

        /// <summary>
        /// homeView must be an ALRAREL_XR_HomeView for the cast; listeners move from the old view
        /// to the new one as in SetHandMenu.
        /// </summary>
        public void SetHomeView(I_ALRAREL_XR_HomeView homeView)
        {
            Ensure.ArgumentNotNull(homeView, nameof(homeView));
            if (_homeView != null) { RemoveListenersFromMenu(_homeView); }
            _homeView = (ALRAREL_XR_HomeView)homeView;
            AddListenersToMenu(_homeView);
        }

        /// <summary>
        /// changeBaseController separates a lasting choice (the public setter) from a temporary
        /// switch made by a menu. The interactors are toggled only when the ray line, direct
        /// interactor and hand are all present, and the active interactor's GameObject becomes the
        /// controller manager's base controller.
        /// </summary>
        private void SetControllerType(ControllerType controllerType, bool changeBaseController)
        {
            _controllerType = controllerType;

            if (changeBaseController)
            {
                _baseControllerType = _controllerType;
            }

            if (_rayInteractorLine != null && _directInteractor != null && _hand != null)
            {
                ActionBasedControllerManager abcm = _hand.GetControllerManager();

                switch (_controllerType)
                {
                    case ControllerType.LASERPOINTER:
                        _rayInteractorLine.SetInteractorActive(true);
                        _directInteractor.SetInteractorActive(false);

                        if (abcm != null)
                        {
                            abcm.baseControllerGameObject = _rayInteractorLine.GetGameObject();
                        }

                        return;
                    case ControllerType.DIRECT:
                        _rayInteractorLine.SetInteractorActive(false);
                        _directInteractor.SetInteractorActive(true);

                        if (abcm != null)
                        {
                            abcm.baseControllerGameObject = _directInteractor.GetGameObject();
                        }

                        return;
                }

                // Reached only for a value outside the enum, such as an int cast to
                // ControllerType, since both declared cases return.
                Debug.LogError($"{controllerType} is not a valid value.");
            }
        }

        public void SetControllerType(ControllerType controllerType)
        {
            SetControllerType(controllerType, true);
        }

        /// <summary>
        /// Same index scheme as SetModelTypeByIndex: 0 is LASERPOINTER and 1 is DIRECT.
        /// </summary>
        public void SetControllerTypeByIndex(int idx)
        {
            ControllerType type = Enum.GetValues(typeof(ControllerType)).Cast<ControllerType>().ToList()[idx];
            SetControllerType(type);
        }

        /// <summary>
        /// Example: with base DIRECT, the hand menu opens and the ray takes over; the home view
        /// opens and the hand menu closes, and the ray stays because the home view is still true;
        /// the home view closes and DIRECT returns.
        /// </summary>
        private void OnMenuActive(I_ALRAREL_XR_BaseMenu menu, bool isActive)
        {
            // Keep track of all menus and wether they are open
            if (!_menuIsOpenDictionary.ContainsKey(menu))
            {
                _menuIsOpenDictionary.Add(menu, isActive);
            }
            else
            {
                _menuIsOpenDictionary[menu] = isActive;
            }

            if (isActive)
            {
                SetControllerType(ControllerType.LASERPOINTER, false);
            }
            else
            {
                // Only if no menus are open anymore
                foreach (var kvp in _menuIsOpenDictionary)
                {
                    if (kvp.Value == true) { return; }
                }

                SetControllerType(_baseControllerType, false);
            }
        }

        /// <summary>
        /// Each delegate captures its menu, so one handler serves every menu; the ContainsKey
        /// checks keep a menu from being subscribed twice.
        /// </summary>
        private void AddListenersToMenu(I_ALRAREL_XR_BaseMenu menu)
        {
            Ensure.ArgumentNotNull(menu, nameof(menu));

            if (!_openMenuActionDictionary.ContainsKey(menu))
            {
                UnityAction openAction = () => OnMenuActive(menu, true);
                _openMenuActionDictionary.Add(menu, openAction);
                menu.AddListenerOnOpen(openAction);
            }

            if (!_closeMenuActionDictionary.ContainsKey(menu))
            {
                UnityAction closeAction = () => OnMenuActive(menu, false);
                _closeMenuActionDictionary.Add(menu, closeAction);
                menu.AddListenerOnClose(closeAction);
            }
        }

        /// <summary>
        /// Removes the stored instances and forgets them, so a later AddListenersToMenu creates
        /// fresh delegates.
        /// </summary>
        private void RemoveListenersFromMenu(I_ALRAREL_XR_BaseMenu menu)
        {
            Ensure.ArgumentNotNull(menu, nameof(menu));

            if (_openMenuActionDictionary.ContainsKey(menu))
            {
                menu.RemoveListenerOnOpen(_openMenuActionDictionary[menu]);
                _openMenuActionDictionary.Remove(menu);
            }

            if (_closeMenuActionDictionary.ContainsKey(menu))
            {
                menu.RemoveListenerOnClose(_closeMenuActionDictionary[menu]);
                _closeMenuActionDictionary.Remove(menu);
            }
        }
        #endregion

        public I_ALRAREL_XR_Hand GetHand()
        {
            return _hand;
        }

        /// <summary>
        /// Builds a new list on each call; GetComponentsInChildren without includeInactive skips
        /// interactors on inactive GameObjects.
        /// </summary>
        public List<I_ALRAREL_XR_BaseInteractor> GetAllInteractor()
        {
            return new List<I_ALRAREL_XR_BaseInteractor>(GetComponentsInChildren<I_ALRAREL_XR_BaseInteractor>());
        }

        /// <summary>
        /// Only the enum-typed event gets a public subscribe method; the int event is reached
        /// through the inspector or subclasses.
        /// </summary>
        public void AddListenerOnControllerModelChanged(UnityAction<ModelType> action)
        {
            _modelTypeChangedModelEvent.AddListener(action);
        }
    }
}
