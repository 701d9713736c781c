/*
 * Keeps a stack of open pages under this object and shows only the top one. Awake registers every
 * child Page, including inactive ones, hides them all and pushes the root page, so the stack
 * starts with one entry. OnEnable then opens the optional start page. OpenPage either pushes a new
 * page or, if that page is already on the stack, pops back down to it, and it drops an overlay on
 * top first. CloseCurrentPage pops one level but keeps the last remaining page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zallabex.Common;
using Zallabex.TrainingApp.Content.Biplanar.Simulation.Devices;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Serialization;

namespace Zallabex.TrainingApp.Simulation.Display
{
    /// <inheritdoc cref="IPageNavigation"/>
    public sealed class PageNavigation : MonoBehaviour, IPageNavigation
    {
        /// <summary>
        /// Every page that OpenPage accepts. It is a HashSet, so registering the same page twice
        /// keeps a single entry.
        /// </summary>
        private readonly HashSet<IPage> _allPages = new HashSet<IPage>();
        /// <summary>
        /// Open pages with the visible one on top. The bottom entry is the root page pushed in
        /// Awake.
        /// </summary>
        private readonly Stack<IPage> _currentPages = new Stack<IPage>();

        /// <summary>The page to be used as the root one.</summary>
        [FormerlySerializedAs("_startPage")]
        [FormerlySerializedAs("startScreen")]
        [Required, SerializeField, Tooltip("The page to be used as the root one.")] 
        [ValueDropdown(nameof(EnumeratePages), ExpandAllMenuItems = true, DropdownTitle = "Select Root Page")]
        private Page _rootPage;

        /// <summary>The page to be used as start.</summary>
        [SerializeField, Tooltip("The page to be used as start.")]
        private Page _startPage;

        /// <summary>
        /// Peek throws on an empty stack, so callers rely on Awake having pushed the root page
        /// first.
        /// </summary>
        private IPage CurrentPage => _currentPages.Peek();

        /// <inheritdoc cref="IPageNavigation.CloseCurrentPage"/>
        public void CloseCurrentPage()
        {
            // With only one page open, closing does nothing, so the bottom page stays shown.
            if (_currentPages.Count <= 1)
                return;

            // Hide the top page before popping it, then show the page that is exposed underneath.
            CurrentPage.SetActive(false);
            _currentPages.Pop();

            CurrentPage.SetActive(true);
        }

        /// <inheritdoc cref="IPageNavigation.OpenPage(IPage)"/>
        public void OpenPage(IPage page)
        {
            if (page == null)
                throw new ArgumentNullException(nameof(page));

            // Only pages registered through Awake or RegisterPage can be opened.
            if (!_allPages.Contains(page))
                throw new InvalidOperationException();

            var current = CurrentPage;

            if (current == page)
                return;

            current.SetActive(false);

            // An overlay is not kept in the history. Opening anything from it removes it, so a
            // later close goes back past it.
            if (current.IsOverlay)
                _currentPages.Pop();

            // Example: with the stack root, A, B, opening A pops B and leaves root, A. Opening C
            // instead pushes it and gives root, A, B, C.
            if (_currentPages.Contains(page))
            {
                while (CurrentPage != page)
                    _currentPages.Pop();
            }
            else
            {
                _currentPages.Push(page);
            }

            page.SetActive(true);
        }

        /// <inheritdoc cref="IPageNavigation.OpenPage(BiplaneSystemPosition)"/>
        public void OpenPage(BiplaneSystemPosition position)
        {
            // Takes the first registered page that matches. HashSet order is unspecified, so with
            // several matches any one of them may win. With no match nothing happens.
            var target = _allPages.FirstOrDefault(page => page.MatchesPosition(position));

            if (target != null)
                OpenPage(target);
        }

        /// <summary>Registers page that can be open.</summary>
        /// <param name="page">The page to be registered in a hierarchy.</param>
        public void RegisterPage(IPage page)
        {
            if (page == null)
                throw new ArgumentNullException(nameof(page));

            if (!_allPages.Contains(page))
                _allPages.Add(page);
        }

        [NotNull, UsedInAttribute]
        internal IEnumerable<Page> EnumeratePages()
            => GetComponentsInChildren<Page>(true);

        /// <inheritdoc cref="MonoBehaviour.Awake"/>
        private void Awake()
        {
            // Passing true includes inactive children, so pages disabled in the scene are
            // registered too.
            foreach (var page in GetComponentsInChildren<Page>(true))
                RegisterPage(page);

            foreach (var page in _allPages)
                page.SetActive(false);

            // The root page is pushed directly without going through OpenPage, because Peek would
            // fail on the still-empty stack.
            _rootPage.SetActive(true);
            _currentPages.Push(_rootPage);
        }

        /// <inheritdoc cref="MonoBehaviour.OnEnable"/>
        private void OnEnable()
        {
            if (_startPage)
            {
                // Unless the start page is the root, OpenPage hides the root and pushes the start
                // page on top of it.
                OpenPage(_startPage);
                _startPage.gameObject.SetActive(true);
            }
        }
    }
}
