/*
 * COM-facing contract for a rebar cage that lists its bars and can be assigned to a sub-structure.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia
{
    [Guid("13794B55-C141-47C5-9CAB-5F7991942CCA")]
    public interface IIsmRebarCage : ZensaTia.IIsmObject
    {
        ZensaTia.IList_IIsmRebar_ Bars {get;}

        [ComVisible(false)]
        new Bentley.Structural.Ism.Api_5_0.IIsmRebarCage GetInterface();

        void AssignToSubStructure(ZensaTia.IIsmSubStructure ismSubStructure, bool includeBars);
    }
}
