/*
 * Sets up the demo window and frame rate and places the camera rig. While a camera drag is active,
 * it hides and locks the system cursor and shows an image where the drag began, then puts the
 * cursor back at its old screen position when the drag ends. It polls CAWRTSCamera.Get_DragMode
 * each frame and acts only on changes, reading and writing the cursor through Windows user32
 * calls. F1 to F3 switch vertical sync and the frame cap, and a counter shows frames per second
 * once a second.
 */
using System.Runtime.InteropServices;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class CDemoLoop : MonoBehaviour
{
    #region Inner Structure
    /// <summary>
    /// Matches the layout of the two integers user32 fills in for a cursor position.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    private struct POINT
    {
        public int X;
        public int Y;
    }
    #endregion

    #region System Functions
    [DllImport("user32.dll")] 
    private static extern bool GetCursorPos(out POINT lpPoint);

    [DllImport("user32.dll")] 
    private static extern bool SetCursorPos(int X, int Y);
    #endregion

    [SerializeField] private TextMeshProUGUI    _e_cTMP_FPS    = null; 
    [SerializeField] private Image              _e_cImg_Cursor = null;

    /// <summary>
    /// Desktop cursor position saved when a drag starts and restored when it ends.
    /// </summary>
    POINT   _m_vMouse_Pos = new POINT();
    CAWRTSCamera    _m_cRTS_Camera  = null;
    /// <summary>
    /// Drag mode seen last frame, used to detect changes.
    /// </summary>
    CAWRTSCamera.E_DRAG_MODE    _m_iDragMode_Old    = CAWRTSCamera.E_DRAG_MODE.NONE; 

    int     _m_iFrame_Count     = 0;
    float   _m_fElapsedTime     = 0.0f;

    void Start()
    {
        // Windowed 1600×900, targeting 60 frames per second with vertical sync on.
        Screen.SetResolution(1600, 900, false);       
        Application.targetFrameRate = 60;           
        QualitySettings.vSyncCount = 1; 

        _e_cImg_Cursor.gameObject.SetActive(false);
        
        _m_cRTS_Camera = Camera.main.GetComponent<CAWRTSCamera>();
        Debug.Log( _m_cRTS_Camera );
        _m_cRTS_Camera.Set_Position( new Vector3( 0.0f, 3.5f, -20.0f ), Vector3.zero );
    }

    void Update() 
    {
        if( _m_iDragMode_Old != _m_cRTS_Camera.Get_DragMode())
        {
            // Drag ended: show and unlock the cursor and move it back to where it was before
            // locking.
            if( _m_cRTS_Camera.Get_DragMode() == CAWRTSCamera.E_DRAG_MODE.NONE )
            {
                Cursor.visible = true;
                Cursor.lockState = CursorLockMode.None;

                SetCursorPos( _m_vMouse_Pos.X, _m_vMouse_Pos.Y );
                _e_cImg_Cursor.gameObject.SetActive(false);
            }
            else if( _m_iDragMode_Old == CAWRTSCamera.E_DRAG_MODE.NONE )
            {
                Cursor.visible = false;
                Cursor.lockState = CursorLockMode.Locked;     

                // Saved before locking, since a locked cursor is held at the centre of the view.
                GetCursorPos( out _m_vMouse_Pos );

                // The image marks the pointer's spot in window pixels while the real cursor is
                // hidden.
                Vector2 f_vMouse_Pos = Mouse.current.position.ReadValue();
                _e_cImg_Cursor.gameObject.SetActive(true);
                _e_cImg_Cursor.gameObject.transform.position = f_vMouse_Pos;
            }
        }
        _m_iDragMode_Old = _m_cRTS_Camera.Get_DragMode();

        #region rapid vsync change test
        if( Keyboard.current.f1Key.wasPressedThisFrame == true )
        {
            Application.targetFrameRate = 60;           
            QualitySettings.vSyncCount = 1; 
        }
        else if( Keyboard.current.f2Key.wasPressedThisFrame == true )
        {
            Application.targetFrameRate = 60;           
            QualitySettings.vSyncCount = 0; 
        }
        else if( Keyboard.current.f3Key.wasPressedThisFrame == true )
        {
            Application.targetFrameRate = 0;           
            QualitySettings.vSyncCount = 0; 
        }
        #endregion

        #region FPS count
        _m_iFrame_Count++;
        _m_fElapsedTime += Time.unscaledDeltaTime;
        // Averages over at least one second of unscaled time, e.g. 61 frames in 1.01 s shows 60.
        if( _m_fElapsedTime >= 1.0f )
        {
            int f_iFPS = Mathf.RoundToInt(_m_iFrame_Count / _m_fElapsedTime);
            _e_cTMP_FPS.text = string.Format( "FPS: {0}", f_iFPS );

            _m_iFrame_Count = 0;
            _m_fElapsedTime = 0.0f;
        }
        #endregion
    }

}
