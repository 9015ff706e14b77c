/*
 * Describes, for COM clients, a steel deck given by a settable 2D profile curve.
 */
using System;
using System.Runtime.InteropServices;

using Bentley.Structural.Ism.Api_5_0;

using WellaNor;

namespace ZensaTia {
    [Guid("8943B3ED-ED22-4322-A095-5414A1CC348C")] public interface IIsmCustomSteelDeck: IIsmSteelDeck {
        [ComVisible(false)] new Bentley.Structural.Ism.Api_5_0.IIsmCustomSteelDeck GetInterface();
        IIsmCurve2D Profile { get; set; }
        /// <summary>
        /// These new members hide the IIsmSteelDeck members of the same name, and through this
        /// interface both are get-only.
        /// </summary>
        new INullableDouble OverlapWidth { get; }
        new INullableDouble Thickness { get; }
    }
}
