/*
 * Exposes the primary schema names and an optional transform handler to the host's audit trail.
 * When a source object set is built, it delegates to the base implementation and then attaches the
 * connection's change-set preprocessor callback to that set, so later processing of the set uses
 * it.
 */
using Bentley.DesignSync.Interfaces;

namespace Bentley.DesignSync.DesignViewer.Starter
{
    public class HostManagerDSAuditTrail : IHostAppAuditTrail
    {
        ITransformHandler m_transformationHandler;
        string[] m_primarySchemaNames;

        public HostManagerDSAuditTrail(string[] primarySchemaNames)
        {
            m_primarySchemaNames = primarySchemaNames;
        }

        public override ITransformHandler GetSchemaTransformHandler()
        {
            // Null until SetTransformationHandler has been called.
            return m_transformationHandler; 
        }

        public override string[] GetPrimarySchemasName()
        {
            return m_primarySchemaNames; 
        }

        public void SetTransformationHandler(ITransformHandler transformHandler)
        {
            m_transformationHandler = transformHandler;
        }

        public override ISourceObjectSet GetSourceObjectSet(string recentRevision, string pastRevision, DesignSyncConnection designSyncConnection, IHostAppDifferencingControl hostAppDifferencingControl)
        {
            ISourceObjectSet sourceObjectSet = base.GetSourceObjectSet(recentRevision, pastRevision, designSyncConnection, hostAppDifferencingControl);
            // The as cast yields null when the callback is not a ChangeSetPreprocessor, and the
            // set then gets a null preprocess handler.
            ChangeSetPreprocessor preProcessor = designSyncConnection.GetChangeSetPreprocessorCallback() as ChangeSetPreprocessor;
            sourceObjectSet.ChangeSetPreprocessHandler = preProcessor;
            return sourceObjectSet;
        }
    }
}
