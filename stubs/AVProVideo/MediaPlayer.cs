// Stand-in for AVPro Video (RenderHeads.Media.AVProVideo, asset-store package, v1 API): a MediaPlayer that decodes
// nothing but keeps the playback state. Opening a file (a missing local file raises Error/LoadFailed) makes it ready on
// the next frame (MetaDataReady, ReadyToPlay, FirstFrameReady; Started once playback begins); while playing, its time
// advances with the player loop's unscaled time, and at the end it stops with FinishedPlaying (or wraps when looping).
// A seek raises StartedSeeking and FinishedSeeking on the next frame. Events are raised in the player's Update.
// Nothing is decoded: every file lasts 10 s at 1280 x 720.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;

namespace RenderHeads.Media.AVProVideo
{
    public enum ErrorCode { None = 0, LoadFailed = 100 }

    [Serializable]
    public class MediaPlayerEvent : UnityEvent<MediaPlayer, MediaPlayerEvent.EventType, ErrorCode>
    {
        /// <summary>
        /// AVPro's EventType also has values such as Closing, Stalled and ResolutionChanged; this
        /// stub defines and raises only these eight.
        /// </summary>
        public enum EventType { MetaDataReady, ReadyToPlay, Started, FirstFrameReady, FinishedPlaying, Error, StartedSeeking, FinishedSeeking }
    }

    /// <summary>
    /// AVPro's IMediaControl has many more members, among them Stop and Rewind; this stub offers
    /// only these six.
    /// </summary>
    public interface IMediaControl
    {
        void Play();
        void Pause();
        void Seek(float timeMs);
        bool IsPlaying();
        bool IsPaused();
        float GetCurrentTimeMs();
    }

    /// <summary>
    /// AVPro's IMediaInfo also gives GetDurationMs, so the duration can be read there; this stub
    /// gives only width and height, and both stay 0 until the player is ready.
    /// </summary>
    public interface IMediaInfo
    {
        int GetVideoWidth();
        int GetVideoHeight();
    }

    public class MediaPlayer : MonoBehaviour, IMediaControl, IMediaInfo
    {
        private const float DurationMs = 10000f;
        private const int Width = 1280, Height = 720;

        public enum FileLocation
        {
            AbsolutePathOrURL, RelativeToProjectFolder, RelativeToStreamingAssetsFolder, RelativeToDataFolder, RelativeToPersistentDataFolder
        }

        [SerializeField] private FileLocation m_VideoLocation;
        /// <summary>
        /// AVPro's MediaPlayer can open this serialized path by itself on Start when auto-open is
        /// set; this stub has no Start, so nothing plays until OpenVideoFromFile is called.
        /// </summary>
        [SerializeField] private string m_VideoPath;
        public bool m_Loop;
        [SerializeField] private MediaPlayerEvent m_Events = new MediaPlayerEvent();
        [SerializeField] private bool m_Opening, m_Ready, m_PlayRequested, m_Playing, m_Paused, m_Finished, m_StartedRaised;
        [SerializeField] private float m_TimeMs, m_DurationMs;
        [SerializeField] private int m_Width, m_Height;
        [NonSerialized] private List<(MediaPlayerEvent.EventType type, ErrorCode error)> m_Pending;

        public MediaPlayerEvent Events => m_Events;
        public IMediaControl Control => this;
        public IMediaInfo Info => this;

        public bool OpenVideoFromFile(FileLocation location, string path, bool autoPlay = true)
        {
            m_VideoLocation = location;
            m_VideoPath = path;
            m_Ready = m_Playing = m_Paused = m_Finished = m_StartedRaised = false;
            m_TimeMs = 0f;
            m_PlayRequested = autoPlay;
            m_Pending?.Clear();
            if (string.IsNullOrEmpty(path)) return false;
            var fullPath = ResolvePath(location, path);
            var local = fullPath.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(fullPath).LocalPath
                : fullPath.Contains("://") ? null : fullPath;
            if (local != null && !File.Exists(local))
            {
                m_Opening = false;
                Raise(MediaPlayerEvent.EventType.Error, ErrorCode.LoadFailed);
                return true;
            }
            (m_DurationMs, m_Width, m_Height) = (DurationMs, Width, Height);
            m_Opening = true;
            return true;
        }

        public void Play()
        {
            m_Paused = false;
            if (!m_Ready)
            {
                m_PlayRequested = true;
                return;
            }
            if (m_Finished) m_TimeMs = 0f;
            m_Finished = false;
            m_Playing = true;
            if (!m_StartedRaised) Raise(MediaPlayerEvent.EventType.Started);
            m_StartedRaised = true;
        }

        public void Pause()
        {
            m_PlayRequested = m_Playing = false;
            m_Paused = true;
        }

        public void Seek(float timeMs)
        {
            m_TimeMs = Mathf.Clamp(timeMs, 0f, m_Ready ? m_DurationMs : float.MaxValue);
            if (m_Ready && m_TimeMs < m_DurationMs) m_Finished = false;
            if (!m_Ready) return;
            Raise(MediaPlayerEvent.EventType.StartedSeeking);
            Raise(MediaPlayerEvent.EventType.FinishedSeeking);
        }

        public bool IsPlaying() => m_Playing;
        public bool IsPaused() => m_Paused;
        public float GetCurrentTimeMs() => m_TimeMs;
        public int GetVideoWidth() => m_Ready ? m_Width : 0;
        public int GetVideoHeight() => m_Ready ? m_Height : 0;

        private void Update()
        {
            if (m_Opening)
            {
                m_Opening = false;
                m_Ready = true;
                m_TimeMs = Mathf.Min(m_TimeMs, m_DurationMs);
                Raise(MediaPlayerEvent.EventType.MetaDataReady);
                Raise(MediaPlayerEvent.EventType.ReadyToPlay);
                if (m_PlayRequested) Play();
                Raise(MediaPlayerEvent.EventType.FirstFrameReady);
            }
            else if (m_Playing)
            {
                m_TimeMs += Time.unscaledDeltaTime * 1000f;
                if (m_TimeMs >= m_DurationMs)
                {
                    if (m_Loop && m_DurationMs > 0f) m_TimeMs %= m_DurationMs;
                    else
                    {
                        m_TimeMs = m_DurationMs;
                        m_Playing = false;
                        m_Finished = true;
                        Raise(MediaPlayerEvent.EventType.FinishedPlaying);
                    }
                }
            }

            if (m_Pending == null || m_Pending.Count == 0) return;
            var pending = m_Pending.ToArray();
            m_Pending.Clear();
            foreach (var (type, error) in pending) m_Events.Invoke(this, type, error);
        }

        private void Raise(MediaPlayerEvent.EventType type, ErrorCode error = ErrorCode.None) =>
            (m_Pending ??= new List<(MediaPlayerEvent.EventType, ErrorCode)>()).Add((type, error));

        private static string ResolvePath(FileLocation location, string path) => location switch
        {
            FileLocation.RelativeToProjectFolder => Path.Combine(Path.GetDirectoryName(Application.dataPath) ?? "", path),
            FileLocation.RelativeToStreamingAssetsFolder => Path.Combine(Application.streamingAssetsPath, path),
            FileLocation.RelativeToDataFolder => Path.Combine(Application.dataPath, path),
            FileLocation.RelativeToPersistentDataFolder => Path.Combine(Application.persistentDataPath, path),
            _ => path
        };
    }
}
