/*
 * Base component that batches refresh work: Invalidate only sets a dirty flag, and the next Update
 * clears it and calls OnRevalidate once, however many invalidations came before. Rewire runs the
 * subclass's OnRewire hook and then invalidates; it runs on Awake and on each inspector
 * OnValidate, while enabling just invalidates. OnAwake runs only in play mode, after the first
 * Rewire, and OnUpdate runs every frame after any pending revalidation.
 */
using UnityEngine;

namespace Zallabex.Common
{
    [ExecuteInEditMode]
    public abstract class InvalidableBase : MonoBehaviour
    {
        private bool _invalid;

        //========================================================================

        protected abstract void OnRewire();

        //------------------------------------------------------------------------

        protected void Invalidate()
        {
            _invalid = true;
        }

        //------------------------------------------------------------------------

        protected virtual void OnAwake()
        {
        }

        protected virtual void OnBeforeDestroy()
        {
        }

        protected virtual void OnRevalidate()
        {
        }

        protected virtual void OnUpdate()
        {
        }

        //------------------------------------------------------------------------

        private void Awake()
        {
            Rewire();
            if (Application.isPlaying)
                OnAwake();
        }

        private void OnDestroy()
        {
            OnBeforeDestroy();
        }

        private void OnEnable()
        {
            Invalidate();
        }

        private void OnValidate()
        {
            // In play mode, objects outside a valid scene are not rewired.
            if (Application.isPlaying && !gameObject.scene.IsValid())
                return;
            Rewire();
        }

        private void Revalidate()
        {
            _invalid = false;
            OnRevalidate();
        }

        private void Rewire()
        {
            OnRewire();
            Invalidate();
        }

        private void Update()
        {
            if (_invalid)
                Revalidate();

            OnUpdate();
        }
    }
}
