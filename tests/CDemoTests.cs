/*
 * Drives the demo through CDemoHost lines as a player would, then checks the camera pose, drag
 * mode, cursor, frame-rate settings and FPS text that result. Each test builds a fresh host, whose
 * constructor restarts the static engine, and most run one frame first so that Start has set the
 * home pose. A few call CEngine.Run_Frame directly to pick exact delta times. The engine, the
 * cursor and the settings are all static, so these tests rely on running one at a time, as xUnit
 * does for tests of one class.
 */
using UnityEngine;
using Xunit;

public class CDemoTests
{
    #region Helpers
    private static readonly Vector3 _DEF_HOME_POS   = new Vector3( 0.0f, 3.5f, -20.0f );
    /// <summary>
    /// A pitch of 9.93 degrees is atan(3.5 / 20): the angle of looking down from height 3.5 at a
    /// point 20 ahead, which matches the forward vector the start test checks.
    /// </summary>
    private static readonly Vector3 _DEF_HOME_ROT   = new Vector3( 9.93f, 0.0f, 0.0f );

    /// <summary>
    /// One frame runs Start and the first Update.
    /// </summary>
    private static CDemoHost _Start()
    {
        CDemoHost f_cHost = new CDemoHost();
        f_cHost.Run_Line( "1" );
        return f_cHost;
    }

    private static Vector3 _Pos( CDemoHost inc_host ) => inc_host.m_cRTS_Camera.transform.position;
    private static Vector3 _Rot( CDemoHost inc_host ) => inc_host.m_cRTS_Camera.transform.eulerAngles;

    /// <summary>
    /// Compares each component within an absolute tolerance, 0.01 by default.
    /// </summary>
    private static void _Assert_Near( Vector3 inv_expected, Vector3 inv_actual, float inf_tolerance = 0.01f )
    {
        Assert.Equal( inv_expected.x, inv_actual.x, inf_tolerance );
        Assert.Equal( inv_expected.y, inv_actual.y, inf_tolerance );
        Assert.Equal( inv_expected.z, inv_actual.z, inf_tolerance );
    }
    #endregion

    [Fact]
    public void Start_Sets_Window_Frame_Rate_Cursor_Image_And_Home_Pose()
    {
        CDemoHost f_cHost = _Start();

        Assert.Equal( (1600, 900, false), (Screen.width, Screen.height, Screen.fullScreen) );
        Assert.Equal( (60, 1), (Application.targetFrameRate, QualitySettings.vSyncCount) );
        Assert.False( f_cHost.m_cImg_Cursor.gameObject.activeSelf );
        _Assert_Near( _DEF_HOME_POS, _Pos( f_cHost ) );
        _Assert_Near( _DEF_HOME_ROT, _Rot( f_cHost ) );
        _Assert_Near( new Vector3( 0.0f, -3.5f, 20.0f ).normalized, f_cHost.m_cRTS_Camera.transform.forward );
    }

    [Fact]
    public void Home_Returns_To_Home_Pose_And_Ignores_Input_Of_That_Frame()
    {
        CDemoHost f_cHost = _Start();
        // Moves, turns and raises the camera away from home first, so the return to home is
        // visible.
        f_cHost.Run_Line( "30 w q pageUp" );

        // The d and e held in the Home frame must not move or turn the camera.
        f_cHost.Run_Line( "1 home d e" );
        _Assert_Near( _DEF_HOME_POS, _Pos( f_cHost ) );
        _Assert_Near( _DEF_HOME_ROT, _Rot( f_cHost ) );

        // The eased motion is dropped too, so nothing glides on after Home.
        f_cHost.Run_Line( "10" );
        _Assert_Near( _DEF_HOME_POS, _Pos( f_cHost ) );
        _Assert_Near( _DEF_HOME_ROT, _Rot( f_cHost ) );
    }

