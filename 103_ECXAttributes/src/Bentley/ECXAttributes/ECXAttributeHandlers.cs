using System;
using System.Runtime.InteropServices;
using Bentley.Ustn;
using Bentley.Ustn.Element;

namespace Bentley.ECXAttributes
    {
    /// <summary>
    /// The native part of an ECXAttribute handler: the XAttribute handler registered under the handler id, and its
    /// transaction-handler interface.
    /// </summary>
    public struct ECXAttributeHandlerData
        {
        public XAttributeHandler Handler;
        public IXAttributeTransactionHandler XAttributeTransactionHandlerInterface;
        }

    public partial struct ECXASchemaStoredHandler
        {
        internal ECXAttributeHandlerData m_handler;
        internal IXAttributePointerContainerHandler m_pointerContainerHandler;

        /// <summary>Constructs the handler in place: the handler id of ECXAttributes' stored-schema XAttributes.</summary>
        internal static unsafe ECXASchemaStoredHandler* Ctor (ECXASchemaStoredHandler* p)
            {
            p->m_handler.Handler.handlerId = new XAttributeHandlerId (ECXAttributes.GetHandlerMajorId (), ECXAttributes.GetHandlerStoredSchemaId ());
            return p;
            }

        internal static unsafe ECXASchemaStoredHandler* GetHandler () { return ECXAttributes.Instance; }
        }

    /// <summary>Handles the XAttributes whose ECInstance refers to an external (not stored) ECSchema.</summary>
    public partial struct ECXASchemaExternalHandler
        {
        internal ECXAttributeHandlerData m_handler;

        static unsafe ECXASchemaExternalHandler* s_handler;

        internal static unsafe ECXASchemaExternalHandler* GetECXASchemaExternalHandler ()
            {
            if (null == s_handler)
                {
                ECXASchemaExternalHandler* p = (ECXASchemaExternalHandler*)UstnNativeModule.@new ((uint)sizeof (ECXASchemaExternalHandler));
                p->m_handler.Handler.handlerId = new XAttributeHandlerId (ECXAttributes.GetHandlerMajorId (), ECXAttributes.GetHandlerExternalSchemaId ());
                s_handler = p;
                }
            return s_handler;
            }
        }

    /// <summary>Per design file: the file's per-file schema cache (a GCHandle) while the file is open.</summary>
    public partial struct ECXADgnFileTracker
        {
        internal bool isBeingCleared;
        internal IntPtr perFileSchemaCache;
        }

    /// <summary>Watches the session's design files, to clear the schema caches when one is closed.</summary>
    public partial struct ECXAttributesSessionMonitor
        {
        internal int handle;
        }
    }
