// Stand-in for the Unity engine's objects and settings that src/ calls, and for the engine's own
// part that a host drives: CEngine runs the frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using UnityEngine.InputSystem;

namespace UnityEngine
{
    [AttributeUsage( AttributeTargets.Field )]
    public sealed class SerializeField : Attribute
    {
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public override string ToString() => $"{gameObject.name} ({GetType().Name})";
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _m_bStarted = false;
    }

    public class Camera : Behaviour
    {
        public static Camera main => CEngine._Components().OfType<Camera>().FirstOrDefault( inc_cam => inc_cam.gameObject.tag == "MainCamera" );
    }

    public class Transform : Component
    {
        private Vector3     _m_vLocal_Pos   = Vector3.zero;
        private Quaternion  _m_qLocal_Rot   = new Quaternion( 0.0f, 0.0f, 0.0f, 1.0f );
        private Transform   _m_cParent      = null;

        public Vector3 position
        {
            get => _m_cParent == null ? _m_vLocal_Pos : _m_cParent.position + _m_cParent.rotation * _m_vLocal_Pos;
            set => _m_vLocal_Pos = _m_cParent == null ? value : _m_cParent.rotation._Inverse() * ( value - _m_cParent.position );
        }

        public Quaternion rotation
        {
            get => _m_cParent == null ? _m_qLocal_Rot : _m_cParent.rotation * _m_qLocal_Rot;
            set => _m_qLocal_Rot = _m_cParent == null ? value : _m_cParent.rotation._Inverse() * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation._Euler_Angles();
            set => rotation = Quaternion.Euler( value.x, value.y, value.z );
        }

        public Vector3 right => rotation * new Vector3( 1.0f, 0.0f, 0.0f );
        public Vector3 forward => rotation * new Vector3( 0.0f, 0.0f, 1.0f );

        /// <summary>
        /// The child keeps its world pose when it is parented.
        /// </summary>
        public Transform parent
        {
            get => _m_cParent;
            set
            {
                Vector3 f_vPos = position;
                Quaternion f_qRot = rotation;
                _m_cParent = value;
                position = f_vPos;
                rotation = f_qRot;
            }
        }

        public void LookAt( Vector3 inv_point )
        {
            Vector3 f_vDir = ( inv_point - position ).normalized;
            rotation = Quaternion.Euler( -(float)Math.Asin( f_vDir.y ) * Mathf._DEF_RAD2DEG, (float)Math.Atan2( f_vDir.x, f_vDir.z ) * Mathf._DEF_RAD2DEG, 0.0f );
        }
    }

    public class GameObject
    {
        private readonly List<Component> _m_listComponents = new List<Component>();

        public string name { get; set; } = "New Game Object";
        public string tag { get; set; } = "Untagged";
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public GameObject()
        {
            transform = new Transform { gameObject = this };
        }

        /// <summary>
        /// This stub only flips the flag: CEngine keeps calling Start and Update on the components
        /// of an inactive object, whereas Unity stops calling them.
        /// </summary>
        public void SetActive( bool inb_active ) => activeSelf = inb_active;

        /// <summary>
        /// Runs the new component's Awake at once, as Unity does.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T f_cComponent = new T { gameObject = this };
            _m_listComponents.Add( f_cComponent );
            CEngine._Add( f_cComponent );
            return f_cComponent;
        }

        public T GetComponent<T>() => _m_listComponents.OfType<T>().FirstOrDefault();
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log( object inc_message ) => Console.WriteLine( inc_message );
    }

    public static class Screen
    {
        public static int width { get; private set; }
        public static int height { get; private set; }
        public static bool fullScreen { get; private set; }

        /// <summary>
        /// Here the new size takes effect at once, and width and height stay 0 until this is
        /// called. Unity reports the window's size and switches the resolution when the current
        /// frame ends.
        /// </summary>
        public static void SetResolution( int ini_width, int ini_height, bool inb_fullscreen )
        {
            width = ini_width;
            height = ini_height;
            fullScreen = inb_fullscreen;
        }
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public enum CursorLockMode
    {
        None = 0,
        Locked
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; } = CursorLockMode.None;
    }

    /// <summary>
    /// The engine's own part: the components of the scene, their Awake, Start and Update, and the
    /// OS cursor that the cursor lock moves.
    /// </summary>
    public static class CEngine
    {
        [StructLayout( LayoutKind.Sequential )]
        private struct POINT
        {
            public int X;
            public int Y;
        }

        [DllImport( "user32.dll" )]
        private static extern bool GetCursorPos( out POINT lpPoint );

        [DllImport( "user32.dll" )]
        private static extern bool SetCursorPos( int X, int Y );

        private static readonly List<Component> _m_listComponents = new List<Component>();

        internal static IEnumerable<Component> _Components() => _m_listComponents;

        internal static void _Add( Component inc_component )
        {
            _m_listComponents.Add( inc_component );
            _Call( inc_component, "Awake" );
        }

        /// <summary>
        /// Starts afresh, as a new run of the program: no components, the cursor shown and unlocked.
        /// </summary>
        public static void Restart()
        {
            _m_listComponents.Clear();
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
        }

        /// <summary>
        /// One frame: Start where it has not run yet, then Update in the order the components were
        /// added, then the cursor lock, then the input's this-frame state is cleared.
        /// </summary>
        public static void Run_Frame( float inf_delta_time )
        {
            Time.deltaTime = inf_delta_time;
            Time.unscaledDeltaTime = inf_delta_time;

            List<MonoBehaviour> f_listBehaviours = _m_listComponents.OfType<MonoBehaviour>().ToList();
            foreach( MonoBehaviour f_cBehaviour in f_listBehaviours.Where( inc_b => !inc_b._m_bStarted ) )
            {
                f_cBehaviour._m_bStarted = true;
                _Call( f_cBehaviour, "Start" );
            }
            foreach( MonoBehaviour f_cBehaviour in f_listBehaviours )
            {
                _Call( f_cBehaviour, "Update" );
            }

            if( Cursor.lockState == CursorLockMode.Locked )
            {
                SetCursorPos( Screen.width / 2, Screen.height / 2 );
            }

            Keyboard.current?._End_Frame();
            Mouse.current?._End_Frame();
        }

        public static void Set_OS_Cursor( int ini_x, int ini_y ) => SetCursorPos( ini_x, ini_y );

        public static (int X, int Y) Get_OS_Cursor()
        {
            GetCursorPos( out POINT f_vPoint );
            return ( f_vPoint.X, f_vPoint.Y );
        }

        private static void _Call( Component inc_component, string ins_method )
        {
            // An exception thrown by Awake, Start or Update leaves Run_Frame here, skipping the
            // later Updates and the input clearing. Unity logs the exception and goes on with the
            // frame.
            inc_component.GetType().GetMethod( ins_method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic )
                ?.Invoke( inc_component, BindingFlags.DoNotWrapExceptions, null, null, null );
        }
    }
}
