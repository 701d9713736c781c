/*
 * Pairs a launch button with the BusinessUnit it stands for; both are set in the Inspector.
 * SitePlannerSamplesCategorySelectionView reads them.
 */
using Zallabex.TrainingApp.Data;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Zallabex.TrainingApp.UI.SitePlanner
{
    public class SitePlannerSamplesCategoryView : ViewBase
    {
        public BusinessUnit CategoryBusinessUnit;

        public Button LaunchButton;

        protected override void OnAwake()
        {
        }
    }
}
