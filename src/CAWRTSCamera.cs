/*
 * Steers a strategy-style camera by moving and turning a root object that Awake creates, with the
 * camera re-parented under it so every move is applied to the root. Each frame, Update handles the
 * Home reset first. It then turns mouse button presses and releases into a drag mode and eases the
 * mouse delta into a turn, a pan or a height change. Last, it runs the keyboard rotate, pan, zoom
 * and height steps in that order. All motion passes through _Easing_Follow, so input builds up and
 * coasts down smoothly, and height changes are held to the configured minimum and maximum.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;

public class CAWRTSCamera : MonoBehaviour
{
    #region Constants
    public const float _AWUTC_APPROXI       = 0.0001f;      

    /// <summary>
    /// Squared-length threshold below which an eased value counts as stopped; 0.000009 is a length
    /// of 0.003.
    /// </summary>
    private const float _DEF_EASING_STOP_MAG        = 0.000009f;        
    /// <summary>
    /// Base speed in world units per second for keyboard panning and PageUp/PageDown height
    /// changes, before the inspector multipliers.
    /// </summary>
    private const float _DEF_KEY_MOVE_SPEED         = 10.0f;            
    /// <summary>
    /// Serves both as the per-key pan input step and as the base zoom step; because a pan component
    /// is 1.5 or more, any non-zero pan input is normalized back to length 1.
    /// </summary>
    private const float _DEF_KEY_FRONT_SPEED        = 1.5f;              
    /// <summary>
    /// Keyboard turn rate in degrees per second at full input and a rotation multiplier of 1.
    /// </summary>
    private const float _DEF_KEY_ROT_SPEED          = 120.0f;           
    #endregion

    #region Variables
    /// <summary>
    /// Action a mouse drag performs: left button turns, right pans, middle changes height.
    /// </summary>
    public enum E_DRAG_MODE
    {
        NONE = 0,
        ROTATION,
        MOVE,
        UPDOWN
    }

    /// <summary>
    /// Multipliers on the built-in speeds and scales; 1 keeps the base rates.
    /// </summary>
    [SerializeField]  
    private float   _e_fSpeed_Rotation  = 1.0f; 
    [SerializeField] 
    private float   _e_fSpeed_Move      = 1.0f; 
    [SerializeField] 
    private float   _e_fSpeed_Front     = 1.0f;
    [SerializeField]  
    private float   _e_fSpeed_UpDown    = 1.0f; 

    /// <summary>
    /// Allowed range for the root's world height, used by the height controls and to scale the zoom
    /// step.
    /// </summary>
    [SerializeField]
    private float   _e_fUpDown_Min      = 1.0f;
    [SerializeField]
    private float   _e_fUpDown_Max      = 15.0f; 

    /// <summary>
    /// Fraction of the gap to the target closed per 1/60 s by _Easing_Follow; 0 freezes the value
    /// and 1 or more jumps straight to the target.
    /// </summary>
    [SerializeField] 
    private float   _e_fEasing_Per      = 0.2f;

    /// <summary>
    /// Object the camera is parented to; every move and rotation is applied here rather than to the
    /// camera.
    /// </summary>
    private GameObject  _m_cGo_Root = null; 

    /// <summary>
    /// Eased versions of the mouse delta and of each keyboard input; they keep a value after input
    /// stops, which gives the coasting motion.
    /// </summary>
    private Vector2 _m_vMouse_Move      = Vector2.zero; 
    private Vector2 _m_vKey_Rotate      = Vector2.zero; 
    private Vector2 _m_vKey_Move        = Vector2.zero;
    private Vector2 _m_vKey_Front       = Vector2.zero;
    private Vector2 _m_vKey_UpDown      = Vector2.zero;

    /// <summary>
    /// Yaw and pitch added on top of the initial angles; the root rotation is rebuilt from these
    /// each time rather than turned step by step.
    /// </summary>
    private float   _m_fRot_Yaw         = 0.0f; 
    private float   _m_fRot_Pitch       = 0.0f; 

    /// <summary>
    /// Pose restored by the Home key.
    /// </summary>
    private Vector3 _m_vInit_Pos        = Vector3.zero; 
    private Vector3 _m_vInit_Rot        = Vector3.zero; 

    /// <summary>
    /// Mouse buttons currently held; a drag counts as active while any of them is true.
    /// </summary>
    private bool    _m_bDrag_Left       = false;           
    private bool    _m_bDrag_Right      = false;          
    private bool    _m_bDrag_Middle     = false;             
    /// <summary>
    /// Mode applied to eased mouse motion; it stays set after all buttons are released until that
    /// motion dies out.
    /// </summary>
    private E_DRAG_MODE _m_iDrag_Mode   = E_DRAG_MODE.NONE;
    #endregion

    #region Members
    /// <summary>
    /// Places the rig at inv_pos facing inv_at; this needs Awake to have run, since it moves the
    /// root.
    /// </summary>
    public void Set_Position( Vector3 inv_pos, Vector3 inv_at )
    {
        _m_cGo_Root.transform.position = inv_pos; 
        _m_cGo_Root.transform.LookAt( inv_at );

        // The initial state is taken from the camera, which follows the root as its child, so Home
        // later returns to this pose and later rotations build on it from zero yaw and pitch.
        _m_vInit_Pos = transform.position;
        _m_vInit_Rot = transform.eulerAngles;
        _m_fRot_Yaw     = 0.0f;
        _m_fRot_Pitch   = 0.0f;
    }

    /// <summary>
    /// Reports the mode only while a button is held, so it turns NONE at release even though Update
    /// may still apply coasting motion in the stored mode.
    /// </summary>
    public E_DRAG_MODE Get_DragMode() 
    {
        if( _m_bDrag_Left || _m_bDrag_Right || _m_bDrag_Middle )
        {
            return _m_iDrag_Mode;
        }
        else
        {
            return E_DRAG_MODE.NONE;
        }
    }
    #endregion

    #region System Functions
    /// <summary>
    /// Creates the root at the camera's current pose before re-parenting; assigning
    /// transform.parent keeps the world pose, so the camera ends up with zero local offset and
    /// rotation under the root.
    /// </summary>
    private void Awake() 
    {
        _m_cGo_Root = new GameObject();
        _m_cGo_Root.name = "CAWRTSCamera Root";

        _m_vInit_Pos = transform.position;
        _m_vInit_Rot = transform.eulerAngles;

        _m_cGo_Root.transform.position = _m_vInit_Pos;
        _m_cGo_Root.transform.eulerAngles = _m_vInit_Rot;

        transform.parent = _m_cGo_Root.transform;

        Debug.Log( "CAWRTSCamera started / created parent object / re-parented Main Camera" );
    }

    private void Update() 
    {
        // Home resets and returns, so no other input is applied in that frame.
        if( Keyboard.current != null && Keyboard.current.homeKey.wasPressedThisFrame )
        {
            _Reset_to_Initial();
            return;
        }

        //! Current Position on Screen
        Vector2 f_vMouse_Pos;
        if( Mouse.current != null )
        {
            f_vMouse_Pos = Mouse.current.position.ReadValue();
        }
        else
        {
            f_vMouse_Pos = Vector2.zero;
        }

        // Presses are checked before releases, so a press and release in the same frame leaves
        // that button not held.
        _Check_DragStart( f_vMouse_Pos );
        _Check_DragEnd();

        bool f_bFlag_Drag = _m_bDrag_Left || _m_bDrag_Right || _m_bDrag_Middle;
        // Runs while a mode is stored even with no button held; the target delta is then zero and
        // the eased motion decays, e.g. with ratio 0.2 at 60 fps each frame keeps 80% of the
        // previous delta.
        if( _m_iDrag_Mode != E_DRAG_MODE.NONE )
        {
            Vector2 f_vMouse_Delta;
            if( f_bFlag_Drag && Mouse.current != null )
            {
                f_vMouse_Delta = Mouse.current.delta.ReadValue();
            }
            else
            {
                f_vMouse_Delta = Vector2.zero;
            }

            _m_vMouse_Move = _Easing_Follow( _m_vMouse_Move, f_vMouse_Delta, _e_fEasing_Per);

            switch( _m_iDrag_Mode )
            {
                case E_DRAG_MODE.ROTATION:   _Mouse_Rotation( _m_vMouse_Move); break;
                case E_DRAG_MODE.MOVE:       _Mouse_Move( _m_vMouse_Move );     break;
                case E_DRAG_MODE.UPDOWN:     _Mouse_UpDown( _m_vMouse_Move );   break;
            }

            // Once the buttons are up and the eased delta falls below the stop threshold, coasting
            // ends and the mode is cleared.
            if( !f_bFlag_Drag && _m_vMouse_Move.sqrMagnitude < _DEF_EASING_STOP_MAG )
            {
                _m_vMouse_Move = Vector2.zero;
                _m_iDrag_Mode = E_DRAG_MODE.NONE;
            }
        }

        // Keyboard steps run every frame alongside any mouse drag, each easing its own input.
        _Keyboard_Rotate();
        _Keyboard_Move();
        _Keyboard_Front( );
        _Keyboard_UpDown();
    }
 
    /// <summary>
    /// Q and E turn around the vertical axis; pitch changes only through mouse drag, but it is kept
    /// in the rebuilt rotation.
    /// </summary>
    private void _Keyboard_Rotate() 
    {        
        if( Keyboard.current == null )  
            return; 

        Vector2 f_vRotate_Add = Vector2.zero;
        if( Keyboard.current.qKey.isPressed    == true ) f_vRotate_Add.x -= 1.0f;
        if( Keyboard.current.eKey.isPressed    == true ) f_vRotate_Add.x += 1.0f;     

        Vector2 f_vRotate_Target = f_vRotate_Add;
        if( f_vRotate_Target.sqrMagnitude > 1.0f )
        {
            f_vRotate_Target.Normalize();       
        }

        _m_vKey_Rotate = _Easing_Follow(_m_vKey_Rotate, f_vRotate_Target, _e_fEasing_Per);

        // With no key held and the eased value near zero, snap to zero and skip the step so the
        // root is not rewritten on idle frames.
        if( f_vRotate_Add.sqrMagnitude <= 0.0f && _m_vKey_Rotate.sqrMagnitude < _DEF_EASING_STOP_MAG ) 
        {
            _m_vKey_Rotate = Vector2.zero;    
            return; 
        }  

        float   f_fRotInc   = _DEF_KEY_ROT_SPEED * _e_fSpeed_Rotation;
        // At full input, rate 120 and a 1/60 s frame, yaw grows by 2 degrees.
        _m_fRot_Yaw   += _m_vKey_Rotate.x * f_fRotInc * Time.deltaTime;
        _m_cGo_Root.transform.rotation = Quaternion.Euler( _m_vInit_Rot.x + _m_fRot_Pitch, _m_vInit_Rot.y + _m_fRot_Yaw, 0.0f );
    }

    /// <summary>
    /// Arrow keys and WASD pan the root across the horizontal plane, relative to where the camera
    /// faces.
    /// </summary>
    private void _Keyboard_Move() 
    {        
        if( Keyboard.current == null )  
            return; 

        Vector2 f_vMove_Add = Vector2.zero;
        if( Keyboard.current.upArrowKey.isPressed   == true ) f_vMove_Add.y += _DEF_KEY_FRONT_SPEED;
        if( Keyboard.current.downArrowKey.isPressed == true ) f_vMove_Add.y -= _DEF_KEY_FRONT_SPEED;
        if( Keyboard.current.wKey.isPressed         == true ) f_vMove_Add.y += _DEF_KEY_FRONT_SPEED; 
        if( Keyboard.current.sKey.isPressed         == true ) f_vMove_Add.y -= _DEF_KEY_FRONT_SPEED; 
        if( Keyboard.current.rightArrowKey.isPressed== true ) f_vMove_Add.x += _DEF_KEY_FRONT_SPEED; 
        if( Keyboard.current.leftArrowKey.isPressed == true ) f_vMove_Add.x -= _DEF_KEY_FRONT_SPEED;
        if( Keyboard.current.dKey.isPressed         == true ) f_vMove_Add.x += _DEF_KEY_FRONT_SPEED; 
        if( Keyboard.current.aKey.isPressed         == true ) f_vMove_Add.x -= _DEF_KEY_FRONT_SPEED;

        Vector2 f_vMove_Target = f_vMove_Add;
        // Normalizing keeps diagonal movement at the same speed as straight movement, e.g. W+D
        // gives (1.5, 1.5), which becomes about (0.707, 0.707).
        if( f_vMove_Target.sqrMagnitude > 1.0f )
        {
            f_vMove_Target.Normalize();       
        }

        _m_vKey_Move = _Easing_Follow(_m_vKey_Move, f_vMove_Target, _e_fEasing_Per);

        if( f_vMove_Add.sqrMagnitude <= 0.0f && _m_vKey_Move.sqrMagnitude < _DEF_EASING_STOP_MAG ) 
        {
            _m_vKey_Move = Vector2.zero;    
            return; 
        }  

        float f_fMoveSpeed = _DEF_KEY_MOVE_SPEED * _e_fSpeed_Move;

        Vector3 f_vPos = _m_cGo_Root.transform.position;
        Vector3 f_vMove_Right = transform.right.normalized;
        // A cross product with world up is always perpendicular to up, so forward panning stays
        // level whatever the pitch.
        Vector3 f_vMove_Up_on_RTS_Plane = Vector3.Cross( f_vMove_Right, Vector3.up );

        f_vPos += (_m_vKey_Move.x * f_vMove_Right) * f_fMoveSpeed * Time.deltaTime;
        f_vPos += (_m_vKey_Move.y * f_vMove_Up_on_RTS_Plane) * f_fMoveSpeed * Time.deltaTime;

        _m_cGo_Root.transform.position = f_vPos;
    }

    /// <summary>
    /// The mouse wheel and R/F move the root along the camera's view direction, with a step size
    /// that grows with height.
    /// </summary>
    private void _Keyboard_Front() 
    {
        if( Mouse.current == null && Keyboard.current == null )
        {
            return; 
        }

        float f_fScroll_Inc = 0.0f;
        if( Mouse.current != null )
        {
            Vector2 f_vScroll_Delta = Mouse.current.scroll.ReadValue();

            float f_value_y = f_vScroll_Delta.y;
            if( !Mathf.Approximately( f_value_y, 0.0f ) )
            {
                // Only the wheel direction is used, so any frame with non-zero scroll contributes
                // exactly plus or minus 1.
                f_fScroll_Inc = Mathf.Sign( f_value_y );
            }
        }

        Vector2 f_vFront_Add = Vector2.zero;
        if( Mathf.Abs( f_fScroll_Inc ) > Mathf.Epsilon )
        {
            f_vFront_Add.y += f_fScroll_Inc;
        }

        if( Keyboard.current != null )
        {
            // R and F add 24 times the frame time, e.g. 0.4 in a 1/60 s frame.
            if( Keyboard.current.rKey.isPressed == true ) f_vFront_Add.y += 24.0f * Time.deltaTime;
            if( Keyboard.current.fKey.isPressed == true ) f_vFront_Add.y -= 24.0f * Time.deltaTime;
        }

        _m_vKey_Front = _Easing_Follow( _m_vKey_Front, f_vFront_Add, _e_fEasing_Per);

        if( f_vFront_Add.sqrMagnitude <= 0.0f && _m_vKey_Front.sqrMagnitude < _DEF_EASING_STOP_MAG ) 
        {
            _m_vKey_Front = Vector2.zero;    
            return; 
        }  

        float   f_fFrontSpeed = _DEF_KEY_FRONT_SPEED * _e_fSpeed_Front;

        Vector3 f_vPos = _m_cGo_Root.transform.position;
        Vector3 f_vMove_Front = transform.forward.normalized;

        // Height is mapped to 0..1 and the multiplier to 0.5..2; e.g. with limits 1 and 15 at
        // height 8, the factor is 0.5, the multiplier 1.25 and the step 1.875 at speed 1. Equal
        // limits leave the factor at 0.
        float f_current_height = Mathf.Clamp(f_vPos.y, _e_fUpDown_Min, _e_fUpDown_Max);

        float f_height_factor = 0.0f;
        if( _e_fUpDown_Max > _e_fUpDown_Min )
        {
            f_height_factor = (f_current_height - _e_fUpDown_Min) / (_e_fUpDown_Max - _e_fUpDown_Min);
        }

        float   f_dyn_mult      = Mathf.Lerp(0.5f, 2.0f, f_height_factor);
        float   f_zoomStep      = f_fFrontSpeed * f_dyn_mult;

        // The offset follows the view direction, so how much of it changes height depends on the
        // pitch.
        Vector3 f_vOffset       = f_vMove_Front * _m_vKey_Front.y * f_zoomStep;
        float   f_newPosY       = f_vPos.y + f_vOffset.y;

        // A limit counts as crossed only when moving toward it, so a root that is already outside
        // the range can still move back in.
        bool    f_bFailed_Max   = f_vOffset.y > 0.0f && f_newPosY > _e_fUpDown_Max;
        bool    f_bFailed_Min   = f_vOffset.y < 0.0f && f_newPosY < _e_fUpDown_Min;

        if( f_bFailed_Max || f_bFailed_Min )
        {
            float f_targetY = f_bFailed_Max ? _e_fUpDown_Max : _e_fUpDown_Min;
            if( Mathf.Abs( f_vOffset.y ) > Mathf.Epsilon )
            {
                // Scales the whole offset so the height lands exactly on the limit, e.g. from
                // height 14 with an offset height of +2 and a maximum of 15, t is 0.5 and half the
                // offset is applied.
                float f_t = (f_targetY - f_vPos.y) / f_vOffset.y;
                f_vPos += f_vOffset * f_t;
            }

            f_vPos.y = f_targetY;   
            // Clearing the eased input stops zoom momentum from pressing against the limit on
            // later frames.
            _m_vKey_Front = Vector2.zero;   
        }
        else
        {
            f_vPos += f_vOffset;    
        }

        _m_cGo_Root.transform.position = f_vPos;
    }

    /// <summary>
    /// PageUp and PageDown move the root straight up or down at the base move speed, clamped to the
    /// height range.
    /// </summary>
    private void _Keyboard_UpDown() 
    {        
        if( Keyboard.current == null )  
            return; 

        Vector2 f_vUpDown_Add = Vector2.zero;
        if( Keyboard.current.pageUpKey.isPressed    == true ) f_vUpDown_Add.y += 1.0f; 
        if( Keyboard.current.pageDownKey.isPressed  == true ) f_vUpDown_Add.y -= 1.0f; 

        _m_vKey_UpDown = _Easing_Follow(_m_vKey_UpDown, f_vUpDown_Add, _e_fEasing_Per);

        if( f_vUpDown_Add.sqrMagnitude <= 0.0f && _m_vKey_UpDown.sqrMagnitude < _DEF_EASING_STOP_MAG ) 
        {
            _m_vKey_UpDown = Vector2.zero;  
            return; 
        }  

        float f_fUpDownSpeed = _DEF_KEY_MOVE_SPEED * _e_fSpeed_UpDown;

        Vector3 f_vPos = _m_cGo_Root.transform.position;

        f_vPos += (_m_vKey_UpDown.y * Vector3.up) * f_fUpDownSpeed * Time.deltaTime;

        if( f_vPos.y < _e_fUpDown_Min )
        {
            f_vPos.y = _e_fUpDown_Min; 
        }

        if( f_vPos.y > _e_fUpDown_Max )
        {
            f_vPos.y = _e_fUpDown_Max; 
        }

        _m_cGo_Root.transform.position = f_vPos;
    }

    /// <summary>
    /// Starts a drag for each button pressed this frame unless the pointer is over UI. If several
    /// are pressed in one frame, the later checks win, so middle overrides right and right
    /// overrides left. Each start clears the eased delta so motion from the previous mode does not
    /// carry over.
    /// </summary>
    private void _Check_DragStart( Vector2 _v_mouse_pos ) 
    {
        if( Mouse.current == null )
        {
            return; 
        }

        if( _Is_Pointer_On_UI() )
        {
            return; 
        }

        if( Mouse.current.leftButton.wasPressedThisFrame == true )
        {
            _m_bDrag_Left = true; 
            _m_vMouse_Move = Vector2.zero;
            _m_iDrag_Mode = E_DRAG_MODE.ROTATION;
        }
        if( Mouse.current.rightButton.wasPressedThisFrame == true )
        {
            _m_bDrag_Right = true; 
            _m_vMouse_Move = Vector2.zero;
            _m_iDrag_Mode = E_DRAG_MODE.MOVE;

        }
        if( Mouse.current.middleButton.wasPressedThisFrame == true )
        {
            _m_bDrag_Middle = true;
            _m_vMouse_Move = Vector2.zero;
            _m_iDrag_Mode = E_DRAG_MODE.UPDOWN;
        }
    }

    /// <summary>
    /// Clears the flags of released buttons; if another button is still held, the mode falls back
    /// to it. When none remain, the mode is left as is so Update can let the motion coast.
    /// </summary>
    private void _Check_DragEnd() 
    {
        if( Mouse.current == null )
        {
            return; 
        }

        bool f_bReleased = false; 

        if( Mouse.current.leftButton.wasReleasedThisFrame )
        {
            _m_bDrag_Left = false;
            f_bReleased = true;
        }

        if( Mouse.current.rightButton.wasReleasedThisFrame )
        {
            _m_bDrag_Right = false;
            f_bReleased = true;
        }

        if( Mouse.current.middleButton.wasReleasedThisFrame )
        {
            _m_bDrag_Middle = false;
            f_bReleased = true;
        }

        if( f_bReleased )
        {
            if( _m_bDrag_Left || _m_bDrag_Right || _m_bDrag_Middle )
            {
                _ChangeMode_by_Exists(); 
            }
        }
    }

    /// <summary>
    /// Picks the mode from the held buttons in the order left, right, middle.
    /// </summary>
    private void _ChangeMode_by_Exists() 
    {
        if( _m_bDrag_Left )
        {
            _m_vMouse_Move = Vector2.zero;
            _m_iDrag_Mode = E_DRAG_MODE.ROTATION;
        }
        else if( _m_bDrag_Right )
        {
            _m_vMouse_Move = Vector2.zero;
            _m_iDrag_Mode = E_DRAG_MODE.MOVE;
        }
        else if( _m_bDrag_Middle )
        {
            _m_vMouse_Move = Vector2.zero;
            _m_iDrag_Mode = E_DRAG_MODE.UPDOWN;  
        }
        else
        {
            _m_iDrag_Mode = E_DRAG_MODE.NONE;
        }
    }

    /// <summary>
    /// Clears all eased inputs, angles and drag state before restoring the pose, so no coasting
    /// motion continues after the jump.
    /// </summary>
    private void _Reset_to_Initial() 
    {
        _m_vMouse_Move  = Vector2.zero;

        _m_vKey_Move    = Vector2.zero;
        _m_vKey_Rotate  = Vector2.zero;
        _m_vKey_Front   = Vector2.zero;
        _m_vKey_UpDown  = Vector2.zero;

        _m_fRot_Yaw     = 0.0f;
        _m_fRot_Pitch   = 0.0f;

        _m_bDrag_Left   = false;
        _m_bDrag_Right  = false;
        _m_bDrag_Middle = false;
        _m_iDrag_Mode   = E_DRAG_MODE.NONE;

        _m_cGo_Root.transform.position      = _m_vInit_Pos; 
        _m_cGo_Root.transform.eulerAngles  = _m_vInit_Rot;
    }

    /// <summary>
    /// Converts eased mouse pixels to degrees at 0.1 per pixel times the rotation multiplier, e.g.
    /// a 50-pixel horizontal move adds 5 degrees of yaw. Moving the mouse up lowers the pitch
    /// angle, which tilts the view upward.
    /// </summary>
    private void _Mouse_Rotation( Vector2 _v_move) 
    {
        float f_fRotScale   = 0.1f;
        Vector2 f_vDelta    = _v_move * f_fRotScale * _e_fSpeed_Rotation;

        _m_fRot_Yaw     += f_vDelta.x;
        // Pitch is kept within ±89.9 degrees of the horizon so the view never flips over
        // vertically.
        _m_fRot_Pitch   -= f_vDelta.y; 

        // Euler angles come back in 0..360, so 350 is read as -10 before the clamp; with an
        // initial pitch of 20, the added pitch is limited to -109.9..69.9.
        float f_fInit_Pitch = _m_vInit_Rot.x > 180.0f ? _m_vInit_Rot.x - 360.0f : _m_vInit_Rot.x;
        _m_fRot_Pitch   = Mathf.Clamp(_m_fRot_Pitch, -89.9f - f_fInit_Pitch, 89.9f - f_fInit_Pitch );

        _m_cGo_Root.transform.rotation       = Quaternion.Euler(_m_vInit_Rot.x + _m_fRot_Pitch, _m_vInit_Rot.y + _m_fRot_Yaw, 0.0f );
    }

    private void _Mouse_Move( Vector2 _v_move) 
    {
        // Pans 1/120 world unit per eased pixel at multiplier 1 (120 pixels move one unit), along
        // the camera's right and the level forward direction.
        float   f_fMoveScale    = 1.0f / 120.0f;  
        Vector2 f_vDelta        = _v_move * f_fMoveScale * _e_fSpeed_Move;

        Vector3 f_vPos = _m_cGo_Root.transform.position;

        Vector3 f_vMove_Right = transform.right.normalized;

        Vector3 f_vMove_Up_on_RTS_Plane = Vector3.Cross( f_vMove_Right, Vector3.up );

        f_vPos += f_vDelta.x * f_vMove_Right;
        f_vPos += f_vDelta.y * f_vMove_Up_on_RTS_Plane;

        _m_cGo_Root.transform.position = f_vPos;
    }

    private void _Mouse_UpDown( Vector2 _v_move) 
    {
        // Only vertical mouse motion changes height, at 1/120 unit per pixel, clamped to the
        // range.
        float   f_fUpDownScale  = 1.0f / 120.0f;  
        Vector2 f_vDelta        = _v_move * f_fUpDownScale * _e_fSpeed_UpDown;

        Vector3 f_vPos = _m_cGo_Root.transform.position;

        f_vPos += f_vDelta.y * Vector3.up;

        if( f_vPos.y < _e_fUpDown_Min )
        {
            f_vPos.y = _e_fUpDown_Min; 
        }

        if( f_vPos.y > _e_fUpDown_Max )
        {
            f_vPos.y = _e_fUpDown_Max; 
        }

        _m_cGo_Root.transform.position = f_vPos;
    }

    private bool _Is_Pointer_On_UI() 
    {
        // Without an EventSystem, the pointer is never treated as over UI.
        if( EventSystem.current == null )
        {
            return false; 
        }

        return EventSystem.current.IsPointerOverGameObject();
    }

    /// <summary>
    /// Frame-rate independent smoothing: the exponent counts 1/60 s frames, e.g. ratio 0.2 closes
    /// 20% of the gap in a 1/60 s frame and 1 - 0.8² = 36% in a 1/30 s frame.
    /// </summary>
    public Vector2 _Easing_Follow(Vector2 inv_current, Vector2 inv_target, float inf_ratio)
    {
        /*
            current += (target - current) * (1 - Mathf.Pow(1 - ratio, 60 * Time.deltaTime));
        */

        if( inf_ratio <= 0.0f ) 
        {
            return inv_current;
        }    

        if( inf_ratio >= 1.0f ) 
        {
            return inv_target;  
        }                   

        float   f_fOneMinus = 1.0f - inf_ratio;
        float   f_fRealTime = 60.0f * Time.deltaTime; 
        float   f_fEasing   = 1.0f - Mathf.Pow(f_fOneMinus, f_fRealTime);

        return inv_current + (inv_target - inv_current) * f_fEasing;
    }
    #endregion
}
