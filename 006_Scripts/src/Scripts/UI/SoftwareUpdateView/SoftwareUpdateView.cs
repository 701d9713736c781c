/*
 * Shows the offered version and turns clicks on its two buttons into Yes and No events. It also
 * exposes the backend path of the version data. Destroying the view disposes the presenter
 * injected into it.
 */
using System;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Zallabex.TrainingApp.UI
{
    /// <summary>
    /// The prompt offering the update to a newer version of the application.
    /// </summary>
    public sealed class SoftwareUpdateView : ViewBase, ISoftwareUpdateView
    {
        [Inject]
        private SoftwareUpdatePresenter _presenter;

        [SerializeField, Required, ChildGameObjectsOnly, Tooltip("The label showing the newer version.")]
        private Text _versionLabel;

        [SerializeField, Required, ChildGameObjectsOnly]
        private Button _yesButton;

        [SerializeField, Required, ChildGameObjectsOnly]
        private Button _noButton;

        [SerializeField, Tooltip("The path of the version data, relative to the backend.")]
        private string _versionRelativePath = "frontEnd_product_versions";

        public event Action Yes;

        public event Action No;

        public string GetVersionRelativePath() => _versionRelativePath;

        public void SetText(string version) => _versionLabel.text = version;

        protected override void OnAwake()
        {
            // The lambdas read the events at click time, so handlers added after Awake still
            // receive the clicks.
            _yesButton.onClick.AddListener(() => Yes?.Invoke());
            _noButton.onClick.AddListener(() => No?.Invoke());
        }

        protected override void OnDestroy()
        {
            _presenter?.Dispose();
            base.OnDestroy();
        }
    }
}
