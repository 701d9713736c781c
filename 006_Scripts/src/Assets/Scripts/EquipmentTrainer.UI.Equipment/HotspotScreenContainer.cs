/*
 * Shows one set of screens as a background image with hotspots on top, and lets callers switch
 * screens by key. Show resets the state, adds every screen, then displays the one with the lowest
 * key. Each screen switch cancels the previous screen's image stream, returns all hotspots to the
 * pool and takes fresh ones for the new screen's hotspot descriptions. The nested collection links
 * each hotspot to its description and tracks which one is selected. Changes to that selection
 * reach outside listeners through HotspotSelected, which receives null when nothing is selected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Zallabex.ALRAREL.Components;
using Zallabex.TrainingApp.Domain.Equipment;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using static Zallabex.ALRAREL.Components.Hotspot;
using static Zallabex.ALRAREL.HotspotType;
using static UniRx.ObservableExtensions;

namespace Zallabex.TrainingApp.UI.Equipment
{
    internal sealed class HotspotScreenContainer : MonoBehaviour, IDisposable, IHotspotScreenContainer
    {
        #region Events

        /// <summary>
        /// Subscribers are attached directly to the nested collection, so they receive null
        /// whenever the selection is cleared, including on every screen switch and on Dispose.
        /// </summary>
        public event Action<Domain.Equipment.SystemIntroductionHotspotBase> HotspotSelected
        {
            add => _hotspots.CurrentHotspotChanged += value;
            remove => _hotspots.CurrentHotspotChanged -= value;
        }

        #endregion

        #region Fields

        [CanBeNull] private Domain.Equipment.SystemIntroductionScreen _currentScreen;

        [CanBeNull] private Domain.Equipment.SystemIntroductionScreen _startScreen;

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // Clearing the hotspots detaches their selection handlers and may raise
            // HotspotSelected with null one last time.
            _subscription?.Dispose();
            _hotspots.Dispose();
        }

        #endregion

        #region IHotspotScreenContainer Members

        public void Hide()
        {
            // Only the screen lookup is emptied; the displayed hotspots and image subscription are
            // left in place until the next Show.
            _screens.Clear();
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Comparison is ordinal and case-insensitive, so "Main" matches "MAIN"; the screen lookup
        /// in ShowScreen(string) uses the dictionary's default, case-sensitive comparer instead.
        /// </summary>
        public bool MatchesKey(string key) => string.Equals(key, _key, StringComparison.OrdinalIgnoreCase);

        public void Show(IEnumerable<Domain.Equipment.SystemIntroductionScreen> screens)
        {
            _subscription?.Dispose();

            // Resetting _currentScreen makes AddScreen display the first incoming screen at once,
            // so something is visible even before the start screen is chosen.
            _screens.Clear();
            _currentScreen = null;

            gameObject.SetActive(true);

            // A second screen with an already added key makes Dictionary.Add throw, so the
            // remaining screens are skipped and no start screen is chosen.
            foreach (var screen in screens) AddScreen(screen);

            ShowStartScreen();
        }

        public void ShowScreen(string key)
        {
            // An unknown key falls back to the start screen; a null key makes TryGetValue throw
            // ArgumentNullException.
            if (_screens.TryGetValue(key, out var screen) == false) screen = _startScreen;

            if (screen != null) ShowScreen(screen);
        }

        #endregion

        #region Methods

        private static Zallabex.ALRAREL.HotspotType GetHotspotType(
            [NotNull] Domain.Equipment.SystemIntroductionHotspotBase description)
        {
            // Navigation descriptions give forward arrows, back descriptions give backward arrows,
            // and any other kind is shown as an information hotspot.
            if (description is Domain.Equipment.SystemIntroductionNavigationHotspot) return ForwardNavigation;

            return description is Domain.Equipment.SystemIntroductionBackHotspot ? BackwardNavigation : Information;
        }

        private void AddScreen([NotNull] Domain.Equipment.SystemIntroductionScreen screen)
        {
            // The first screen added after Show is displayed immediately, before it is stored, and
            // stays visible until ShowStartScreen may replace it.
            if (_currentScreen == null) ShowScreen(screen);

            _screens.Add(screen.Key, screen);
        }

        private void ChangeScreenImageTexture([NotNull] Texture image)
        {
            // The old texture is destroyed before the new one is assigned, so each texture
            // delivered by a screen's Image stream is treated as owned by this component once
            // displayed.
            Destroy(_screenImage.texture);
            _screenImage.texture = image;
        }

        private void ShowScreen([NotNull] Domain.Equipment.SystemIntroductionScreen screen)
        {
            // Reselecting the displayed screen is a no-op, so its hotspots are not rebuilt and the
            // selection is not cleared.
            if (ReferenceEquals(screen, _currentScreen)) return;

            _currentScreen = screen;

            var parent = _screenImage.transform;

            // Dropping the old image subscription first stops a late texture from the previous
            // screen from overwriting the new one.
            _subscription?.Dispose();
            _subscription = screen.Image.Subscribe(ChangeScreenImageTexture);

            // Hotspots must go back to the pool while the links still exist, because the
            // collection enumerates its hotspots through those links; Clear then detaches the
            // handlers and clears the selection.
            _hotspotPool.ReturnRange(_hotspots);
            _hotspots.Clear();

            foreach (var description in screen.Hotspots)
            {
                // Each hotspot is parented under the screen image, so its relative position refers
                // to that image.
                var hotspot = _hotspotPool.GetHotspot(parent);
                hotspot.SetRelativePosition(description.Position);
                hotspot.SetType(GetHotspotType(description));
                _hotspots.Append(hotspot, description);
            }
        }

        private void ShowStartScreen()
        {
            // OrderBy uses the default string comparer; with keys "b" then "a", "b" is shown first
            // by AddScreen and then replaced by "a" here. If there are no screens, nothing
            // changes.
            _startScreen = _screens
                .Values.OrderBy(s => s.Key)
                .FirstOrDefault();

            if (_startScreen != null) ShowScreen(_startScreen);
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// Owns the links between pooled hotspots and their descriptions and holds at most one
        /// current link, raising CurrentHotspotChanged with that link's description, or null.
        /// </summary>
        private sealed class HotspotCollection : IDisposable, IEnumerable<global::Zallabex.ALRAREL.Components.Hotspot>
        {
            #region Events

            internal event Action<Domain.Equipment.SystemIntroductionHotspotBase> CurrentHotspotChanged;

            #endregion

            #region Methods

            public void Dispose() => Clear();

            public IEnumerator<global::Zallabex.ALRAREL.Components.Hotspot> GetEnumerator() =>
                EnumerateHotspots().GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

            internal void Append(
                [NotNull] global::Zallabex.ALRAREL.Components.Hotspot hotspot,
                [NotNull] Domain.Equipment.SystemIntroductionHotspotBase description)
            {
                if (hotspot == null) throw new ArgumentNullException(nameof(hotspot));

                // The link subscribes to the hotspot's Selected event in its constructor, and only
                // Clear unsubscribes it.
                _links.Add(new HotspotLink(this, hotspot, description));
            }

            internal void Clear()
            {
                foreach (var link in _links) link.Dispose();

                _links.Clear();

                ChangeCurrentHotspotTo(null);
            }

            private void ClearCurrentHotspotIf([NotNull] HotspotLink hotspotLink)
            {
                // Only the current link may clear the selection. If A is selected, then B, and A's
                // Unselected arrives afterwards, B stays current.
                if (ReferenceEquals(hotspotLink, _current)) ChangeCurrentHotspotTo(null);
            }

            private void ChangeCurrentHotspotTo([CanBeNull] HotspotLink hotspotLink)
            {
                // Repeated selection of the same link, or clearing when nothing is selected,
                // raises no event.
                if (ReferenceEquals(hotspotLink, _current)) return;

                _current = hotspotLink;

                CurrentHotspotChanged?.Invoke(_current?.Description);
            }

            [ItemNotNull]
            [NotNull]
            private IEnumerable<global::Zallabex.ALRAREL.Components.Hotspot> EnumerateHotspots() =>
                _links.Select(l => l.Hotspot);

            private void SetCurrentHotspotTo([NotNull] HotspotLink hotspotLink) => ChangeCurrentHotspotTo(hotspotLink);

            #endregion

            #region Fields

            [CanBeNull] private HotspotLink _current;

            [NotNull]
            private readonly List<HotspotLink> _links = new List<HotspotLink>();

            #endregion

            #region Nested Types

            private sealed class HotspotLink : IDisposable
            {
                #region Properties

                [NotNull]
                internal Domain.Equipment.SystemIntroductionHotspotBase Description { get; }

                [NotNull]
                internal global::Zallabex.ALRAREL.Components.Hotspot Hotspot => _hotspot;

                #endregion

                internal HotspotLink([NotNull] HotspotCollection collection,
                    [NotNull] global::Zallabex.ALRAREL.Components.Hotspot hotspot,
                    [NotNull] Domain.Equipment.SystemIntroductionHotspotBase description)
                {
                    // The check uses the hotspot type's bool conversion rather than a plain null
                    // comparison.
                    if (!hotspot) throw new ArgumentNullException(nameof(hotspot));

                    _hotspot = hotspot;
                    _collection = collection ?? throw new ArgumentNullException(nameof(collection));
                    _hotspot.Selected += HandleSelection;

                    Description = description ?? throw new ArgumentNullException(nameof(description));
                }

                public void Dispose() => _hotspot.Selected -= HandleSelection;

                /// <summary>
                /// Selected makes this link current and Unselected clears it only if it is still
                /// current; any other enum value throws.
                /// </summary>
                private void HandleSelection(Selection selection)
                {
                    switch (selection)
                    {
                        case Selection.Selected:
                            _collection.SetCurrentHotspotTo(this);
                            break;
                        case Selection.Unselected:
                            _collection.ClearCurrentHotspotIf(this);
                            break;
                        default: throw new ArgumentOutOfRangeException(nameof(selection), selection, null);
                    }
                }

                #region Fields

                [NotNull] private readonly HotspotCollection _collection;

                [NotNull] private readonly global::Zallabex.ALRAREL.Components.Hotspot _hotspot;

                #endregion
            }

            #endregion
        }

        #endregion

        #region Fields

        private readonly HotspotCollection _hotspots = new HotspotCollection();

        /// <summary>
        /// Matched case-insensitively by MatchesKey to decide whether this container handles a
        /// request.
        /// </summary>
        [Required]
        [SerializeField]
        [Tooltip("Key of this screen container.")]
        private string _key = "generic screen";

        /// <summary>
        /// Keyed by each screen's Key; filled by Show and emptied by Show and Hide.
        /// </summary>
        private readonly Dictionary<string, Domain.Equipment.SystemIntroductionScreen> _screens =
            new Dictionary<string, Domain.Equipment.SystemIntroductionScreen>();

        [Required]
        [SerializeField]
        [Tooltip("Hotspot pool providing new and recycled hotspot instances.")]
        private HotspotPool _hotspotPool;

        [Required]
        [SerializeField]
        [Tooltip("Raw image component used to display a screen as a hotspot background.")]
        private RawImage _screenImage;

        /// <summary>
        /// The image stream of the displayed screen; replaced on every screen switch.
        /// </summary>
        [CanBeNull] private IDisposable _subscription;

        #endregion
    }
}
