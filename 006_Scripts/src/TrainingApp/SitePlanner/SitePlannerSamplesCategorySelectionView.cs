/*
 * Turns a click on each child category button into LaunchCategoryRequested, carrying that
 * category's BusinessUnit.
 */
using Zallabex.TrainingApp.Data;
using Sirenix.OdinInspector;
using System;
using UnityEngine;
using Zenject;

namespace Zallabex.TrainingApp.UI.SitePlanner
{
    public sealed class SitePlannerSamplesCategorySelectionView : ViewBase, IDisposable, ISitePlannerSamplesCategorySelectionView
    {

#pragma warning disable CS0649

        [ChildGameObjectsOnly]
        [Required]
        [SerializeField]
        private SitePlannerSamplesCategoryView[] _categoryViews;

#pragma warning restore CS0649

        public event Action<BusinessUnit> LaunchCategoryRequested;

        /// <summary>
        /// There is nothing to release here. The listeners added in OnAwake are not removed.
        /// </summary>
        public void Dispose()
        {
        }

        protected override void OnAwake()
        {
            // Each lambda captures its own categoryView and reads CategoryBusinessUnit at click
            // time. The event therefore reports the field's value as it is when the button is
            // clicked.
            foreach (var categoryView in _categoryViews)
            {
                categoryView.LaunchButton.onClick.AddListener(() => HandleLaunchSamplesCategory(categoryView.CategoryBusinessUnit));
            }
        }

        private void HandleLaunchSamplesCategory(BusinessUnit businessUnit)
        {
            LaunchCategoryRequested?.Invoke(businessUnit);
        }

        protected override void OnDestroy()
        {
            Dispose();
        }
    }
}
