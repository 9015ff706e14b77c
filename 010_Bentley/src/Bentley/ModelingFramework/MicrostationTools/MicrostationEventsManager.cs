/*
 * Keeps two private static fields, shared by all instances, starting as false and IntPtr.Zero.
 */
using System;

namespace Bentley.ModelingFramework.MicrostationTools
{
    public class MicrostationEventsManager
    {
        private static bool isRegistered = false;

		private static IntPtr m_monitor = IntPtr.Zero;
    }
}
