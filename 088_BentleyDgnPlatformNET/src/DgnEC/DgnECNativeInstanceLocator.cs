/*
 * Abstract base for locating an EC instance backed by native DgnPlatform data. Every virtual
 * property returns an empty default (0, null, or UInt32.MaxValue for ArrayIndex) until a subclass
 * overrides it. Create is the factory here and builds an ElementInstanceLocator from an element
 * and local ID.
 */
using System;

using Bentley.DgnPlatform;

using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;

namespace Bentley.DgnPlatformNET.DgnEC
    {
    internal abstract partial class DgnECNativeInstanceLocator
        {
        protected DgnECNativeInstanceLocator()
            {
            }

        internal virtual UInt32 LocalId 
            { 
            get { return 0; } 
            }

        internal virtual DgnPlatformNET.Elements.Element Element 
            { 
            get { return null; } 
            }

        internal virtual DgnModelRef ModelRef 
            { 
            get { return null; } 
            }

        internal virtual DgnFile DgnFile
            {
            get { return null; }
            }

        internal virtual String AccessString 
            { 
            get { return null; } 
            }

        /// <summary>
        /// The default is UInt32.MaxValue rather than 0, which keeps it apart from a real index 0.
        /// </summary>
        internal virtual UInt32 ArrayIndex 
            { 
            get { return UInt32.MaxValue; } 
            }

        internal virtual DgnNativeBackedECDInstance ParentInstance
            { 
            get { return null; }
            }

        internal virtual String FullAccessor 
            { 
            get { return null; } 
            }

        /// <summary>
        /// The element and local ID are passed through without any checks.
        /// </summary>
        internal static DgnECNativeInstanceLocator Create (Element element, UInt32 localId)
            {
            return new ElementInstanceLocator (element, localId);
            }
        }
    }
