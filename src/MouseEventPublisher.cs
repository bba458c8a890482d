/*
 * Turns the left mouse button or the first touch into pointer events, once per frame from Update.
 * HandleMouseEvent reads the pointer position and raycasts through UICamera against UILayerMask to
 * find the object under it. It then runs one of the press, held or release branches, followed by
 * hover handling while the button is not held. Each step raises the matching public event with
 * this object as sender and calls the matching method on any MouseEventListener found on the
 * object involved. Press position, times and objects are kept between frames so that later frames
 * can tell holds, drags and clicks apart.
 */
using UnityEngine;
using System;

/// MouseEvent Publisher
/// This script let you attach one mouse input listener instead of many MouseEventListener to gameobject.
/// Drag and drop this to any gameobject, remember to add camera (the camera which we are going to listen to its mouse input).


public class MouseEventPublisher : MonoBehaviour
{
    #region Fields

    /// <summary>
    /// Reused event argument; the MouseEventInfo getter refills it from the fields below each time
    /// it is read.
    /// </summary>
    [SerializeField]
    private MouseEventArg _MouseEventInfo;
    /// <summary>
    /// Last event kind the handler reached. It changes several times within one frame, and
    /// MouseEventInfo reports whichever kind was set most recently.
    /// </summary>
    [SerializeField]
    protected MouseEventType _PreviousEventType;
    [SerializeField]
    private Vector3 _PreviousMousePosition;
    [SerializeField]
    private Vector3 _CurrentMousePosition;
    [SerializeField]
    private Vector3 _PressPosition;
    [SerializeField]
    private Vector3 _ReleasePosition;
    [SerializeField]
    private GameObject _PreviousObject;
    [SerializeField]
    private GameObject _CurrentObject;
    /// <summary>
    /// Object hit at press time; it receives drag and release calls, and release clears it.
    /// </summary>
    [SerializeField]
    private GameObject _DraggingObject;
    /// <summary>
    /// Also the object hit at press time. Hold and click go to it only while the pointer is still
    /// over it, and it is cleared at the end of the release branch.
    /// </summary>
    [SerializeField]
    private GameObject _PressingObject;
    [SerializeField]
    private bool _MouseOnScreen;
    /// <summary>
    /// Set once the held pointer strays PressMaxDistance or more from the press point, and reset
    /// only by the next press. While set it blocks hold and click for the rest of that press.
    /// </summary>
    [SerializeField]
    private bool _DragOut;

    public Camera UICamera;
    public LayerMask UILayerMask;

    /// <summary>
    /// Read in Start to keep this object across scene loads.
    /// </summary>
    [SerializeField]
    private bool _KeepOnLoad;
    [SerializeField]
    private bool _ReplacePrevious;
    /// <summary>
    /// Keeps the Start setup to a single run.
    /// </summary>
    [SerializeField]
    private bool _Started;

    /// <summary>
    /// These stay at float.MinValue until the first press or release, so any time difference taken
    /// against them before then is very large.
    /// </summary>
    [SerializeField]
    private float _PreviousMouseReleaseTime = float.MinValue;
    [SerializeField]
    private float _PreviousMouseDownTime = float.MinValue;
    [SerializeField]
    private float _PreviousMouseClickTime = float.MinValue;

    /// <summary>
    /// Seconds the pointer must stay down near the press point before hold events fire.
    /// </summary>
    public float MouseHoldTime = 1f;
    /// <summary>
    /// Measured in screen pixels, because it is compared against mouse or touch positions. Moving
    /// this far from the press point turns the press into a drag.
    /// </summary>
    public float PressMaxDistance = 0.5f;

    #endregion Fields

    #region Public Property

    /// <summary>
    /// Fills the stored argument with the current pointer state, Time.time and the current
    /// _PreviousEventType. It stores the argument back and returns it, so each raised event sees
    /// the values as they are at that moment.
    /// </summary>
    public MouseEventArg MouseEventInfo
    {
        get
        {
            MouseEventArg evt = _MouseEventInfo;
            evt.CurrentObject = _CurrentObject;
            evt.DraggingObject = _DraggingObject;
            evt.PressingObject = _PressingObject;
            evt.MousePosition = _CurrentMousePosition;
            evt.PressPosition = _PressPosition;
            evt.ReleasePosition = _ReleasePosition;
            evt.EventTime = Time.time;
            evt.PressTime = _PreviousMouseDownTime;
            evt.ReleaseTime = _PreviousMouseReleaseTime;
            evt.DragOut = _DragOut;
            evt.Type = _PreviousEventType;
            _MouseEventInfo = evt;
            return evt;
        }
    }

