// More of DgnNavigatorMarkupController: the members its other half held (the controller's connections, the master
// file, the markup instances of the file, review mode), as the class and the navigator control call them.
using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.DgnPlatformNET;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Repository;
using Bentley.Markup;
using DgnRepositoryConnection = Bentley.DgnECPlugin.DgnRepositoryConnection;

namespace Bentley.DgnNavigator
    {
    public partial class DgnNavigatorMarkupController
        {
        /// <summary>A controller of the markups of the design file that the connection opened.</summary>
        public DgnNavigatorMarkupController (RepositoryConnection repositoryConnection, DgnRepositoryConnection dgnConnection)
            {
            m_repositoryConnection = repositoryConnection;
            m_dgnConnection = dgnConnection;
            }

        /// <summary>The file name of the design file whose markups are controlled.</summary>
        public string MasterFileName
            {
            get { return m_dgnConnection.DgnFile.GetFileName (); }
            }

        /// <summary>The markup instances of the file: the instances of the markup schema's markup class.</summary>
        private IList<IECInstance> GetMarkupInstances ()
            {
            IECSchema schema = MarkupSchema;
            IECClass markupClass = null == schema ? null : MarkupECClassHelper.GetConsolidatedMarkupClass (schema, MarkupExtensionSchema);
            if (null == markupClass)
                return new List<IECInstance> ();
            ECQuery query = new ECQuery (markupClass);
            query.SelectClause.SelectAllProperties = true;
            using (QueryResults results = PersistenceServiceFactory.GetService ().ExecuteQuery (m_repositoryConnection, query, -1))
                return results.ElementsInAllPages.ToList ();
            }

        /// <summary>Shows the markup in review mode (its saved view) and tells the subscribers.</summary>
        private void SwitchToReviewMode (string fileName, string markupName)
            {
            OnSwitchedToReviewMode (this, fileName, markupName);
            }

        /// <summary>Whether the named markup's model is the one shown.</summary>
        public virtual bool IsMarkupModelActive (string fileName, string markupName)
            {
            DgnModel active = MarkupLibNet.GetActiveModel ();
            return null != active && String.Equals (active.ModelName, GetOverlayModelName (markupName), StringComparison.OrdinalIgnoreCase)
                && String.Equals (MasterFileName, fileName, StringComparison.OrdinalIgnoreCase);
            }

        /// <summary>The name of the overlay model that holds the markup (a markup is its own overlay model).</summary>
        public virtual string GetOverlayModelName (string markupName)
            {
            return markupName;
            }

        private void ReleaseResources ()
            {
            m_dgnConnection = null;
            m_repositoryConnection = null;
            }
        }

    /// <summary>The design file calls of the markup controller in the form it makes them.</summary>
    internal static class MarkupModelExtensions
        {
        /// <summary>Loads the model of the given id, or gives null.</summary>
        public static DgnModelRef LoadModelById (this DgnFile file, uint modelId)
            {
            StatusInt status;
            return file.LoadRootModelById (out status, new ModelId ((int) modelId));
            }

        /// <summary>The model's type (the markup engine's model types share the platform's numbers).</summary>
        public static int GetModelType (this DgnModelRef model)
            {
            return (int) model.ModelType;
            }
        }
    }
