/*
 * Lets an XR controller drive a virtual joystick by grabbing it. Awake adds an
 * XRSimpleInteractable whose select-enter and select-exit events set and clear a pressed flag, and
 * a per-frame subscription turns the grabbing hand's pose into a joystick position. With a
 * rotation visualizer, the object turns to look at the hand and its rotation feeds the joystick.
 * Otherwise, a helper object's offset from the starting local position is scaled and used. During
 * a grab, the controller model is hidden and a hand model, mirrored for the left hand, is shown
 * under the controller.
 */
using ALRAREL;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.XR.Interaction.Toolkit;

[RequireComponent(typeof(Rigidbody))]
public class JoystickInterceptor : MonoBehaviour
{
    /// <summary>
    /// Multiplies the x and y components of the look rotation's quaternion. These components lie
    /// between -1 and 1, so the default of 10 gives outputs of up to plus or minus 10.
    /// </summary>
    [Tooltip("Scale for Rotation Joystick")]
    [SerializeField]
    private Vector2 ScaleRot = Vector2.one * 10;

    /// <summary>
    /// Multiplies the x and y of the translation difference, and the negative y flips its sign.
    /// Example: a difference of (0.01, 0.01) gives (0.8, -0.8).
    /// </summary>
    [Tooltip("Scale for Translational joystick")]
    [SerializeField]
    private Vector2 ScaleTrans = new Vector2(80, -80);

    [SerializeField]
    private GameObject LeftHand;

    [SerializeField]
    private GameObject RightHand;

    [SerializeField]
    private Material sphereMaterial;

    /// <summary>
    /// Added to the hand model's local position under the controller after the model is placed at
    /// the controller model's position.
    /// </summary>
    [SerializeField]
    private Vector3 HandOffset = new Vector3(-0.0066f, 0.0072f, 0.0832f);

    [SerializeField]
    private GameObject HandModelSmallJoystick;

    [SerializeField]
    private GameObject HandModelBigJoystick;

    private XRSimpleInteractable _interactable;

    private Zallabex.TrainingApp.Simulation.Input.VirtualJoystick _joyStick;
    private Zallabex.TrainingApp.Simulation.Input.VirtualJoystickTouchController _joystickTouchController;
    private Zallabex.TrainingApp.Simulation.Input.VirtualJoystickVisualizer _joystickVisualizer;

    private Transform _handTransform;
    /// <summary>
    /// Set true only by StartedInteracting and cleared on release or trigger exit.
    /// DoJoystickMovement does nothing while it is false.
    /// </summary>
    private bool _triggerPressed;
    private Transform _tempTransform;
    private Transform _handDirectInteractor;
    private Transform _followTransform;
    /// <summary>
    /// Captured in Start; translation differences are measured against it.
    /// </summary>
    private Vector3 _originalPos;
    /// <summary>
    /// Created only for translation visualizers, as a sibling of this object.
    /// </summary>
    private GameObject _tempGameObject;
    /// <summary>
    /// The controller mesh that is hidden during a grab and shown again on release.
    /// </summary>
    private Transform _controllerModel;

    private void Awake()
    {
        _interactable = gameObject.AddComponent<XRSimpleInteractable>();
        _interactable.selectEntered.AddListener(StartedInteracting);
        _interactable.selectExited.AddListener(StoppedInteraction);
        _joyStick = GetComponent<Zallabex.TrainingApp.Simulation.Input.VirtualJoystick>();
        _joystickTouchController = GetComponent<Zallabex.TrainingApp.Simulation.Input.VirtualJoystickTouchController>();
        _joystickVisualizer = GetComponent<Zallabex.TrainingApp.Simulation.Input.VirtualJoystickVisualizer>();
        // Any collider leaving this object's trigger recenters the joystick and clears the pressed
        // flag. The hand models stay as they are until selectExited fires.
        this.OnTriggerExitAsObservable().Subscribe(collider =>
        {
            OutsideInteractionArea(collider);
        });
        // Runs every frame, but the work inside is gated on _triggerPressed.
        this.UpdateAsObservable().Subscribe(x =>
        {
            DoJoystickMovement();
        });
    }