    [Fact]
    public void Left_Drag_Turns_Glides_After_Release_And_Clamps_Pitch()
    {
        CDemoHost f_cHost = _Start();

        // Checks ranges rather than exact values, since the eased motion is not pinned here. Yaw
        // grows and pitch drops below its home 9.93.
        f_cHost.Run_Line( "20 left move:10,2" );
        Vector3 f_vRot = _Rot( f_cHost );
        Assert.InRange( f_vRot.y, 1.0f, 90.0f );
        Assert.InRange( f_vRot.x, 0.0f, 9.0f );

        // The release frame still applies the eased delta; the glide goes on after it.
        f_cHost.Run_Line( "1" );
        f_vRot = _Rot( f_cHost );
        f_cHost.Run_Line( "1" );
        Assert.True( _Rot( f_cHost ).y > f_vRot.y + 0.1f );

        f_cHost.Run_Line( "30 left move:0,100" );
        // eulerAngles wraps into 0..360, so the lower limit of -89.9 reads as 270.1.
        Assert.Equal( 360.0f - 89.9f, _Rot( f_cHost ).x, 0.01f );
        f_cHost.Run_Line( "30 left move:0,-100" );
        Assert.Equal( 89.9f, _Rot( f_cHost ).x, 0.01f );

        // A pose placed by Set_Position is where the next rotation starts.
        f_cHost.Run_Line( "60" );
        f_cHost.m_cRTS_Camera.Set_Position( _DEF_HOME_POS, Vector3.zero );
        f_cHost.Run_Line( "1 left" );
        _Assert_Near( _DEF_HOME_ROT, _Rot( f_cHost ) );
    }

    [Fact]
    public void Right_Drag_Pans_On_The_Ground_Plane()
    {
        CDemoHost f_cHost = _Start();

        // Height stays exactly 3.5 and the rotation is unchanged; x and z both grow.
        f_cHost.Run_Line( "30 right move:50,40" );
        Vector3 f_vPos = _Pos( f_cHost );
        Assert.Equal( 3.5f, f_vPos.y, 0.0001f );
        Assert.True( f_vPos.x > 1.0f && f_vPos.z > -19.0f );
        _Assert_Near( _DEF_HOME_ROT, _Rot( f_cHost ) );
    }

    [Theory]
    [InlineData( "middle move:0,100", "middle move:0,-100" )]
    [InlineData( "pageUp", "pageDown" )]
    public void Middle_Drag_And_Page_Keys_Raise_And_Lower_Within_Limits( string ins_up, string ins_down )
    {
        CDemoHost f_cHost = _Start();

        // 120 frames, two seconds at 1/60, are enough to reach the top. Exact equality checks that
        // the clamp holds the height at 15.
        f_cHost.Run_Line( "120 " + ins_up );
        Assert.Equal( 15.0f, _Pos( f_cHost ).y );

        f_cHost.Run_Line( "120 " + ins_down );
        Assert.Equal( 1.0f, _Pos( f_cHost ).y );
        // Raising and lowering leave z unchanged.
        Assert.Equal( -20.0f, _Pos( f_cHost ).z, 0.0001f );
    }

    [Fact]
    public void Drag_Starts_Off_UI_Hands_Over_On_Release_And_Ends_With_The_Buttons()
    {
        CDemoHost f_cHost = _Start();

        // Pressed over UI, left starts no drag, and the move turns nothing.
        f_cHost.Run_Line( "5 left ui move:10,0" );
        Assert.Equal( CAWRTSCamera.E_DRAG_MODE.NONE, f_cHost.m_cRTS_Camera.Get_DragMode() );
        _Assert_Near( _DEF_HOME_ROT, _Rot( f_cHost ) );

        // This frame releases left and clears the UI flag. Then both buttons pressed in one frame
        // give MOVE.
        f_cHost.Run_Line( "1" );
        f_cHost.Run_Line( "5 left right" );
        Assert.Equal( CAWRTSCamera.E_DRAG_MODE.MOVE, f_cHost.m_cRTS_Camera.Get_DragMode() );

        // Right is released and left is still held, so the drag hands over to ROTATION.
        f_cHost.Run_Line( "5 left move:10,0" );
        Assert.Equal( CAWRTSCamera.E_DRAG_MODE.ROTATION, f_cHost.m_cRTS_Camera.Get_DragMode() );

        f_cHost.Run_Line( "1" );
        Assert.Equal( CAWRTSCamera.E_DRAG_MODE.NONE, f_cHost.m_cRTS_Camera.Get_DragMode() );
    }

