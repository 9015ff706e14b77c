using System.Collections;
using System.Collections.Generic;
using Bentley.IModel.Core.BusinessData;
using Bentley.IModel.Core.MetaData;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Operations;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects;
using Bentley.Collections;

namespace Bentley.IModel.Core
{
    /// <summary>
    /// Lazily runs a query for the stored instances of one class and yields each as a Dynamics
    /// object, page by page. Each enumeration runs the query afresh and disposes its results when
    /// it ends.
    /// </summary>
    class DynamicObjects : IEnumerable<Dynamics>
    {
        private Bentley.EC.Persistence.QueryResults m_container;
        private Bentley.IModel.Core.MetaData.Class Class { get; set; }
        private bool QueryPolymorphically;

        public DynamicObjects(Bentley.IModel.Core.MetaData.Class c)
        {
            this.Class = c;
            this.m_container = null;
            this.QueryPolymorphically = false;
        }

        /// <summary>
        /// This constructor does not set m_container, but it is a field and so starts out null,
        /// which means GetItems still runs on the first enumeration.
        /// </summary>
        public DynamicObjects(Bentley.IModel.Core.MetaData.Class c, bool queryPolymorphically)
        {
            this.Class = c;
            this.QueryPolymorphically = queryPolymorphically;
        }

        public IEnumerator<Dynamics> GetEnumerator()
        {
            // A query is run when no result set is held. Each enumeration takes the result set
            // for itself, so the next enumeration runs its own query.
            if (null == this.m_container)
            {
                this.GetItems();
            }
            Bentley.EC.Persistence.QueryResults container = this.m_container;
            this.m_container = null;
            try
            {
                // This rewinds to the first page, so the enumeration begins from the start.
                container.FirstPage();
                for (int i = 0; i < container.PageCount; i++)
                {
                    foreach (IECInstance eInstance in container.ElementsInCurrentPage)
                    {
                        yield return new Dynamics(this.Class.Schema.IModel, eInstance);
                    }
                    container.NextPage();
                }
            }
            finally
            {
                // The results are released when enumeration ends, whether it completes or stops early.
                container.Dispose();
            }
        }

        private void GetItems()
        {
            // The query is built for this class alone, or for the class and its subclasses when
            // QueryPolymorphically is true.
            ECQuery ecQuery = QueryHelper.CreateQuery(this.Class.Schema.m_ecschema, QueryPolymorphically, true, this.Class.Name);
            // This asks for related instances one level deep. Backward relationships are dropped
            // on the next line, so only forward-related instances load with each result.
            QueryHelper.SelectAllRelatedInstances(ecQuery, true, 1);
            ecQuery.SelectClause.SelectedRelatedInstances.RemoveAll(DynamicObjects.IsBackwardRelatedInstanceSelectCriteria);
            // The settings value 100 goes to ECQuerySettings, and the loop above walks the results
            // by PageCount.
            this.m_container = PersistenceServiceFactory.GetService().ExecuteQuery(Class.Schema.IModel.Connection, ecQuery, new ECQuerySettings(100, default(LoadModifiers), null));
        }
        /// <summary>
        /// This predicate is used with RemoveAll to drop select criteria whose related direction is
        /// Backward.
        /// </summary>
        private static bool IsBackwardRelatedInstanceSelectCriteria(RelatedInstanceSelectCriteria criteria)
        {
            return RelatedInstanceDirection.Backward == criteria.RelatedClassSpecifier.RelatedDirection;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
