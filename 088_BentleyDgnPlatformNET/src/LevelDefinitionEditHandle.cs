/*
 * Adds write access to a level definition handle. Each setter passes the native pointer, cast to
 * the native edit-handle type, together with the new value to a Cs_ function, and returns that
 * function's bool or error code unchanged. No managed state is added: the base class owns the
 * native memory and releases it, and the read and write paths share that one native object.
 * CopyLevelData and BentleyAssign take a second handle as their source.
 */
using System;
using System.Runtime.InteropServices;

using Bentley.GeometryNET;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;

namespace Bentley.DgnPlatformNET
    {
    public partial class LevelDefinitionEditHandle : LevelDefinitionHandle
        {
        /// <summary>
        /// The base class stores the native object as a LevelDefinitionHandle*. This cast
        /// reinterprets that same pointer, which is sound only because the constructor below
        /// receives a native edit handle.
        /// </summary>
        internal unsafe Bentley.DgnPlatform.LevelDefinitionEditHandle*  GetNativeEditHandleP ()
            {
            return (Bentley.DgnPlatform.LevelDefinitionEditHandle*)GetNativeP ();
            }

        /// <summary>
        /// The base constructor copies peer into a newly allocated native block, so the setters act
        /// on that copy and not on the pointer the caller passed.
        /// </summary>
        internal unsafe LevelDefinitionEditHandle (Bentley.DgnPlatform.LevelDefinitionEditHandle* peer, LevelCache container)
            : base ((Bentley.DgnPlatform.LevelDefinitionHandle*)peer, container)
            {
            }

        /// <summary>
        /// IsDirty
        /// </summary>
        public unsafe bool IsDirty { [return: MarshalAs (UnmanagedType.U1)] get { return Cs_isDirty (this.GetNativeEditHandleP ()); } }

        /// <summary>
        /// _SetLevelCode
        /// </summary>
        public unsafe Bentley.DgnPlatformNET.LevelCacheErrorCode SetLevelCode (LevelCode code)
            {
            LevelCode code1 = code;
            // The native result is cast directly to LevelCacheErrorCode, so the managed and native
            // codes must share numeric values.
            LevelCacheErrorCode _result  = (LevelCacheErrorCode)Cs_setLevelCode (this.GetNativeEditHandleP (), code1.m_levelCode);
            return _result;
            }


        /// <summary>
        /// BentleyAssign
        /// </summary>
        public unsafe void BentleyAssign (LevelDefinitionEditHandle source)
            {
            // Throws for a null source before any native pointer is read.
            StatusHandler.VerifyNotNull (source, "source");
            // Both pointers come from the base-class accessor, so the call works on the two
            // base-typed native copies; its result is discarded.
            Cs_bentleyEquals (GetNativeP (), source.GetNativeP ());
            }


        /// <summary>
        /// _CopyLevelData
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public unsafe bool CopyLevelData (LevelDefinitionHandle sourceLevel, Bitmask _mask)
            {
            // sourceLevel is converted with allowNull false, so a null source throws
            // NullReferenceException in the helper. _mask may be null, and a null native mask is
            // then passed.
            System.Boolean   _result  = Cs_copyLevelData (this.GetNativeEditHandleP (), LevelDefinitionHandle.GetNativeLevelDefinitionHandleP (sourceLevel, false), Bitmask.GetNativeBitmaskP (_mask, true));
            // Both wrappers stay alive until the native call returns, so their finalizers cannot
            // free memory it is still reading.
            GC.KeepAlive(sourceLevel);
            GC.KeepAlive(_mask);
            return _result;
            }


        /// <summary>
        /// SetOverrideWeight
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public unsafe bool SetOverrideWeight (UInt32 newWeight)
            {
            // The weight is passed unchanged as a UInt32, with no managed range check.
            System.Boolean   _result  = Cs_setOverrideWeight (this.GetNativeEditHandleP (), newWeight);
            return _result;
            }


        /// <summary>
        /// SetByLevelWeight
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public unsafe bool SetByLevelWeight (UInt32 newWeight)
            {
            System.Boolean   _result  = Cs_setByLevelWeight (this.GetNativeEditHandleP (), newWeight);
            return _result;
            }


        /// <summary>
        /// SetOverrideColorOn
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public unsafe bool SetOverrideColorOn ([MarshalAs (UnmanagedType.U1)] bool newValue)
            {
            // The MarshalAs U1 attribute sends the bool as a single byte; the same holds for every
            // bool setter below.
            System.Boolean   _result  = Cs_setOverrideColorOn (this.GetNativeEditHandleP (), newValue);
            return _result;
            }


        /// <summary>
        /// SetOverrideLineStyleOn
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public unsafe bool SetOverrideLineStyleOn ([MarshalAs (UnmanagedType.U1)] bool newValue)
            {
            System.Boolean   _result  = Cs_setOverrideLineStyleOn (this.GetNativeEditHandleP (), newValue);
            return _result;
            }


        /// <summary>
        /// SetOverrideWeightOn
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public unsafe bool SetOverrideWeightOn ([MarshalAs (UnmanagedType.U1)] bool newValue)
            {
            System.Boolean   _result  = Cs_setOverrideWeightOn (this.GetNativeEditHandleP (), newValue);
            return _result;
            }


        /// <summary>
        /// SetOverrideMaterialOn
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public unsafe bool SetOverrideMaterialOn ([MarshalAs (UnmanagedType.U1)] bool newVal)
            {
            System.Boolean   _result  = Cs_setOverrideMaterialOn (this.GetNativeEditHandleP (), newVal);
            return _result;
            }


        /// <summary>
        /// SetDisplay
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public unsafe bool SetDisplay ([MarshalAs (UnmanagedType.U1)] bool _switch)
            {
            System.Boolean   _result  = Cs_setDisplay (this.GetNativeEditHandleP (), _switch);
            return _result;
            }


        /// <summary>
        /// SetPlot
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public unsafe bool SetPlot ([MarshalAs (UnmanagedType.U1)] bool _switch)
            {
            System.Boolean   _result  = Cs_setPlot (this.GetNativeEditHandleP (), _switch);
            return _result;
            }


        /// <summary>
        /// SetByCell
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public unsafe bool SetByCell ([MarshalAs (UnmanagedType.U1)] bool _switch)
            {
            System.Boolean   _result  = Cs_setByCell (this.GetNativeEditHandleP (), _switch);
            return _result;
            }


        /// <summary>
        /// SetSnap
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public unsafe bool SetSnap ([MarshalAs (UnmanagedType.U1)] bool _switch)
            {
            System.Boolean   _result  = Cs_setSnap (this.GetNativeEditHandleP (), _switch);
            return _result;
            }


        /// <summary>
        /// SetHidden
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public unsafe bool SetHidden ([MarshalAs (UnmanagedType.U1)] bool _switch)
            {
            System.Boolean   _result  = Cs_setHidden (this.GetNativeEditHandleP (), _switch);
            return _result;
            }


        /// <summary>
        /// SetElementAccess
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public unsafe bool SetElementAccess (Bentley.DgnPlatformNET.LevelElementAccess access)
            {
            // Casts to the native enum in the global namespace, so the two LevelElementAccess
            // enums must match value for value.
            System.Boolean   _result  = Cs_setElementAccess (this.GetNativeEditHandleP (), (global::LevelElementAccess)access);
            return _result;
            }


        /// <summary>
        /// SetFrozen
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public unsafe bool SetFrozen ([MarshalAs (UnmanagedType.U1)] bool _switch)
            {
            System.Boolean   _result  = Cs_setFrozen (this.GetNativeEditHandleP (), _switch);
            return _result;
            }


        /// <summary>
        /// SetLocate
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public unsafe bool SetLocate ([MarshalAs (UnmanagedType.U1)] bool _switch)
            {
            System.Boolean   _result  = Cs_setLocate (this.GetNativeEditHandleP (), _switch);
            return _result;
            }


        /// <summary>
        /// SetDisplayPriority
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public unsafe bool SetDisplayPriority (Int32 newPriority)
            {
            // The priority is passed unchanged; no range check is made in managed code.
            System.Boolean   _result  = Cs_setDisplayPriority (this.GetNativeEditHandleP (), newPriority);
            return _result;
            }


        /// <summary>
        /// SetTransparency
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public unsafe bool SetTransparency (Double transparency)
            {
            // The transparency is passed unchanged as a Double, with no managed range check.
            System.Boolean   _result  = Cs_setTransparency (this.GetNativeEditHandleP (), transparency);
            return _result;
            }

        #region IDisposable Members
        #endregion IDisposable Members
        }
    }
