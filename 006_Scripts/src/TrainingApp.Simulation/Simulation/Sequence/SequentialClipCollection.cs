/*
 * Runs child clips one at a time. Starting begins the first clip, each child's completion event
 * starts the next, and after the last one the collection marks itself completed and resets its
 * index to 0. Pause and continue go only to the current child, while stop and speed changes go to
 * every child. A child that stops or pauses stops or pauses the whole collection. Callbacks can be
 * queued as instant clips.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Simulation.Sequence
{
    /// <summary>
    /// An implementation of <see cref="IClip"/> for running clips sequentially one after the other.
    /// </summary>
    internal sealed class SequentialClipCollection : ClipBase
    {
        [NotNull] private readonly List<IClip> _clips = new List<IClip>();

        private Boolean _completed;
        private Int32 _currentClipIndex;

        /// <summary>
        /// A clip is subscribed once per append, so appending the same clip twice advances the
        /// index twice on one completion.
        /// </summary>
        internal void AppendClip([NotNull] IClip clip)
        {
            _clips.Add(clip);
            clip.OnClipCompleted += StartNextClip;
            clip.OnClipStopped += Stop;
            clip.OnClipPaused += Pause;
        }

        internal void AppendCallback([NotNull] Action callback)
        {
            AppendClip(new CallbackClip(callback));
        }

        #region ClipBase
        protected override Boolean IsCompleted() => _completed;

        protected override void OnContinue()
        {
            if (_clips.Count == 0)
                return;

            _clips[_currentClipIndex].Continue();
        }

        protected override void OnPause()
        {
            if (_clips.Count == 0)
                return;

            _clips[_currentClipIndex].Pause();
        }

        protected override void OnSpeedChanged()
        {
            base.OnSpeedChanged();

            foreach (IClip clip in _clips)
            {
                clip.SetSpeed(Speed);
            }
        }

        protected override void OnStart()
        {
            // With no clips nothing starts, and _completed keeps its current value.
            if (_clips.Count == 0)
                return;

            _completed = false;
            _currentClipIndex = 0;

            _clips[_currentClipIndex].Start();
        }

        protected override void OnStop()
        {
            foreach (IClip clip in _clips)
            {
                clip.Stop();
            }

            _completed = false;
            _currentClipIndex = 0;
        }

        protected override void OnUpdate(Single time)
        {
            // Only the current child is updated; the others wait until StartNextClip starts them.
            _clips[_currentClipIndex].Update(time);
        }
        #endregion

        private void StartNextClip()
        {
            // With three clips, completion of clip 2 moves the index to 3, which is not below the
            // count, so the index returns to 0 and the collection counts as completed.
            _currentClipIndex++;

            if (_currentClipIndex < _clips.Count)
            {
                _clips[_currentClipIndex].Start();
            }
            else
            {
                _currentClipIndex = 0;
                _completed = true;
            }
        }

        private sealed class CallbackClip : ClipBase
        {
            [NotNull] private readonly Action _callback;

            private Boolean _paused;

            internal CallbackClip([NotNull] Action callback)
            {
                _callback = callback ?? throw new ArgumentNullException(nameof(callback));
            }

            #region ClipBase
            /// <summary>
            /// Counts as completed whenever it is not paused, since the callback already ran in
            /// OnStart.
            /// </summary>
            protected override Boolean IsCompleted() => !_paused;

            protected override void OnContinue()
            {
                base.OnContinue();

                _paused = false;
            }

            protected override void OnPause()
            {
                base.OnPause();

                _paused = true;
            }

            protected override void OnStart()
            {
                base.OnStart();

                _paused = false;
                _callback?.Invoke();
            }

            protected override void OnUpdate(Single time) { }
            #endregion
        }
    }
}
