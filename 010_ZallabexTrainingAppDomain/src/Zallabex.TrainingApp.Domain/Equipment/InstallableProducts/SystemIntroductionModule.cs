/*
 * Groups a key, title, description and thumbnail with an ordered set of screens, and enumerating
 * the module yields those screens in the order given. The screens are copied into an array at
 * construction, so later changes to the source sequence do not reach the module. The first screen
 * yielded is the one the module starts with.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Zallabex.Common.Localization;
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp.Domain.Equipment
{
    /// <summary>
    /// A module of a product's system introduction: its screens, the first one being where it starts.
    /// </summary>
    public sealed class SystemIntroductionModule : IEnumerable<SystemIntroductionScreen>
    {
        /// <summary>
        /// Private so callers reach the screens only by enumerating the module, never by index or
        /// by replacing the array.
        /// </summary>
        [NotNull, ItemNotNull]
        private readonly SystemIntroductionScreen[] _screens;

        public SystemIntroductionModule([NotNull] string key, [NotNull] IImmediateTranslations title,
                                        [NotNull] IImmediateTranslations description, [NotNull] IObservable<Texture> thumbnail,
                                        [NotNull, ItemNotNull] IEnumerable<SystemIntroductionScreen> screens)
        {
            Key = key ?? throw new ArgumentNullException(nameof(key));
            Title = title ?? throw new ArgumentNullException(nameof(title));
            Description = description ?? throw new ArgumentNullException(nameof(description));
            Thumbnail = thumbnail ?? throw new ArgumentNullException(nameof(thumbnail));
            // ToArray enumerates the source once; an empty sequence gives a module with no
            // screens, and so no first screen.
            _screens = screens?.ToArray() ?? throw new ArgumentNullException(nameof(screens));
        }

        [NotNull]
        public IImmediateTranslations Description { get; }

        [NotNull]
        public string Key { get; }

        [NotNull]
        public IObservable<Texture> Thumbnail { get; }

        [NotNull]
        public IImmediateTranslations Title { get; }

        /// <summary>
        /// The cast selects the array's generic enumerator; the non-generic version below forwards
        /// here, so both yield the same order.
        /// </summary>
        public IEnumerator<SystemIntroductionScreen> GetEnumerator() => ((IEnumerable<SystemIntroductionScreen>)_screens).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
