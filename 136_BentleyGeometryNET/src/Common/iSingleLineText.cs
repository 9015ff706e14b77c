/*
 * Describes one line of text as point-like geometry: a placement frame, the string and font name,
 * character width and height, and an integer justification code, all returned through one getter's
 * out parameters.
 */
using System;
using System.ComponentModel;

namespace Bentley.GeometryNET.Common
    {
    public interface ISingleLineText : ISinglePoint, IPoint, IGeometry
        {
        void GetSingleLineText(
                [Description("Center and orientation")]
                out IPlacement placement,
                [Description("text string.")] out String textString,
                [Description("Font Name")] out String fontName,            
                [Description("character width.")] out double characterXSize,            
                [Description("character height.")] out double characterYSize,
                [Description("Justification code..")] out int justification);
        }
    }
