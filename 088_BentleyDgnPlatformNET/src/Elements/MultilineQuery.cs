/*
 * Read-only helpers that query a multiline element through native code. Each static method takes a
 * native query handler and a read-only element handle and returns the Module1 result directly.
 * They return a bool, an unsigned count or a double, with no status code, so a failed query cannot
 * be told apart from a real value here. MultilineEdit derives from this class to add the editing
 * helpers.
 */
using System.Runtime.InteropServices;
using Bentley.DgnPlatform;

namespace Bentley.DgnPlatformNET.Elements
{
/// <summary>
/// </summary>
/// <product>v10.09.00.10</product>
public partial class MultilineQuery : DisplayableElement
    {
    /// <summary>
    /// Native query interface pointer for this wrapper. The static helpers get their handler as a
    /// parameter instead of reading it.
    /// </summary>
    private unsafe Bentley.DgnPlatform.IMultilineQuery* m_handler;
    
    /// <summary>
    /// 
    /// </summary>
    /// <product>v10.09.00.10</product>
    [return:MarshalAs(UnmanagedType.U1)]
    static internal unsafe bool GetIsClosed(Bentley.DgnPlatform.IMultilineQuery* handler, Bentley.DgnPlatform.ElementHandle * eh)
        {
        // The return value is marshalled as a single byte to match the native boolean.
        return Module1.IMultilineQuery_Impl_GetIsClosed (handler, eh);
        }
    

    /// <summary>
    /// 
    /// </summary>
    /// <product>v10.09.00.10</product>
    static internal unsafe uint GetProfileCount(Bentley.DgnPlatform.IMultilineQuery* handler, Bentley.DgnPlatform.ElementHandle* eh)
        {
        // The count is returned as an unsigned value straight from native code.
        return Module1.IMultilineQuery_Impl_GetProfileCount (handler, eh);
        }

    /// <summary>
    /// 
    /// </summary>
    /// <product>v10.09.00.10</product>
    static internal unsafe double GetOriginAngle(Bentley.DgnPlatform.IMultilineQuery* handler, Bentley.DgnPlatform.ElementHandle* eh)
        {
        // Mirrors SetOriginAngle in MultilineEdit, returning the stored angle without conversion.
        return Module1.IMultilineQuery_Impl_GetOriginAngle (handler, eh);
        }
    
    /// <summary>
    /// 
    /// </summary>
    /// <product>v10.09.00.10</product>
    static internal unsafe double GetEndAngle(Bentley.DgnPlatform.IMultilineQuery* handler, Bentley.DgnPlatform.ElementHandle* eh)
        {
        // Mirrors SetEndAngle in MultilineEdit.
        return Module1.IMultilineQuery_Impl_GetEndAngle (handler, eh);
        }

    /// <summary>
    /// 
    /// </summary>
    /// <product>v10.09.00.10</product>
    static internal unsafe uint GetPointCount(Bentley.DgnPlatform.IMultilineQuery* handler, Bentley.DgnPlatform.ElementHandle* eh)
        {
        // The value from this call bounds the pointNumber that is meaningful for DeletePoint.
        return Module1.IMultilineQuery_Impl_GetPointCount (handler, eh);
        }

    /// <summary>
    /// 
    /// </summary>
    /// <product>v10.09.00.10</product>
    static internal unsafe uint GetBreakCount(Bentley.DgnPlatform.IMultilineQuery* handler, Bentley.DgnPlatform.ElementHandle* eh)
        {
        // Counts breaks across the element. InsertBreak and DeleteBreak change this count.
        return Module1.IMultilineQuery_Impl_GetBreakCount (handler, eh);
        }
    
    /// <summary>
    /// 
    /// </summary>
    /// <product>v10.09.00.10</product>
    static internal unsafe double GetStyleScale(Bentley.DgnPlatform.IMultilineQuery* handler, Bentley.DgnPlatform.ElementHandle* eh)
        {
        // Returns the scale last applied, for example by ApplyStyle's styleScale.
        return Module1.IMultilineQuery_Impl_GetStyleScale (handler, eh);
        }
    
    } // class MultilineQuery  
} // end of Bentley.DgnPlatformNET.Elements namespace
