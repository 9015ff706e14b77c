using System;

using Bentley.ECObjects.Instance;
using Bentley.DgnPlatformNET.Elements;

namespace Bentley.DgnPlatformNET.DgnEC
    {
    /// <summary>Base class for transformations on instances of electronic data (EC) in a DgnModel</summary>
    internal abstract class IDgnECDTransformation
        {
        /// <summary>
        /// Access string naming the property that the transformation works on.
        /// </summary>
        String m_accessString;

        protected IDgnECDTransformation(String accessString) { this.m_accessString = accessString; }

        /// <summary>
        /// Applies the transformation to the native instance and reports the result as an
        /// ECOStatus.
        /// </summary>
        internal abstract unsafe ECOStatus Apply
            (
            Bentley.DgnPlatform.DgnECInstance* nativeInstance
            );

        internal String AccessString { get { return this.m_accessString; } set { this.m_accessString = value; } }
        }
    }
