// The host's part that Unity plays: builds the demo's scene in code and runs its frames from lines
// typed on standard input, each "frames control ...", printing the state after each line.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Controls;
using UnityEngine.UI;

// The first frame runs before the first status line, so the status already shows what the demo's
// Start and first Update set.
CDemoHost f_cHost = new CDemoHost();
f_cHost.Run_Line( "1" );
Console.WriteLine( f_cHost.Get_Status() );

string f_sLine;
// ReadLine gives null at end of input, which ends the loop. A line with an unknown word prints its
// message and no status.
while( ( f_sLine = Console.ReadLine() ) != null )
{
    // Blank lines are skipped here because Run_Line reads the first word at once and would throw
    // on a line with no words.
    if( f_sLine.Trim().Length > 0 && f_cHost.Run_Line( f_sLine ) )
    {
        Console.WriteLine( f_cHost.Get_Status() );
    }
}

/// <summary>
/// Owns the scene and the two input devices, and turns each input line into held buttons, pointer
/// values and a run of frames. Every engine call it makes goes to static state, so only the newest
/// host's scene is live.
/// </summary>
public class CDemoHost
{
    public readonly CAWRTSCamera    m_cRTS_Camera;
    public readonly Image           m_cImg_Cursor;
    public readonly TextMeshProUGUI m_cTMP_FPS;

    private readonly Keyboard   _m_cKeyboard    = new Keyboard();
    private readonly Mouse      _m_cMouse       = new Mouse();
    /// <summary>
    /// Counts the frames of all lines run so far, for the status line.
    /// </summary>
    private int                 _m_iFrames      = 0;
    /// <summary>
    /// The wall time the last frame took. It becomes the next frame's delta time when neither vsync
    /// nor a target frame rate paces the frames, and it is 0 before any frame has run.
    /// </summary>
    private float               _m_fFrame_Took  = 0.0f;

    /// <summary>
    /// The scene as the demo's scene holds it, with the serialized fields set as Unity's serializer
    /// would.
    /// </summary>
    public CDemoHost()
    {
        // Clears the static component list and the cursor state, so a second host (each test
        // builds one) never runs the components of an earlier one.
        CEngine.Restart();

        GameObject f_cGo_Camera = new GameObject();
        f_cGo_Camera.name = "Main Camera";
        // Camera.main finds the camera by this tag.
        f_cGo_Camera.tag = "MainCamera";
        f_cGo_Camera.transform.position = new Vector3( 0.0f, 1.0f, -10.0f );
        f_cGo_Camera.AddComponent<Camera>();
        m_cRTS_Camera = f_cGo_Camera.AddComponent<CAWRTSCamera>();

        m_cTMP_FPS = new GameObject().AddComponent<TextMeshProUGUI>();
        m_cImg_Cursor = new GameObject().AddComponent<Image>();
        // Its constructor sets EventSystem.current. Run_Line calls that on every line, so it must
        // exist before the first line.
        new GameObject().AddComponent<EventSystem>();

        // AddComponent runs CDemoLoop's Awake before the two fields below are set, so they hold
        // their values only from Start on. The reflected names must match the private fields, or
        // GetField gives null and the constructor throws.
        CDemoLoop f_cDemo = new GameObject().AddComponent<CDemoLoop>();
        typeof( CDemoLoop ).GetField( "_e_cTMP_FPS", BindingFlags.Instance | BindingFlags.NonPublic ).SetValue( f_cDemo, m_cTMP_FPS );
        typeof( CDemoLoop ).GetField( "_e_cImg_Cursor", BindingFlags.Instance | BindingFlags.NonPublic ).SetValue( f_cDemo, m_cImg_Cursor );

        // Making both devices current is what lets Run_Frame clear their this-frame state after
        // each frame.
        _m_cKeyboard.MakeCurrent();
        _m_cMouse.MakeCurrent();
    }

