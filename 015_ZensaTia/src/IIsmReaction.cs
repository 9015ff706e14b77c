/*
 * COM-facing base contract for reactions that ties each one to a load case and a member, both
 * read-only.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia
{
    [Guid("5B339286-3E2C-4F77-A972-7B85F083BD03")]
    public interface IIsmReaction : ZensaTia.IIsmSubObject
    {
        ZensaTia.IIsmLoadCase LoadCase { get; }
        ZensaTia.IIsmMember Member { get; }

        [ComVisible(false)]
        new Bentley.Structural.Ism.Api_5_0.IIsmReaction GetInterface();
    }
}
