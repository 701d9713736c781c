// Stand-in for UnityEngine's Canvas, CanvasGroup, Animator, AudioSource, AudioClip and AssetBundle (Unity engine):
// state holders. A root screen-space-overlay Canvas spans the screen; Animator keeps its parameters and current state;
// AssetBundle assets load through Resources' registrations under "AssetBundles/<bundle file name>/<asset name>".
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        [SerializeField] private RenderMode m_RenderMode;
        [SerializeField] private Camera m_Camera;
        [SerializeField] private int m_SortingOrder;

        public RenderMode renderMode { get => m_RenderMode; set { m_RenderMode = value; FitScreen(); } }
        public Camera worldCamera { get => m_Camera; set => m_Camera = value; }
        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
        public float scaleFactor { get; set; } = 1f;
        public bool isRootCanvas => transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null;
        private void OnEnable() => FitScreen();

        private void FitScreen()
        {
            if (m_RenderMode == RenderMode.WorldSpace || !isRootCanvas || !(transform is RectTransform rt)) return;
            rt.anchorMin = rt.anchorMax = rt.pivot = new Vector2(0.5f, 0.5f);
            rt.sizeDelta = new Vector2(Screen.width, Screen.height) / scaleFactor;
            rt.localScale = new Vector3(scaleFactor, scaleFactor, scaleFactor);
            rt.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1f;
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private bool m_BlocksRaycasts = true;

        public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public bool blocksRaycasts { get => m_BlocksRaycasts; set => m_BlocksRaycasts = value; }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<int, object> m_Parameters = new Dictionary<int, object>();

        public static int StringToHash(string name)
        {
            unchecked
            {
                var hash = (int)2166136261;
                foreach (var c in name) hash = (hash ^ c) * 16777619;
                return hash;
            }
        }
        /// <summary>
        /// Only records the value; no state machine reacts to it, as Unity's Animator would.
        /// </summary>
        public void SetBool(int id, bool value) => m_Parameters[id] = value;
    }

    public sealed class AudioClip : Object
    {
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] private bool m_Loop;
        [SerializeField] private bool m_PlayOnAwake = true;
        public bool loop { get => m_Loop; set => m_Loop = value; }
        public bool playOnAwake { get => m_PlayOnAwake; set => m_PlayOnAwake = value; }
        /// <summary>
        /// Plays nothing; Unity plays the clip once on this source.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
    }

    public sealed class AssetBundle : Object
    {
        private AssetBundle() { }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            var request = new AssetBundleCreateRequest
            {
                assetBundle = File.Exists(path) ? new AssetBundle { name = Path.GetFileName(path) } : null
            };
            if (request.assetBundle == null) Debug.LogError($"Unable to open archive file: {path}");
            // Completes before returning, so isDone is already true and completed handlers run as
            // they are added; in Unity the load finishes on a later frame.
            request.Complete();
            return request;
        }

        public T LoadAsset<T>(string name) where T : Object => Resources.Load<T>($"AssetBundles/{this.name}/{name}");

        /// <summary>
        /// The argument is ignored; in Unity, true also destroys the objects already loaded from
        /// the bundle.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) => Destroy(this);
    }

    public sealed class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }
}
