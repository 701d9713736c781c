using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Simulation.Sequence
{
    /// <summary>
    /// An implementation of <see cref="IClip"/> for controlling multiple clips in parallel.
    /// </summary>
    internal sealed class ParallelClipCollection : ClipBase
    {
        [NotNull] private readonly List<IClip> _activeClips = new List<IClip>();

        [NotNull] private readonly List<IClip> _clips = new List<IClip>();
        [NotNull] private readonly List<IClip> _currentSet = new List<IClip>();

        /// <summary>
        /// A child stop or pause stops or pauses the whole collection, and through OnStop or
        /// OnPause every sibling. Joining the same clip twice adds it and its handlers twice.
        /// </summary>
        internal void JoinClip([NotNull] IClip clip)
        {
            _clips.Add(clip);
            clip.OnClipStopped += Stop;
            clip.OnClipPaused += Pause;
        }

        #region ClipBase
        protected override void OnStart()
        {
            _activeClips.Clear();
            // Only clips whose Start returns true are updated.
            _activeClips.AddRange(_clips.Where(c => c.Start()));
        }

        protected override void OnStop()
        {
            foreach (IClip clip in _clips)
            {
                clip.Stop();
            }
        }

        protected override void OnPause()
        {
            foreach (IClip clip in _clips)
            {
                clip.Pause();
            }
        }

        protected override void OnContinue()
        {
            foreach (IClip clip in _clips)
            {
                clip.Continue();
            }
        }

        protected override void OnUpdate(Single time)
        {
            // hmm... here is an issue that happens: as soon as a clip ends it will start the next one and try to execute it as well in the current update call.
            // this could break the current clip logic in the worst case...
            // anyway: make a clone of the current sets and iterate safely through this list:

            _currentSet.AddRange(_activeClips);

            // A clip whose Update returns false is not updated again until the next start.
            foreach (IClip clip in _currentSet)
            {
                if (!clip.Update(time))
                {
                    // sub clip block ended, remove it from list of active sub-blocks
                    _activeClips.Remove(clip);
                }
            }

            // The scratch list is emptied and reused, so no list is allocated per update.
            _currentSet.Clear();
        }

        /// <summary>
        /// Needs every joined clip completed, including ones whose Start returned false. An empty
        /// collection counts as completed.
        /// </summary>
        protected override Boolean IsCompleted() => _clips.All(clip => clip.Completed);

        protected override void OnSpeedChanged()
        {
            base.OnSpeedChanged();

            foreach (IClip clip in _clips)
            {
                clip.SetSpeed(Speed);
            }
        }
        #endregion
    }
}
