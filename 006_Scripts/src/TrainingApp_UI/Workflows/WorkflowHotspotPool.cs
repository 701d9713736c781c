/*
 * Reuses hotspot views between workflow sub-steps. PlaceHotspot takes an idle instance or clones
 * the template, parents it and records it as active. Every sub-step emission returns all active
 * instances to the idle stack, clearing their labels and suspending them. Instances are never
 * destroyed, so the pool grows to the largest number placed within one sub-step.
 */
using System;
using System.Collections.Generic;
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.UI.Workflows
{
    //==================================================================================================================
    /// <summary>
    /// Represents a pool of <see cref="IWorkflowHotspot"/>s.
    /// </summary>
    public sealed class WorkflowHotspotPool<T> : IWorkflowHotspotPool<T>, IDisposable where T : class, IWorkflowHotspot, ITransformChild, IInstantiable<T>, ISuspendable
    {
        #region Collaborators

        [NotNull]
        private readonly T _template;

        [NotNull]
        private readonly IDisposable _subscription;

        #endregion

        #region Fields

        /// <summary>
        /// Because this is a stack, the most recently suspended instance is handed out first.
        /// </summary>
        [NotNull]
        private readonly Stack<T> _idles = new Stack<T>();

        [NotNull]
        private readonly List<T> _actives = new List<T>();

        #endregion

        #region Constructors

        public WorkflowHotspotPool(
            [NotNull] T template,
            IObservable<WorkflowSubStep> subSteps)
        {
            _template = template ?? throw new ArgumentNullException(nameof(template));
            // ObserveOnMainThread keeps the handler, which deactivates GameObjects, on Unity's
            // main thread.
            _subscription = subSteps
                .ObserveOnMainThread()
                .Subscribe(HandleSubStepChange);
        }

        #endregion

        #region IDisposable methods

        public void Dispose()
        {
            _subscription.Dispose();
        }

        #endregion
       
        #region IWorkflowHotspotPool methods

        /// <summary>
        /// Attaching does not activate a reused, suspended instance;
        /// WorkflowHotspotViewBase.SetPosition does that.
        /// </summary>
        public T PlaceHotspot(UnityEngine.Transform transform)
        {
            var hotspot = GetHotspot();
            hotspot.AttachTo(transform);
            _actives.Add(hotspot);
            return hotspot;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Any emission, even the same sub-step again, recycles everything placed so far.
        /// </summary>
        private void HandleSubStepChange(WorkflowSubStep subStep)
        {
            foreach (var active in _actives)
            {
                _idles.Push(active);
                active.DestroyLabel();
                active.Suspend();
            }
            _actives.Clear();
        }

        [NotNull]
        private T GetHotspot()
        {
            var hotspot = GetIdleHotspot();
            if (hotspot == null)
            {
                hotspot = CreateHotspot();
            }

            return hotspot;
        }

        [CanBeNull]
        private T GetIdleHotspot()
        {
            // Returns null on an empty stack, so GetHotspot falls back to cloning the template.
            return _idles.Count > 0 ? _idles.Pop() : null;
        }

        [NotNull]
        private T CreateHotspot()
        {
            return _template.Instantiate();
        }

        #endregion
    }
}