    void Start()
    {
        if (LeftHand != null && RightHand != null)
        {
            var leftHand = LeftHand.transform.GetComponentInChildren<ALRAREL_XR_DirectInteractor>();
            var rightHand = RightHand.transform.GetComponentInChildren<ALRAREL_XR_DirectInteractor>();

            // Anchors are found by name, so a second interceptor sharing the same hands skips
            // creating them. The check passes if either anchor exists.
            if (!AnchorExists(leftHand.transform, rightHand.transform))
            {
                CreateAnchorPointForControllers(leftHand.transform, rightHand.transform);
            }
        }
        _originalPos = this.transform.localPosition;
        //only for translation joystick to create invisible GameObject for measuring Translation distance
        if (_joystickVisualizer is Zallabex.TrainingApp.Simulation.Input.VirtualJoystickTranslationVisualizer)
        {
            CreateTempGameObject();
        }
        // Both hand models start hidden; only a grab shows one of them.
        HandModelBigJoystick.SetActive(false);
        HandModelSmallJoystick.SetActive(false);
    }


    public void StartedInteracting(SelectEnterEventArgs args)
    {
        if (_joystickVisualizer != null && _joystickTouchController != null)
        {
            // Touch input is switched off while the XR hand drives the joystick, and
            // StoppedInteraction turns it back on.
            _joystickTouchController.enabled = false;
        }
        _handDirectInteractor = args.interactorObject.transform;
        _handTransform = _handDirectInteractor;
        var side = _handDirectInteractor.gameObject.GetComponent<ALRAREL_XR_DirectInteractor>().GetHand().GetSide();
        // Relies on a fixed hierarchy: the first child of the first child of the interactor's
        // parent is the controller, and the controller's first child is the model that gets
        // hidden.
        var currentController = _handDirectInteractor.parent.GetChild(0).GetChild(0);
        _controllerModel = currentController.GetChild(0);
        _controllerModel.gameObject.SetActive(false);
        //switching between hand models
        //the controller model is hidden and the matching hand model is shown on the controller
        if (_joystickVisualizer is Zallabex.TrainingApp.Simulation.Input.VirtualJoystickTranslationVisualizer)
        {
            MirrorHand(side, HandModelBigJoystick);
            HandModelBigJoystick.gameObject.SetActive(true);
            // Parenting to the controller makes the hand model follow it. Placing it at the
            // model's world position and then adding HandOffset locally aligns it.
            HandModelBigJoystick.transform.parent = currentController;
            HandModelBigJoystick.transform.position = _controllerModel.position;
            AddOffsetToController(HandOffset, HandModelBigJoystick);
        }
        else
        {
            MirrorHand(side, HandModelSmallJoystick);
            HandModelSmallJoystick.gameObject.SetActive(true);
            HandModelSmallJoystick.transform.parent = currentController;
            HandModelSmallJoystick.transform.position = _controllerModel.position;
            AddOffsetToController(HandOffset, HandModelSmallJoystick);
        }
        _triggerPressed = true;
    }

    public void StoppedInteraction(SelectExitEventArgs args)
    {
        _triggerPressed = false;
        // Recentering here means a released joystick outputs zero.
        _joyStick.SetPosition(Vector2.zero);
        _tempTransform = null;
        _joystickTouchController.enabled = true;
        //hand models are hidden and the controller is visible again
        if (HandModelBigJoystick != null && HandModelSmallJoystick != null && _controllerModel != null)
        {
            HandModelBigJoystick.SetActive(false);
            HandModelSmallJoystick.SetActive(false);
            _controllerModel.gameObject.SetActive(true);
        }
    }

    //are only used as reference points and are not visible
    //this function makes the controller anchors smaller
    void CreateAnchorPointForControllers(Transform leftHand, Transform rightHand)
    {
        // The names given below must match the names AnchorExists searches for.
        GameObject anchorLeftHand = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        GameObject anchorRightHand = GameObject.CreatePrimitive(PrimitiveType.Sphere);

        anchorLeftHand.name = "AnchorLeft";
        anchorRightHand.name = "AnchorRight";

        anchorRightHand.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        anchorLeftHand.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);


