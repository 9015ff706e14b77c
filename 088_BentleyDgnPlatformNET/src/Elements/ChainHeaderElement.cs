using System.Linq;

namespace Bentley.DgnPlatformNET.Elements
    {
        #region Public ChainHeaderElement methods.
        /// <summary>
        /// This class supports manipulation of element types identified
        /// by FlexChainHeaderElmHdr.
        /// </summary>
        public partial class ChainHeaderElement : ComplexHeaderElement
            {
            /// <summary>
            /// Cast from raw unmanaged to typed element
            /// </summary>
            /// <param name="eh">The element handle to wrap</param>
            /// <returns>Typed element</returns>
            internal static unsafe Element GetChainHeaderElement (Bentley.DgnPlatform.ElementHandle* eh)
                {
                // Subclasses for complex strings and shapes have their own factory methods; this
                // one always builds the base chain type.
                return new ChainHeaderElement (eh);
                }

            /// <summary>
            /// Create a CurvePathEdit from the element
            /// </summary>
            /// <returns>Path edit if chain curve</returns>
            public CurvePathEdit AsCurvePathEdit ()
                {
                // The return note says a path edit is given only for a chain curve.
                return CurvePathEdit.GetAsCurvePathEdit (this);
                }
            }
        #endregion
    }
