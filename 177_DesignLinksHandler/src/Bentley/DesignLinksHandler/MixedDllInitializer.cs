/*
 * Wraps two calls on Module, one that initializes and one that terminates, and returns the integer
 * status of each; if either call throws, the exception's message is written to the console and the
 * same exception is rethrown to the caller.
 */
using System;

namespace Bentley.DesignlinksHandler
{
    class MixedDllInitializer
    {
        private MixedDllInitializer() { }
        
        public static int Initialize()
        {
            int status = 1;

            try
            {
                status = Module.__crt_dll_initialize();
            }
            catch (Exception x)
            {
                Console.WriteLine(x.Message);
                throw;
            }
            return status;
        }

        public static int Terminate()
        {
            int status = 1;

            try
            {
                status = Module.__crt_dll_terminate();
            }
            catch (Exception x)
            {
                Console.WriteLine( x.Message );
                throw;
            }

            return status;
        }
    }
}
