/*
 * Unity view that holds one header tab and one content object per legal page key, cloned from
 * templates into their containers. It forwards clicks to the presenter as events. Two dictionaries
 * map each key to its header entry and content GameObject. ShowContent activates only the entry
 * for the given key and switches its header on, and Clear destroys all entries. Each header's
 * Selected event is passed on as HeaderSelected. The accept and reject buttons raise Accepted and
 * Rejected, and the close button hides the view. The injected presenter is disposed when the view
 * is destroyed.
 */
#nullable enable
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using Sirenix.OdinInspector;

using UnityEngine;
using UnityEngine.UI;

using Zenject;

namespace Zallabex.TrainingApp.UI.Legal
{
    public class LegalPageView : ViewBase, ILegalPageView
    {
        /// <summary>
        /// Set by Zenject injection; null! only silences nullable warnings before that.
        /// </summary>
        [Inject] private LegalPagePresenter _presenter = null!;

        

        [Required, SerializeField, Tooltip("Button to close the legal/data consent window.")]
        private Button _closeButton = null!;

        [Required, SerializeField]
        private RectTransform _headerContainer = null!;

        [Required, SerializeField]
        private PageTabHeaderEntry _headerTemplate = null!;

        [Required, SerializeField]
        private PageTabContentEntry _contentTemplate = null!;

        [Required, SerializeField]
        private RectTransform _contentContainer = null!;

        [Required, SerializeField]
        private Button _acceptButton = null!;

        [Required, SerializeField]
        private Button _rejectButton = null!;

        public event Action<string>? HeaderSelected;
        public event Action? Rejected;
        public event Action? Accepted;

        /// <summary>
        /// Keyed by LegalPage.Key. A repeated key overwrites the entry, and the earlier object
        /// stays in the scene out of reach of Clear and ShowContent.
        /// </summary>
        private readonly Dictionary<string, PageTabHeaderEntry> _headerDictionary = new Dictionary<string, PageTabHeaderEntry>();
        private readonly Dictionary<string, GameObject> _contentDictionary = new Dictionary<string, GameObject>();

        public void Clear()
        {
            foreach (var header in _headerDictionary.Values)
            {
                // Unity destroys objects at the end of the frame, so they are still briefly
                // present after the dictionaries are emptied.
                Destroy(header.gameObject);
            }

            foreach (GameObject content in _contentDictionary.Values)
            {
                Destroy(content);
            }

            _contentDictionary.Clear();
            _headerDictionary.Clear();
        }

        public void CreateContent([NotNull] string key,  
                                  [NotNull] Common.Localization.IImmediateTranslations content)
        {
            var instance = Instantiate(_contentTemplate, _contentContainer);
            instance.SetPage(content);
            // Only the GameObject is kept, because ShowContent just toggles whether it is active.
            _contentDictionary[key] = instance.gameObject;
        }

        public void CreateHeader([NotNull] string key, [NotNull] Common.Localization.IImmediateTranslations header)
        {
            var instance = Instantiate(_headerTemplate, _headerContainer);
            instance.SetHeader(key, header);
            // Each header raises Selected with its own key, which HandleSelected forwards
            // unchanged.
            instance.Selected += HandleSelected;
            _headerDictionary[key] = instance;
        }

        public void Dispose()
        {
            _presenter.Dispose();
        }

      
        public void HideButtons()
        {
            _acceptButton.gameObject.SetActive(false);
            _rejectButton.gameObject.SetActive(false);
        }


        /// <summary>
        /// The flags mean the choice is already made: SetButtonState(true, false) disables Accept
        /// and leaves only Reject clickable.
        /// </summary>
        public void SetButtonState(bool accept, bool reject)
        {
            _acceptButton.interactable = !accept;
            _rejectButton.interactable = !reject;
        }

        public void ShowButtons()
        {
            _acceptButton.gameObject.SetActive(true);
            _rejectButton.gameObject.SetActive(true);
        }

        public void ShowContent([NotNull] string key)
        {
            // Hiding every entry first leaves at most one dictionary entry active. It is none if
            // the key is unknown.
            foreach (var content in _contentDictionary.Values)
            {
                content.SetActive(false);
            }

            if (_contentDictionary.TryGetValue(key, out GameObject? gameObject))
            {
                gameObject.SetActive(true);
            }

            // Other headers are not switched off here.
            if (_headerDictionary.TryGetValue(key, out PageTabHeaderEntry? entry))
            {
                entry.IsOn = true;
            }
        }


        protected override void OnAwake()
        {
            _closeButton.onClick.AddListener(Hide);
            _acceptButton.onClick.AddListener(HandleAccept);
            _rejectButton.onClick.AddListener(HandleReject);
        }

        protected override void OnDestroy()
        {
            // Disposing the presenter here detaches it from the reload event and ends its
            // subscriptions along with the view.
            Dispose();
            base.OnDestroy();
        }

        private void HandleAccept()
        {
            Accepted?.Invoke();
        }

        private void HandleSelected([NotNull] string key)
        {
            HeaderSelected?.Invoke(key);
        }

        private void HandleReject()
        {
            Rejected?.Invoke();
        }
    }
}
