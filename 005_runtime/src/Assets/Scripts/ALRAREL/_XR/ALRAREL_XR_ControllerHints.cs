/*
 * Shows one hint object per controller input action for a fixed time, each hint placed on a canvas
 * held between the controller and the camera and joined by a line to its action's transform.
 * ShowHintsForActions stops any running coroutines, destroys the previous hints and instantiates
 * new ones from the prefab loaded in Awake. It then starts two coroutines. One repositions every
 * hint about every 0.01 seconds while _hintsVisible is set. The other waits _durationInSecs,
 * destroys the hints and clears that flag, which ends the first loop. In each pass,
 * _tempScreenPositions collects the positions already taken, so later hints are rotated around the
 * controller until they stop overlapping earlier ones.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ALRAREL
{
    [RequireComponent(typeof(Canvas))]
    public class ALRAREL_XR_ControllerHints : ALRAREL_XR_Element, I_ALRAREL_XR_ControllerHints
    {
        /// <summary>
        /// How long hints stay before WaitAndDestroyHintObjects removes them; every
        /// ShowHintsForActions call uses this value, and GetDuration returns it.
        /// </summary>
        [SerializeField] private float _durationInSecs = 5f;
        /// <summary>
        /// Length of each hint's offset from the canvas origin, in the canvas's local units.
        /// </summary>
        [SerializeField] private float _distanceFromController = 0.12f;
        [SerializeField] private float _lineWidth = 0.0005f;
        [SerializeField] private int _orderInLayer = 1;
        /// <summary>
        /// How far MoveCanvas moves the canvas from the controller back toward the camera.
        /// </summary>
        [SerializeField] private float _canvasDistanceFromControllerToCamera = 0.2f;

        private GameObject _hintPrefab;
        private Canvas _canvas;

        /// <summary>
        /// Maps each live hint to the action transform its line starts from; each
        /// ShowHintsForActions call rebuilds it.
        /// </summary>
        private Dictionary<I_ALRAREL_XR_ControllerHintObject, Transform> _hintObjects = new Dictionary<I_ALRAREL_XR_ControllerHintObject, Transform>();
        /// <summary>
        /// Rects already taken in the current update pass; cleared at the start of every pass, so
        /// hints are only compared with others placed in that same pass.
        /// </summary>
        private List<Vector2> _tempScreenPositions = new List<Vector2>();

        private Transform _controller;
        private Coroutine _waitAndDestroyHintObjectsRoutine;
        private Coroutine _updateControllerHintsRoutine;
        /// <summary>
        /// Keeps UpdateControllerHints looping; set when hints are shown and cleared only after
        /// they are destroyed.
        /// </summary>
        private bool _hintsVisible;

        /// <summary>
        /// Degrees between candidate positions when a spot is taken; with 50 iterations the last
        /// candidate sits at 147 degrees (3 * 49).
        /// </summary>
        private const int ANGLE = 3;
        private const int MAX_HINTPOSITION_ITERATIONS = 50;

        public void Awake()
        {
            // Awake must run before ShowHintsForActions, because the prefab is needed to create
            // hints.
            _hintPrefab = Resources.Load<GameObject>("Prefabs/ControllerHint");
            Ensure.ArgumentNotNull(_hintPrefab, nameof(_hintPrefab));

            _canvas = GetComponent<Canvas>();
        }

        public void ShowHintsForActions(Transform controller, List<ALRAREL_XR_ControllerModel_Base.TransformActionPair> actions, float timeInSecs)
        {
            Ensure.ArgumentNotNull(controller, nameof(controller));
            Ensure.ArgumentNotNull(actions, nameof(actions));

            // Must be set before UpdateControllerHints starts, or its loop body would never run.
            _hintsVisible = true;

            // Stopping the old timer keeps it from destroying the new hints early.
            if (_waitAndDestroyHintObjectsRoutine != null)
            {
                StopCoroutine(_waitAndDestroyHintObjectsRoutine);
            }
            if (_updateControllerHintsRoutine != null)
            {
                StopCoroutine(_updateControllerHintsRoutine);
            }

            // Must run before _hintObjects is replaced, or the old hint GameObjects would stay in
            // the scene with nothing tracking them.
            RemoveExistingHintObjects();

            _controller = controller;

            _hintObjects = CreateHintObjects(actions);
            _waitAndDestroyHintObjectsRoutine = StartCoroutine(WaitAndDestroyHintObjects(_durationInSecs));
            _updateControllerHintsRoutine = StartCoroutine(UpdateControllerHints());
        }

        /// <summary>
        /// Creates one hint per pair as a child of this canvas, labels its input field and
        /// GameObject with the action's name, and maps the hint's component to the pair's
        /// transform.
        /// </summary>
        private Dictionary<I_ALRAREL_XR_ControllerHintObject, Transform> CreateHintObjects(List<ALRAREL_XR_ControllerModel_Base.TransformActionPair> actions)
        {
            Dictionary<I_ALRAREL_XR_ControllerHintObject, Transform> actionInfos = new Dictionary<I_ALRAREL_XR_ControllerHintObject, Transform>();

            foreach (var transformAction in actions)
            {
                Transform transform = transformAction._transform;

                GameObject hintObj = Instantiate(_hintPrefab, this.transform);
                string inputName = transformAction._inputAction.action.name;
                hintObj.GetComponentInChildren<ALRAREL_InputField>().SetInput(inputName);
                hintObj.name = inputName;
                // The key is the new hint's own component, so two pairs that share an action name
                // still get separate entries.
                actionInfos.Add(hintObj.GetComponent<I_ALRAREL_XR_ControllerHintObject>(), transform);
            }

            return actionInfos;
        }

        /// <summary>
        /// Does nothing when the action has no transform, so that hint keeps its last position and
        /// adds no entry to _tempScreenPositions.
        /// </summary>
        private void UpdateHintObjectPosition(Transform controller, I_ALRAREL_XR_ControllerHintObject hintObject, Transform actionTransform)
        {
            if (actionTransform == null)
            {
                return;
            }

            // The canvas moves along with the controller to keep the input field and the line at a reasonable distance from each other
            MoveCanvas(controller);

            Rect hintObjectRect = hintObject.GetRectTransform().rect;

            Vector3 actionScreenPosition = _canvas.worldCamera.WorldToScreenPoint(actionTransform.position);
            Vector3 controllerScreenPosition = _canvas.worldCamera.WorldToScreenPoint(controller.position);
            // Dropping depth leaves a flat screen-space direction from the controller to the
            // action.
            controllerScreenPosition.z = 0;
            actionScreenPosition.z = 0;

            Vector3 rawDirection = actionScreenPosition - controllerScreenPosition;

            // The hint rotates clockwise when the action is on or to the right of the controller
            // on screen; for example, action x=600 and controller x=500 give angle +3.
            bool isLeftHanded = true;
            if (actionScreenPosition.x < controllerScreenPosition.x)
            {
                isLeftHanded = false;
            }

            // Rotate clockwise if in left hand else rotate counter clockwise
            int angle = isLeftHanded ? ANGLE : -ANGLE;

            // Only the direction is kept; for example, raw (30, 40) with distance 0.12 gives the
            // local position (0.072, 0.096).
            actionScreenPosition = rawDirection.normalized * _distanceFromController;

            Vector3 newActionScreenPosition = actionScreenPosition;

            // The hint object will be moved around until there are not any overlapping objects.
            for (int i = 0; i < MAX_HINTPOSITION_ITERATIONS; i++)
            {
                // Check if the current screen position is occupied.
                if (ScreenPositionIsOccupied(newActionScreenPosition, hintObjectRect))
                {
                    // Rotate the screen position and keep the distance with a normalized version
                    Vector3 rotatedScreenPosition = new Vector3(Mathf.Sin(Mathf.Deg2Rad * angle * i), Mathf.Cos(Mathf.Deg2Rad * angle * i), 0);
                    // Candidate i is angle*i degrees from the canvas up axis; for example, i=10
                    // with angle 3 gives 30 degrees, so (0.5, 0.866) * 0.12 = (0.06, 0.104).
                    newActionScreenPosition = rotatedScreenPosition.normalized * _distanceFromController;
                    continue;
                }
                actionScreenPosition = newActionScreenPosition;
                // If all 50 candidates are taken, the loop ends without reaching here, and
                // actionScreenPosition keeps the unrotated direction.
                break;
            }

            // Keep track of screen positions
            _tempScreenPositions.Add(actionScreenPosition);

            hintObject.GetTransform().localPosition = actionScreenPosition;

            // The line ends at the hint corner nearest the controller, so it does not cross the
            // hint.
            ALRAREL_XR_ControllerHintObject.CornerPoint corner = hintObject.GetClosestCornerPoint(controller);
            Vector3 cornerPos = hintObject.GetCornerPointPosition(corner);
            LineRenderer line = hintObject.GetLineRenderer();

            DrawLine(line, actionTransform, cornerPos);
        }

        /// <summary>
        /// Draws a two-point line from the action's current world position to the corner; sorting
        /// order and width are set again on every pass.
        /// </summary>
        private void DrawLine(LineRenderer lineRenderer, Transform fromPos, Vector3 toPos)
        {
            Ensure.ArgumentNotNull(lineRenderer, nameof(lineRenderer));
            Ensure.ArgumentNotNull(fromPos, nameof(fromPos));

            lineRenderer.SetPositions(
                new List<Vector3>() { fromPos.position, toPos }.ToArray()
            );
            lineRenderer.sortingOrder = _orderInLayer;
            lineRenderer.startWidth = _lineWidth;
            lineRenderer.endWidth = _lineWidth;
        }

        /// <summary>
        /// Places the canvas on the camera-to-controller ray and facing along it; for example,
        /// camera at the origin, controller at (0,0,1) and distance 0.2 give position (0,0,0.8)
        /// facing +z.
        /// </summary>
        private void MoveCanvas(Transform controller)
        {
            Ensure.ArgumentNotNull(controller, nameof(controller));

            Vector3 cameraPosition = _canvas.worldCamera.transform.position;

            Vector3 dir = (controller.position - cameraPosition).normalized;
            Vector3 newCanvasPosition = controller.position + dir * -_canvasDistanceFromControllerToCamera;
            _canvas.transform.position = newCanvasPosition;

            Quaternion newRot = Quaternion.LookRotation(dir);
            _canvas.transform.rotation = newRot;
        }

        /// <summary>
        /// Each rect is anchored at its position with the hint's size; with an empty list the
        /// answer is false, so the first hint in a pass always keeps its direct position.
        /// </summary>
        private bool ScreenPositionIsOccupied(Vector2 screenPosition, Rect hintObjectRect)
        {
            Rect testRect = new Rect(screenPosition, hintObjectRect.size);
            return _tempScreenPositions.Any(x => testRect.Overlaps(new Rect(x, hintObjectRect.size)));
        }

        /// <summary>
        /// Each pass clears the taken positions and places hints in dictionary order, so a hint
        /// placed earlier gets first pick.
        /// </summary>
        private IEnumerator UpdateControllerHints()
        {
            while (_hintsVisible)
            {
                _tempScreenPositions.Clear();
                foreach (var kvp in _hintObjects)
                {
                    UpdateHintObjectPosition(_controller, kvp.Key, kvp.Value);
                }
                yield return new WaitForSeconds(0.01f);
            }
        }

        private IEnumerator WaitAndDestroyHintObjects(float timeInSecs)
        {
            // timeInSecs receives _durationInSecs from ShowHintsForActions.
            yield return new WaitForSeconds(timeInSecs);

            RemoveExistingHintObjects();

            // Cleared after the hints are removed; any later pass has an empty dictionary, and the
            // loop then ends.
            _hintsVisible = false;
        }

        private void RemoveExistingHintObjects()
        {
            foreach (var kvp in _hintObjects)
            {
                Destroy(kvp.Key.GetGameObject());
            }
            // Clearing keeps a later call from trying to destroy the same objects again.
            _hintObjects.Clear();
        }

        public float GetDuration()
        {
            return _durationInSecs;
        }
    }
}
