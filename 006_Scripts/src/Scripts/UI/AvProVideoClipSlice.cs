/*
 * Maps a media player's absolute playback time onto the 0 to 1 range of a time slice, so seek and
 * play controls work on the slice alone.
 */
using System;
using JetBrains.Annotations;
using RenderHeads.Media.AVProVideo;
using UnityEngine;

namespace Zallabex.TrainingApp.UI
{
    /// <summary>
    /// A slice of the video an AVPro media player plays: its position and seeks are relative to the slice.
    /// </summary>
    internal sealed class AvProVideoClipSlice : IVideoClipSlice
    {
        [NotNull]
        private readonly MediaPlayer _player;

        private readonly TimeSlice _time;

        internal AvProVideoClipSlice([NotNull] MediaPlayer player, float width, float height, TimeSlice time)
        {
            _player = player ? player : throw new ArgumentNullException(nameof(player));
            Width = width;
            Height = height;
            _time = time;
        }

        public float AspectRatio => Width / Height;

        public float Width { get; }

        public float Height { get; }

        public float GetCurrentSeek()
        {
            var from = (float)_time.From.TotalMilliseconds;
            var length = (float)_time.To.TotalMilliseconds - from;
            // For example, a slice from 10000 to 20000 ms at 12500 ms gives 0.25. Times outside
            // the slice are clamped, and an empty or reversed slice gives 0.
            return length > 0f ? Mathf.Clamp01((_player.Control.GetCurrentTimeMs() - from) / length) : 0f;
        }

        public void Seek(float value)
        {
            // The slice's own GetMilliseconds turns the relative value into the time passed to the
            // player.
            _player.Control.Seek(_time.GetMilliseconds(value));
        }

        public void PlayPause(bool value)
        {
            if (value)
                _player.Control.Play();
            else
                _player.Control.Pause();
        }
    }
}
