/*
 * Plays a slice of a video at a path over a TimeSlice, optionally paused at the start. It returns
 * a non-null observable of IVideoClipSlice.
 */
using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI
{
    public interface ISliceVideoPlayer
    {
        #region Public Methods

        [NotNull]
        IObservable<IVideoClipSlice> Play([NotNull] string path, TimeSlice time, bool pauseOnStart);

        #endregion
    }
}
