/*
 * Static helpers that make edits to a multiline element through native code. Each one receives a
 * native edit handler and a native editable element handle, forwards them with its other arguments
 * to the matching Module1 function, and casts the integer result to BentleyStatus. When an
 * argument is a managed wrapper (break, cap symbology, profile or style), the helper first takes
 * that wrapper's native pointer and passes the pointer on. The class derives from MultilineQuery,
 * so the same object also offers the read-only multiline helpers.
 */
using System.Runtime.InteropServices;
using Bentley.DgnPlatform;

namespace Bentley.DgnPlatformNET.Elements
{
/// <summary>
/// </summary>
/// <product>v10.09.00.10</product>
public partial class MultilineEdit : MultilineQuery
    {
    /// <summary>
    /// Native edit interface pointer for this wrapper. Each static helper below receives its
    /// handler as an argument and does not read this field.
    /// </summary>
    private unsafe Bentley.DgnPlatform.IMultilineEdit* m_handler;
    
    /// <summary>
    /// 
    /// </summary>
    /// <product>v10.09.00.10</product>
    static internal unsafe BentleyStatus DeletePoint(Bentley.DgnPlatform.IMultilineEdit* handler, Bentley.DgnPlatform.EditElementHandle* eeh, uint pointNumber)
        {
        // The point number is an unsigned value passed on unchanged, so a negative index cannot
        // reach native code. No range check against the point count is made here.
        return (BentleyStatus) Module1.IMultilineEdit_Impl_DeletePoint (handler, eeh, pointNumber);
        }

    /// <summary>
    /// 
    /// </summary>
    /// <product>v10.09.00.10</product>
    static internal unsafe BentleyStatus SetOriginAngle(Bentley.DgnPlatform.IMultilineEdit* handler, Bentley.DgnPlatform.EditElementHandle* eeh, double angle)
        {
        // The angle is forwarded as given. No unit conversion or range check happens on the
        // managed side.
        return (BentleyStatus) Module1.IMultilineEdit_Impl_SetOriginAngle (handler, eeh, angle);
        }

    /// <summary>
    /// 
    /// </summary>
    /// <product>v10.09.00.10</product>
    static internal unsafe BentleyStatus SetEndAngle(Bentley.DgnPlatform.IMultilineEdit* handler, Bentley.DgnPlatform.EditElementHandle* eeh, double angle)
        {
        // Works like SetOriginAngle but for the other end of the multiline.
        return (BentleyStatus) Module1.IMultilineEdit_Impl_SetEndAngle (handler, eeh, angle);
        }
        
    /// <summary>
    /// 
    /// </summary>
    /// <product>v10.09.00.10</product>
    static internal unsafe BentleyStatus InsertBreak (Bentley.DgnPlatform.IMultilineEdit* handler, Bentley.DgnPlatform.EditElementHandle* eeh, MultilineBreak mlbreak, uint segment)
        {
        // A null mlbreak throws NullReferenceException here, before any native call is made.
        Bentley.DgnPlatform.MultilineBreak* native_mlbreak = mlbreak.GetNativeP ();
        // Segment is forwarded as the position at which the native code inserts the break.
        return  (BentleyStatus) Module1.IMultilineEdit_Impl_InsertBreak (handler, eeh, native_mlbreak, segment);
        }

    /// <summary>
    /// 
    /// </summary>
    /// <product>v10.09.00.10</product>
    static internal unsafe BentleyStatus DeleteBreak (Bentley.DgnPlatform.IMultilineEdit* handler, Bentley.DgnPlatform.EditElementHandle* eeh, uint segment, uint breakNo)
        {
        // Both indices are unsigned and are forwarded without checks. Any out-of-range value is
        // left for native code to report through the returned status.
        return (BentleyStatus) Module1.IMultilineEdit_Impl_DeleteBreak (handler, eeh, segment, breakNo);
        }

    /// <summary>
    /// 
    /// </summary>
    /// <product>v10.09.00.10</product>
    static internal unsafe BentleyStatus SetClosed (Bentley.DgnPlatform.IMultilineEdit* handler, Bentley.DgnPlatform.EditElementHandle* eeh, [MarshalAs(UnmanagedType.U1)] bool closed)
        {
        // The one-byte marshalling attribute on closed keeps its layout the same as the native
        // boolean.
        return (BentleyStatus) Module1.IMultilineEdit_Impl_SetClosed (handler, eeh, closed);
        }

