/*
 * Manages unmanaged copies of strings for native calls. HGlobalStringMarshaler allocates a UTF-16
 * copy on the global heap, writes its address into a pointer slot owned by the caller, and frees
 * it on Dispose or finalization. marshal_context disposes every disposable item in its clean-up
 * list when it is itself disposed.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace msclr.interop
    {
    internal class context_node_base
        {
        public static bool _Needs_Context = true;

        public context_node_base()
            {
            }
        }

    internal class marshal_context : IDisposable
        {
        internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();

        public marshal_context()
            {
            }

        private void CleanUp()
            {
            // Items are disposed in list order, and any that are not IDisposable are skipped. The
            // list is not cleared, so disposing the context twice disposes each item again.
            foreach (object item in _clean_up_list)
                {
                IDisposable disposable = item as IDisposable;
                if (disposable != null)
                    disposable.Dispose();
                }
            }

        protected virtual void Dispose(bool disposing)
            {
            if (disposing)
                CleanUp();
            }

        public void Dispose()
            {
            Dispose(true);
            GC.SuppressFinalize(this);
            }

        public class ContextToken
            {
            public ContextToken()
                {
                }
            }
        }

    internal class HGlobalStringMarshaler : context_node_base, IDisposable
        {
        private IntPtr _ip;

        public unsafe HGlobalStringMarshaler(char** _to_object, string _from_object)
            {
            // A null string yields IntPtr.Zero, which FreeString treats as nothing to free.
            _ip = Marshal.StringToHGlobalUni(_from_object);
            *_to_object = (char*)_ip.ToPointer();
            }

        ~HGlobalStringMarshaler()
            {
            Dispose(false);
            }

        /// <summary>
        /// The pointer is cleared after FreeHGlobal, so freeing more than once is harmless.
        /// </summary>
        private void FreeString()
            {
            if (_ip != IntPtr.Zero)
                {
                Marshal.FreeHGlobal(_ip);
                _ip = IntPtr.Zero;
                }
            }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
            {
            // Freed whether or not disposing is true, because the memory is unmanaged, so the
            // finalizer path releases it as well.
            FreeString();
            }

        public void Dispose()
            {
            Dispose(true);
            GC.SuppressFinalize(this);
            }
        }
    }
