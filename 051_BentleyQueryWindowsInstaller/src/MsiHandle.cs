/*
 * Owns a raw Windows Installer handle and closes it through MsiCloseHandle when disposed, closed
 * or finalized. Handle reads 0 once the wrapper is disposed, and a 0 handle is treated as invalid.
 */
using System;
using System.Threading;

namespace Bentley.QueryWindowsInstaller
    {
    public class MsiHandle : IDisposable
        {
        private const uint INVALID_HANDLE = 0;
        /// <summary>
        /// Records the creating thread: Dispose closes the handle only when it runs on this same
        /// thread, and otherwise leaves it open and not marked disposed.
        /// </summary>
        private int _thisThread;
        private bool _isDisposed = true;
        private uint _msiHandle;

        public uint Handle
            {
            get
                {
                if (_isDisposed)
                    return INVALID_HANDLE;

                return _msiHandle;
                }
            }

        public bool IsValidHandle
            {
            get { return 0 != _msiHandle; }
            }

        public MsiHandle (uint handle)
            {
            _msiHandle = handle;
            _isDisposed = false;
            _thisThread = Thread.CurrentThread.ManagedThreadId;
            }

        ~MsiHandle()
            {
            Dispose();
            }

        /// <summary>
        /// Equal to calling Dispose
        /// </summary>
        public void Close()
            {
            Dispose();
            }

        public void Dispose()
            {
            if (!_isDisposed)
                {
                if (IsValidHandle)
                    {
                    if (_thisThread == Thread.CurrentThread.ManagedThreadId)
                        {
                        MsiInterop.MsiCloseHandle (_msiHandle);
                        // Zeroing the value makes IsValidHandle false and, together with the flag,
                        // turns later Dispose calls into no-ops.
                        _msiHandle = INVALID_HANDLE;
                        _isDisposed = true;
                        }
                    }
                }
            }
        }
    }
