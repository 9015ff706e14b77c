/*
 * Wraps a native VueSetup so managed code can read its name, owning file, index and settings, and
 * can compare setups. Name, GetFile, GetIndex and IsInFile reinterpret the pointer as RenderStore*
 * and call RenderStore functions, while Settings and Equals use VueSetup functions. Every call is
 * followed by GC.KeepAlive, and Dispose follows the same pattern as VueSettings.
 */
using System;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
    {
    public unsafe partial class VueSetup : IDisposable
        {
        private unsafe Bentley.DgnPlatform.VueSetup* m_native;
        private unsafe ReleaseMarshaller* m_marshaller;
        internal unsafe Bentley.DgnPlatform.VueSetup* GetNativeP()
            {
            return m_native;
            }
        public string Name
        {
            get
            {
                WString* pRet;
                pRet = NativeMethods.RenderStore_GetName((Bentley.DgnPlatform.RenderStore*) m_native);
                GC.KeepAlive(this);
                return Convert.WStringToManaged(pRet);
            }
        }
        /// <summary>
        /// Each read builds a new VueSettings wrapper over the pointer the native getter returns,
        /// so two reads give different wrappers. Compare them with Equals(VueSettings), not by
        /// reference.
        /// </summary>
        public VueSettings Settings
        {
            get
            {
                VueSettings ret = new VueSettings(NativeMethods.VueSetup_GetSettings(m_native));
                GC.KeepAlive(this);
                return ret;
            }
        }
        public DgnFile GetFile()
        {
            Bentley.DgnPlatform.DgnFile* pRet;
            pRet = NativeMethods.RenderStore_GetFile((Bentley.DgnPlatform.RenderStore*) m_native);
            GC.KeepAlive(this);
            return DgnFile.GetManagedDgnFile(pRet);
            }
        public int GetIndex()
            {
            int ret;
            ret = NativeMethods.RenderStore_GetIndex((Bentley.DgnPlatform.RenderStore*) m_native);
            GC.KeepAlive(this);
            return ret;
            }
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsInFile(DgnFile dgnFile)
            {
            bool ret;
            // dgnFile is kept alive along with this wrapper because its native pointer is used by
            // the call.
            Bentley.DgnPlatform.DgnFile* pFile = DgnFile.GetNativeDgnFileP(dgnFile, false);
            ret = NativeMethods.RenderStore_IsInFile((Bentley.DgnPlatform.RenderStore*) m_native, pFile);
            GC.KeepAlive(dgnFile);
            GC.KeepAlive(this);
            return ret;
            }
        [return: MarshalAs(UnmanagedType.U1)]
        public bool Equals(VueSetup other, [MarshalAs(UnmanagedType.U1)] bool testSettingsOnly)
            {
            if (null == other)
                return false;
            if (ReferenceEquals(other, this))
                return true;
            bool ret;
            ret = NativeMethods.VueSetup_Equals(m_native, (Bentley.DgnPlatform.RenderStore*) other.m_native, testSettingsOnly);
            GC.KeepAlive(other);
            GC.KeepAlive(this);
            return ret;
            }
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
            if (disposing)
                {
                ReleaseManagedAndNativeResources();
                }
            else
                {
                ReleaseNativeResources();
                }
            }
        public void Dispose()
            {
            Dispose(true);
            GC.SuppressFinalize(this);
            }
        }
    }
