using System;
using System.Linq;
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.UI
{
    /// <summary>
    ///     Represents a composite video player which will delegate play requests to one of the players provided to it during
    ///     construction.
    /// </summary>
    internal sealed class CompositeVideoPlayer : ISliceVideoPlayer
    {
        /// <summary>
        ///     Contains the files already being played on each video player.
        /// </summary>
        [NotNull] private readonly string[] _paths;

        /// <summary>
        ///     Contains all video players through which media can be played.
        /// </summary>
        [NotNull] private readonly ISliceVideoPlayer[] _players;

        /// <summary>
        ///     Contains the ages of the playing videos indexed by video players.
        /// </summary>
        [NotNull] private readonly int[] _age;

        /// <summary>
        ///     Initializes a new instance of the <see cref="CompositeVideoPlayer" /> class.
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="players" /> is <see langword="null" />.</exception>
        internal CompositeVideoPlayer([NotNull] System.Collections.Generic.IEnumerable<ISliceVideoPlayer> players)
        {
            // The null check runs before enumerating, so a null sequence fails here rather than
            // inside ToArray.
            if (players is null)
            {
                throw new ArgumentNullException(nameof(players));
            }

            // The sequence is enumerated once. The number of slots is fixed from here on, and
            // paths and ages are kept in parallel arrays of that length.
            _players = players.ToArray();
            _paths = new string[_players.Length];
            _age = new int[_players.Length];
        }

        /// <inheritdoc />
        public IObservable<IVideoClipSlice> Play(string path, TimeSlice time, bool pauseOnStart)
        {
            // A null player only happens when there are no players at all; the caller then gets a
            // sequence that completes without values instead of null.
            return this.GetPlayer(path)?.Play(path, time, pauseOnStart) ?? Observable.Empty<IVideoClipSlice>();
        }

        /// <summary>
        ///     Increments the age of the players except the one at the specified index, which gets its age reset.
        /// </summary>
        /// <param name="index">The index of the player which will not get its age incremented.</param>
        private void AgeExcept(int index)
        {
            for (var i = 0; i < _age.Length; i++)
            {
                // The chosen slot drops to 0 and every other slot grows by one. Example: ages
                // [0,0,0] with index 1 give [1,0,1].
                _age[i] = i != index ? _age[i] + 1 : 0;
            }
        }

        /// <summary>
        ///     Gets the player which has been initialized with the specified media.
        /// </summary>
        /// <param name="path">The media path of the video which will be played.</param>
        /// <returns>The player.</returns>
        [CanBeNull]
        private ISliceVideoPlayer GetAlreadyPlaying([NotNull] string path)
        {
            for (var i = 0; i < _paths.Length; i++)
            {
                // Unused slots hold null, so they never match a non-null path.
                if (string.Equals(path, _paths[i]))
                {
                    return this.GetPlayerAt(i);
                }
            }

            return null;
        }

        /// <summary>
        ///     Gets the player which has been initialized with the specified media.
        /// </summary>
        /// <param name="path">The media path of the video which will be played.</param>
        /// <returns>The player.</returns>
        [CanBeNull]
        private ISliceVideoPlayer GetAgedPlayer([NotNull] string path)
        {
            // select the oldest media slot
            var maxAge = -1;
            var choice = -1;
            for (var i = 0; i < _age.Length; i++)
            {
                // The strict comparison keeps the lowest index on ties. Example: ages [2,0,2]
                // select slot 0, and the very first call also selects slot 0.
                if (_age[i] <= maxAge)
                {
                    continue;
                }

                maxAge = _age[i];
                choice = i;
            }

            // Stays negative only when the player list is empty.
            if (choice < 0)
            {
                return null;
            }

            // Recording the path here lets the next request for the same media reuse this slot
            // instead of taking another one.
            _paths[choice] = path;

            return this.GetPlayerAt(choice);
        }

        /// <summary>
        ///     Gets the player which has been initialized with the specified media.
        /// </summary>
        /// <param name="path">The media path of the video which will be played.</param>
        /// <returns>The player.</returns>
        [CanBeNull]
        private ISliceVideoPlayer GetPlayer([NotNull] string path) =>
            this.GetAlreadyPlaying(path) ?? this.GetAgedPlayer(path);

        /// <summary>
        ///     Gets the video player at the specified index. The index will be aged to the greatest value, indicating that the
        ///     video player was used lastly.
        /// </summary>
        /// <param name="index">The index of the player which will be retrieved.</param>
        /// <returns>The requested player.</returns>
        [NotNull]
        private ISliceVideoPlayer GetPlayerAt(int index)
        {
            // Aging also happens on a reuse hit, so a player that keeps serving the same path
            // stays the youngest and is evicted last.
            this.AgeExcept(index);
            return _players[index];
        }
    }
}
