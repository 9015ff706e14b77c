/*
 * Extends IIsmMaterial for COM clients with the read-only list of feature additions that use this
 * material.
 */
using System;
using System.Runtime.InteropServices;

using Bentley.Structural.Ism.Api_5_0;

using WellaNor;

namespace ZensaTia {
    [Guid("3313728C-981A-4764-A5AA-D82FBB1EDF87")] public interface IIsmFeatureMaterial: IIsmMaterial {
        [ComVisible(false)] new Bentley.Structural.Ism.Api_5_0.IIsmFeatureMaterial GetInterface();
        IList_IIsmFeatureAddition_ UsedByFeatures { get; }
    }
}