    public bool MouseOnScreen
    {
        get
        {
            return _MouseOnScreen;
        }
    }

    #endregion Public Property

    #region Protected Method

    //Check hold on same position
    protected virtual bool CheckHoldOnSamePosition()
    {
        // Drag-out is recorded here as a side effect, so this check running on each held frame is
        // what detects drags. Example: pressed at (100,100) and now at (100,100.3), the distance
        // 0.3 is below 0.5; after 1.2 s with MouseHoldTime 1 this reports a hold.
        float dis = (_CurrentMousePosition - _PressPosition).magnitude;
        bool samePosition = dis < PressMaxDistance;

        if (!samePosition)
        {
            _DragOut = true;
        }

        bool checkHold = (Time.time - _PreviousMouseDownTime) > MouseHoldTime;

        return samePosition && checkHold;
    }

    //Check release on same position
    protected virtual bool CheckReleaseOnSamePosition()
    {
        // True when the press and release points lie closer together than PressMaxDistance.
        float dis = (_ReleasePosition - _PressPosition).magnitude;
        bool samePosition = dis < PressMaxDistance;

        return samePosition;
    }

    //Check double click
    protected virtual bool CheckDoubleClick()
    {
        float time = _PreviousMouseReleaseTime - _PreviousMouseDownTime;
        return false;
    }

    protected virtual bool CheckMouseDown()
    {
        // The mouse state is read first and any touch then overrides it, so while a touch is
        // present only the first touch's phase counts.
        bool inputEvent = false;

        //--input via mouse
        inputEvent = Input.GetMouseButtonDown(0);
        //--input via touch
        if (Input.touchCount > 0)
        {
            Touch tch = Input.touches[0];
            inputEvent = tch.phase == TouchPhase.Began;
        }

        return inputEvent;
    }

    protected virtual bool CheckMouseDown_keep()
    {
        // For a touch, held means Stationary or Moved; the Began frame counts as a press in
        // CheckMouseDown instead.
        bool inputEvent = false;

        //--input via mouse
        inputEvent = Input.GetMouseButton(0);
        //--input via touch
        if (Input.touchCount > 0)
        {
            Touch tch = Input.touches[0];
            inputEvent = tch.phase == TouchPhase.Stationary || tch.phase == TouchPhase.Moved;
        }

        return inputEvent;
    }

    protected virtual bool CheckMouseUp()
    {
        // For a touch, only the Ended phase counts as a release; a Canceled touch is not treated
        // as one.
        bool inputEvent = false;

        //--input via mouse
        inputEvent = Input.GetMouseButtonUp(0);
        //--input via touch
        if (Input.touchCount > 0)
        {
            Touch tch = Input.touches[0];
            inputEvent = tch.phase == TouchPhase.Ended;
        }

        return inputEvent;
    }

    protected virtual bool IsPositionOnScreen(Vector3 position)
    {
        // Covers the screen in pixel coordinates from the bottom-left origin; only the x and y of
        // the position are tested.
        Rect rect = new Rect(0, 0, Screen.width, Screen.height);
        bool isOnScreen = rect.Contains(position);
        return isOnScreen;
    }

    protected virtual Vector3 GetMousePosition(out bool onScreen)
    {
        // The -1 start value is always replaced by the mouse position, and a touch, when present,
        // replaces that in turn.
        Vector3 mousePos = Vector3.one * -1;
        //--input via mouse
        mousePos = Input.mousePosition;
        //--input via touch
        if (Input.touchCount > 0)
        {
            Touch tch = Input.touches[0];
            mousePos = tch.position;
        }

        onScreen = IsPositionOnScreen(mousePos);

        return mousePos;
    }

