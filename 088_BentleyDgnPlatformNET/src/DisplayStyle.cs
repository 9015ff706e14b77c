/*
 * Wraps a native display style in a managed class whose members each forward to one
 * DisplayStyleHandlerManager entry point, passing the pointer held in m_native. Reads go to the
 * native object on every access, with nothing cached, and native results come back either as enum
 * casts or through Convert helpers. When another wrapper's pointer is passed down, GC.KeepAlive on
 * that wrapper follows the call, so the wrapper stays reachable until the native work ends. Child
 * wrappers for overrides and the ground plane receive this object as their container. The object's
 * lifetime ends through Dispose or the finalizer.
 */
namespace Bentley.DgnPlatformNET
    {
    using System;

    public partial class DisplayStyle : System.IDisposable
        {
        /// <summary>
        /// Native style that every member forwards to; GetNativeDisplayStyleP also reads it from
        /// other instances.
        /// </summary>
        private unsafe Bentley.DgnPlatform.DisplayStyle* m_native;
        private unsafe ReleaseMarshaller* m_marshaller;
        // get native object
        public unsafe Bentley.DgnPlatform.DisplayStyle* GetNativeP ()
            {
            return m_native;
            }
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public unsafe System.IntPtr GetNative ()
            {
            // IntPtr form of the same address, for callers that do not compile unsafe code;
            // nothing about the pointer's lifetime changes by taking it.
            System.IntPtr returnVal = new System.IntPtr (m_native);
            return returnVal;
            }
        internal unsafe static Bentley.DgnPlatform.DisplayStyle* GetNativeDisplayStyleP (DisplayStyle managed, bool allowNull)
            {
            // Only a null wrapper with allowNull true yields a null pointer; with allowNull false
            // a null managed falls through to managed.m_native and throws NullReferenceException.
            if (null == managed && allowNull)
                return null;
            return managed.m_native;
            }

        ~DisplayStyle ()
            {
            // The finalizer passes false, so Dispose takes the FreeNative branch instead of
            // Destruct.
            Dispose (false);
            }

        public unsafe System.Int32 Index
            {
            get
                {
                // Read from the native object on each access; the index is not stored in the
                // wrapper.
                System.Int32 __retVal = Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_getIndex ((Bentley.DgnPlatform.DisplayStyle*)m_native);
                return __retVal;
                }
            }
        
        public unsafe System.String Name
            {
            get
                {
                // The native call yields a wide string that Convert.WStringToManaged turns into a
                // new System.String on every read.
                System.String __retVal = Bentley.DgnPlatformNET.Convert.WStringToManaged (Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_getName ((Bentley.DgnPlatform.DisplayStyle*)m_native));
                return __retVal;
                }
            }
        
        public unsafe MSRenderMode DisplayMode
            {
            get
                {
                // MSRenderMode and the native enum are cast by underlying value, so both must give
                // each mode the same number; a native value with no managed name still converts,
                // just to an unnamed MSRenderMode value.
                MSRenderMode __retVal = (MSRenderMode) Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_getDisplayMode ((Bentley.DgnPlatform.DisplayStyle*)m_native);
                return __retVal;
                }
            set
                {
                // The setter casts the same way in reverse, so any MSRenderMode value, named or
                // not, reaches the native setter with no managed check.
                Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_setDisplayMode ((Bentley.DgnPlatform.DisplayStyle*)m_native, (Bentley.DgnPlatform.MSRenderMode) value);
                }
            }

        public unsafe System.Boolean IsFromFile
            {
            get
                {
                System.Boolean __retVal = Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_isFromFile ((Bentley.DgnPlatform.DisplayStyle*)m_native);
                return __retVal;
                }
            }
        
        public unsafe System.Boolean IsFromHardCodedDefault
            {
            get
                {
                System.Boolean __retVal = Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_isFromHardCodedDefault ((Bentley.DgnPlatform.DisplayStyle*)m_native);
                return __retVal;
                }
            }
        
        public unsafe System.Boolean IsUsableForViews
            {
            get
                {
                System.Boolean __retVal = Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_isUsableForViews ((Bentley.DgnPlatform.DisplayStyle*)m_native);
                return __retVal;
                }
            set
                {
                Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_setUsableForViews ((Bentley.DgnPlatform.DisplayStyle*)m_native, value);
                }
            }
        
        public unsafe System.Boolean IsUsableForClipVolumes
            {
            get
                {
                System.Boolean __retVal = Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_isUsableForClipVolumes ((Bentley.DgnPlatform.DisplayStyle*)m_native);
                return __retVal;
                }
            set
                {
                Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_setUsableForClipVolumes ((Bentley.DgnPlatform.DisplayStyle*)m_native, value);
                }
            }
        
        public unsafe EnvironmentDisplay EnvironmentTypeDisplayed
            {
            get
                {
                // Cast by underlying value in both directions, as with DisplayMode.
                EnvironmentDisplay __retVal = (EnvironmentDisplay) Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_getEnvironmentTypeDisplayed ((Bentley.DgnPlatform.DisplayStyle*)m_native);
                return __retVal;
                }
            set
                {
                Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_setEnvironmentTypeDisplayed ((Bentley.DgnPlatform.DisplayStyle*)m_native, (Bentley.DgnPlatform.EnvironmentDisplay) value);
                }
            }

        public unsafe System.String EnvironmentName
            {
            get
                {
                // Converted like Name; there is no setter, so the environment name cannot be
                // changed through this wrapper.
                System.String __retVal = Bentley.DgnPlatformNET.Convert.WStringToManaged (Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_getEnvironmentName ((Bentley.DgnPlatform.DisplayStyle*)m_native));
                return __retVal;
                }
            }

        /// <summary>
        /// These are overloads, not overrides, of Equals(object): they are chosen only when the
        /// argument's static type is DisplayStyle, so object-typed comparisons and hashing
        /// collections do not use them.
        /// </summary>
        public unsafe System.Boolean Equals (DisplayStyle rhs, bool testSettingsOnly)
            {
            // rhs.m_native is read directly, so a null rhs throws NullReferenceException before
            // the native call; testSettingsOnly is passed through unchanged.
            System.Boolean __retVal = Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_equals ((Bentley.DgnPlatform.DisplayStyle*)m_native, rhs.m_native, testSettingsOnly);
            // Keeps rhs reachable until the native comparison returns, so its finalizer cannot
            // free the style being compared.
            GC.KeepAlive((object)rhs);
            return __retVal;
            }

        public unsafe System.Boolean Equals (DisplayStyle rhs)
            {
            // Calls the native overload that takes no testSettingsOnly argument; null rhs behaves
            // as in the overload above.
            System.Boolean __retVal = Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_equals ((Bentley.DgnPlatform.DisplayStyle*)m_native, rhs.m_native);
            GC.KeepAlive((object)rhs);
            return __retVal;
            }

        public unsafe DgnFile GetFile ()
            {
            Bentley.DgnPlatform.DgnFile* nativeDgnFile = Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_getFile ((Bentley.DgnPlatform.DisplayStyle*)m_native);
            // The native file pointer goes to Convert.DgnFileToManaged without this style as a
            // container, unlike GetOverrides and GetGroundPlane.
            Bentley.DgnPlatformNET.DgnFile __retVal = Bentley.DgnPlatformNET.Convert.DgnFileToManaged (nativeDgnFile);
            return __retVal;
            }

        public unsafe System.Boolean IsInFile (DgnFile dgnFile)
            {
            Bentley.DgnPlatform.DgnFile* p_dgnFile = DgnFile.GetNativeDgnFileP (dgnFile, false);
            System.Boolean __retVal = Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_isInFile ((Bentley.DgnPlatform.DisplayStyle*)m_native, p_dgnFile);
            // As with rhs in Equals, dgnFile stays reachable until the native query has finished.
            GC.KeepAlive((object)dgnFile);
            return __retVal;
            }

        public unsafe DisplayStyleFlags GetFlags ()
            {
            Bentley.DgnPlatform.DisplayStyleFlags nativeflags = Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_getFlags ((Bentley.DgnPlatform.DisplayStyle*)m_native);
            // The native flags arrive by value, not by pointer, so the managed DisplayStyleFlags
            // built from them cannot write back to this style.
            Bentley.DgnPlatformNET.DisplayStyleFlags __retVal = Bentley.DgnPlatformNET.Convert.DisplayStyleFlagsToManaged (nativeflags);
            return __retVal;
            }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public unsafe ViewDisplayOverrides GetOverrides ()
            {
            Bentley.DgnPlatform.ViewDisplayOverrides* nativeresult = Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_getOverrides ((Bentley.DgnPlatform.DisplayStyle*)m_native);
            // Unlike GetFlags, the result wraps the native pointer itself, so its setters write
            // through that pointer; passing this as container keeps this DisplayStyle reachable
            // for as long as the overrides wrapper is.
            Bentley.DgnPlatformNET.ViewDisplayOverrides __retVal = new Bentley.DgnPlatformNET.ViewDisplayOverrides (nativeresult, this);
            return __retVal;
            }

        public unsafe void SetOverrides (ViewDisplayOverrides newOverrides, DgnFile sourceDgnFile)
            {
            // Both pointers are taken before the native call and both wrappers are kept alive
            // after it, so neither native object can be freed while the call runs.
            Bentley.DgnPlatform.ViewDisplayOverrides* p_newOverrides = ViewDisplayOverrides.GetNativeViewDisplayOverridesP (newOverrides, false);
            Bentley.DgnPlatform.DgnFile* p_sourceDgnFile = DgnFile.GetNativeDgnFileP (sourceDgnFile, false);
            Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_setOverrides ((Bentley.DgnPlatform.DisplayStyle*)m_native, p_newOverrides, p_sourceDgnFile);
            GC.KeepAlive((object)newOverrides);
            GC.KeepAlive((object)sourceDgnFile);
            }

        public unsafe System.Boolean MatchesViewInfoData (ViewInformation viewInfo)
            {
            Bentley.DgnPlatform.ViewInfo* p_viewInfo = ViewInformation.GetNativeViewInfoP (viewInfo, false);
            System.Boolean __retVal = Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_matchesViewInfoData ((Bentley.DgnPlatform.DisplayStyle*)m_native, p_viewInfo);
            GC.KeepAlive((object)viewInfo);
            return __retVal;
            }

        public unsafe System.Boolean IsValidForViewport (Viewport viewport)
            {
            Bentley.DgnPlatform.Viewport* p_viewport = Viewport.GetNativeViewportP (viewport, false);
            System.Boolean __retVal = Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_isValidForViewport ((Bentley.DgnPlatform.DisplayStyle*)m_native, p_viewport);
            GC.KeepAlive((object)viewport);
            return __retVal;
            }

        public unsafe void CopySettingsTo (ViewInformation viewInfo, DgnFile destinationDgnFile)
            {
            Bentley.DgnPlatform.ViewInfo* p_viewInfo = ViewInformation.GetNativeViewInfoP (viewInfo, false);
            Bentley.DgnPlatform.DgnFile* p_destinationDgnFile = DgnFile.GetNativeDgnFileP (destinationDgnFile, false);
            // Settings flow from this style into viewInfo; destinationDgnFile is passed alongside,
            // and both wrappers are kept alive afterwards.
            Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_copySettingsTo ((Bentley.DgnPlatform.DisplayStyle*)m_native, p_viewInfo, p_destinationDgnFile);
            GC.KeepAlive((object)viewInfo);
            GC.KeepAlive((object)destinationDgnFile);
            }

        public unsafe DisplayStyleGroundPlane GetGroundPlane ()
            {
            Bentley.DgnPlatform.DisplayStyleGroundPlane* nativeresult = Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_getGroundPlane ((Bentley.DgnPlatform.DisplayStyle*)m_native);
            // Same container pattern as GetOverrides; DisplayStyleGroundPlane is IDisposable, so
            // disposing the returned object runs its own release path.
            Bentley.DgnPlatformNET.DisplayStyleGroundPlane __retVal = new Bentley.DgnPlatformNET.DisplayStyleGroundPlane (nativeresult, this);
            return __retVal;
            }

        public unsafe StatusInt EnsureDisplayStyleHandler (DgnFile dgnFile)
            {
            StatusInt returnStatus;
            // dgnFile.GetDgnFileP() is an instance call, so a null dgnFile throws
            // NullReferenceException before any native work; the native integer status is stored
            // in m_status of the returned StatusInt.
            returnStatus.m_status = Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_ensureDisplayStyleHandlerWith1 ((Bentley.DgnPlatform.DisplayStyle*)m_native, dgnFile.GetDgnFileP());
            GC.KeepAlive((object)dgnFile);
            return returnStatus;
            }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose (Boolean disposing)
            {
            // Destruct runs only on explicit Dispose; the finalizer path goes straight to
            // FreeNative.
            if (disposing)
                {
                Destruct ();
                }
            else
                {
                FreeNative ();
                }
            }
        public void Dispose ()
            {
            Dispose (true);
            // Suppressing finalization after Dispose(true) keeps the finalizer from calling
            // FreeNative a second time.
            System.GC.SuppressFinalize (this);
            }
        }
    }