    /// <summary>
    /// </summary>
    /// <product>v10.09.00.10</product>
    static internal unsafe BentleyStatus SetOriginCap(Bentley.DgnPlatform.IMultilineEdit* handler, Bentley.DgnPlatform.EditElementHandle* eeh, MultilineSymbology capSymbology)
        {
        // Reads the wrapper's m_native field directly rather than calling an accessor. A null
        // capSymbology throws NullReferenceException before the call.
        Bentley.DgnPlatform.MultilineSymbology* native_capSymbology = capSymbology.m_native;
        return (BentleyStatus) Module1.IMultilineEdit_Impl_SetOriginCap (handler, eeh, native_capSymbology);
        }

    /// <summary>
    /// 
    /// </summary>
    /// <product>v10.09.00.10</product>
    static internal unsafe BentleyStatus SetEndCap(Bentley.DgnPlatform.IMultilineEdit* handler, Bentley.DgnPlatform.EditElementHandle* eeh, MultilineSymbology capSymbology)
        {
        // Uses the same field-read pattern as SetOriginCap, for the end cap.
        Bentley.DgnPlatform.MultilineSymbology* native_capSymbology = capSymbology.m_native;
        return (BentleyStatus) Module1.IMultilineEdit_Impl_SetEndCap (handler, eeh, native_capSymbology);
        }

    /// <summary>
    /// 
    /// </summary>
    /// <product>v10.09.00.10</product>
    static internal unsafe BentleyStatus SetMidCap(Bentley.DgnPlatform.IMultilineEdit* handler, Bentley.DgnPlatform.EditElementHandle* eeh, MultilineSymbology capSymbology)
        {
        // Uses the same field-read pattern, for the caps between segments.
        Bentley.DgnPlatform.MultilineSymbology* native_capSymbology = capSymbology.m_native;
        return (BentleyStatus) Module1.IMultilineEdit_Impl_SetMidCap (handler, eeh, native_capSymbology);
        }

    /// <summary>
    /// 
    /// </summary>
    /// <product>v10.09.00.10</product>
    static internal unsafe BentleyStatus SetProfile(Bentley.DgnPlatform.IMultilineEdit* handler, Bentley.DgnPlatform.EditElementHandle* eeh, uint index, MultilineProfile profile)
        {
        // The explicit cast turns the wrapper's stored native pointer into the profile pointer
        // type that the native call expects.
        Bentley.DgnPlatform.MultilineProfile* native_profile = (Bentley.DgnPlatform.MultilineProfile*) profile.m_native;
        return (BentleyStatus) Module1.IMultilineEdit_Impl_SetProfile (handler, eeh, index, native_profile);
        }

    /// <summary>
    /// 
    /// </summary>
    /// <product>v10.09.00.10</product>
    static internal unsafe BentleyStatus ApplyStyle (Bentley.DgnPlatform.IMultilineEdit* handler, Bentley.DgnPlatform.EditElementHandle* eeh, MultilineStyle mlineStyle, double styleScale)
        {
        // The style's native pointer is fetched inline. A null mlineStyle throws before the native
        // call.
        return (BentleyStatus) Module1.IMultilineEdit_Impl_ApplyStyle (handler, eeh, mlineStyle.GetNativeP (), styleScale);
        }

    /// <summary>
    /// 
    /// </summary>
    /// <product>v10.09.00.10</product>
    static internal unsafe BentleyStatus SetOffsetMode (Bentley.DgnPlatform.IMultilineEdit* handler, Bentley.DgnPlatform.EditElementHandle* eeh, MlineOffsetMode offsetMode)
        {
        // Casting between the managed and native enums keeps the numeric value. The two enums must
        // therefore use the same numbers for each mode.
        return (BentleyStatus) Module1.IMultilineEdit_Impl_SetOffsetMode (handler, eeh, (Bentley.DgnPlatform.MlineOffsetMode) offsetMode);
        }
        
    /// <summary>
    /// 
    /// </summary>
    /// <product>v10.09.00.10</product>
    static internal unsafe BentleyStatus SetPlacementOffset (Bentley.DgnPlatform.IMultilineEdit* handler, Bentley.DgnPlatform.EditElementHandle* eeh, double placementOffset)
        {
        // The offset is passed through unchanged, with no validation.
        return (BentleyStatus) Module1.IMultilineEdit_Impl_SetPlacementOffset (handler, eeh, placementOffset);
        }
    
    } // class MultilineEdit  
} // end of Bentley.DgnPlatformNET.Elements namespace