    protected virtual bool CheckMouseRolling()
    {
        // True whenever the left button is not held, so hover handling runs only between presses,
        // including on the release frame.
        bool mouseRolled = !Input.GetMouseButton(0);
        return mouseRolled;
    }

    #endregion

    //Since there's no MouseInput system on IOS, so we implement it our own by ourself.
    void Update()
    {
        // All pointer handling happens here, once per frame.
        HandleMouseEvent();
    }

    protected Vector3 GetCursorWorldPosition()
    {
        // Uses the stored screen position at depth 0, which puts the point on the camera plane;
        // the ray in HandleMouseEvent reaches out on both sides of that point.
        return UICamera.ScreenToWorldPoint(new Vector3(_CurrentMousePosition.x, _CurrentMousePosition.y, 0));
    }

    //Handling Mouse Event.
    protected virtual void HandleMouseEvent()
    {
        // Off-screen frames return before any event is raised and before the previous object and
        // position are updated.
        _CurrentMousePosition = GetMousePosition(out _MouseOnScreen);
        if (!_MouseOnScreen)
            return;

        Vector3 worldMousePos = GetCursorWorldPosition();

        RaycastHit hit;
        MouseEventListener lastObj;

        GameObject currentObj;

        Vector3 forward = UICamera.transform.forward;
        float cameraFarDist = UICamera.farClipPlane;
        // The ray starts farClipPlane behind the cursor point and runs twice that length along the
        // camera's forward direction. For example, farClipPlane 100 gives a 200-unit ray centred
        // on the point.
        Vector3 rayStart = (worldMousePos) - forward * (cameraFarDist);
        Debug.DrawLine(rayStart, worldMousePos + forward * (cameraFarDist), Color.red);

        // Only the nearest collider on UILayerMask counts; a miss leaves the current object null.
        bool hasHit = Physics.Raycast(rayStart, forward, out hit, cameraFarDist * 2f, UILayerMask);
        GameObject hitObj = null;
        if (hasHit)
        {
            hitObj = hit.collider.gameObject;
        }
        currentObj = hitObj;
        _CurrentObject = currentObj;

        // Press, held and release are tested in that order, and only one of these branches runs
        // per frame.
        if (CheckMouseDown())
        {
            //OnMouseDown
            _DragOut = false;
            // A press on empty space leaves the dragging and pressing objects unchanged.
            if (hitObj != null)
            {
                _DraggingObject = hitObj;
                _PressingObject = hitObj;
            }

            // Press point and time are stored before the events are raised, so that MouseEventInfo
            // reports them.
            _PressPosition = _CurrentMousePosition;

            _PreviousMouseDownTime = Time.time;
            _PreviousEventType = MouseEventType.MouseDown;

            if (OnMouseDown != null)
                OnMouseDown(gameObject, MouseEventInfo);

            if (_CurrentObject != null)
            {
                lastObj = _CurrentObject.GetComponent<MouseEventListener>();
                if (lastObj != null)
                {
                    lastObj._OnMouseDown(lastObj.gameObject, MouseEventInfo);
                }
            }
        }
        else if (CheckMouseDown_keep())
        {
            // The check runs first so it can set _DragOut. Hold then fires on every frame that the
            // pointer stays near the press point past MouseHoldTime, and stops for good once a
            // drag-out happens.
            if (CheckHoldOnSamePosition() && !_DragOut)
            {
                //OnMouseHold
                _PreviousEventType = MouseEventType.MouseHold;
                if (OnMouseHold != null)
                    OnMouseHold(gameObject, MouseEventInfo);

                // The listener's hold call and the second event raise, with the pressed object as
                // sender, happen only while the pointer is still over the pressed object.
                if (_PressingObject != null && _CurrentObject == _PressingObject)
                {
                    lastObj = _PressingObject.GetComponent<MouseEventListener>();
                    if (lastObj != null)
                    {
                        lastObj._OnMouseHold(lastObj.gameObject, MouseEventInfo);
                    }
                    if (OnMouseHold != null)
                    {
                        OnMouseHold(_PressingObject.gameObject, MouseEventInfo);
                    }
                }
            }

            // Drag events repeat on every held frame after the first move out of range, even if
            // the pointer later returns near the press point.
            if (_DragOut)
            {
                //OnMouseDrag
                _PreviousEventType = MouseEventType.MouseDrag;
                if (OnMouseDrag != null)
                    OnMouseDrag(gameObject, MouseEventInfo);

                if (_DraggingObject != null)
                {
                    lastObj = _DraggingObject.GetComponent<MouseEventListener>();
                    if (lastObj != null)
                    {
                        lastObj._OnMouseDrag(lastObj.gameObject, MouseEventInfo);
                    }
                }
            }
        }
        else if (CheckMouseUp())
        {
            //OnMouseUp
            _ReleasePosition = _CurrentMousePosition;

            // Release point and time are stored first, so every event in this branch carries them.
            _PreviousMouseReleaseTime = Time.time;
            _PreviousEventType = MouseEventType.MouseUp;
            if (OnMouseUp != null)
                OnMouseUp(gameObject, MouseEventInfo);

            // The object-level up call goes only to an object other than the one pressed;
            // releasing over the pressed object gives it a click instead.
            if (_CurrentObject != null && _CurrentObject != _PressingObject)
            {
                lastObj = _CurrentObject.GetComponent<MouseEventListener>();
                if (lastObj != null)
                {
                    lastObj._OnMouseUp(lastObj.gameObject, MouseEventInfo);
                }
            }

            //OnMouseRelease
            _PreviousEventType = MouseEventType.MouseRelease;
            if (OnMouseRelease != null)
                OnMouseRelease(gameObject, MouseEventInfo);

            // Release goes to the object that was pressed, wherever the pointer is now.
            if (_DraggingObject != null)
            {
                lastObj = _DraggingObject.GetComponent<MouseEventListener>();
                if (lastObj != null)
                {
                    lastObj._OnMouseRelease(lastObj.gameObject, MouseEventInfo);
                }
            }

            //Handle Dragging
            _DraggingObject = null;

            // The event type becomes click even when the press was a drag and no click is raised.
            _PreviousEventType = MouseEventType.MouseClick;
            _PreviousMouseClickTime = Time.time;
            if (!_DragOut)
            {
                //OnMouseClick
                if (OnMouseClick != null)
                    OnMouseClick(gameObject, MouseEventInfo);

                //Call Click On PressingObject
                if (_CurrentObject != null && _CurrentObject == _PressingObject)
                {
                    lastObj = _PressingObject.GetComponent<MouseEventListener>();
                    if (lastObj != null)
                    {
                        lastObj._OnMouseClick(lastObj.gameObject, MouseEventInfo);
                    }
                }
            }
            // Clearing the pressed object ends the press, so the next hold or click needs a new
            // press.
            _PressingObject = null;           
        }

        // Compares this frame's object with last frame's. Leaving fires out on the old object,
        // entering fires in on the new one, and staying on the same object fires over.
        if (CheckMouseRolling())
        {
            //OnMouseOut
            _PreviousEventType = MouseEventType.MouseOut;
            if (OnMouseOut != null)
                OnMouseOut(gameObject, MouseEventInfo);

            if (_PreviousObject != null && _PreviousObject != _CurrentObject)
            {
                lastObj = _PreviousObject.GetComponent<MouseEventListener>();
                if (lastObj != null)
                {
                    lastObj._OnMouseOut(lastObj.gameObject, MouseEventInfo);
                }
            }

            //OnMouseIn
            _PreviousEventType = MouseEventType.MouseIn;

            // Entering also fires when there was no object under the pointer on the previous
            // frame.
            if (_CurrentObject != null && _PreviousObject != _CurrentObject)
            {
                lastObj = _CurrentObject.GetComponent<MouseEventListener>();
                if (lastObj != null)
                {
                    lastObj._OnMouseIn(lastObj.gameObject, MouseEventInfo);
                }
            }

            //OnMouseOver
            _PreviousEventType = MouseEventType.MouseOver;
            if (OnMouseOver != null)
                OnMouseOver(gameObject, MouseEventInfo);

            // The listener's over call needs the same object as last frame, so the first frame on
            // an object gets in and not over.
            if (_CurrentObject != null && _CurrentObject == _PreviousObject)
            {
                lastObj = _CurrentObject.GetComponent<MouseEventListener>();
                if (lastObj != null)
                {
                    lastObj._OnMouseOver(lastObj.gameObject, MouseEventInfo);
                }
            }
        }

        // Stored last so that the next frame's hover comparison sees this frame's object.
        _PreviousObject = _CurrentObject;
        _PreviousMousePosition = _CurrentMousePosition;
    }

