using System;

namespace TALLENEX.StruCam.Utility
{
    /// <summary>
    /// Reports messages of the library to the console.
    /// </summary>
    public static class Output
    {
        /// <summary>
        /// Errors go to standard error, other messages to standard output.
        /// </summary>
        public static void OutputMessage(string message, bool isError)
        {
            if (isError)
            {
                Console.Error.WriteLine(message);
            }
            else
            {
                Console.Out.WriteLine(message);
            }
        }
    }
}
