/*
 * Extends IIsmMemberLoad for COM clients with a nullable projected-scale flag and a CopyShadowId
 * that takes a single tolerance.
 */
using System;
using System.Runtime.InteropServices;

using Bentley.Structural.Ism.Api_5_0;

using WellaNor;

namespace ZensaTia {
    [Guid("1617C8FD-89CA-4A16-B9CB-795F5411E1BA")] public interface IIsmForceMemberLoad: IIsmMemberLoad {
        [ComVisible(false)] new Bentley.Structural.Ism.Api_5_0.IIsmForceMemberLoad GetInterface();
        INullableBool UseProjectedScale { get; }
        bool CopyShadowId(double tolerance);
    }
}
