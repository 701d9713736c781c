/*
 * Plays one time window of a video file through the MediaPlayer on the same GameObject and reports
 * when that window is ready to show. Play opens the file only when the path has changed, starts
 * playback, seeks to the slice start in milliseconds and stores the slice end. It then returns a
 * lazy observable. Each subscription creates a PlaybackObservation that listens to player events
 * and emits a single clip slice. Update runs every frame and pauses playback once the current time
 * passes the stored end, so the slice stops by itself.
 */
using JetBrains.Annotations;
using RenderHeads.Media.AVProVideo;
using System;
using UnityEngine;

namespace Zallabex.TrainingApp.UI
{
    [RequireComponent( typeof( MediaPlayer ) )]
    internal sealed class SliceVideoPlayer : MonoBehaviour, ISliceVideoPlayer
    {
        /// <summary>
        /// Path of the file last opened. Null until the first Play, so the first call always opens
        /// its file.
        /// </summary>
        [CanBeNull]
        private string      _currentPath;
        /// <summary>
        /// Cached in Awake, so Play and Update rely on Awake having run first.
        /// </summary>
        private MediaPlayer _player;
        /// <summary>
        /// End of the active slice in milliseconds. It stays 0 until Play runs, and Update treats 0
        /// or less as no end.
        /// </summary>
        private float       _endTime;

        /// <summary>
        /// Starting playback, seeking and the optional pause all happen during this call. The
        /// returned observable only attaches its event listener when it is subscribed.
        /// </summary>
        public IObservable<IVideoClipSlice> Play(string path, TimeSlice time, bool pauseOnStart)
        {
            ChangePath( path );

            var player = _player.Control;

            // Play is called before Seek and the optional Pause, so a paused start still holds the
            // frame at the slice start.
            player.Play();
            player.Seek( (float)time.From.TotalMilliseconds );

            _endTime = (float)time.To.TotalMilliseconds;

            if( pauseOnStart )
            {
                player.Pause();
            }

            return UniRx.Observable.CreateWithState<IVideoClipSlice, TimeSlice>( time, ObservePlayback );
        }

        private void Awake()
        {
            _player = GetComponent<MediaPlayer>();
        }

        private void ChangePath([NotNull] string path)
        {
            // Same path as before: the loaded media is kept and only the seek in Play moves the
            // position.
            if( path == _currentPath ) { return; }

            _currentPath = path;

            var player = GetComponent<MediaPlayer>();

            // The false argument asks the player not to start on its own; Play starts it right
            // after this returns.
            player.OpenVideoFromFile( MediaPlayer.FileLocation.AbsolutePathOrURL, path, false );
        }

        [NotNull]
        private IDisposable ObservePlayback(TimeSlice time, [NotNull] IObserver<IVideoClipSlice> observer)
        {
            // The returned object is the subscription, so disposing it detaches the event
            // listener.
            return new PlaybackObservation( _player, observer, time );
        }

        private void Update()
        {
            var player = _player.Control;

            // Example: for a slice of 2000–5000 ms, the frame where the time first exceeds 5000
            // while playing and unpaused pauses the player. Later frames see IsPaused and return
            // early.
            if ( !( _endTime > 0f && player.IsPlaying() && !player.IsPaused() && player.GetCurrentTimeMs() > _endTime ) )
            {
                return;
            }

            player.Pause();
        }

        /// <summary>
        /// Bridges MediaPlayer events to one observer for one slice, from constructor until
        /// Dispose.
        /// </summary>
        private sealed class PlaybackObservation : IDisposable
        {
            [NotNull]
            private readonly MediaPlayer          _player;
            [NotNull]
            private readonly IObserver<IVideoClipSlice> _observer;
            private readonly TimeSlice            _time;

            public PlaybackObservation([NotNull] MediaPlayer player, [NotNull] IObserver<IVideoClipSlice> observer, TimeSlice time)
            {
                if( !player ) { throw new ArgumentNullException( nameof(player) ); }

                _player   = player;
                _observer = observer ?? throw new ArgumentNullException( nameof(observer) );
                _time     = time;

                // Registered in the constructor, so subscribing to the observable is what starts
                // listening.
                _player.Events.AddListener( HandlePlayerEvents );
            }

            public void Dispose()
            {
                _player.Events.RemoveListener( HandlePlayerEvents );
            }

            [NotNull]
            private IVideoClipSlice CreateClipSlice([NotNull] MediaPlayer player, [NotNull] IMediaInfo info)
            {
                // A reported size of 0 or less falls back to 800 by 600. For example, width 0 and
                // height 720 gives 800 by 720.
                var width  = info.GetVideoWidth()  > 0 ? info.GetVideoWidth()  : 800;
                var height = info.GetVideoHeight() > 0 ? info.GetVideoHeight() : 600;

                return new AvProVideoClipSlice( player, width, height, _time );
            }

            [NotNull]
            private IVideoClipSlice CreateClipSlice()
            {
                return CreateClipSlice( _player, _player.Info );
            }

            private void HandlePlayerEvents(MediaPlayer player, MediaPlayerEvent.EventType eventType, ErrorCode errorCode)
            {
                switch( eventType )
                {
                    case MediaPlayerEvent.EventType.FirstFrameReady:
                    case MediaPlayerEvent.EventType.FinishedSeeking:
                    {
                        // Seeks back to the slice start before emitting, so the emitted slice
                        // begins at From. One value is sent, followed by completion.
                        _player.Control.Seek( (float)_time.From.TotalMilliseconds );
                        _observer.OnNext( CreateClipSlice() );
                        _observer.OnCompleted();
                        break;
                    }

                    case MediaPlayerEvent.EventType.Error:
                    {
                        // Other event types fall through the switch and are ignored.
                        _observer.OnError( new Exception( $"An error occurred during video playback: {errorCode}." ) );
                        break;
                    }
                }
            }
        }
    }
}
