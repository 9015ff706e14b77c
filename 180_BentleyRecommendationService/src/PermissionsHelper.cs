namespace Bentley.Recommendation.Service
    {
    using System;
    using System.ComponentModel;
    using System.Threading;
    using System.Windows.Interop;

    internal static class PermissionsHelper
        {
        /// <summary>
        /// Returns true only if a WPF HwndSource can be created with hwnd as its parent window.
        /// Blocks the caller until the test thread ends.
        /// </summary>
        public static bool CanAccessHwnd(IntPtr hwnd)
            {
            // Written by the test thread. Join makes the write visible before it is read below.
            var returnValue = false;

            // Run test in separate thread to avoid 'marshal_context_not_available' error.
            // Not clear why even though COM is initialized as MTA, not STA before this is called.
            var thread = new Thread(delegate ()
            {
                try
                    {
                    var hwndSource = new HwndSource(new HwndSourceParameters() { ParentWindow = hwnd });
                    // The source exists only to test the handle. It is disposed at once so no
                    // window stays alive on the finished thread.
                    hwndSource.Dispose();
                    returnValue = true;
                    }
                catch (Win32Exception) // This is not the expected security exception, but a dependency of the test failing to get the necessary window handle.
                    {
                    returnValue = false;
                    }
                catch (Exception) // Note: to debug exceptions you'll need to comment out this line
                    {
                    // Every other failure also means the handle is unusable, so nothing escapes
                    // the thread, where an unhandled exception would end the process.
                    returnValue = false;
                    }
            });
            // HwndSource needs an STA thread, whatever apartment the calling thread is in.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            
            return returnValue;
            }
        }
    }
