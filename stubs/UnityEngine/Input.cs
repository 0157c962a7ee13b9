// Stand-in for Unity's Input System, event system, UI image and TextMeshPro text: the members that
// src/ calls, and the setters through which a host feeds the input.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem.Controls
{
    public class InputControl
    {
        internal virtual void _End_Frame()
        {
        }
    }

    /// <summary>
    /// wasPressedThisFrame and wasReleasedThisFrame hold only in the first frame after the change.
    /// </summary>
    public class ButtonControl : InputControl
    {
        public bool isPressed { get; private set; }
        public bool wasPressedThisFrame { get; private set; }
        public bool wasReleasedThisFrame { get; private set; }

        public void Set_Pressed( bool inb_pressed )
        {
            if( inb_pressed != isPressed )
            {
                isPressed = inb_pressed;
                wasPressedThisFrame = inb_pressed;
                wasReleasedThisFrame = !inb_pressed;
            }
        }

        internal override void _End_Frame()
        {
            wasPressedThisFrame = false;
            wasReleasedThisFrame = false;
        }
    }

    public class Vector2Control : InputControl
    {
        private readonly bool _m_bOne_Frame;
        private Vector2 _m_vValue = Vector2.zero;

        internal Vector2Control( bool inb_one_frame )
        {
            _m_bOne_Frame = inb_one_frame;
        }

        public Vector2 ReadValue() => _m_vValue;

        public void Set_Value( Vector2 inv_value ) => _m_vValue = inv_value;

        internal override void _End_Frame()
        {
            if( _m_bOne_Frame )
            {
                _m_vValue = Vector2.zero;
            }
        }
    }
}

namespace UnityEngine.InputSystem
{
    public class InputDevice
    {
        public IEnumerable<InputControl> allControls => GetType().GetProperties().Select( inc_p => inc_p.GetValue( this ) ).OfType<InputControl>();

        internal void _End_Frame()
        {
            foreach( InputControl f_cControl in allControls )
            {
                f_cControl._End_Frame();
            }
        }
    }

    public class Keyboard : InputDevice
    {
        /// <summary>
        /// Stays null until MakeCurrent is called, whereas Unity sets it by itself when a keyboard
        /// is added.
        /// </summary>
        public static Keyboard current { get; private set; }

        public ButtonControl homeKey { get; } = new ButtonControl();
        public ButtonControl qKey { get; } = new ButtonControl();
        public ButtonControl eKey { get; } = new ButtonControl();
        public ButtonControl wKey { get; } = new ButtonControl();
        public ButtonControl aKey { get; } = new ButtonControl();
        public ButtonControl sKey { get; } = new ButtonControl();
        public ButtonControl dKey { get; } = new ButtonControl();
        public ButtonControl upArrowKey { get; } = new ButtonControl();
        public ButtonControl downArrowKey { get; } = new ButtonControl();
        public ButtonControl leftArrowKey { get; } = new ButtonControl();
        public ButtonControl rightArrowKey { get; } = new ButtonControl();
        public ButtonControl rKey { get; } = new ButtonControl();
        public ButtonControl fKey { get; } = new ButtonControl();
        public ButtonControl pageUpKey { get; } = new ButtonControl();
        public ButtonControl pageDownKey { get; } = new ButtonControl();
        public ButtonControl f1Key { get; } = new ButtonControl();
        public ButtonControl f2Key { get; } = new ButtonControl();
        public ButtonControl f3Key { get; } = new ButtonControl();

        public void MakeCurrent() => current = this;
    }

    /// <summary>
    /// The delta and the scroll last one frame.
    /// </summary>
    public class Mouse : InputDevice
    {
        public static Mouse current { get; private set; }

        public Vector2Control position { get; } = new Vector2Control( false );
        public Vector2Control delta { get; } = new Vector2Control( true );
        public Vector2Control scroll { get; } = new Vector2Control( true );
        public ButtonControl leftButton { get; } = new ButtonControl();
        public ButtonControl rightButton { get; } = new ButtonControl();
        public ButtonControl middleButton { get; } = new ButtonControl();

        public void MakeCurrent() => current = this;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        private bool _m_bPointer_On_UI = false;

        public static EventSystem current { get; private set; }

        public EventSystem()
        {
            current = this;
        }

        /// <summary>
        /// Gives the flag the host last set through Set_Pointer_On_UI. Unity instead tests the
        /// pointer against the UI that raycasts can hit.
        /// </summary>
        public bool IsPointerOverGameObject() => _m_bPointer_On_UI;

        public void Set_Pointer_On_UI( bool inb_on_ui ) => _m_bPointer_On_UI = inb_on_ui;
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text { get; set; } = "";
    }
}
