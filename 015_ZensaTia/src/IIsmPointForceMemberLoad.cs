/*
 * COM-facing contract for a concentrated load on a member. Force, moment and location are
 * read-write IIsmPoint3D values, while IsNodalLoad is read-only.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia
{
    [Guid("FDDEF188-BEC6-419E-8405-0F23B49527AA")]
    public interface IIsmPointForceMemberLoad : ZensaTia.IIsmForceMemberLoad
    {
        ZensaTia.IIsmPoint3D Force { get; set; }
        
        ZensaTia.IIsmPoint3D Moment { get; set; }
        
        ZensaTia.IIsmPoint3D Location { get; set; }
        
        WellaNor.INullableBool IsNodalLoad { get; }

        [ComVisible(false)]
        new Bentley.Structural.Ism.Api_5_0.IIsmPointForceMemberLoad GetInterface();
    }
}