        anchorRightHand.transform.SetParent(rightHand);
        anchorRightHand.transform.position = Vector3.zero;
        // Setting the local position after parenting puts each sphere at its interactor's origin,
        // which overrides the world assignment just before it.
        anchorRightHand.transform.localPosition = Vector3.zero;


        anchorLeftHand.transform.SetParent(leftHand);
        anchorLeftHand.transform.position = Vector3.zero;
        anchorLeftHand.transform.localPosition = Vector3.zero;

        anchorRightHand.GetComponent<MeshRenderer>().material = sphereMaterial;
        anchorLeftHand.GetComponent<MeshRenderer>().material = sphereMaterial;
    }

    //checks if controller anchors exists
    bool AnchorExists(Transform leftHand, Transform rightHand)
    {
        var rightHandGameObj = rightHand.Find("AnchorRight");
        var leftHandGameObj = leftHand.Find("AnchorLeft");
        // True when at least one of the two anchors is found.
        return (rightHandGameObj != null || leftHandGameObj!=null) ? true : false;
    }

    //when outside interaction area switch back to normal
    private void OutsideInteractionArea(Collider collider)
    {
        _triggerPressed = false;
        _tempTransform = null;
        _joyStick.SetPosition(Vector2.zero);
    }

    //movement for joystick
    private void DoJoystickMovement()
    {
        if (_triggerPressed)
        {
            if (_joystickVisualizer is Zallabex.TrainingApp.Simulation.Input.VirtualJoystickRotationVisualizer)
            {
                // _tempTransform is this object's own transform, so LookAt rotates the joystick
                // itself toward the hand, using world forward as the up hint.
                _tempTransform = transform;
                _tempTransform.LookAt(_handTransform, Vector3.forward);
                //Right = 1  
                //Forward 1
                //Left = -1  
                //Backward=-1
                _joyStick.SetPosition(new Vector2(_tempTransform.localRotation.x*ScaleRot.x, -(_tempTransform.localRotation.y*ScaleRot.y)));
            }
            else
            {
                // The helper is first synced to this object's local position and then moved in
                // world space to the hand's x and z while keeping its own height.
                _tempGameObject.transform.localPosition = transform.localPosition;
                _tempGameObject.transform.position = new Vector3(_handTransform.position.x, _tempGameObject.transform.position.y, _handTransform.position.z);    
                Vector3 currentPos = _tempGameObject.transform.localPosition;
                // Computed as original minus current, so with the default positive ScaleTrans.x, a
                // move toward positive local x gives a negative joystick x.
                Vector3 difference = _originalPos- currentPos;
                //Referenz pos measure difference
                //right is negative, left is positive, move in x movement right is neg, left is positive, up and down,
                //inestead of moving body we move difference
                //When hovered outside zero again we just do the same with the new position
                _joyStick.SetPosition(Vector2.Scale((new Vector2(difference.x, difference.y)),ScaleTrans));
            }
        }
    }

    //creates an invisible GameObject for reference positions and measuring distance
    void CreateTempGameObject()
    {
        _tempGameObject = new GameObject();
        // Sharing this object's parent puts the helper's local position in the same space as
        // _originalPos.
        _tempGameObject.transform.parent = transform.parent;
        _tempGameObject.transform.position = transform.position;
        _tempGameObject.transform.localPosition = transform.localPosition;
    }

    //add offsets to controllers
    void AddOffsetToController(Vector3 offset, GameObject Hand)
    {
          Hand.transform.localPosition += offset;
    }

    //mirror hand if needed
    void MirrorHand(ALRAREL_XR_Hand.Side side , GameObject hand)
    {
        if (side==ALRAREL_XR_Hand.Side.LEFT)
        {
            // The left hand sets x to -1, which also resets the y and z scale to 1.
            hand.transform.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            // The right hand keeps its scale but forces x to be positive, which undoes an earlier
            // mirror.
            var scale = hand.transform.localScale;
            scale.x = Mathf.Abs(scale.x);
            hand.transform.localScale = scale;
        }
    }

    //removes the listeners from the interactable
    private void Destroy()
    {
        // Removes every listener on both select events, including any that other code added.
        _interactable.selectEntered.RemoveAllListeners();
        _interactable.selectExited.RemoveAllListeners();
    }
}
