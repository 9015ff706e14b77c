using System;
using System.Collections.ObjectModel;

using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.DgnEC;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

using Bentley.IModel.Core.MetaData;
using Bentley.IModel.Core.BusinessData;

namespace Bentley.IModel.Core
{
    /// <summary>Represents objects related to an source object.  The source in iModel.</summary>
    public class RelatedObjects : ObservableCollection<Dynamics>
        {
        private Dynamics m_source;
        private Relationship m_relationship;
        // Set to true during initialization so no related objects are changed.
        private bool isInitializing;

        /// <summary>@SUPPRESS_UHT@</summary>
        public Relationship Relationship { get { return m_relationship; } }

        /// <summary>@SUPPRESS_UHT@</summary>
        /// <param name="source">@SUPPRESS_UHT@</param>
        /// <param name="relationship">@SUPPRESS_UHT@</param>
        public RelatedObjects(Dynamics source, Relationship relationship)
            {
            m_source = source;
            m_relationship = relationship;

            isInitializing = true;
            // The flag stops InsertItem from writing relationships back while existing related
            // instances are loaded.
            foreach (IECInstance instance in m_source.GetRelatedInstances(relationship))
                {
                Add(new Dynamics(m_source.IModel, instance));
                }
            isInitializing = false;
            }

        private RelatedObjects() { }

        /// <summary>@SUPPRESS_UHT@</summary>
        /// <param name="index">@SUPPRESS_UHT@</param>
        /// <param name="item">@SUPPRESS_UHT@</param>
        #region Observable collection overrides

        protected override void InsertItem(int index, Dynamics item)
            {
            // Both ends must already be persisted instances; this check runs during initialization
            // too.
            if (!(m_source.ECInstance is IDgnECInstance) ||
                !(item.ECInstance is IDgnECInstance))
                throw new DynamicNotSavedException();
            
            if (!isInitializing)
                {
                DgnECRelationshipEnabler enabler = DgnECManager.Manager.ObtainDgnECRelationshipEnabler(m_source.IModel.DgnConnection.DgnFile, m_relationship.ECRelationshipClass);
                // Sometimes the enabler can just figure out which instance is the source and which is the target
                if (m_relationship.Source.Name.Equals(m_source.Class.Name))
                    {
                    enabler.CreateRelationshipOnElement(m_source.ECInstance as IDgnECInstance, item.ECInstance as IDgnECInstance);
                    }
                else if (m_relationship.Source.Name.Equals(item.Class.Name) && m_relationship.Target.Name.Equals(m_source.Class.Name))
                    {
                    enabler.CreateRelationshipOnElement(item.ECInstance as IDgnECInstance, m_source.ECInstance as IDgnECInstance);
                    }
                else if (ECClassHelper.IsOfClass(m_source.ECInstance.ClassDefinition, m_relationship.Source.ECClass.Name, m_relationship.Source.ECClass.Schema.Name))
                    {
                    enabler.CreateRelationshipOnElement(m_source.ECInstance as IDgnECInstance, item.ECInstance as IDgnECInstance);
                    }
                else
                    {
                    enabler.CreateRelationshipOnElement(item.ECInstance as IDgnECInstance, m_source.ECInstance as IDgnECInstance);
                    }
                }
            // The in-memory item is added only after the relationship has been created, so a
            // failed creation leaves the collection unchanged.
            base.InsertItem(index, item);

            
            // There seems to be a problem with the cache table that manages relationships.
            // Trigger a purge of cache by committing any changes.
            m_source.IModel.DgnConnection.DgnFile.ProcessChanges(DgnSaveReason.ApplInitiated);
            }

        /// <summary>
        /// Removing an item changes only the collection; the stored relationship is not deleted.
        /// </summary>
        protected override void RemoveItem(int index)
            {
            base.RemoveItem(index);
            }

        #endregion
        }
}
