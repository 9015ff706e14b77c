/*
 * Forms the COM-facing base for a grid: its lines, origin, R, S and T axes, a plan-grid flag and
 * the stories that use it.
 */
using System;
using System.Runtime.InteropServices;

using Bentley.Structural.Ism.Api_5_0;

using WellaNor;

namespace ZensaTia {
    [Guid("330646F4-6497-4FF2-9A7B-963A45A5469A")] public interface IIsmGrid {
        [ComVisible(false)] Bentley.Structural.Ism.Api_5_0.IIsmGrid GetInterface();
        IList_IIsmGridLine_ GridLines { get; }
        bool IsPlanGrid { get; }
        IIsmPoint3D Origin { get; set; }
        IIsmPoint3D RAxis { get; }
        IIsmPoint3D SAxis { get; }
        IIsmPoint3D TAxis { get; }
        IList_IIsmStory_ UsedByStories { get; }
        bool CopyShadowPlanGridOriginZ();
        /// <summary>
        /// R and S can only be changed together through this method, and T has no setter on this
        /// interface.
        /// </summary>
        void SetRAxisSAxis(IIsmPoint3D rAxis, IIsmPoint3D sAxis);
        void AssignToSubStructure(IIsmSubStructure ismSubStructure, bool includeGridLines);
    }
}
