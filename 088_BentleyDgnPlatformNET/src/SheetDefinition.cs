using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using Bentley.DgnPlatform;

namespace Bentley.DgnPlatformNET
{
/// <summary>
/// Parameters that define an sheet model.
/// </summary>
/// <product>Framework SS4</product>
public class SheetDefinition
    {
    /// <summary>
    /// Borrowed native sheet definition; this class never frees it, and its lifetime comes from the
    /// container.
    /// </summary>
    private unsafe Bentley.DgnPlatform.SheetDef* m_native;
    private object m_container;

    /// <summary>
    /// 
    /// </summary>
    /// <product>Framework SS4</product>
    public unsafe Bentley.DgnPlatform.SheetDef* GetNativeP()
        {
        return m_native;
        }


    /// <summary>
    /// 
    /// </summary>
    /// <product>Framework SS4</product>
    internal unsafe SheetDefinition(Bentley.DgnPlatform.SheetDef* peer, object container)
        {
        m_native = peer;
        // Kept only so the owner of the native SheetDef stays reachable while this wrapper exists.
        m_container = container;
        }

    /// <summary>
    /// Is this sheet enabled?
    /// </summary>
    /// <product>Framework SS4</product>
    public unsafe bool IsEnabled
        {
        // The native bool is marshalled as a single byte, in both directions.
        [return:MarshalAs(UnmanagedType.U1)]
        get 
            {
            return Module1.SheetDefinition_GetIsEnabled (m_native);
            }
        [param:MarshalAs(UnmanagedType.U1)]
        set 
            {
            Module1.SheetDefinition_SetIsEnabled (m_native, value);
            }
        
        }
    
    /// <summary>
    /// Get or set the rotation of the sheet image.
    /// </summary>
    /// <product>Framework SS4</product>
    public unsafe double Rotation 
        {
        get 
            {
            return Module1.SheetDefinition_GetRotation (m_native);
            }
        set 
            {
            // Rotation is passed to the native setter unchanged, with no range check or
            // normalization here.
            Module1.SheetDefinition_SetRotation (m_native, value);
            }
        
        }
    
    /// <summary>
    /// 
    /// </summary>
    /// <product>Framework SS4</product>
    public unsafe double PlotScaleFactor 
        {
        get 
            {
            return Module1.SheetDefinition_GetPlotScaleFactor (m_native);
            }
        set 
            {
            // Written unvalidated; zero or negative values go straight to the native side.
            Module1.SheetDefinition_SetPlotScaleFactor (m_native, value);
            }
        
        }
    
    /// <summary>
    /// 
    /// </summary>
    /// <product>Framework SS4</product>
    public unsafe uint SheetNumber 
        {
        get 
            {
            return Module1.SheetDefinition_GetSheetNumber (m_native);
            }
        set 
            {
            Module1.SheetDefinition_SetSheetNumber (m_native, value);
            }
        
        }
    
    /// <summary>
    /// 
    /// </summary>
    /// <product>Framework SS4</product>
    public unsafe ElementId BorderAttachmentId 
        {
        get 
            {
            // ElementId is a struct, so its m_elementId field can be assigned on an uninitialized
            // local.
            ElementId retVal;
            retVal.m_elementId = Module1.SheetDefinition_GetBorderAttachmentId (m_native);;
            return retVal;
            }
        set 
            {
            // Copies the struct first so the id field can be read and passed to native code.
            ElementId val = value;
            Module1.SheetDefinition_SetBorderAttachmentId (m_native, val.m_elementId);
            }
        
        }
    

    /// <summary>
    /// Set the size of the sheet.
    /// </summary>
    /// <param name="sheetWidth">
    /// The width of the sheet.
    /// </param>
    /// <param name="sheetHeight">
    /// The height of the sheet.
    /// </param>
    /// <product>Framework SS4</product>
    public unsafe void SetSize(double sheetWidth, double sheetHeight)
        {
        // Width and height are forwarded as given, with no check for zero or negative values.
        Module1.SheetDefinition_SetSize (m_native, sheetWidth, sheetHeight);
        }
        
    /// <summary>
    /// Set sheet margins
    /// </summary>
    /// <param name="topMargin">
    /// </param>
    /// <param name="leftMargin">
    /// </param>
    /// <param name="bottomMargin">
    /// </param>
    /// <param name="rightMargin">
    /// </param>
    /// <product>Framework SS4</product>
    public unsafe void SetMargins(double topMargin, double leftMargin, double bottomMargin, double rightMargin)
        {
        // The argument order here is top, left, bottom, right, which must match the native
        // signature.
        Module1.SheetDefinition_SetMargins (m_native, topMargin, leftMargin, bottomMargin, rightMargin);
        }
        
    } // class SheetDefinition
    
} // Bentley.DgnPlatformNET namespace
