/*
 * Connects managed DgnHost objects to native platform hosts and keeps a per-host table of named
 * objects. A DgnHost gets its native pointer either at construction or through SetNativeHost,
 * which also registers the pairing with AssociateHosts. GetDgnHost looks up a managed host from
 * the pointer Module1.ect returns. ThreadHostAdopter compares that same pointer with a target host
 * and adopts the target only when the two differ, recording the switch in m_restore.
 */
namespace Bentley.DgnPlatformNET
    {
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using System.Runtime.ExceptionServices;

    public partial class DgnHost
        {
        public class Key : IDisposable
            {
            private unsafe Bentley.DgnPlatform.DgnHost.Key* m_native;

            internal unsafe Bentley.DgnPlatform.DgnHost.Key* GetNativeKeyP()
                {
                return m_native;
                }

            /// <summary>
            /// Constructor for a DgnHost.Key
            /// </summary>
            public unsafe Key()
                {
                // Raw memory sized for the native key is allocated, then passed to Module1.gjb,
                // whose return value becomes m_native; if the allocation gives null, m_native
                // stays null and nothing is thrown.
                Bentley.DgnPlatform.DgnHost.Key* tmp = (Bentley.DgnPlatform.DgnHost.Key*) Module1.@new ((ulong) sizeof (Bentley.DgnPlatform.DgnHost.Key));

                try
                    {
                    m_native = (null != tmp) ? Module1.gjb (tmp) : null;
                    }
                catch
                    {
                    // If Module1.gjb throws, the block is freed here before the exception is
                    // rethrown unchanged, so a failed construction leaks no memory.
                    if (null != tmp)
                        Module1.delete (tmp, (ulong) sizeof (Bentley.DgnPlatform.DgnHost.Key));

                    throw;
                    }
                }

            [HandleProcessCorruptedStateExceptions]
            protected virtual unsafe void Dispose ([MarshalAs (UnmanagedType.U1)] bool disposing)
                {
                // Deletes whatever the disposing flag is, then clears the pointer so that
                // GetNativeKeyP afterwards returns null and not a freed address.
                Module1.delete (m_native, (ulong) sizeof (Bentley.DgnPlatform.DgnHost.Key));
                m_native = null;
                }

            public void Dispose()
                {
                this.Dispose (true);
                GC.SuppressFinalize (this);
                }
            }

        internal partial class ThreadHostAdopter : IDisposable
            {
            private bool m_restore;
            private unsafe Bentley.DgnPlatform.DgnPlatformLib.Host* m_native;

            internal unsafe ThreadHostAdopter (DgnHost targetHost)
                {
                // A null targetHost leaves both fields at their defaults, so nothing is adopted
                // and m_restore stays false.
                if (null != targetHost)
                    {
                    m_native = Module1.ect();

                    // m_native keeps the host that was current before any switch; when the target
                    // is already current, no adoption happens and m_restore stays false.
                    if (DgnHost.GetNativeHostP (targetHost) != m_native)
                        {
                        m_restore = true;
                        DgnPlatformLib.AdoptHost (targetHost);
                        }
                    }
                }

            /// <summary>
            /// The finalizer path does nothing, so only an explicit Dispose reaches
            /// ReleaseOnDispose.
            /// </summary>
            private void ReleaseOnFinalize()
                {
                }

            [HandleProcessCorruptedStateExceptions]
            protected virtual void Dispose ([MarshalAs (UnmanagedType.U1)] bool disposing)
                {
                if (disposing)
                    {
                    ReleaseOnDispose();
                    }
                else
                    {
                    ReleaseOnFinalize();
                    }
                }

            public void Dispose()
                {
                this.Dispose (true);
                GC.SuppressFinalize (this);
                }
            }

        private static Key s_sessionKey = null;
        /// <summary>
        /// Created on the first successful SetHostObject and null until then.
        /// </summary>
        private Dictionary<string, object > m_hostObjectDictionary;
        private unsafe Bentley.DgnPlatform.DgnPlatformLib.Host* m_native;

        /// <summary>
        /// protected constructor
        /// </summary>
        protected DgnHost ()
            {
            }

        internal unsafe DgnHost (Bentley.DgnPlatform.DgnPlatformLib.Host* peer)
            {
            // Stores the pointer without calling AssociateHosts, unlike SetNativeHost.
            m_native = peer;
            }

        public static unsafe DgnHost GetManagedDgnHost (System.IntPtr native)
            {
            return GetManagedDgnHost ((Bentley.DgnPlatform.DgnPlatformLib.Host*) native.ToPointer());
            }

        internal unsafe void SetNativeHost (Bentley.DgnPlatform.DgnPlatformLib.Host* native)
            {
            m_native = native;
            // A null native clears the pointer but registers nothing.
            if (null != native)
                {
                DgnHost.AssociateHosts (native, this);
                }
            }

        public static unsafe DgnHost GetDgnHost ()
            {
            return DgnHost.GetManagedDgnHost (Module1.ect());
            }

        public object GetHostObject (string key)
            {
            Dictionary<string, object> dictionary = this.m_hostObjectDictionary;
            if (null == dictionary) return null;
            object val = null;
            // Returns null when nothing was ever set or the key is absent; a null key returns null
            // while no dictionary exists, but throws ArgumentNullException once one does.
            return dictionary.TryGetValue (key, out val) ? val : null;
            }

        public StatusInt SetHostObject (string key, object val)
            {
            StatusInt status;
            // Rejects a null value or a null or empty key with status -1. An existing key is never
            // overwritten: Set("a", x) gives 0, then Set("a", y) gives -1 and x stays.
            if ((null != val) && !String.IsNullOrEmpty (key))
                {
                Dictionary<string, object> dictionary = this.m_hostObjectDictionary;
                // A newly created dictionary is empty, so this path skips the duplicate check.
                if (null == dictionary)
                    this.m_hostObjectDictionary = new Dictionary<string, object>();
                else if (dictionary.ContainsKey (key))
                    {
                    status.m_status = -1;
                    return status;
                    }
                this.m_hostObjectDictionary[key] = val;
                status.m_status = 0;
                return status;
                }
            status.m_status = -1;
            return status;
            }

        public StatusInt RemoveHostObject (string key)
            {
            StatusInt status;
            Dictionary<string, object> dictionary = this.m_hostObjectDictionary;
            // Status is 0 only when the key existed and was removed, and -1 when there is no
            // dictionary or the key is absent; a null key throws ArgumentNullException once the
            // dictionary exists.
            if (dictionary != null && dictionary.Remove (key))
                {
                status.m_status = 0;
                return status;
                }
            status.m_status = -1;
            return status;
            }
        }
    }
