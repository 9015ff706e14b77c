/*
 * Wraps a native element handle pointer in a new managed ComplexHeaderElement.
 */
using System.Diagnostics.CodeAnalysis;
using Bentley.Geometry;
using Bentley.Geometry.Common;
using Bentley.DgnPlatformNET.DgnEC;
using Bentley.DgnPlatformNET;
using Bentley.ECN;
using Bentley.DgnPlatformNET.Elements;

namespace Bentley.DgnPlatformNET.Elements
{
public partial class ComplexHeaderElement : DisplayableElement
    {
    
    /// <summary>
    /// Returns the wrapper as the base Element type and passes the pointer straight to the
    /// constructor without checking it for null.
    /// </summary>
    internal static unsafe Element GetComplexHeaderElement(Bentley.DgnPlatform.ElementHandle* eh)
        {
        
        
        return new  ComplexHeaderElement(eh);


        }
    }
    }
