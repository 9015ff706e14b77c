/*
 * Declares a load tied to a member, exposing that member read-only as an IIsmSpanningMember, plus
 * the COM-hidden accessor for the wrapped interface.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia
{
    [Guid("5B3BCA38-1250-48BB-A14D-E440233A8FD3")]
    public interface IIsmMemberLoad : IIsmLoad, IIsmSubObject, IIsmObject, IIsmPropertyHolder
    {
        IIsmSpanningMember Member { get; }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmMemberLoad GetInterface();
    }
}
