// Stand-in for UnityEngine's ScriptableObject (Unity engine): data assets created by CreateInstance (Awake, OnEnable)
// or loaded from settings/ (see SerializedFields.cs).
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            var instance = (ScriptableObject)Activator.CreateInstance(type, true);
            instance.name = "";
            SerializationDefaults.Apply(instance);
            Lifecycle.AwakeAsset(instance);
            return instance;
        }

        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
    }
}
