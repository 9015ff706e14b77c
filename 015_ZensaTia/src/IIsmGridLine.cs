/*
 * Gives COM clients read-only access to one grid line: its curve, kind, grid and major flag, and
 * the bubble flag and offset at each end.
 */
using System;
using System.Runtime.InteropServices;

using Bentley.Structural.Ism.Api_5_0;

using WellaNor;

namespace ZensaTia {
    [Guid("CAA4ECDC-7757-43E7-87A4-9F48E9BF7AE8")] public interface IIsmGridLine: IIsmSubObject {
        [ComVisible(false)] new Bentley.Structural.Ism.Api_5_0.IIsmGridLine GetInterface();
        IIsmCurve3D Curve { get; }
        INullableBool EndBubble { get; }
        IIsmGrid Grid { get; }
        IsmGridLineKind GridLineKind { get; }
        INullableBool StartBubble { get; }
        INullableBool IsMajor { get; }
        INullableDouble StartBubbleOffset { get; }
        INullableDouble EndBubbleOffset { get; }
    }
}
