/*
 * Turns the application's own input messages into static mouse and key events. Subscribing or
 * unsubscribing to any of the four events runs Update, which adds one shared Filter to the
 * application with the first handler and removes it after the last, so no filter runs while nobody
 * listens. Filter.PreFilterMessage maps each message to its event and reads the pointer and
 * modifier state at the moment the message is handled, not from the message itself. Every handler
 * gets a null sender.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Bentley.UI.Controls.WinForms
    {
    /// <summary>
    /// Reports mouse moves, clicks, wheel turns and key presses anywhere in the application, with the mouse
    /// position in screen coordinates. It watches the application's message queue through a message filter
    /// (installed while any handler is attached) in place of the Win32 low-level hooks, which Mono lacks;
    /// input that goes to other programs is therefore not seen.
    /// </summary>
    public static class HookManager
        {
        /// <summary>
        /// These are the standard Win32 message numbers. Only button-up messages count as clicks,
        /// so presses and double clicks are not reported on their own.
        /// </summary>
        private const int WM_KEYDOWN = 0x0100, WM_SYSKEYDOWN = 0x0104, WM_MOUSEMOVE = 0x0200,
            WM_LBUTTONUP = 0x0202, WM_RBUTTONUP = 0x0205, WM_MBUTTONUP = 0x0208, WM_MOUSEWHEEL = 0x020A;

        private static MouseEventHandler s_mouseMove, s_mouseClick, s_mouseWheel;
        private static KeyEventHandler s_keyDown;
        private static Filter s_filter;

        public static event MouseEventHandler MouseMove { add { s_mouseMove += value; Update (); } remove { s_mouseMove -= value; Update (); } }
        public static event MouseEventHandler MouseClick { add { s_mouseClick += value; Update (); } remove { s_mouseClick -= value; Update (); } }
        public static event MouseEventHandler MouseWheel { add { s_mouseWheel += value; Update (); } remove { s_mouseWheel -= value; Update (); } }
        public static event KeyEventHandler KeyDown { add { s_keyDown += value; Update (); } remove { s_keyDown -= value; Update (); } }

        private static void Update ()
            {
            bool wanted = null != s_mouseMove || null != s_mouseClick || null != s_mouseWheel || null != s_keyDown;
            if (wanted && null == s_filter)
                {
                s_filter = new Filter ();
                Application.AddMessageFilter (s_filter);
                }
            else if (!wanted && null != s_filter)
                {
                Application.RemoveMessageFilter (s_filter);
                s_filter = null;
                }
            }

        private sealed class Filter : IMessageFilter
            {
            public bool PreFilterMessage (ref Message m)
                {
                // The position is read once per message, in screen coordinates, so every mouse
                // event reports the same kind of position whichever window got the message.
                Point position = Control.MousePosition;
                switch (m.Msg)
                    {
                    case WM_MOUSEMOVE:
                        // Reports the buttons held at that moment, with a click count of 0.
                        Raise (s_mouseMove, new MouseEventArgs (Control.MouseButtons, 0, position.X, position.Y, 0));
                        break;
                    case WM_LBUTTONUP:
                    case WM_RBUTTONUP:
                    case WM_MBUTTONUP:
                        MouseButtons button = WM_LBUTTONUP == m.Msg ? MouseButtons.Left : WM_RBUTTONUP == m.Msg ? MouseButtons.Right : MouseButtons.Middle;
                        Raise (s_mouseClick, new MouseEventArgs (button, 1, position.X, position.Y, 0));
                        break;
                    case WM_MOUSEWHEEL:
                        // The wheel delta is the high word of WParam. The cast to short keeps its
                        // sign, so 0xFF88 gives -120, one notch toward the user.
                        Raise (s_mouseWheel, new MouseEventArgs (MouseButtons.None, 0, position.X, position.Y, (short) ((m.WParam.ToInt64 () >> 16) & 0xFFFF)));
                        break;
                    case WM_KEYDOWN:
                    case WM_SYSKEYDOWN:
                        if (null != s_keyDown)
                            s_keyDown (null, new KeyEventArgs ((Keys) (int) m.WParam.ToInt64 () | Control.ModifierKeys));
                        break;
                    }
                // The message always goes on to its window.
                return false;
                }

            private static void Raise (MouseEventHandler handler, MouseEventArgs args)
                {
                if (null != handler)
                    handler (null, args);
                }
            }
        }
    }