    /// <summary>
    /// Holds the controls that the line names through its frames and lets every other one up.
    /// Reports a word it doesn't know and returns false without running the line.
    /// </summary>
    public bool Run_Line( string ins_line )
    {
        string[] f_arrWords = ins_line.Split( ' ', StringSplitOptions.RemoveEmptyEntries );
        // Holds the word being parsed, so the catch can name the one that failed; a bad frame
        // count is named too.
        string f_sWord = f_arrWords[0];
        int f_iFrames;
        List<ButtonControl> f_listHeld = new List<ButtonControl>();
        Vector2 f_vMove = Vector2.zero;
        Vector2 f_vScroll = Vector2.zero;
        Vector2? f_vAt = null;
        bool f_bOn_UI = false;
        try
        {
            // A count of 0 or less still applies the held buttons and the pointer, but runs no
            // frame.
            f_iFrames = int.Parse( f_sWord );
            foreach( string f_sNext in f_arrWords.Skip( 1 ) )
            {
                f_sWord = f_sNext;
                string[] f_arrPair = f_sWord.Split( ':' );
                // Looks the word up by reflection, case-sensitively: "pageUp" gives pageUpKey and
                // "left" gives leftButton. Keyboard names are tried first.
                ButtonControl f_cButton = (ButtonControl)( typeof( Keyboard ).GetProperty( f_sWord + "Key" )?.GetValue( _m_cKeyboard )
                                                        ?? typeof( Mouse ).GetProperty( f_sWord + "Button" )?.GetValue( _m_cMouse ) );
                if( f_cButton != null )                                         f_listHeld.Add( f_cButton );
                else if( f_sWord == "ui" )                                      f_bOn_UI = true;
                else if( f_arrPair[0] == "move" && f_arrPair.Length == 2 )      f_vMove = _Parse_Vector( f_arrPair[1] );
                else if( f_arrPair[0] == "at" && f_arrPair.Length == 2 )        f_vAt = _Parse_Vector( f_arrPair[1] );
                else if( f_arrPair[0] == "scroll" && f_arrPair.Length == 2 )    f_vScroll = _Parse_Vector( "0," + f_arrPair[1] );
                else throw new FormatException();
            }
        }
        catch( FormatException )
        {
            Console.WriteLine( $"unknown word '{f_sWord}': line skipped" );
            return false;
        }

        // Sets every button on both devices each line. A button held on the previous line but not
        // named now is released, and Set_Pressed reports it as released in the next frame. A
        // button named on both lines stays pressed without a new press edge.
        foreach( ButtonControl f_cButton in _m_cKeyboard.allControls.Concat( _m_cMouse.allControls ).OfType<ButtonControl>() )
        {
            f_cButton.Set_Pressed( f_listHeld.Contains( f_cButton ) );
        }
        if( f_vAt.HasValue )
        {
            _m_cMouse.position.Set_Value( f_vAt.Value );
            // The casts truncate toward zero, so at:300.7,200 puts the OS cursor at (300, 200).
            CEngine.Set_OS_Cursor( (int)f_vAt.Value.x, (int)f_vAt.Value.y );
        }
        // The UI flag lasts for the whole line, and a line without "ui" clears it.
        EventSystem.current.Set_Pointer_On_UI( f_bOn_UI );

        for( int f_i = 0; f_i < f_iFrames; f_i++ )
        {
            // The delta is cleared after every frame, so it is set again each frame to repeat the
            // move for all frames of the line.
            _m_cMouse.delta.Set_Value( f_vMove );
            // Scroll is fed on the first frame only, so "10 scroll:1" gives one notch, not ten.
            if( f_i == 0 )
            {
                _m_cMouse.scroll.Set_Value( f_vScroll );
            }

            // Paced as a display would: vsync at 60 Hz, else the target frame rate, else as fast as
            // the frames run.
            float f_fDelta_Time = QualitySettings.vSyncCount > 0 ? 1.0f / 60.0f
                                : Application.targetFrameRate > 0 ? 1.0f / Application.targetFrameRate
                                : _m_fFrame_Took;
            Stopwatch f_cWatch = Stopwatch.StartNew();
            CEngine.Run_Frame( f_fDelta_Time );
            // This measurement only affects the next frame's delta time, and only while both vsync
            // and the target rate are off.
            _m_fFrame_Took = (float)f_cWatch.Elapsed.TotalSeconds;
            _m_iFrames++;
        }
        return true;
    }

    /// <summary>
    /// Reads the static Cursor, Application and QualitySettings values, so it shows whatever the
    /// last frame left.
    /// </summary>
    public string Get_Status()
    {
        Transform f_cCamera = m_cRTS_Camera.transform;
        (int X, int Y) f_vOS_Cursor = CEngine.Get_OS_Cursor();
        string f_sImage = m_cImg_Cursor.gameObject.activeSelf ? $"shown at {m_cImg_Cursor.transform.position}" : "hidden";
        return $"frame {_m_iFrames}: position {f_cCamera.position} angles {f_cCamera.eulerAngles} drag {m_cRTS_Camera.Get_DragMode()}"
             + $" | cursor {( Cursor.visible ? "visible" : "hidden" )} {Cursor.lockState}, image {f_sImage}, OS cursor ({f_vOS_Cursor.X}, {f_vOS_Cursor.Y})"
             + $" | targetFrameRate {Application.targetFrameRate} vSyncCount {QualitySettings.vSyncCount} \"{m_cTMP_FPS.text}\"";
    }

    /// <summary>
    /// Parses "x,y" with the invariant culture, so "1.5,2" parses on any locale. "10" or "1,2,3"
    /// throws FormatException, as does a bad number, and Run_Line reports all of these as an
    /// unknown word.
    /// </summary>
    private static Vector2 _Parse_Vector( string ins_text )
    {
        float[] f_arrValues = ins_text.Split( ',' ).Select( ins_v => float.Parse( ins_v, CultureInfo.InvariantCulture ) ).ToArray();
        if( f_arrValues.Length != 2 )
        {
            throw new FormatException();
        }
        return new Vector2( f_arrValues[0], f_arrValues[1] );
    }
}
