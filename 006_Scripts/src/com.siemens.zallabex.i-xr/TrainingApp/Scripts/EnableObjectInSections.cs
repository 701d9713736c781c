using System;
using System.Collections.Generic;
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;
using UniRx;

namespace Zallabex.TrainingApp.UI
{
    /// <summary>
    ///     Represents a behaviour which can only be activated in the listed sections.
    /// </summary>
    public sealed class EnableObjectInSections : MonoBehaviour, IDisposable
    {
        /// <summary>
        ///     The provider for actively selected instance. May be <see langword="null" />.
        /// </summary>
        [Inject] private IObservable<AppSection> _sectionProvider;

        /// <summary>
        ///     Contains the sections where the game object will be accessible.
        /// </summary>
        [SerializeField] private List<AppSection> _sections = new List<AppSection>();

        /// <summary>
        ///     The subscription to the <see cref="_sectionProvider" />.
        /// </summary>
        [CanBeNull] private IDisposable _subscription;

        /// <summary>
        ///     Disposes all disposables.
        /// </summary>
        public void Dispose()
        {
            _subscription?.Dispose();
        }

        /// <summary>
        ///     Called when the behaviour becomes enabled and active.
        /// </summary>
        private void Awake()
        {
            // Without an injected provider nothing subscribes, and the object keeps its scene
            // state. The subscription is made in Awake, so an inactive object can still be
            // switched back on by a later section change.
            _subscription = _sectionProvider?.Subscribe(this.HandleSectionChange);
        }

        /// <summary>
        ///     Handles the change of the active section.
        /// </summary>
        private void HandleSectionChange(AppSection section)
        {
            // An empty section list deactivates the object for every section.
            this.gameObject.SetActive(_sections.Contains(section));
        }

        /// <summary>
        ///     Called when the object becomes destroyed.
        /// </summary>
        private void OnDestroy()
        {
            this.Dispose();
        }
    }
}
