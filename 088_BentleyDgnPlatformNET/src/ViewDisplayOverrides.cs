/*
 * Managed wrapper over a native view-display-overrides record, which it reaches only through the
 * raw pointer handed to the internal constructor. Every member forwards to a
 * DisplayStyleHandlerManager native function along with that pointer. The handler methods set,
 * resolve or read the display-style handler id. The Equals overloads and AreFlagsEqual compare
 * this record with another wrapper's pointer, and each boolean property reads and writes one
 * native flag through a matching is/set pair. Nothing is cached on the managed side, so a read
 * reflects the native record's current state, including changes made through any other wrapper of
 * the same pointer.
 */
namespace Bentley.DgnPlatformNET
    {
    using System;

    // Disable warning for unused private field m_conatiner, which is used to tie the lifetime of the native object 
    // to its container like wrapper
    #pragma warning disable 0169

    public partial class ViewDisplayOverrides
        {
        /// <summary>
        /// Native record that every member reads and writes; none of the members below check it for
        /// null, so they all rely on the constructor having been given a valid pointer.
        /// </summary>
        private unsafe Bentley.DgnPlatform.ViewDisplayOverrides* m_native;
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private Object m_container = null;
        /// <summary>
        /// Turns a wrapper into its native pointer so it can be passed to native calls that take
        /// one.
        /// </summary>
        internal unsafe static Bentley.DgnPlatform.ViewDisplayOverrides* GetNativeViewDisplayOverridesP (ViewDisplayOverrides managed, bool allowNull)
            {
            // With allowNull true, a null wrapper yields a null pointer; with allowNull false, a
            // null wrapper reaches managed.m_native below and throws NullReferenceException.
            if (null == managed && allowNull)
                return null;
            return managed.m_native;
            }
        /// <summary>
        /// Neither argument is checked: a null peer is stored and later passed straight to the
        /// native calls, and container is simply held.
        /// </summary>
        internal unsafe ViewDisplayOverrides (Bentley.DgnPlatform.ViewDisplayOverrides* peer, Object container)
            {
            m_native = peer;
            m_container = container;
            }

        /// <summary>
        /// Takes no input beyond the native pointer, so which handler ends up set is decided
        /// entirely on the native side.
        /// </summary>
        public unsafe void ResolveDisplayStyleHandler()
            {
            Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_ViewDisplayOverridesResolveDisplayStyleHandler ((Bentley.DgnPlatform.ViewDisplayOverrides*)m_native);
            }
        
        public unsafe void SetDisplayStyleHandlerById (Bentley.DgnPlatform.XAttributeHandlerId id)
            {
            Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_ViewDisplayOverridesSetDisplayStyleHandlerById ((Bentley.DgnPlatform.ViewDisplayOverrides*)m_native, id);
            }

        /// <summary>
        /// The caller supplies the storage, the native call fills it, and the same pointer is
        /// returned; for example, GetDisplayStyleHandlerId(&amp;id) writes into id and returns
        /// &amp;id, so the call can be used inline.
        /// </summary>
        public unsafe Bentley.DgnPlatform.XAttributeHandlerId* GetDisplayStyleHandlerId (Bentley.DgnPlatform.XAttributeHandlerId* handlerId)
            {
            Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_ViewDisplayOverridesGetDisplayStyleHandlerId ((Bentley.DgnPlatform.ViewDisplayOverrides*)m_native, handlerId);
            // Because the argument itself is returned rather than a new value, the result is only
            // valid for as long as the caller's storage is.
            return handlerId;
            }

        /// <summary>
        /// Compares two override records alongside their files: sourceDgnFile goes to the native
        /// call next to this record and rhsDgnFile next to other, in the same argument order.
        /// </summary>
        public unsafe bool Equals (ViewDisplayOverrides other, DgnFile sourceDgnFile, DgnFile rhsDgnFile)
            {
            // A null other is never equal, and a record compared with itself is equal without a
            // native call; both checks come before the files are converted, so the file arguments
            // are not touched in those cases.
            if (null == other)
                return false;
            if (other == this)
                return true;
            Bentley.DgnPlatform.DgnFile* p_sourceDgnFile = DgnFile.GetNativeDgnFileP (sourceDgnFile, false);
            Bentley.DgnPlatform.DgnFile* p_rhsDgnFile = DgnFile.GetNativeDgnFileP (rhsDgnFile, false);
            System.Boolean __retVal = Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_ViewDisplayOverridesEquals ((Bentley.DgnPlatform.ViewDisplayOverrides*)m_native, other.m_native, p_sourceDgnFile, p_rhsDgnFile);
            // other and both files stay reachable until the native comparison has returned,
            // because only their raw pointers were handed over.
            GC.KeepAlive(other);
            GC.KeepAlive(sourceDgnFile);
            GC.KeepAlive(rhsDgnFile);
            return __retVal;
            }

        /// <summary>
        /// Applies the same null and self shortcuts as the file-aware overload, but the native
        /// comparison receives only the two record pointers.
        /// </summary>
        public unsafe bool Equals (ViewDisplayOverrides other)
            {
            if (null == other)
                return false;
            if (other == this)
                return true;
            // other.m_native can be read directly because both objects are of this class; the
            // native call decides every case the two shortcuts above did not settle.
            System.Boolean __retVal = Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_ViewDisplayOverridesEquals ((Bentley.DgnPlatform.ViewDisplayOverrides*)m_native, other.m_native);
            GC.KeepAlive(other);
            return __retVal;
            }

        /// <summary>
        /// Uses its own native comparison, separate from the one Equals calls, behind the same null
        /// and self shortcuts.
        /// </summary>
        public unsafe bool AreFlagsEqual (ViewDisplayOverrides other)
            {
            if (null == other)
                return false;
            if (other == this)
                return true;
            System.Boolean __retVal = Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_ViewDisplayOverridesAreFlagsEqual ((Bentley.DgnPlatform.ViewDisplayOverrides*)m_native, other.m_native);
            GC.KeepAlive(other);
            return __retVal;
            }

        /// <summary>
        /// Each property from here down is a pass-through: the getter calls the native is function
        /// and the setter calls the matching set function on m_native, with no managed copy, so a
        /// read after a set returns whatever the native record now holds.
        /// </summary>
        public unsafe System.Boolean OverrideVisibleEdgeColor
            {
            get
                {
                System.Boolean __retVal = Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_isOverrideVisibleEdgeColor ((Bentley.DgnPlatform.ViewDisplayOverrides*)m_native);
                return __retVal;
                }
            // Setting writes straight into the native record, so any other wrapper over the same
            // pointer sees the change at once.
            set
                {
                Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_setOverrideVisibleEdgeColor ((Bentley.DgnPlatform.ViewDisplayOverrides*)m_native, value);
                }
            }
        
        /// <summary>
        /// Visible-edge color, line style and weight are each read and written through their own
        /// pair of native functions.
        /// </summary>
        public unsafe System.Boolean OverrideVisibleEdgeLineStyle
            {
            get
                {
                System.Boolean __retVal = Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_isOverrideVisibleEdgeLineStyle ((Bentley.DgnPlatform.ViewDisplayOverrides*)m_native);
                return __retVal;
                }
            set
                {
                Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_setOverrideVisibleEdgeLineStyle ((Bentley.DgnPlatform.ViewDisplayOverrides*)m_native, value);
                }
            }
        
        public unsafe System.Boolean OverrideVisibleEdgeWeight
            {
            get
                {
                System.Boolean __retVal = Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_isOverrideVisibleEdgeWeight ((Bentley.DgnPlatform.ViewDisplayOverrides*)m_native);
                return __retVal;
                }
            set
                {
                Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_setOverrideVisibleEdgeWeight ((Bentley.DgnPlatform.ViewDisplayOverrides*)m_native, value);
                }
            }
        
        /// <summary>
        /// The transparency flag follows the same direct native read and write as the edge flags.
        /// </summary>
        public unsafe System.Boolean OverrideUseTransparency
            {
            get
                {
                System.Boolean __retVal = Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_isOverrideUseTransparency ((Bentley.DgnPlatform.ViewDisplayOverrides*)m_native);
                return __retVal;
                }
            set
                {
                Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_setOverrideUseTransparency ((Bentley.DgnPlatform.ViewDisplayOverrides*)m_native, value);
                }
            }
        
        /// <summary>
        /// Element color, line style and weight follow the same pattern as the visible-edge trio
        /// above but call separate native functions, so the two groups are set through different
        /// flags.
        /// </summary>
        public unsafe System.Boolean OverrideElementColor
            {
            get
                {
                System.Boolean __retVal = Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_isOverrideElementColor ((Bentley.DgnPlatform.ViewDisplayOverrides*)m_native);
                return __retVal;
                }
            set
                {
                Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_setOverrideElementColor ((Bentley.DgnPlatform.ViewDisplayOverrides*)m_native, value);
                }
            }
        
        public unsafe System.Boolean OverrideElementLineStyle
            {
            get
                {
                System.Boolean __retVal = Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_isOverrideElementLineStyle ((Bentley.DgnPlatform.ViewDisplayOverrides*)m_native);
                return __retVal;
                }
            set
                {
                Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_setOverrideElementLineStyle ((Bentley.DgnPlatform.ViewDisplayOverrides*)m_native, value);
                }
            }
        
        public unsafe System.Boolean OverrideElementWeight
            {
            get
                {
                System.Boolean __retVal = Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_isOverrideElementWeight ((Bentley.DgnPlatform.ViewDisplayOverrides*)m_native);
                return __retVal;
                }
            set
                {
                Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_setOverrideElementWeight ((Bentley.DgnPlatform.ViewDisplayOverrides*)m_native, value);
                }
            }
        
        /// <summary>
        /// The material flag is read and written through its own native pair, like the element
        /// flags before it.
        /// </summary>
        public unsafe System.Boolean OverrideMaterial
            {
            get
                {
                System.Boolean __retVal = Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_isOverrideMaterial ((Bentley.DgnPlatform.ViewDisplayOverrides*)m_native);
                return __retVal;
                }
            set
                {
                Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_setOverrideMaterial ((Bentley.DgnPlatform.ViewDisplayOverrides*)m_native, value);
                }
            }
        
        /// <summary>
        /// Hidden edges have four flags (transparency, material colors, line style and weight), and
        /// each has its own native pair.
        /// </summary>
        public unsafe System.Boolean OverrideHiddenEdgeTransparency
            {
            get
                {
                System.Boolean __retVal = Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_isOverrideHiddenEdgeTransparency ((Bentley.DgnPlatform.ViewDisplayOverrides*)m_native);
                return __retVal;
                }
            set
                {
                Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_setOverrideHiddenEdgeTransparency ((Bentley.DgnPlatform.ViewDisplayOverrides*)m_native, value);
                }
            }
        
        public unsafe System.Boolean OverrideHiddenEdgeMaterialColors
            {
            get
                {
                System.Boolean __retVal = Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_isOverrideHiddenEdgeMaterialColors ((Bentley.DgnPlatform.ViewDisplayOverrides*)m_native);
                return __retVal;
                }
            set
                {
                Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_setOverrideHiddenEdgeMaterialColors ((Bentley.DgnPlatform.ViewDisplayOverrides*)m_native, value);
                }
            }
        
        public unsafe System.Boolean OverrideHiddenEdgeLineStyle
            {
            get
                {
                System.Boolean __retVal = Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_isOverrideHiddenEdgeLineStyle ((Bentley.DgnPlatform.ViewDisplayOverrides*)m_native);
                return __retVal;
                }
            set
                {
                Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_setOverrideHiddenEdgeLineStyle ((Bentley.DgnPlatform.ViewDisplayOverrides*)m_native, value);
                }
            }
        
        public unsafe System.Boolean OverrideHiddenEdgeWeight
            {
            get
                {
                System.Boolean __retVal = Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_isOverrideHiddenEdgeWeight ((Bentley.DgnPlatform.ViewDisplayOverrides*)m_native);
                return __retVal;
                }
            set
                {
                Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_setOverrideHiddenEdgeWeight ((Bentley.DgnPlatform.ViewDisplayOverrides*)m_native, value);
                }
            }
        
        /// <summary>
        /// Like every flag here, it goes straight to the native record on both get and set, with no
        /// validation on the managed side.
        /// </summary>
        public unsafe System.Boolean OverrideSmoothIgnoreLights
            {
            get
                {
                System.Boolean __retVal = Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_isOverrideSmoothIgnoreLights ((Bentley.DgnPlatform.ViewDisplayOverrides*)m_native);
                return __retVal;
                }
            set
                {
                Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_setOverrideSmoothIgnoreLights ((Bentley.DgnPlatform.ViewDisplayOverrides*)m_native, value);
                }
            }
        
        /// <summary>
        /// UseDisplayHandler is the only property here without the Override prefix, yet it follows
        /// the same direct native read and write as all the others.
        /// </summary>
        public unsafe System.Boolean UseDisplayHandler
            {
            get
                {
                System.Boolean __retVal = Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_isUseDisplayHandler ((Bentley.DgnPlatform.ViewDisplayOverrides*)m_native);
                return __retVal;
                }
            set
                {
                Bentley.DgnPlatform.DisplayStyleHandlerManager.dgnPlatformNET_setUseDisplayHandler ((Bentley.DgnPlatform.ViewDisplayOverrides*)m_native, value);
                }
            }

        }
    }
