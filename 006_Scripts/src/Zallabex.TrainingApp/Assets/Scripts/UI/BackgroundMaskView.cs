/*
 * Resizes a background mask and its cut-out child when the site planner's right panel toggles.
 * Awake caches the mask's RectTransform and its first child. Start records the initial right and
 * top offsets, derives a mirrored alternative for each, and then subscribes to the panel's toggle
 * event. Each event picks one of the two offset pairs, and UpdatePanel writes that pair to both
 * rects, so the mask and cut-out always move together. Setup must have been injected before Start,
 * because Start dereferences the panel view.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Zallabex.TrainingApp.UI.SitePlanner;
using JetBrains.Annotations;
using Zenject;

namespace Zallabex.TrainingApp.UI
{
    /// <summary>
    /// Mask view that used for the masking that user see on sitePlanner background
    /// this masking has a cutout element that is cutting the background masking base on the sitePlanner panel state.
    /// this view will register the sitePlanner panel state changed event and perform the cut to corresponding place.
    /// </summary>
    [RequireComponent(typeof(Mask))]
    [RequireComponent(typeof(RectTransform))]
    public class BackgroundMaskView : MonoBehaviour
    {
          /// <summary>
          /// Source of OnRightToggleButtonPress; it is set by Setup, subscribed in Start and
          /// unsubscribed in OnDestroy.
          /// </summary>
          private SitePlannerRightPanelView _sitePlannerRightPanelView;
          private SitePlannerScreenOrientation _sitePlannerScreenOrientation;
          
          private RectTransform _rectTransform;
          private RectTransform _childCutOutMaskRectTransform;
          
          /// <summary>
          /// Offsets captured from the layout at Start; they are restored for every panel state
          /// other than Collapsed.
          /// </summary>
          private Vector2 _maskingParentPanelOffsetMaxCollapsed;
          private Vector2 _maskingChildPanelOffsetMaxCollapsed;
          
          /// <summary>
          /// Offsets whose x mirrors the left inset, so the right edge sits as far in as the left
          /// edge; they are applied when the panel reports Collapsed.
          /// </summary>
          private Vector2 _maskingParentPanelOffsetMaxExpanded;
          private Vector2 _maskingChildPanelOffsetMaxExpanded;
          
          /// <summary>
          /// The last chosen pair, which UpdatePanel writes to the rects.
          /// </summary>
          private Vector2 _maskingParentPanelOffsetMaxCurrent;
          private Vector2 _maskingChildPanelOffsetMaxCurrent;
          
          /// <summary>
          /// The base setup function with SitePlannerRightPanelView and sitePlannerScreenOrientation.
          /// </summary>
          [Inject]
          public  void Setup(
                [NotNull] SitePlannerRightPanelView sitePlannerRightPanelView,
                [NotNull] SitePlannerScreenOrientation sitePlannerScreenOrientation
                )
          {
                _sitePlannerRightPanelView = sitePlannerRightPanelView ?? throw new ArgumentNullException(nameof(sitePlannerRightPanelView));
                _sitePlannerScreenOrientation = sitePlannerScreenOrientation ?? throw new ArgumentNullException(nameof(sitePlannerScreenOrientation));
          }

          private void Awake()
          { 
                _rectTransform = GetComponent<RectTransform>();
                // The cut-out mask is taken as the first child, so this object needs at least one
                // child and that child must be the cut-out; GetChild throws otherwise.
                _childCutOutMaskRectTransform = _rectTransform.GetChild(0).gameObject.GetComponent<RectTransform>();
          }

          private void Start()
          {
                _maskingParentPanelOffsetMaxCollapsed = _rectTransform.offsetMax;
                _maskingChildPanelOffsetMaxCollapsed = _childCutOutMaskRectTransform.offsetMax;
                // Example: offsetMin.x = 20 and offsetMax = (-300, 0) give (-20, 0), which keeps
                // the top and moves the right edge to 20 units in from its anchor.
                _maskingParentPanelOffsetMaxExpanded = new Vector2(_rectTransform.offsetMin.x * -1,_rectTransform.offsetMax.y);
                _maskingChildPanelOffsetMaxExpanded = new Vector2(_childCutOutMaskRectTransform.offsetMin.x * -1,_childCutOutMaskRectTransform.offsetMax.y);
                _maskingParentPanelOffsetMaxCurrent = _maskingParentPanelOffsetMaxCollapsed;
                _maskingChildPanelOffsetMaxCurrent = _maskingChildPanelOffsetMaxCollapsed;
                // Subscribing last means no event can arrive before both offset pairs exist.
                _sitePlannerRightPanelView.OnRightToggleButtonPress += HandleRightToggleButtonAction;
          }
          
          private void OnDestroy()
          {
                _sitePlannerRightPanelView.OnRightToggleButtonPress -= HandleRightToggleButtonAction;
          }
          
          /// <summary>
          /// handle the RightToggleButtonAction that triggered by event.
          /// </summary>
          private void HandleRightToggleButtonAction(SiteplannerRightPanelState rightPanelState)
          {
                // Collapsed selects the mirrored offsets; every other state returns to the offsets
                // recorded at Start.
                var disableMaskEnabled = rightPanelState == SiteplannerRightPanelState.Collapsed;

                if (disableMaskEnabled)
                {
                      _maskingParentPanelOffsetMaxCurrent = _maskingParentPanelOffsetMaxExpanded;
                      _maskingChildPanelOffsetMaxCurrent = _maskingChildPanelOffsetMaxExpanded;        
                }
                else
                {   
                      _maskingParentPanelOffsetMaxCurrent = _maskingParentPanelOffsetMaxCollapsed;
                      _maskingChildPanelOffsetMaxCurrent = _maskingChildPanelOffsetMaxCollapsed;
                }
                
                UpdatePanel();
          }
          
          // update the masking panels.
          private void UpdatePanel()
          {
                _rectTransform.offsetMax = _maskingParentPanelOffsetMaxCurrent;
                _childCutOutMaskRectTransform.offsetMax = _maskingChildPanelOffsetMaxCurrent;
          }
    }
}
