using System;
using System.Runtime.InteropServices;
using Bentley.Connect.Client.API.V1.Interface;

namespace Bentley.Recommendation.API.V1
    {
    /// <summary>
    /// Passes the connection client's sign-in and sign-out on to a window as the registered messages the caller gave
    /// (written from Service.AddEventListener).
    /// </summary>
    internal class ConnectClientEventListener : IConnectClientEvents
        {
        readonly IntPtr m_hWnd;
        readonly uint m_signedInMessageID;
        readonly uint m_signedOutMessageID;

        internal ConnectClientEventListener(IntPtr hWnd, uint signedInMessageID, uint signedOutMessageID)
            {
            m_hWnd = hWnd;
            m_signedInMessageID = signedInMessageID;
            m_signedOutMessageID = signedOutMessageID;
            }

        public void UserLoggedInEvent()
            {
            Post(m_signedInMessageID);
            }

        public void UserLoggedOutEvent()
            {
            Post(m_signedOutMessageID);
            }

        void Post(uint message)
            {
            try
                {
                PostMessage(m_hWnd, message, IntPtr.Zero, IntPtr.Zero);
                }
            catch (Exception e)
                {
                // No window messages where user32 is missing (Mono off Windows).
                Logging.LogException(e);
                }
            }

        [DllImport("user32.dll", SetLastError = true)]
        static extern bool PostMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);
        }
    }