    [Fact]
    public void Q_And_E_Turn_And_Cancel_Together()
    {
        CDemoHost f_cHost = _Start();

        f_cHost.Run_Line( "30 q" );
        Assert.InRange( _Rot( f_cHost ).y, 270.0f, 359.0f );

        f_cHost.Run_Line( "1 home" );
        f_cHost.Run_Line( "30 e" );
        Assert.InRange( _Rot( f_cHost ).y, 1.0f, 90.0f );

        f_cHost.Run_Line( "1 home" );
        f_cHost.Run_Line( "30 q e" );
        _Assert_Near( _DEF_HOME_ROT, _Rot( f_cHost ) );
    }

    [Fact]
    public void Keys_Pan_At_Constant_Height_And_Combined_Keys_Go_No_Faster()
    {
        CDemoHost f_cHost = _Start();

        // Each key pans along x or z only, so the normalized offset from home has no y part.
        foreach( (string f_sKeys, Vector3 f_vDirection) in new[] {
            ("w", new Vector3( 0, 0, 1 )), ("upArrow", new Vector3( 0, 0, 1 )), ("s", new Vector3( 0, 0, -1 )), ("downArrow", new Vector3( 0, 0, -1 )),
            ("a", new Vector3( -1, 0, 0 )), ("leftArrow", new Vector3( -1, 0, 0 )), ("d", new Vector3( 1, 0, 0 )), ("rightArrow", new Vector3( 1, 0, 0 )) } )
        {
            f_cHost.Run_Line( "1 home" );
            f_cHost.Run_Line( "30 " + f_sKeys );
            _Assert_Near( f_vDirection, ( _Pos( f_cHost ) - _DEF_HOME_POS ).normalized );
        }

        f_cHost.Run_Line( "1 home" );
        f_cHost.Run_Line( "30 w" );
        float f_fW_Alone = _Pos( f_cHost ).z;
        f_cHost.Run_Line( "1 home" );
        // Two keys for the same direction move exactly as far as one.
        f_cHost.Run_Line( "30 w upArrow" );
        Assert.Equal( f_fW_Alone, _Pos( f_cHost ).z, 0.0001f );
    }

    [Fact]
    public void Zoom_Follows_The_View_Ray_Grows_With_Height_And_Stops_At_The_Limits()
    {
        CDemoHost f_cHost = _Start();

        // One notch, then 60 frames for the easing to finish, so the whole step lies along the
        // view direction.
        f_cHost.Run_Line( "1 scroll:1" );
        f_cHost.Run_Line( "60" );
        Vector3 f_vLow_Step = _Pos( f_cHost ) - _DEF_HOME_POS;
        _Assert_Near( f_cHost.m_cRTS_Camera.transform.forward, f_vLow_Step.normalized );

        f_cHost.Run_Line( "1 home" );
        // The same notch taken from a higher position must move more than 1.1 times as far in z.
        f_cHost.Run_Line( "20 pageUp" );
        f_cHost.Run_Line( "60" );
        Vector3 f_vHigh_Pos = _Pos( f_cHost );
        f_cHost.Run_Line( "1 scroll:1" );
        f_cHost.Run_Line( "60" );
        Assert.True( ( _Pos( f_cHost ) - f_vHigh_Pos ).z > f_vLow_Step.z * 1.1f );

        // 300 frames of r reach the lower limit of 1, and 1000 frames of f reach the upper limit
        // of 15.
        f_cHost.Run_Line( "300 r" );
        Assert.Equal( 1.0f, _Pos( f_cHost ).y );

        f_cHost.Run_Line( "1000 f" );
        Assert.Equal( 15.0f, _Pos( f_cHost ).y );
    }

