/*
 * Holds the identity of one XR input device and broadcasts it. UpdateDeviceInformation logs the
 * device's characteristic flags and stores the device, manufacturer and name. It then notifies the
 * two serialized events, followed by the listeners added from code. The active event is only
 * exposed here for adding and removing listeners, and IsPresent just reads a flag this class does
 * not set.
 */
using System.Collections.Generic;
using System.Linq;
using static ALRAREL.LanlaDor;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.XR;

namespace ALRAREL
{
    public abstract class ALRAREL_XR_BaseDevice : ALRAREL_XR_Element, I_ALRAREL_XR_BaseDevice
    {
        #region Variables
        [SerializeField]
        protected internal bool _isPresent = false;
        [SerializeField]
        protected string _manufacturer;
        [SerializeField]
        protected string _name;
        [SerializeField]
        protected BoolEvent _activeEvent;
        [SerializeField]
        private DeviceEvent _manufacturerEvent;
        [SerializeField]
        private DeviceEvent _nameEvent;

        /// <summary>
        /// Listeners added in code; each receives the manufacturer, then the name, after the
        /// serialized events fire.
        /// </summary>
        private List<UnityAction<string, string>> _deviceChangedActions = new List<UnityAction<string, string>>();

        protected InputDevice _device = default(InputDevice);

        #endregion
        #region Functions
        public void AddListenerOnActiveAndAware(UnityAction<bool> action)
        {
            _activeEvent.AddListener(action);
        }

        public void RemoveListenerOnActiveAndAware(UnityAction<bool> action)
        {
            _activeEvent.RemoveListener(action);
        }

        public bool IsPresent()
        {
            return _isPresent;
        }

        public virtual void UpdateDeviceInformation(InputDevice device)
        {
            // Keeps every enum value whose bits are all set in characteristics, so a zero-valued
            // member always matches.
            List<InputDeviceCharacteristics> deviceCharacteristics = System.Enum.GetValues(typeof(InputDeviceCharacteristics)).Cast<InputDeviceCharacteristics>().ToList().Where(x => (device.characteristics & x) == x).ToList();
            Debug.Log($"XR Device '{device.manufacturer}: {device.name}' - Valid: '{device.isValid}' - Characteristics: " + string.Join(",", deviceCharacteristics.Select(x => x.ToString())));
            // Fields are stored before any event fires, so listeners that read this object see the
            // new values.
            _device = device;
            _manufacturer = device.manufacturer;
            _name = device.name;
            _manufacturerEvent.Invoke(_manufacturer);
            _nameEvent.Invoke(_name);
            _deviceChangedActions.ForEach(x =>
            {
                x.Invoke(_manufacturer, _name);
            });
        }

        public void AddListenerOnDeviceManufacturerAndNameUpdated(UnityAction<string, string> action)
        {
            _deviceChangedActions.Add(action);
        }
        #endregion
    }
}
