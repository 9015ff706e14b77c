/*
 * Routes report-node events from the native platform to managed handlers. One router is kept per
 * DgnHost, and each native event is turned into a managed ECReportNodeEvent and passed to every
 * registered handler in list order.
 */
using System.Collections.Generic;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.XDataTree;

internal partial class ECReportNodeEventRouter
{
    IList<ECReportNodeEventHandler> m_handlers;
    unsafe Bentley.DgnPlatform.ECReportNodeEventListener* m_native;

    unsafe ECReportNodeEventRouter()
    {
        m_handlers = new List<ECReportNodeEventHandler>();
        m_native = null;
    }

    static internal ECReportNodeEventRouter Instance
    {
        get
        {
            DgnHost host = DgnHost.GetDgnHost();
            // The router is created on first access and stored on the host under this key, so
            // later calls return the same instance.
            ECReportNodeEventRouter router = host.GetHostObject("ECReportNodeEventRouter") as ECReportNodeEventRouter;
            if (null == router)
            {
                router = new ECReportNodeEventRouter();
                host.SetHostObject("ECReportNodeEventRouter", router);
            }
            return router;
        }
    }

    internal unsafe void OnECReportNodeEvent(Bentley.DgnPlatform.ECReportNodeEvent* nativeEvent)
    {
        ECReportNodeEvent evt = new ECReportNodeEvent(
            nativeEvent->Name,
            (ECReportNodeEventType)nativeEvent->EventType,
            DgnFile.GetManagedDgnFile(nativeEvent->File),
            (ReportNodeType)nativeEvent->NodeType,
            nativeEvent->ElementId,
            new string(nativeEvent->XPath));

        // A handler that throws stops the handlers after it, and changing m_handlers from inside a
        // handler makes the List enumerator throw.
        foreach (ECReportNodeEventHandler handler in m_handlers)
            handler(evt);
    }
}