    [Fact]
    public void Easing_Is_Frame_Rate_Independent_And_Ratio_Bounded()
    {
        // No first frame here: each Run_Frame sets the delta time that _Easing_Follow reads. Two
        // steps at 1/60 s must equal one step at 1/30 s.
        CAWRTSCamera f_cCamera = new CDemoHost().m_cRTS_Camera;
        Vector2 f_vTarget = new Vector2( 1.0f, -2.0f );

        CEngine.Run_Frame( 1.0f / 60.0f );
        Vector2 f_vTwo_Steps = f_cCamera._Easing_Follow( f_cCamera._Easing_Follow( Vector2.zero, f_vTarget, 0.2f ), f_vTarget, 0.2f );
        CEngine.Run_Frame( 1.0f / 30.0f );
        _Assert_Near( f_vTwo_Steps, f_cCamera._Easing_Follow( Vector2.zero, f_vTarget, 0.2f ), 0.0001f );

        // A ratio of 0 stays at the start, and a ratio of 1 reaches the target.
        _Assert_Near( Vector2.zero, f_cCamera._Easing_Follow( Vector2.zero, f_vTarget, 0.0f ) );
        _Assert_Near( f_vTarget, f_cCamera._Easing_Follow( Vector2.zero, f_vTarget, 1.0f ) );
    }

    [Fact]
    public void Drag_Hides_And_Locks_The_Cursor_Shows_The_Image_And_Puts_The_OS_Cursor_Back()
    {
        CDemoHost f_cHost = _Start();
        // Places both the pointer and the OS cursor before the drag starts.
        f_cHost.Run_Line( "1 at:300,200" );

        f_cHost.Run_Line( "10 left move:5,0" );
        Assert.False( Cursor.visible );
        Assert.Equal( CursorLockMode.Locked, Cursor.lockState );
        Assert.True( f_cHost.m_cImg_Cursor.gameObject.activeSelf );
        _Assert_Near( new Vector3( 300.0f, 200.0f, 0.0f ), f_cHost.m_cImg_Cursor.transform.position );
        // The lock holds the OS cursor at the screen centre: 1600 / 2 and 900 / 2.
        Assert.Equal( (800, 450), CEngine.Get_OS_Cursor() );

        f_cHost.Run_Line( "1" );
        Assert.True( Cursor.visible );
        Assert.Equal( CursorLockMode.None, Cursor.lockState );
        Assert.False( f_cHost.m_cImg_Cursor.gameObject.activeSelf );
        // On release, the OS cursor goes back to where the drag began.
        Assert.Equal( (300, 200), CEngine.Get_OS_Cursor() );
    }

    [Fact]
    public void Function_Keys_Switch_Frame_Rate_Modes()
    {
        CDemoHost f_cHost = _Start();

        // f2 gives 60 Hz without vsync, f3 gives no cap and no vsync, and f1 gives back 60 Hz with
        // vsync.
        foreach( (string f_sKey, int f_iTarget, int f_iVSync) in new[] { ("f2", 60, 0), ("f3", 0, 0), ("f1", 60, 1) } )
        {
            f_cHost.Run_Line( "1 " + f_sKey );
            Assert.Equal( (f_iTarget, f_iVSync), (Application.targetFrameRate, QualitySettings.vSyncCount) );
        }
    }

    [Fact]
    public void FPS_Text_Shows_The_Frames_Of_Each_Second()
    {
        // No first frame here, so the frames below are the only ones counted.
        CDemoHost f_cHost = new CDemoHost();

        for( int f_i = 0; f_i < 3; f_i++ )
        {
            CEngine.Run_Frame( 0.25f );
        }
        // Three frames of 0.25 s make 0.75 s, less than a second, so no count is shown yet.
        Assert.Equal( "", f_cHost.m_cTMP_FPS.text );

        CEngine.Run_Frame( 0.25f );
        // The fourth frame completes one second of 4 frames.
        Assert.Equal( "FPS: 4", f_cHost.m_cTMP_FPS.text );

        CEngine.Run_Frame( 0.5f );
        CEngine.Run_Frame( 0.5f );
        // Two frames of 0.5 s make the next second, with 2 frames.
        Assert.Equal( "FPS: 2", f_cHost.m_cTMP_FPS.text );
    }
}
