/*
 * Holds non-generic, serializable subclasses of UnityEvent for common argument types, so fields of
 * these types can be serialized by Unity and have listeners assigned in the inspector. Other
 * classes reach them through a static import, as the grid select does for its int-string and
 * string-sprite events.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace ALRAREL
{
    /// <summary>
    /// The class is a MonoBehaviour with no members of its own and serves only as the enclosing
    /// type.
    /// </summary>
    public class Events : MonoBehaviour
    {
        [System.Serializable]
        public class UnityEventBool : UnityEvent<bool>
        {
        }
        
        [System.Serializable]
        public class UnityEventInt : UnityEvent<int>
        {
        }
        
        [System.Serializable]
        public class UnityEventFloat : UnityEvent<float>
        {
        }
        
        [System.Serializable]
        public class UnityEventIntString : UnityEvent<int, string>
        {
        }
        
        [System.Serializable]
        public class UnityEventIntSprite : UnityEvent<int, Sprite>
        {
        }
        
        [System.Serializable]
        public class UnityEventStringSprite : UnityEvent<string, Sprite>
        {
        }
        
        [System.Serializable]
        public class UnityEventString : UnityEvent<string>
        {
        }
        
        [System.Serializable]
        public class UnityEventPointerData : UnityEvent<PointerEventData>
        {
        }
        
        [System.Serializable]
        public class UnityEventVector2 : UnityEvent<Vector2>
        {
        }
        
        [System.Serializable]
        public class UnityEventVector3 : UnityEvent<Vector3>
        {
        }
        
        [System.Serializable]
        public class UnityEventQuaternion : UnityEvent<Quaternion>
        {
        }
    }
}
