/*
 * Exposes static Initialize and Terminate calls that forward to Module1's __crt_dll_initialize and
 * __crt_dll_terminate and return their integer codes; the private constructor keeps the class from
 * being instantiated.
 */
using System;

namespace Bentley.DesignLinks {

    internal class MixedDllInitializer {
        private MixedDllInitializer() {
        }

        public static int Initialize() {
            int retCode = 1;
            try {
                retCode = Module1.__crt_dll_initialize();
            }
            catch ( Exception e ) {
                System.Console.WriteLine( e.Message );
                throw;
            }

            return retCode;
        }

        public static int Terminate() {
            int retCode = 1;
            try {
                retCode = Module1.__crt_dll_terminate();
            }
            catch ( Exception e ) {
                System.Console.WriteLine( e.Message );
                throw;
            }

            return retCode;
        }
    }
}
