using System;
using Bentley.DgnPlatformNET;

namespace Bentley.ModelingFramework.Handlers
{
    public partial class ThreeDRegister
    {
        /// <summary>
        /// To register a handler manaully
        /// </summary>
        /// <param name="handlerPtr">pointer to the handler</param>
        public static unsafe void RegisterHandler(System.IntPtr handlerPtr)
        {
            // The IntPtr has to point at a native Handler, because the cast is not checked and a
            // wrong pointer corrupts native memory.
            RegisterHandler((Bentley.DgnPlatform.Handler*)handlerPtr.ToPointer());
        }
    }
}
