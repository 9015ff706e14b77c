using System;

namespace Bentley.GeometryNET
    {
    /// <summary>
    /// 2d transform: 2x2 matrix part coffxx, coffxy, coffyx, coffyy and translation coffxw, coffyw.
    /// </summary>
    [Serializable]
    public struct DTransform2d
        {
        internal double coffxx;
        internal double coffxy;
        internal double coffxw;
        internal double coffyx;
        internal double coffyy;
        internal double coffyw;
        }
    }
