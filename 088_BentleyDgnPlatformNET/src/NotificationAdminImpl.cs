/*
 * Declares a 16-byte opaque native block and the NotifyTextAttributes flags, which are single bits
 * from 1 to 0x400 that can be OR-ed together, except for one member that is itself a combination.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct NotificationAdminImpl
    {
        private IntPtr m_data;
    }

    [System.FlagsAttribute]
    public enum NotifyTextAttributes
    {
        None                =   0,
        ReadOnly            =   1,
        DontDisplayNewLine  =   2,
        AutoHideDecoration  =   4,
        AlwaysBeveled       =   8,
        NoLineWrap          =   0x10,
        FixedFont           =   0x20,
        /// <summary>
        /// ReadOnlyCopy is 0x41, that is 0x40 | ReadOnly, so HasFlag(ReadOnly) is true for it,
        /// while 0x40 alone has no name.
        /// </summary>
        ReadOnlyCopy        =   0x41,
        DynamicScroll       =   0x80,
        WidthIncludesScroll =   0x100,
        UseMessageFont      =   0x200,
        KeepSelectionFocus  =   0x400
    }
}