    //OnMouseEvent...
    public event MouseEventHandler OnMouseDown;
    /// <summary>
    /// Raised with this publisher's object as sender, and again with the pressed object as sender
    /// while the pointer is over that object.
    /// </summary>
    public event MouseEventHandler OnMouseHold;
    public event MouseEventHandler OnMouseDrag;
    public event MouseEventHandler OnMouseUp;
    public event MouseEventHandler OnMouseClick;
    public event MouseEventHandler OnMouseRelease;
    public event MouseEventHandler OnMouseOut;
    public event MouseEventHandler OnMouseOver;
    public event MouseEventHandler OnMouseIn;

    #region Init On Wake

    /// <summary>
    /// Picks a camera in this order: the assigned one, this object's camera, the main camera, then
    /// any camera in the scene. If none is found, the component disables itself and handles no
    /// input.
    /// </summary>
    void _Awake()
    {
        if (UICamera == null) UICamera = camera;
        if (UICamera == null) UICamera = Camera.main;
        if (UICamera == null) UICamera = FindObjectOfType(typeof(Camera)) as Camera;
        if (UICamera == null) enabled = false;
        _PreviousMousePosition = Input.mousePosition;
        _CurrentMousePosition = Input.mousePosition;
        // A fresh argument is created only when the argument type does not derive directly from
        // MonoBehaviour, because components cannot be created with new.
        if (typeof(MouseEventArg).BaseType != typeof(MonoBehaviour))
            _MouseEventInfo = new MouseEventArg();
        // From here on, every event has at least one empty subscriber.
        OnMouseDown += (sender, arg) => { };
        OnMouseHold += (sender, arg) => { };
        OnMouseDrag += (sender, arg) => { };
        OnMouseUp += (sender, arg) => { };
        OnMouseClick += (sender, arg) => { };
        OnMouseRelease += (sender, arg) => { };
        OnMouseOut += (sender, arg) => { };
        OnMouseOver += (sender, arg) => { };
        OnMouseIn += (sender, arg) => { };
        #region Initialize Input.simulateMouseWithTouches
        // Makes the mouse input functions also report the first touch.
        Input.simulateMouseWithTouches = true;
        #endregion
    }

