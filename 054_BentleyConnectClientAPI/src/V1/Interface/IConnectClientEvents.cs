/*
 * Callback contract with one notification for login and one for logout, exposed to COM as
 * IUnknown-only, so implementers are called through the vtable rather than by DispId.
 */
using System;
using System.Runtime.InteropServices;

namespace Bentley.Connect.Client.API.V1.Interface
{
    [ComVisible(true), Guid("0D03B66A-1F82-48CA-9042-9A3699CABB03"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IConnectClientEvents
    {
        void UserLoggedInEvent();
        void UserLoggedOutEvent();
    }
}
