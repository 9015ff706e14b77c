/*
 * Static entry points that hand display styles, view information and DGN files to native
 * display-style functions and wrap what comes back. Each method turns its managed arguments into
 * raw native pointers and makes one native call. It then keeps those arguments reachable with
 * GC.KeepAlive until the call has returned. Three methods turn the returned native pointer into a
 * managed DisplayStyle through Convert.DisplayStyleToManaged, while applying a style to a view
 * returns a status. No state is kept between calls.
 */
namespace Bentley.DgnPlatformNET
    {
    using System;

    //=======================================================================================
    // Methods for working with DisplayStyles.
    //=======================================================================================
    public static partial class DisplayStyleManager
        {

        public static unsafe DisplayStyle GetDisplayStyleForViewInformation (ViewInformation viewInfo)
            {
            Bentley.DgnPlatform.DisplayStyle* nativeretVal = Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_getSettingsForViewInfo (Bentley.DgnPlatformNET.ViewInformation.GetNativeViewInfoP (viewInfo, false));
            // viewInfo stays reachable until the native lookup has returned, so the GC cannot
            // collect the wrapper while only its raw pointer is in use.
            GC.KeepAlive((object)viewInfo);
            return Bentley.DgnPlatformNET.Convert.DisplayStyleToManaged (nativeretVal);
            }

        public static unsafe DisplayStyle EnsureDisplayStyleIsInFile (DisplayStyle displayStyle, DgnFile destinationDgnFile)
            {
            Bentley.DgnPlatform.DisplayStyle* p_displayStyle = Bentley.DgnPlatformNET.DisplayStyle.GetNativeDisplayStyleP (displayStyle, false);
            Bentley.DgnPlatform.DgnFile* p_destinationDgnFile = DgnFile.GetNativeDgnFileP (destinationDgnFile, false);
            // Both pointers are fetched before the call and both wrappers are kept alive after it;
            // moving the KeepAlive calls above this line would let either wrapper be collected
            // during the native work.
            Bentley.DgnPlatform.DisplayStyle* nativeretVal = Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_ensureDisplayStyleIsInFile (p_displayStyle, p_destinationDgnFile);
            GC.KeepAlive((object)displayStyle);
            GC.KeepAlive((object)destinationDgnFile);
            return Bentley.DgnPlatformNET.Convert.DisplayStyleToManaged (nativeretVal);
            }

        public static unsafe DisplayStyle WriteDisplayStyleToFile (DisplayStyle displayStyle, DgnFile destinationDgnFile)
            {
            Bentley.DgnPlatform.DisplayStyle* p_displayStyle = Bentley.DgnPlatformNET.DisplayStyle.GetNativeDisplayStyleP (displayStyle, false);
            Bentley.DgnPlatform.DgnFile* p_destinationDgnFile = DgnFile.GetNativeDgnFileP (destinationDgnFile, false);
            Bentley.DgnPlatform.DisplayStyle* nativeretVal = Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_writeDisplayStyleToFile (p_displayStyle, p_destinationDgnFile);
            GC.KeepAlive((object)displayStyle);
            GC.KeepAlive((object)destinationDgnFile);
            return Bentley.DgnPlatformNET.Convert.DisplayStyleToManaged (nativeretVal);
            }

        public static unsafe BentleyStatus ApplyDisplayStyleToView (DisplayStyle displayStyle, ViewInformation viewInfo)
            {
            // Unlike the other methods, this one runs both arguments through VerifyNotNull before
            // reading their pointers with the instance GetNativeP accessors.
            Bentley.GeometryNET.StatusHandler.VerifyNotNull(displayStyle, "displayStyle");
            Bentley.GeometryNET.StatusHandler.VerifyNotNull(viewInfo, "viewInfo");
            Bentley.DgnPlatform.DisplayStyle* p_displayStyle = displayStyle.GetNativeP();
            Bentley.DgnPlatform.ViewInfo* p_viewInfo = viewInfo.GetNativeP();
            // The native result is cast to the managed BentleyStatus enum, so its numeric value
            // passes through unchanged.
            Bentley.DgnPlatformNET.BentleyStatus nativeretVal = (Bentley.DgnPlatformNET.BentleyStatus)Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_applyDisplayStyleToView (p_displayStyle, p_viewInfo);
            GC.KeepAlive((object)displayStyle);
            GC.KeepAlive((object)viewInfo);
            return (Bentley.DgnPlatformNET.BentleyStatus) nativeretVal;
            }

        }
    }
