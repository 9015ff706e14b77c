/*
 * Wraps a native ElemHeaderOverrides pointer so managed callers can reach it. The pointer is
 * either handed in through the peer constructor or left null by the parameterless one. AdjustLevel
 * turns the managed level id and model reference into native values, forwards them with the
 * pointer to Cs_adjustLevel, and returns that Int32 result unchanged.
 */
using System;
using System.Runtime.InteropServices;

using Bentley.GeometryNET;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;

namespace Bentley.DgnPlatformNET
    {
    public partial class ElementHeaderOverrides
        {
        private unsafe Bentley.DgnPlatform.ElemHeaderOverrides*   m_native;

        /// <summary>
        /// When managed is null and allowNull is true this returns null; when managed is null and
        /// allowNull is false, reading managed.m_native throws NullReferenceException instead.
        /// </summary>
        internal static unsafe Bentley.DgnPlatform.ElemHeaderOverrides*  GetNativeElementHeaderOverridesP (ElementHeaderOverrides managed, [MarshalAs (UnmanagedType.U1)] bool allowNull)
            {
            return (null == managed && allowNull) ? null : managed.m_native;
            }

        public unsafe Bentley.DgnPlatform.ElemHeaderOverrides*  GetNativeP ()
            {
            return m_native;
            }

        public ElementHeaderOverrides ()
            {
            }

        public unsafe ElementHeaderOverrides (Bentley.DgnPlatform.ElemHeaderOverrides* peer)
            {
            // The peer pointer is stored as given, so this wrapper refers to the same native
            // object as the caller.
            m_native = peer;
            }

        /// <summary>
        /// AdjustLevel
        /// </summary>
        /// <param name="levelId">See LevelId.</param>
        /// <param name="modelRefence">See DgnModelRef.</param>
        public unsafe System.Int32 AdjustLevel (Bentley.DgnPlatformNET.LevelId levelId, Bentley.DgnPlatformNET.DgnModelRef modelRefence)
            {
            // allowNull is true here, so a null modelRefence reaches the native call as a null
            // pointer rather than throwing.
            Bentley.DgnPlatform.DgnModelRef* args0 = Bentley.DgnPlatformNET.DgnModelRef.GetNativeDgnModelRefP (modelRefence, true);
            LevelId levelId1 = levelId;
            System.Int32   _result  = Cs_adjustLevel (m_native, (Int32)levelId1.m_levelId, args0);
            // Keeps modelRefence reachable until Cs_adjustLevel has returned, so the wrapper is
            // not collected while args0 is still in use.
            GC.KeepAlive(modelRefence);
            return _result;
            }

        #region IDisposable Members
        #endregion IDisposable Members
        }
    }
