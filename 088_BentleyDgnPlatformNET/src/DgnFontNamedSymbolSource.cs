using System;
using Bentley.Collections;
using Bentley.Geometry;
using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>Enum specifying how a character code in a font may be known, but may not be the actual current character code. </summary>
    public enum DgnFontNamedSymbolSource: int
        {
        /// <summary>Character code is known as an old built-in symbol</summary>
        HardCoded = 0, 

        /// <summary>Character code is known from a FontConfig.xml file. </summary>
        CustomFromFontConfig = 1, 
        };
    }
