/*
 * Describes, for COM clients, parallel rebar whose bars sit at an explicit, settable list of 2D
 * positions.
 */
using System;
using System.Runtime.InteropServices;

using Bentley.Structural.Ism.Api_5_0;

using WellaNor;

namespace ZensaTia {
    [Guid("0C0C1AD7-B4E8-4E05-BC5D-574086129B57")] public interface IIsmCustomParallelRebar: IIsmParallelRebar {
        [ComVisible(false)] new Bentley.Structural.Ism.Api_5_0.IIsmCustomParallelRebar GetInterface();
        IList_IIsmPoint2D_ BarPositions { get; set; }
    }
}
