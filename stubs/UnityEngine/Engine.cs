// The host's hook into the Unity stand-in (NOT Unity API): runs the player loop frame by frame with a fixed time
// step, registers scene builders and Resources prefabs, sets the app's folders, and resets everything for tests.
// Frame order: time advance, pending scene loads, Start, FixedUpdate steps (+ WaitForFixedUpdate), Update, the package
// replacements' main-thread work (MainThread.cs: UniRx, DOTween), finished async operations, posted async/await
// continuations, coroutines (null, WaitForSeconds, AsyncOperation, ...), Invoke, LateUpdate, Camera.onPreRender,
// WaitForEndOfFrame, then objects destroyed with Destroy.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly UnitySynchronizationContext s_Context = new UnitySynchronizationContext();

        // Unscaled seconds one frame advances the game clock by.
        public static float FrameTime { get; set; } = 1f / 60f;

        public static void RunFrame()
        {
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(s_Context);
            try
            {
                Frame();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        private static void Frame()
        {
            Time.Advance(FrameTime);
            Input.NewFrame();
            SceneManager.ProcessPending();
            Lifecycle.RunStarts();

            while (Time.s_FixedTime + Time.fixedDeltaTime <= Time.s_Time)
            {
                Time.s_FixedTime += Time.fixedDeltaTime;
                Time.s_InFixedStep = true;
                try
                {
                    Lifecycle.RunStarts();
                    Lifecycle.RunUpdates(i => i.FixedUpdate);
                    Coroutines.Resume(LoopPhase.Fixed);
                }
                finally
                {
                    Time.s_InFixedStep = false;
                }
            }

            Lifecycle.RunStarts();
            Lifecycle.RunUpdates(i => i.Update);
            MainThread.Update();
            AsyncOperation.PollAll(FrameTime);
            s_Context.WaitForPosts(FrameTime);
            s_Context.Drain();
            Coroutines.Resume(LoopPhase.Update);
            Coroutines.RunInvokes();
            Lifecycle.RunStarts();
            Lifecycle.RunUpdates(i => i.LateUpdate);
            Camera.RenderAll();
            Coroutines.Resume(LoopPhase.EndOfFrame);
            Lifecycle.ProcessPendingDestroys();
        }

        public static void RunFrames(int count)
        {
            for (var i = 0; i < count; i++) RunFrame();
        }

        public static void RunFor(float seconds)
        {
            var end = Time.unscaledTime + seconds;
            while (Time.unscaledTime < end - 1E-04f) RunFrame();
        }

        // Runs frames until the condition holds (checked before each frame); false if maxFrames ran out first.
        public static bool RunUntil(Func<bool> condition, int maxFrames = 10000)
        {
            for (var i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                RunFrame();
            }
            return condition();
        }

        // Destroys every object and scene, stops coroutines and requests, and restarts the clock; registrations
        // (scene builders, Resources factories, folders, settings folder) stay.
        public static void Reset()
        {
            Coroutines.Reset();
            AsyncOperation.ResetAll();
            Lifecycle.Reset();
            SceneManager.Reset();
            Resources.ResetCache();
            SerializedFields.Reset();
            PlayerPrefs.Unload();
            Input.Reset();
            Time.Reset();
            Random.InitState(0);
            s_Context.Clear();
            MainThread.Reset();
        }

        public static void RegisterSceneBuilder(string sceneName, Action<Scene> build) => SceneManager.RegisterBuilder(sceneName, build);

        // Resources.Load(path) returns (and caches) what the factory builds; GameObjects built inside the factory are
        // prefab assets: no scene, no Awake, until Instantiate copies them.
        public static void RegisterResource(string path, Func<Object> factory) => Resources.Register(path, factory);

        // Builds a prefab asset (a GameObject outside every scene whose components don't run) with the given builder.
        public static GameObject CreatePrefab(string name, Action<GameObject> build = null)
        {
            Lifecycle.AssetDepth++;
            try
            {
                var go = new GameObject(name);
                build?.Invoke(go);
                return go;
            }
            finally
            {
                Lifecycle.AssetDepth--;
            }
        }

        // Application.persistentDataPath, streamingAssetsPath, dataPath and temporaryCachePath (null keeps the current one).
        public static void SetFolders(string persistentDataPath = null, string streamingAssetsPath = null, string dataPath = null,
            string temporaryCachePath = null) =>
            Application.SetFolders(persistentDataPath, streamingAssetsPath, dataPath, temporaryCachePath);

        // Fills the unset serialized fields of the object's components (and their children's, `depth` levels down) as a
        // scene would have held them: a Component or GameObject field gets a child object named after the field carrying
        // that component (a field whose name contains "prefab" gets a prefab asset instead); a ScriptableObject field gets
        // the shared asset read from SettingsFolder (see SerializedFields.cs). Call it inside a scene builder, so that
        // Awake sees the filled fields.
        public static void FillSerializedFields(GameObject gameObject, int depth = 3) => SerializedFields.Fill(gameObject, depth);

        // The folder of the settings assets, one <TypeName>.json per ScriptableObject type (default ./settings).
        public static string SettingsFolder
        {
            get => SerializedFields.SettingsFolder;
            set => SerializedFields.SettingsFolder = value;
        }

        // Input the next frame sees: the pointer (screen pixels, origin bottom-left) and its buttons; named axes (kept
        // until changed).
        public static void SetMouse(Vector2 position, bool leftButton, bool rightButton = false, bool middleButton = false) =>
            Input.SetMouse(position, leftButton, rightButton, middleButton);
        public static void SetAxis(string axisName, float value) => Input.SetAxis(axisName, value);

        // As Unity does when the player quits: sends OnApplicationQuit to every object, then destroys the scenes' objects
        // (OnDisable, OnDestroy).
        public static void Quit()
        {
            Lifecycle.Broadcast(i => i.OnApplicationQuit);
            SceneManager.DestroyAll();
        }
    }

    // Unity's main-thread SynchronizationContext: async/await continuations posted from any thread run in the player loop.
    // While `async void` methods started in the loop are unfinished, a frame waits (at most one frame step of real time)
    // for their continuations, as a real frame would take that long.
    internal sealed class UnitySynchronizationContext : SynchronizationContext
    {
        private readonly ConcurrentQueue<(SendOrPostCallback callback, object state)> m_Queue = new ConcurrentQueue<(SendOrPostCallback, object)>();
        private readonly SemaphoreSlim m_Posted = new SemaphoreSlim(0);
        private int m_Running;

        public override void Post(SendOrPostCallback d, object state)
        {
            m_Queue.Enqueue((d, state));
            m_Posted.Release();
        }

        public override void OperationStarted() => Interlocked.Increment(ref m_Running);
        public override void OperationCompleted() => Interlocked.Decrement(ref m_Running);

        internal void WaitForPosts(float seconds)
        {
            if (Volatile.Read(ref m_Running) > 0 && m_Queue.IsEmpty) m_Posted.Wait(TimeSpan.FromSeconds(seconds));
        }

        public override void Send(SendOrPostCallback d, object state) => d(state);

        public override SynchronizationContext CreateCopy() => this;

        internal void Drain()
        {
            while (m_Posted.CurrentCount > 0) m_Posted.Wait(0);
            var count = m_Queue.Count;
            while (count-- > 0 && m_Queue.TryDequeue(out var item))
            {
                try
                {
                    item.callback(item.state);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        internal void Clear()
        {
            m_Queue.Clear();
            m_Running = 0;
        }
    }
}
