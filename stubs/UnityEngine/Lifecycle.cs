// Stand-in for the Unity engine's object bookkeeping (not Unity API): the registry of live objects, the magic methods
// (Awake, OnEnable, Start, Update, ... found by reflection, private or public, as Unity finds them), activation,
// deferred Awake while a scene or a clone is being built, and destruction at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Finds each component type's magic methods once by reflection and caches them, then drives
    /// them from static registries: objects built while deferring get Awake/OnEnable only at the
    /// outermost EndDefer, Start and the update methods run for the components listed as updatable,
    /// and destroy requests wait in a list. An exception from one method is logged and the loop
    /// goes on to the next object.
    /// </summary>
    internal sealed class ScriptInfo
    {
        private static readonly Dictionary<Type, ScriptInfo> s_Cache = new Dictionary<Type, ScriptInfo>();
        public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy, OnApplicationQuit, OnApplicationFocus;

        public bool Updates => Start != null || Update != null || LateUpdate != null || FixedUpdate != null;

        public static ScriptInfo Get(Type type)
        {
            if (s_Cache.TryGetValue(type, out var info)) return info;
            info = new ScriptInfo
            {
                Awake = Lifecycle.FindMethod(type, "Awake"),
                OnEnable = Lifecycle.FindMethod(type, "OnEnable"),
                Start = Lifecycle.FindMethod(type, "Start"),
                Update = Lifecycle.FindMethod(type, "Update"),
                LateUpdate = Lifecycle.FindMethod(type, "LateUpdate"),
                FixedUpdate = Lifecycle.FindMethod(type, "FixedUpdate"),
                OnDisable = Lifecycle.FindMethod(type, "OnDisable"),
                OnDestroy = Lifecycle.FindMethod(type, "OnDestroy"),
                OnApplicationQuit = Lifecycle.FindMethod(type, "OnApplicationQuit"),
                OnApplicationFocus = Lifecycle.FindMethod(type, "OnApplicationFocus", typeof(bool))
            };
            s_Cache[type] = info;
            return info;
        }
    }

    internal static class Lifecycle
    {
        private static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        private static readonly List<ScriptableObject> s_ScriptableObjects = new List<ScriptableObject>();
        private static readonly List<Component> s_Updatables = new List<Component>();
        private static readonly List<(Object obj, float time)> s_PendingDestroy = new List<(Object, float)>();
        private static readonly List<GameObject> s_Deferred = new List<GameObject>();
        private static readonly HashSet<GameObject> s_DeferredSet = new HashSet<GameObject>(ReferenceEqualityComparer.Instance);
        private static int s_DeferDepth;
        internal static int AssetDepth;

        internal static MethodInfo FindMethod(Type type, string name, params Type[] parameters)
        {
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                var m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, parameters, null);
                if (m != null) return m;
            }
            return null;
        }

        internal static object Call(Object target, MethodInfo method, params object[] args)
        {
            if (method == null) return null;
            try
            {
                return method.Invoke(target, args.Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, target);
                return null;
            }
        }

        internal static void SendMessage(Transform target, string method)
        {
            if (target == null || target.gameObject == null || !target.gameObject.activeInHierarchy) return;
            foreach (var c in target.gameObject.m_Components.ToArray())
                if (c.m_Awoken && !c.m_Destroyed) Call(c, FindMethod(c.GetType(), method));
        }

        internal static void Register(GameObject go)
        {
            s_GameObjects.Add(go);
            Defer(go);
        }

        // while deferring, remembers the object for EndDefer; true if deferring
        private static bool Defer(GameObject go)
        {
            if (s_DeferDepth == 0) return false;
            if (s_DeferredSet.Add(go)) s_Deferred.Add(go);
            return true;
        }

        internal static IEnumerable<GameObject> AllGameObjects() => s_GameObjects.Where(go => !go.m_IsAsset && !go.m_Destroyed).ToArray();

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            if (typeof(ScriptableObject).IsAssignableFrom(type))
                return s_ScriptableObjects.Where(type.IsInstanceOfType).ToArray();
            var found = new List<Object>();
            foreach (var go in AllGameObjects())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (var c in go.m_Components)
                    if (type.IsInstanceOfType(c) && !c.m_Destroyed) found.Add(c);
            }
            return found;
        }

        internal static IEnumerable<Object> AllObjects() =>
            s_GameObjects.Where(go => !go.m_Destroyed).SelectMany(go => go.m_Components.Prepend<Object>(go)).Concat(s_ScriptableObjects).ToArray();

        // everything created until EndDefer gets its Awake/OnEnable only then (a scene's or a clone's fields are set first)
        internal static void BeginDefer() => s_DeferDepth++;

        internal static void EndDefer()
        {
            if (--s_DeferDepth > 0) return;
            var batch = s_Deferred.ToArray();
            s_Deferred.Clear();
            s_DeferredSet.Clear();
            foreach (var go in batch)
                if (!go.m_Destroyed && go.activeInHierarchy) Activate(go);
        }

        internal static void SetAsset(GameObject go, bool isAsset)
        {
            go.m_IsAsset = isAsset;
            foreach (var child in go.transform.m_Children) SetAsset(child.gameObject, isAsset);
        }

        internal static void OnComponentAdded(Component c)
        {
            if (ScriptInfo.Get(c.GetType()).Updates) s_Updatables.Add(c);
            var go = c.m_GameObject;
            if (!go.m_IsAsset && !Defer(go) && go.activeInHierarchy) AwakeAndEnable(c);
        }

        internal static void Activate(GameObject go)
        {
            if (go.m_IsAsset || Defer(go)) return;
            foreach (var c in go.m_Components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                AwakeAndEnable(c);
            }
            foreach (var child in go.transform.m_Children.ToArray())
                if (child.gameObject.m_ActiveSelf && go.activeInHierarchy) Activate(child.gameObject);
        }

        private static void AwakeAndEnable(Component c)
        {
            if (c.m_Destroyed || !c.m_GameObject.activeInHierarchy) return;
            var info = ScriptInfo.Get(c.GetType());
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                Call(c, info.Awake);
            }
            if (c.IsEnabled && !c.m_EnableCalled && !c.m_Destroyed && c.m_GameObject.activeInHierarchy)
            {
                c.m_EnableCalled = true;
                Call(c, info.OnEnable);
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray())
            {
                Disable(c);
                if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
            }
            foreach (var child in go.transform.m_Children.ToArray())
                if (child.gameObject.m_ActiveSelf) Deactivate(child.gameObject);
        }

        private static void Disable(Component c)
        {
            if (!c.m_EnableCalled) return;
            c.m_EnableCalled = false;
            Call(c, ScriptInfo.Get(c.GetType()).OnDisable);
        }

        internal static void OnEnabledChanged(Behaviour b)
        {
            var go = b.m_GameObject;
            if (go == null || go.m_IsAsset || b.m_Destroyed || Defer(go)) return;
            if (!b.enabled) Disable(b);
            else if (go.activeInHierarchy) AwakeAndEnable(b);
        }

        internal static void AwakeAsset(ScriptableObject so)
        {
            s_ScriptableObjects.Add(so);
            var info = ScriptInfo.Get(so.GetType());
            Call(so, info.Awake);
            Call(so, info.OnEnable);
        }

        internal static void ScheduleDestroy(Object obj, float delay) => s_PendingDestroy.Add((obj, Time.time + delay));

        /// <summary>
        /// Engine runs this last in the frame, after LateUpdate, Camera.onPreRender and the
        /// end-of-frame coroutines, whereas Unity destroys objects after the Update loop but before
        /// rendering, so here the objects still exist during onPreRender.
        /// </summary>
        internal static void ProcessPendingDestroys()
        {
            if (s_PendingDestroy.Count == 0) return;
            var due = s_PendingDestroy.Where(p => p.time <= Time.time).ToArray();
            s_PendingDestroy.RemoveAll(p => p.time <= Time.time);
            foreach (var (obj, _) in due) DestroyNow(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    foreach (var c in go.m_Components.ToArray()) Disable(c);
                    foreach (var child in go.transform.m_Children.ToArray()) DestroyNow(child.gameObject);
                    foreach (var c in go.m_Components.ToArray()) Release(c);
                    var parent = go.transform.m_Parent;
                    if (parent != null) parent.m_Children.Remove(go.transform);
                    go.m_Scene?.roots.Remove(go);
                    go.m_Destroyed = true;
                    s_GameObjects.Remove(go);
                    if (parent != null && !parent.m_Destroyed) SendMessage(parent, "OnTransformChildrenChanged");
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not allowed.");
                    break;
                case Component c:
                    Disable(c);
                    Release(c);
                    c.m_GameObject.m_Components.Remove(c);
                    break;
                case ScriptableObject so:
                    var info = ScriptInfo.Get(so.GetType());
                    Call(so, info.OnDisable);
                    Call(so, info.OnDestroy);
                    so.m_Destroyed = true;
                    s_ScriptableObjects.Remove(so);
                    break;
                default:
                    obj.m_Destroyed = true;
                    break;
            }
        }

        private static void Release(Component c)
        {
            if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
            if (c.m_Awoken) Call(c, ScriptInfo.Get(c.GetType()).OnDestroy);
            c.m_Destroyed = true;
            s_Updatables.Remove(c);
        }

        internal static void RunStarts()
        {
            foreach (var c in s_Updatables.ToArray())
            {
                if (c.m_Started || !c.m_EnableCalled || c.m_Destroyed) continue;
                c.m_Started = true;
                if (Call(c, ScriptInfo.Get(c.GetType()).Start) is IEnumerator routine && c is MonoBehaviour mb && mb.isActiveAndEnabled)
                    mb.StartCoroutine(routine);
            }
        }

        internal static void RunUpdates(Func<ScriptInfo, MethodInfo> select)
        {
            foreach (var c in s_Updatables.ToArray())
                if (c.m_Started && c.m_EnableCalled && !c.m_Destroyed)
                    Call(c, select(ScriptInfo.Get(c.GetType())));
        }

        internal static void Broadcast(Func<ScriptInfo, MethodInfo> select, params object[] args)
        {
            foreach (var obj in AllObjects())
                if (obj is Component { m_Awoken: true } || obj is ScriptableObject)
                    Call(obj, select(ScriptInfo.Get(obj.GetType())), args);
        }

        internal static void Reset()
        {
            s_PendingDestroy.Clear();
            foreach (var go in s_GameObjects.ToArray())
                if (go.transform.m_Parent == null) DestroyNow(go);
            foreach (var so in s_ScriptableObjects.ToArray()) DestroyNow(so);
            s_GameObjects.Clear();
            s_Updatables.Clear();
            s_Deferred.Clear();
            s_DeferredSet.Clear();
            s_DeferDepth = 0;
            AssetDepth = 0;
        }
    }
}
