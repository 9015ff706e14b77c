using Bentley.EC;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Persistence.Operations;
using Bentley.EC.Plugin;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Transformation;
using Bentley.ECSystem.Operations;
using Bentley.ECSystem.Repository;
using Bentley.Diagnostics;
using Bentley.ECSystem;
using Bentley.Collections;

namespace Bentley.EC.Plugin
{
    ///<summary>
    /// Interface implemented by objects that visit PersistenceProviders in a visitor pattern situation.
    ///</summary>
    public interface IECPersistenceProviderVisitor : IECProviderVisitor
    {
        ///<summary>
        /// Method called by visited PersistenceProvider objects.
        ///</summary>
        void VisitPersistenceProvider(PersistenceProvider provider);
    }
}
