/*
 * Single-method COM callback that reports any event as an integer id rather than through a
 * separate method per event.
 */
using System;
using System.Runtime.InteropServices;

namespace Bentley.Connect.Client.API.V1.Interface
{
    [ComVisible(true), Guid("8887F33A-0578-4DDE-A054-0AF938F28775"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IConnectClientGenericEvents
    {
        void EventRaised(int eventId);
    }
}
