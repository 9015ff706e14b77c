using System.Runtime.InteropServices;

namespace ZensaTia
{
    // This interface should not be exposed to the consumer of the APIs
    // All classes that have a primitive or enum that loses its content when
    // passed through COM will implement this interface to expose the base
    // value without being visible to COM.
        [ComVisible(false)]
    internal interface ITypeCast
    {
        /// <summary>
        /// Gets the value before it was cast to a COM type.
        /// </summary>
        object GetOriginalObject();
    }
}
