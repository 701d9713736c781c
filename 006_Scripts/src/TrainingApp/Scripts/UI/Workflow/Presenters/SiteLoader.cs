/*
 * Loads a site's 3D content when Start runs. If a Unity asset bundle exists for the site path, it
 * is instantiated. Otherwise every file beside the path that has the same extension is loaded one
 * after another through TriLib callbacks from the base class. An optional .site XML file in the
 * same folder supplies waypoints, plus a pivot and size that shift the model and replace its
 * measured size. Each load parents the content under _modelRoot, moves it onto _lookAt and passes
 * size, bounds and spawn point to the custom camera controller. Progress is reported throughout
 * and completed when loading ends, on destroy, or never if no files are found.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using FrankenBit.Utilities;
using Zallabex.TrainingApp.Authentication;
using Zallabex.TrainingApp.Data;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.SitePlanner;
using Zallabex.TrainingApp.Utilities;
using JetBrains.Annotations;
using TriLibCore.Extensions;
using UniRx;
using UnityEngine;
using Zenject;
using AssetLoader = TriLibCore.AssetLoader;
using Object = UnityEngine.Object;
using Zallabex.TrainingApp.SiteplannerCustomCamera;
using System.Linq;
using Zalvalor.Base.SiteFileData;

namespace Zallabex.TrainingApp.UI.SitePlanner
{
    /// <summary>
    /// Unity component whose TriLib hooks (OnLoad, OnMaterialsLoad, OnProgress, OnError) are driven
    /// by the base class's LoadModelFromFile.
    /// </summary>
    public class SiteLoader : SiteLoaderBase
    {
        #region-------------------------------------All Inject----------------------------------------------------       
        [Inject] readonly SiteLoaderPresenter _siteLoaderPresenter;
        [Inject] private readonly SiteSelectedState _siteSelectedState;
        [Inject] readonly SiteAssetBundleLoader _siteAssetBundleFileLoader;
        [Inject] readonly SiteModelFileLoader _siteModelFileLoader;
        [Inject] readonly IProgressReporterService _progressReporter;
        [Inject] private IBackNavigationNotificationService _backNavigation;

        [Inject] readonly DetailsTabPresenter _detailsTabPresenter;
        [Inject] private IDirectoryWrapper _directoryWrapper;
        #endregion-----------------------------------------------------------------------------------------------

        #region------------------------------Transform and Model Area------------------------------------------------         
        /// <summary>
        /// Parent that each TriLib root object is first attached to in SetModelTransformRoot.
        /// </summary>
        [SerializeField]
        private GameObject _transformRoot;
        /// <summary>
        /// Container placed at the model's bounds centre and then moved onto _lookAt, which centres
        /// the model on _lookAt.
        /// </summary>
        [SerializeField]
        private GameObject _modelRoot;
        /// <summary>
        /// Point the model is centred on; it is also the camera spawn point and becomes the parent
        /// of the site-file pivot.
        /// </summary>
        [SerializeField]
        private GameObject _lookAt;
        /// <summary>
        /// Parent of the instantiated waypoints; it is moved under _modelRoot so the waypoints
        /// follow the model.
        /// </summary>
        [SerializeField]
        GameObject _wayPoints;

        /// <summary>
        /// Degrees added to each waypoint's Y rotation from the site file; a file value of 30
        /// becomes 210.
        /// </summary>
        [SerializeField] float yRotationOffsetForWaypoint = 180;
        private WayPointView _currentWayPoint;

        [SerializeField]
        private GameObject _wayPointPrefab;
        #endregion------------------------------Transform and Model Area------------------------------------------------         

        #region---------------------------Model loading variable-------------------------------------------
        /// <summary>
        /// Progress stream from StartReporting; it is completed and set to null once loading ends
        /// or the object is destroyed.
        /// </summary>
        [CanBeNull] private IObserver<float> _progress;
        /// <summary>
        /// Cached two-second wait used at the end of the bundle load before progress is completed.
        /// </summary>
        private readonly WaitForSeconds _waitForScreenRotation = new WaitForSeconds(2f);

        /// <summary>
        /// Wrapper over _progress through which every progress value is reported.
        /// </summary>
        IProgress<float> _progressObserver;
        AssetBundle _loadedAssetBundle = null;
        /// <summary>
        /// Model files loaded in order; _currentLoadedModelIndex points at the file currently
        /// loading.
        /// </summary>
        List<string> _siteModelFilePathList;
        int _currentLoadedModelIndex;

        /// <summary>
        /// Union of the bounds seen so far; the flag below records whether the first bounds have
        /// seeded it.
        /// </summary>
        Bounds _modelBounds;
        bool _isDefaultValueForBoundSet;
        #endregion---------------------------Model loading variable-------------------------------------------

        #region----------------Site File Data variable------------------------------------   
        [Inject] readonly SiteplannerCustomCamera.CustomCameraController _customCameraController;
        [Inject] readonly SiteplannerWaypointController _siteplannerWaypointController;

        /// <summary>
        /// Transform positioned from the site file's bottom position; its local x and z later shift
        /// _modelRoot.
        /// </summary>
        [SerializeField] private Transform       _sitePivotFromSupportingSiteFile;
        /// <summary>
        /// Site size read from the site file; when a site file exists it replaces the measured
        /// bounds size sent to the camera.
        /// </summary>
        private Vector2 _siteSizeFromSupportingSiteFile;
        private SiteFile.Site _siteFileData;
        /// <summary>
        /// Set only when a .site file was found and deserialized to a non-null object; it gates
        /// pivot, size and waypoint handling.
        /// </summary>
        private bool _siteDataFileFound;
        #endregion--------------Site File Data variable-------------------------------------- 

        /// <summary>
        /// Its shader is copied onto every skinned mesh material of the loaded model.
        /// </summary>
        [SerializeField] private Material _unitMaterial;

        #region------------------------------Method----------------------------------------

        #region-----------------------Bundle and model size loading--------------------------------------------            
        /// <summary>
        /// Order matters here: base.Start registers Instance, and the site file is read before any
        /// load starts, so the pivot and waypoint data are ready when the callbacks run.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            // Despite the variable name, this is the full file path of the site model.
            var scene = _siteLoaderPresenter.GetCurrentSitePath();
            DeSerializeSiteFile();
            this._progress = this._progressReporter.StartReporting();
            this._progressObserver = new ProgressObserver<float>(this._progress);

            var extension = Path.GetExtension(scene).ToLower();      
            string assetBundlePath = _siteAssetBundleFileLoader.GetAssetBundleForSite(_directoryWrapper, scene);
           
            // Reset so the first bounds measured in this load seed _modelBounds.
            _isDefaultValueForBoundSet = false;

            // The bundle path is used only when it is non-empty and ends in ".bundle" in any
            // letter case. This branch returns early, so the code after the if/else does not run
            // for bundles.
            if (!assetBundlePath.Equals(string.Empty) && Path.GetExtension(assetBundlePath).ToLower().Equals(".bundle"))
            {
                // FileInfo.Length is the bundle's size in bytes, shown in the details tab.
                _detailsTabPresenter.SetFileSizeCount(new FileInfo(assetBundlePath).Length);         //File size for UI            
                StartCoroutine(C_LoadBundleFromFromFileAsync(assetBundlePath));
                return;
            }
            else
            {
                // Without a bundle, the size shown is that of the site model file itself.
                _detailsTabPresenter.SetFileSizeCount(new FileInfo(scene).Length);         //File size for UI

                // Lists every file in the site folder that shares the site path's extension. A
                // null or empty list means nothing is loaded.
                _siteModelFilePathList = _siteModelFileLoader.GetListOfSiteAssets(_directoryWrapper,scene);

                if (_siteModelFilePathList != null && _siteModelFilePathList.Count > 0) {
                    _currentLoadedModelIndex = 0;
                    LoadSite();  
                }                       
            }
            AssetLoaderOptions = AssetLoader.CreateDefaultLoaderOptions(false);
            AssetLoaderOptions.Timeout = 180;
            AssetLoaderOptions.ShowLoadingWarnings = true;
        }

        /// <summary>
        /// The back-navigation handler is attached while enabled and detached in OnDisable, so a
        /// disabled loader does not react.
        /// </summary>
        private void OnEnable()
        {
            _backNavigation.NavigatingBack += OnBackNavigation;
        }

        private void OnDisable()
        {
            _backNavigation.NavigatingBack -= OnBackNavigation;
        }
        /// <summary>
        /// Called when navigating back.
        /// </summary>
        private void OnBackNavigation()
        {
            // Back navigation is flagged on the selected state only when the camera is not at a
            // waypoint.
            if(!_siteplannerWaypointController.isCameraAtWaypoint)
            _siteSelectedState.NavigateBack = true;
        }

        private void OnDestroy()
        {
            // Unload(true) also destroys objects that were loaded from the bundle.
            if (_loadedAssetBundle != null)
            {
                _loadedAssetBundle.Unload(true);
            }            
            this._progress?.OnCompleted();
            this._progress = null;
        }

        /// <summary>
        /// Public and parameterless so OnMaterialsLoad can schedule it by name. It starts loading
        /// the file at the current index, and when that file is the last one and a site file
        /// exists, it also creates the waypoints.
        /// </summary>
        public void LoadSite()
        {
            LoadModelFromFile(_siteModelFilePathList[_currentLoadedModelIndex]);
            if (_currentLoadedModelIndex == _siteModelFilePathList.Count - 1 && _siteDataFileFound )
            {
                LoadWayPoints();
            }
        }

        /// <summary>
        /// Creates one prefab under _wayPoints for each waypoint in the site file. Each canvas
        /// renders for the simulation camera and each waypoint faces that camera's transform. The x
        /// and z positions are negated, so (2, 1, 5) becomes (-2, 1, -5).
        /// </summary>
        private void LoadWayPoints()
        {
            foreach (var waypoint in _siteFileData._waypoints)
            {
                var wayPointObject = Instantiate(_wayPointPrefab, _wayPoints.transform);
                wayPointObject.GetComponent<Canvas>().worldCamera = _customCameraController.GetSimulationCameraTransform().gameObject.GetComponent<Camera>();
                wayPointObject.transform.position = new Vector3(waypoint._position._x * -1, waypoint._position._y, waypoint._position._z * -1);
                var wayPointView = wayPointObject.GetComponent<WayPointView>();
                wayPointView.Orientation = new Vector3(waypoint._rotation._x, waypoint._rotation._y + yRotationOffsetForWaypoint, waypoint._rotation._z);
                wayPointView.Target             = _customCameraController.GetSimulationCameraTransform();
                // A click hands the waypoint's transform to the waypoint controller, which moves
                // the camera there.
                wayPointView.OnClickWayPoint += OnClickWayPoint;
            }
        }

        /// <summary>
        /// Reads the site size and bottom position from the site file. The pivot goes to the
        /// negated bottom position on the ground plane, so a bottom of (4, 7) gives (-4, 0, -7).
        /// </summary>
        private void CalculateSitePivot()
        {
            _siteFileData.GetSizeAndCenter(out SiteFile.Vector2 bottomPos, out SiteFile.Vector2 size, false);
            _siteSizeFromSupportingSiteFile = new Vector2(size._x, size._y);
            _sitePivotFromSupportingSiteFile.position = new Vector3(bottomPos._x * (-1), 0, bottomPos._y * -1);
        }

        private void OnClickWayPoint(WayPointView wayPoint)
        {
            _siteplannerWaypointController.NavigateToWayPoint(wayPoint.transform);
        }

        /// <summary>
        /// Instantiates the bundle asset named "Site", turns it 180 degrees about Y and moves the
        /// pivot under it so the pivot is carried with the model.
        /// </summary>
        private void InstantiateSiteMode()
        {
            RootGameObject = Instantiate(_loadedAssetBundle.LoadAsset<GameObject>("Site"));
            RootGameObject.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
            _sitePivotFromSupportingSiteFile.SetParent(RootGameObject.transform);
        }

        private void LoadWayPointsForAssetBundles()
        {
            if (_siteDataFileFound)
            {
                LoadWayPoints();
            }
        }

        /// <summary>
        /// Adds each renderer's world-space bounds to the running union in _modelBounds.
        /// </summary>
        private void UpdateModelBounds(MeshRenderer[] meshRendererList)
        {
            foreach (var meshRenderer in meshRendererList)
            {
                UpdateModelBounds(meshRenderer.bounds);
            }
        }
        #endregion-----------------------Bundle and model size loading-----------------------------------------------  
                       
        #region-----------------------On All Three Cases and progress --------------------------------------------               
        /// <inheritdoc />
        public override void OnError(TriLibCore.IContextualizedError contextualizedError)
        {
            // Defers to the base, which logs the error and sets RootGameObject to null.
            base.OnError(contextualizedError);            
        }

        /// <summary>
        /// Per-file progress is reported only when there is exactly one file; with several files,
        /// OnMaterialsLoad reports progress per finished file.
        /// </summary>
        public override void OnProgress(TriLibCore.AssetLoaderContext assetLoaderContext, float progress)
        {
            if (_siteModelFilePathList.Count == 1)
            {
                this._progressObserver?.Report(progress);
            }
        }

        /// <summary>
        /// Runs once a file's materials are loaded and moves the index to the next file. With 4
        /// files, the first completion sets the index to 1, reports 0.25 and schedules the next
        /// file. The fourth sets it to 4, ends progress and tells the camera controller the model
        /// is loaded.
        /// </summary>
        public override void OnMaterialsLoad(TriLibCore.AssetLoaderContext assetLoaderContext)
        {
            base.OnMaterialsLoad(assetLoaderContext);

            _currentLoadedModelIndex++;

            if(_currentLoadedModelIndex < _siteModelFilePathList.Count)
            {
                //Report progress 
                this._progressObserver?.Report(((1.0f * _currentLoadedModelIndex) / _siteModelFilePathList.Count));
                // Calls LoadSite by its string name after InputMultiplierRatio (0.1) seconds.
                // Renaming LoadSite stops this call without any compile error.
                Invoke("LoadSite", InputMultiplierRatio);
                return;
            }
            else
            {                
                this._progress?.OnCompleted();
                this._progress = null;
                _customCameraController.SiteModelLoaded();
            }
        }    

        /// <summary>
        /// The first call seeds _modelBounds with the given bounds. Later calls widen it per axis:
        /// an existing x range of 0..5 merged with -2..3 becomes -2..5.
        /// </summary>
        private void UpdateModelBounds(Bounds bounds)
        {                    
            if(!_isDefaultValueForBoundSet)
            {
                _modelBounds = new Bounds();             
                _modelBounds = bounds;
                _isDefaultValueForBoundSet = true;
            }

            float minX = _modelBounds.min.x;
            float minY = _modelBounds.min.y;
            float minZ = _modelBounds.min.z;
            float maxX = _modelBounds.max.x;
            float maxY = _modelBounds.max.y;
            float maxZ = _modelBounds.max.z;
            if (bounds.min.x < _modelBounds.min.x)
            {
                minX = bounds.min.x;
            }
            if (bounds.min.y < _modelBounds.min.y)
            {
                minY = bounds.min.y;
            }
            if (bounds.min.z < _modelBounds.min.z)
            {
                minZ = bounds.min.z;
            }
            if (bounds.max.x > _modelBounds.max.x)
            {
                maxX = bounds.max.x;
            }
            if (bounds.max.y > _modelBounds.max.y)
            {
                maxY = bounds.max.y;
            }
            if (bounds.max.z > _modelBounds.max.z)
            {
                maxZ = bounds.max.z;
            }

            _modelBounds.min = new Vector3(minX, minY, minZ);
            _modelBounds.max = new Vector3(maxX, maxY, maxZ);
        }

        /// <summary>
        /// Attaches the TriLib root under _transformRoot and moves the site-file pivot beneath it.
        /// </summary>
        public void SetModelTransformRoot(TriLibCore.AssetLoaderContext assetLoaderContext)
        {
            assetLoaderContext.RootGameObject.transform.parent = _transformRoot.transform;
            _sitePivotFromSupportingSiteFile.SetParent(assetLoaderContext.RootGameObject.transform);
        }

        /// <summary>
        /// Sets the current RootGameObject's scale back to 1 when one is set.
        /// </summary>
        public void ResetModelScale()
        {
            if (RootGameObject != null)
            {
                RootGameObject.transform.localScale = Vector3.one;
            }
        }                                 
        #endregion-----------------------On All Three Cases and progress-----------------------------------------------  

        #region-----------------------   Load site file to cloned files       -------------------------------------------

        /// <summary>
        /// Loads site file if it is present along with model bundle/model asset file
        /// </summary>
        private void DeSerializeSiteFile()
        {
            // Cleared first so a missing or unreadable site file leaves every site-file step
            // switched off.
            _siteDataFileFound = false;
            var scene = _siteLoaderPresenter.GetCurrentSitePath();     // site file
            // The folder is everything before the last '/': "a/b/site.fbx" gives "a/b". A path
            // with no '/' makes Substring throw.
            string parent = scene.Substring( 0 , scene.LastIndexOf('/'));  //site folder path             
            string path = _directoryWrapper.GetFilteredFileFromPath(parent, ".site");  // .site file path

            // No .site file is not an error; loading continues without waypoints or pivot.
            if (path == null || path.Equals(string.Empty) || !File.Exists(path)) {
                return;
            }

            // The using block closes the file stream even if deserialization throws.
            using (FileStream reader = new FileStream(path, FileMode.Open))
            {
                _siteFileData = SiteFile.XML.Deserialize<SiteFile.Site>(reader);
                if (_siteFileData != null) {
                    _siteDataFileFound = true;
                }
            }
        }

        /// <summary>
        /// Reading .material gives each renderer its own material instance, so only those instances
        /// get the new shader and the shared materials stay unchanged.
        /// </summary>
        private void UpdateSkinMeshRendererShader(SkinnedMeshRenderer[] meshRendererList)
        {
            foreach (var meshRenderer in meshRendererList)
            {
                meshRenderer.material.shader = _unitMaterial.shader;
            }
        }        
        #endregion-----------------------   Load site file to cloned files    -----------------------------------------

        /// <inheritdoc />
        public override void OnLoad(TriLibCore.AssetLoaderContext assetLoaderContext)
        {
            // The pivot is recomputed for every loaded file while a site file exists.
            if (_siteDataFileFound) {
                CalculateSitePivot();
            }

            base.OnLoad(assetLoaderContext);
            SetModelTransformRoot(assetLoaderContext);

            ResetModelScale();            

            // Stops here when TriLib produced no root object.
            if (assetLoaderContext.RootGameObject == null)
                return;            

            RootGameObject = assetLoaderContext.RootGameObject;
            // The TriLib bounds extension covers both skinned and plain mesh renderers.
            var bounds = RootGameObject.CalculateBounds(); // Contain all skinned mesh and mesh renderer

            // _modelRoot is placed at the bounds centre, the model is parented to it keeping its
            // world position, and _modelRoot is then moved to _lookAt. The net effect is that the
            // model's bounds centre lands on _lookAt.
            _modelRoot.transform.SetPositionAndRotation(bounds.center, Quaternion.identity);
            RootGameObject.transform.SetParent(_modelRoot.transform);

            _wayPoints.transform.SetParent(_modelRoot.transform);
            _modelRoot.transform.position = _lookAt.transform.position;

            var modelSizeFromBounds = bounds.size;
            UpdateSkinMeshRendererShader(RootGameObject.GetComponentsInChildren<SkinnedMeshRenderer>());
            // The pivot becomes a child of _lookAt, and its local x and z are subtracted from
            // _modelRoot. A pivot at local (3, 0, -2) shifts the model by (-3, 0, 2); height is
            // left unchanged.
            if (_siteDataFileFound) {                 
                _sitePivotFromSupportingSiteFile.SetParent(_lookAt.transform);
                _modelRoot.transform.localPosition -= new Vector3(_sitePivotFromSupportingSiteFile.localPosition.x, 0 ,_sitePivotFromSupportingSiteFile.localPosition.z);
            }

            // With several files, each root is snapped onto _modelRoot and its bounds join the
            // union. The camera is configured only on the last file; the index still points at
            // that file because OnMaterialsLoad increments it after OnLoad.
            if (_siteModelFilePathList.Count > 1) // Then every site will be in different bundle or site model
            {
                RootGameObject.transform.localPosition = Vector3.zero;
                RootGameObject.transform.localRotation = Quaternion.identity;

                UpdateModelBounds(bounds);

                if (_currentLoadedModelIndex == _siteModelFilePathList.Count - 1 )
                {
                    // The site-file size is a Vector2; assigning it to the Vector3 sets z to 0, so
                    // (40, 25) becomes (40, 25, 0).
                    if (_siteDataFileFound)
                        modelSizeFromBounds = _siteSizeFromSupportingSiteFile;

                    _customCameraController.SetModelSize(modelSizeFromBounds);
                    _customCameraController.SetModelBounds(_modelBounds);   
                    
                    _customCameraController.SetSpawnPointForCameraParent(_lookAt.transform);
                }
            }
            else
            {
                // With a single file, that file's own bounds configure the camera straight away.
                if (_siteDataFileFound)
                    modelSizeFromBounds = _siteSizeFromSupportingSiteFile;

                _customCameraController.SetModelSize(modelSizeFromBounds);
                _customCameraController.SetModelBounds(bounds);
                _customCameraController.SetSpawnPointForCameraParent(_lookAt.transform);
            }            
        }

        /// <summary>
        /// Polls the bundle request each frame and reports its progress. It then replaces any
        /// earlier bundle and stops quietly when the bundle failed to load.
        /// </summary>
        private IEnumerator C_LoadBundleFromFromFileAsync(string bundlePaths)
        {
            var bundleLoadRequest = AssetBundle.LoadFromFileAsync(bundlePaths);
            while (!bundleLoadRequest.isDone)
            {
                this._progressObserver?.Report(bundleLoadRequest.progress);
                yield return null;
            }
            if (_loadedAssetBundle != null) {
                _loadedAssetBundle.Unload(true);
            }
            _loadedAssetBundle = bundleLoadRequest.assetBundle;
            if (_loadedAssetBundle == null)
            {
                yield break;
            }

            // The pivot is computed before instantiation because InstantiateSiteMode reparents it
            // under the new root.
            if (_siteDataFileFound) {
                CalculateSitePivot();
            }

            InstantiateSiteMode();
            LoadWayPointsForAssetBundles();

            // Only plain mesh renderers feed the bounds; skinned meshes only get the shader
            // change.
            MeshRenderer[] meshRendererList = RootGameObject.GetComponentsInChildren<MeshRenderer>();
            UpdateSkinMeshRendererShader(RootGameObject.GetComponentsInChildren<SkinnedMeshRenderer>());

            UpdateModelBounds(meshRendererList);
            // Copy of the union bounds, taken before the model is moved.
            var modelBounds = _modelBounds;

            _modelRoot.transform.SetPositionAndRotation(modelBounds.center, Quaternion.identity);
            RootGameObject.transform.SetParent(_modelRoot.transform);

            _wayPoints.transform.SetParent(_modelRoot.transform);
            _modelRoot.transform.position = _lookAt.transform.position;

            var modelSizeFromBounds = modelBounds.size;
            if (_siteDataFileFound)
            {                 
                _sitePivotFromSupportingSiteFile.SetParent(_lookAt.transform);
                _modelRoot.transform.localPosition -= new Vector3(_sitePivotFromSupportingSiteFile.localPosition.x, 0, _sitePivotFromSupportingSiteFile.localPosition.z);
                modelSizeFromBounds = _siteSizeFromSupportingSiteFile;
            }

            _customCameraController.SetModelSize(modelSizeFromBounds);
            _customCameraController.SetModelBounds(_modelBounds); 

            _customCameraController.SetSpawnPointForCameraParent(_lookAt.transform);
            // Waits two seconds before progress is completed and the camera is told the model is
            // loaded.
            yield return _waitForScreenRotation;
            this._progress?.OnCompleted();
            this._progress = null;
            // Unload(false) frees the bundle's data but keeps the instantiated site objects.
            _loadedAssetBundle.Unload(false);
            _customCameraController.SiteModelLoaded();
        }
        #endregion------------------------------ Methods ----------------------------------------
    }
}