    void _Start()
    {

    }

    #endregion

    #region Singleton

    private static MouseEventPublisher _Instance = null;
    /// <summary>
    /// Returns the registered publisher, else one found in the scene, else a new one on a new
    /// object named after the type. A newly created one relies on the camera fallbacks in _Awake.
    /// </summary>
    public static MouseEventPublisher Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType(typeof(MouseEventPublisher)) as MouseEventPublisher;
            }

            if (_Instance == null)
            {
                _Instance = new GameObject(typeof(MouseEventPublisher).Name).AddComponent<MouseEventPublisher>();
            }

            return _Instance;
        }
    }

    /// <summary>
    /// Singleton registration runs before _Awake, so duplicates are resolved before the camera and
    /// events are set up.
    /// </summary>
    void Awake()
    {
        InitializeSingleton();
        _Awake();
    }

    void Start()
    {
        if (!_Started)
        {
            if (_KeepOnLoad)
                DontDestroyOnLoad(gameObject);
            _Start();
            _Started = true;
        }
    }

    /// <summary>
    /// The first publisher to wake becomes the instance. A later one either destroys the earlier
    /// object and takes over, or destroys its own object, depending on _ReplacePrevious.
    /// </summary>
    void InitializeSingleton()
    {
        if (_Instance == null)
        {
            _Instance = this;
        }
        else if (_Instance != this)
        {
            if (_ReplacePrevious)
            {
                Destroy(_Instance.gameObject);
                _Instance = this;
            }
            else
                Destroy(gameObject);
        }
    }

    #endregion
}
