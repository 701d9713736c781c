/*
 * Shows a simulation viewport in the workflow UI by pointing a ViewPortPanelFitter at one scene
 * camera and then activating this object. Display passes the single simulation asset from a
 * workflow's asset list to a presenter, and OnDisable and OnDestroy pass lifecycle calls on to
 * that presenter. ShowARSimulation targets the AR session camera. ShowSimulation picks a tagged
 * camera from a simulation key and the configured table type. HideSimulation destroys the fitter's
 * UI camera. Every show and hide method first re-fetches the fitter from children when the
 * reference is null, and all of them set the static isSimulation flag that every instance shares.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zallabex.TrainingApp.Domain.Workflows;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.UI.Components;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.XR.ARFoundation;
using Zenject;

namespace Zallabex.TrainingApp.UI.Workflows
{
#pragma warning disable RCS1213,IDE0051
    public class WorkflowSimulationAssetView : MonoBehaviour, IDisposable, IWorkflowSimulationAssetView, IWorkflowLayoutSlot
    {
        [SerializeField]
        private ARToggle _arToggle;

        // Reference to the ViewPortPanelFitter that handles viewport fitting
        [SerializeField] private ViewPortPanelFitter _sceneViewer;
        /// <summary>
        /// Created in Initialize, so injection must run before Display, Dispose or OnDisable reach
        /// it.
        /// </summary>
        private WorkflowSimulationAssetPresenter _presenter;
        /// <summary>
        /// Static, so the value is shared by all instances. It becomes true after either show
        /// method and false after HideSimulation.
        /// </summary>
        public static bool isSimulation = false;
        /// <summary>
        /// Can be null. ShowSimulation then skips the table-based lookup, so the four fixed keys
        /// resolve to no camera and leave the fitter's target unchanged.
        /// </summary>
        private IConfigurationService _configurationService;

        public void Display(IEnumerable<WorkflowAssetBase> assets)
        {
            // SingleOrDefault yields null when the list holds no simulation asset and throws
            // InvalidOperationException when it holds more than one. A null is passed on to the
            // presenter as is.
            _presenter.Display(assets.OfType<WorkflowSimulationAsset>().SingleOrDefault());
        }

        public void Dispose()
        {
            _presenter.Dispose();
        }

        [Inject]
        public void Initialize(
            [NotNull] WorkflowSimulationAssetPresenterFactory factory,
            [NotNull] IARSimulationService arService,
            IConfigurationService configurationService)
        {
            // Ensure we have a reference to the ViewPortPanelFitter
            _sceneViewer = GetComponent<ViewPortPanelFitter>();
            // The presenter receives this object as its view together with the AR service.
            _presenter = factory.Create(this, arService);
            _configurationService = configurationService;
        }

        public void ShowARToggle(bool show)
        {
            // Hide ARToggle since AR simulation is always on by default
            _arToggle.gameObject.SetActive(false);
        }

        public void ShowARSimulation()
        {
            // if ViewPortPanelFitter is null, try to find it again
            if (_sceneViewer == null)
            {
                _sceneViewer = GetComponentInChildren<ViewPortPanelFitter>(true);
            }

            // FindObjectOfType returns an active ARSessionOrigin or null. With none found, the
            // fitter is not retargeted, but the flag is still set and the object is still
            // activated.
            var sessionOrigin = FindObjectOfType<ARSessionOrigin>();
            if (sessionOrigin)
            {
                // set the target camera to ar camera
                _sceneViewer.SetTargetCamera(sessionOrigin.camera);
                // setup ui camera
                _sceneViewer.SetupUICamera();
                // attach ar background
                _sceneViewer.AttachARBackground();
            }
            isSimulation = true;
            gameObject.SetActive(true);
        }

        public void HideSimulation()
        {
             // if ViewPortPanelFitter is null, try to find it again
            if (_sceneViewer == null)
            {
                _sceneViewer = GetComponentInChildren<ViewPortPanelFitter>(true);
            }
            isSimulation = false;
            
            // A ViewPortPanelFitter must exist on this object or a child; otherwise this call
            // throws NullReferenceException. The object itself stays active here.
            _sceneViewer.DestroyUICamera();
        }
        
        /// <summary>
        /// Scans every object with the tag, inactive ones included, and matches on the parent's
        /// name. Requesting the special-cased table name returns the first object whose parent name
        /// contains that literal. Any other name returns the first whose parent name does not. For
        /// example, with two TOUCH objects under parents named "Rig_&lt;literal&gt;" and "Rig_B",
        /// the special name gets the first and any other name gets the second. Each tagged object
        /// needs a parent, because the predicate reads transform.parent.
        /// </summary>
        private GameObject FindCameraByTableName(string tableName, string tag)
        {
            GameObject camera = null;
            var camerasWithTag = FindMultipleEvenIfInactive(tag);

            if (camerasWithTag != null)
            {
                if (tableName == "Magnus")
                {
                    camera = camerasWithTag.FirstOrDefault(x => x.transform.parent.gameObject.name.Contains("Magnus"));
                }
                else
                {
                    camera = camerasWithTag.Where(x => !x.transform.parent.gameObject.name.Contains("Magnus")).FirstOrDefault();
                }
            }
            return camera;
        }
        /// <summary>
        /// The keys CONTROL, TOUCH, FOOTCONTROL and FOOTDISPLAY map to the per-table camera anchors
        /// found below. Any other string is used directly as a tag. Matching uses string.Equals,
        /// which is case-sensitive, so "control" falls through to the tag lookup.
        /// </summary>
        public void ShowSimulation(string simulation)
        {
            GameObject camera;
            GameObject controlCam = null;
            GameObject touchCam = null;
            GameObject footDisplayCamPos = null;
            GameObject footControlCamPos = null;

            // All eight lookups run on every call, and each one scans every loaded GameObject.
            if (_configurationService != null)
            {
                GameObject MagnusCamPos_Control = FindCameraByTableName("Magnus", "CONTROL");
                GameObject MagnusCamPos_Touch = FindCameraByTableName("Magnus", "TOUCH");
                GameObject MagnusFootcontrolCamPos = FindCameraByTableName("Magnus", "FOOTCONTROL");
                GameObject MagnusFootdisplayCamPos = FindCameraByTableName("Magnus", "FOOTDISPLAY");
                GameObject SiemensCamPos_Control = FindCameraByTableName("Siemens", "CONTROL");
                GameObject SiemensCamPos_Touch = FindCameraByTableName("Siemens", "TOUCH");
                GameObject SiemensFootcontrolCamPos = FindCameraByTableName("Siemens", "FOOTCONTROL");
                GameObject SiemensFootdisplayCamPos = FindCameraByTableName("Siemens", "FOOTDISPLAY");

                // Any table type other than the special-cased one selects the second set of
                // anchors.
                if (_configurationService.GetCurrentTableType() == CurrentTableType.Magnus)
                {
                    controlCam = MagnusCamPos_Control;
                    touchCam = MagnusCamPos_Touch;
                    footControlCamPos = MagnusFootcontrolCamPos;
                    footDisplayCamPos = MagnusFootdisplayCamPos;
                }
                else
                {
                    controlCam = SiemensCamPos_Control;
                    touchCam = SiemensCamPos_Touch;
                    footControlCamPos = SiemensFootcontrolCamPos;
                    footDisplayCamPos = SiemensFootdisplayCamPos;
                }
            }

                // The two foot anchors are switched together and only when both were found.
                // FOOTCONTROL activates both of them, including the display anchor, and every
                // other key deactivates both, so leaving a foot view hides them again.
                if (!simulation.Equals("FOOTCONTROL"))
                {
                    if (footControlCamPos != null && footDisplayCamPos != null)
                    {
                        footControlCamPos.gameObject.SetActive(false);
                        footDisplayCamPos.gameObject.SetActive(false);
                    }
                }
                else
                {
                    if (footControlCamPos != null && footDisplayCamPos != null)
                    {
                        footControlCamPos.gameObject.SetActive(true);
                        footDisplayCamPos.gameObject.SetActive(true);
                    }
                }

                if (simulation.Equals("CONTROL"))
                {
                    camera = controlCam;
                }
                else if (simulation.Equals("FOOTCONTROL"))
                {
                    camera = footControlCamPos;
                }
                else if (simulation.Equals("TOUCH"))
                {
                    camera = touchCam;
                }
                else if (simulation.Equals("FOOTDISPLAY"))
                {
                    camera = footDisplayCamPos;
                }
                else
                {
                    camera = FindEvenIfInactive(simulation);
                }

                if (_sceneViewer == null)
                {
                    _sceneViewer = GetComponentInChildren<ViewPortPanelFitter>(true);
                }
                
                // When no object was found or it carries no Camera component, the fitter keeps its
                // previous target. The flag is still set and the object is still activated.
                if (camera != null)
                {
                    var targetCamera = camera.GetComponent<Camera>();
                    if (targetCamera)
                    {
                        _sceneViewer.SetTargetCamera(targetCamera);
                        _sceneViewer.SetupUICamera();
                    }
                }
                isSimulation = true;
                gameObject.SetActive(true);
        }

        private void OnDisable()
        {
            _presenter.OnDisable();
        }

        private void OnDestroy()
        {
            // Destroying the object disposes the presenter through the same path as an explicit
            // Dispose.
            Dispose();
        }
        [CanBeNull]
        private GameObject FindEvenIfInactive(string tagToFind)
        {
            // Resources.FindObjectsOfTypeAll also returns inactive objects. The hideFlags check
            // keeps only objects with no hide or don't-save flags.
            GameObject[] gameObjects = Resources.FindObjectsOfTypeAll<GameObject>();
            return gameObjects.FirstOrDefault(go => go.hideFlags == HideFlags.None && go.CompareTag(tagToFind));
        }
        [CanBeNull]
        private GameObject[] FindMultipleEvenIfInactive(string tagToFind)
        {
            // Returns an empty array when nothing matches.
            return Resources.FindObjectsOfTypeAll<GameObject>()
                .Where(go => go.hideFlags == HideFlags.None && go.CompareTag(tagToFind)).ToArray();
        }
    }
#pragma warning restore RCS1213,IDE0051
}
