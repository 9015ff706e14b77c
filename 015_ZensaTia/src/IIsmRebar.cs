/*
 * COM-facing base contract for rebar: custom bend radii, hook radius and extension, material, use,
 * cage, hooks and the spanning members it belongs to. Material and Cage are read-write. Members
 * has no setter, so the member list changes only through AddMember and RemoveMember.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia
{
    [Guid("2429B781-5FF4-4459-B832-7C40A7267F0A")]
    public interface IIsmRebar : ZensaTia.IIsmSubObject
    {
        WellaNor.IList_double_ CustomBendRadii { get; set; }

        WellaNor.INullableDouble CustomStartHookRadius { get; }
        WellaNor.INullableDouble CustomEndHookRadius { get; }

        WellaNor.INullableDouble CustomStartHookExtension {get;}
        WellaNor.INullableDouble CustomEndHookExtension {get;}

        ZensaTia.IIsmRebarMaterial Material {get;set;}

        ZensaTia.INullableIsmRebarUse Use {get;}

        ZensaTia.IIsmRebarCage Cage {get;set;}

        ZensaTia.IList_IIsmSpanningMember_ Members {get;}

        ZensaTia.INullableIsmRebarHook StartHook {get;}
        ZensaTia.INullableIsmRebarHook EndHook {get;}

        [ComVisible(false)]
        new Bentley.Structural.Ism.Api_5_0.IIsmRebar GetInterface();

        bool AddMember(ZensaTia.IIsmSpanningMember member);
        bool RemoveMember(ZensaTia.IIsmSpanningMember member);
    }
}
