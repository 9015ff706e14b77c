/*
 * Produces and refreshes graphics for ISM instances in a DGN model after a DesignSync change set
 * commits. Enable stores the DesignSync connection, gets its DgnRepositoryConnection, registers
 * element-lookup and pre/post-delete delegates with the plugin, and subscribes to the committed
 * event; Disable undoes each registration. A commit must be bracketed by NotifyCommittingChangeSet
 * and NotifyCommittedChangeSet, which share m_changeSet and m_didPostCommit with the event handler
 * so post-commit production runs once. That production tells operation monitors about modified
 * instances, rebuilds complex graphics and their dependents through GraphicsProducerInventory,
 * then removes unused shared cells and levels, clears caches and processes the file's changes.
 */
namespace Bentley.Structural.Ism.DgnRepository.Support
    {
    using System;
    using System.Collections.Generic;
    using Bentley.DesignSync;
    using Bentley.DgnPlatformNET.DgnEC;
    using Bentley.ECObjects.Instance;
    using Bentley.EC.Persistence;
    using Bentley.EC.Persistence.Query;
    using Bentley.ECObjects.Schema;
    using Bentley.Collections;
    using Bentley.DgnPlatformNET;
    using Bentley.DgnPlatformNET.Elements;
    using Bentley.DgnPlatformNET.FileIO;
    using Bentley.DgnECPlugin;
    using Bentley.Structural.Ism;
    using System.Runtime.InteropServices;
    using DgnRepositoryConnection = Bentley.DgnECPlugin.DgnRepositoryConnection;
    using DgnModel = Bentley.DgnPlatformNET.DgnModel;
    using DgnFile = Bentley.DgnPlatformNET.DgnFile;
    using DgnRepositoryConnectionAccessor = Bentley.DgnECPlugin.DgnRepositoryConnectionAccessor;
    /// <summary>
    /// IsmDgnGraphicsProducer manages the production of graphical DgnElements
    /// representing ISM model instances.
    /// </summary>
    public partial class IsmDgnGraphicsProducer
        {
        DesignSyncConnection    m_dsConnection;
        DgnRepositoryConnection m_dgnConnection;
        /// <summary>
        /// The change set being committed. NotifyCommittingChangeSet sets it and
        /// NotifyCommittedChangeSet clears it, and the monitors and post-commit production read it
        /// in between, so those paths need it to be non-null.
        /// </summary>
        ChangeSet               m_changeSet;
        /// <summary>
        /// The three delegates are kept in fields so this object holds references to them while the
        /// plugin has them registered. Disable uses their null checks to decide which registrations
        /// to remove.
        /// </summary>
        GetElementForInstance   m_getElementDelegate;
        PreDeleteOperationEvent m_preDeleteDelegate;
        PostDeleteOperationEvent    m_postDeleteDelegate;
        EventHandler<UpdateRepositoryChangeSetCommittedEventArgs>   m_onChangeSetCommitted;
        /// <summary>
        /// Becomes true once post-commit production has run for the current change set, including
        /// when the set had no changes. NotifyCommittingChangeSet resets it to false.
        /// </summary>
        bool                    m_didPostCommit;
        /// <summary>
        /// Delete events can arrive for instances with no registered graphics producer. The
        /// inventory lookup returns null for those, and they are ignored.
        /// </summary>
        void PreDeleteInstance (IECInstance instance)
            {
            //  The pre-delete event is global so it can get called for other model's
            //  instances. Check that the instance is from our model.
            IsmGraphicsProducer grfxProducer = GraphicsProducerInventory.GetInstance().FindGraphicsProducer (instance);
            
            if (null != grfxProducer)
                MonitorDeleteOperation (grfxProducer, instance);
            }

        /// <summary>
        /// Runs post-commit production when the DesignSync connection reports a committed change
        /// set. NotifyCommittingChangeSet must already have set m_changeSet, because
        /// DoPostCommitProduction reads HasChanges on it without a null check.
        /// </summary>
        void OnChangeSetCommitted (object sender, UpdateRepositoryChangeSetCommittedEventArgs e)
            {
            DoPostCommitProduction ();
            }

        /// <summary>
        /// For each id, this loads that single instance with all properties and updates it through
        /// its complex producer. If the producer is also a root producer, it then updates every
        /// dependent instance that has its own producer. Instances without a producer or a complex
        /// producer are skipped.
        /// </summary>
        void UpdateComplexGraphicRepresentations 
                (IList<string>  instanceIds,
                IECSchema      ismSchema)
            {
            // A null or empty id list is a normal "nothing to update" result from
            // FindWhatNeedsUpdating, so the method returns quietly.
            if (null == instanceIds ||
                0 == instanceIds.Count)
                {
                return;
                }

            // A missing schema fails the assertion in debug builds and is silently skipped in
            // release builds.
            if (null == ismSchema)
                {
                System.Diagnostics.Debug.Assert(false);
                return;
                }

            int             nNeedingUpdate = 0;
            ECQuery         query = new ECQuery ();
            query.SelectClause.SelectAllProperties = true;

            foreach (string instanceId in instanceIds)
                {
                // One query object is reused, so the previous id's expression must be cleared.
                // Without the clear, ids {"a","b"} would leave two id expressions on the query for
                // "b".
                query.WhereClause.Clear();
                query.WhereClause.Add (new ECInstanceIdExpression (new string[]{instanceId}));
                DgnECDInstanceEnumerable    dgnEnumerable = 
                    DgnECManager.Manager.GetDgnECDInstanceEnumerable (m_dgnConnection.DgnModel, query);
                foreach (DgnECDInstance dgnInstance in dgnEnumerable)
                    {
                    //  Get the producer of graphics that share this instance for building ownership
                    IsmGraphicsProducer    producer = GraphicsProducerInventory.GetInstance().FindGraphicsProducer (dgnInstance);
                    if (null == producer)
                        continue;
                    IIsmComplexInstanceGraphicsProducer    complexProducer = producer.InstanceGraphicsProducer as IIsmComplexInstanceGraphicsProducer;
                    if (null == complexProducer)
                        continue;            
                    SelectCriteria  relatedInstancesSelectCriteria = 
                        complexProducer.GetRelatedInstancesCriteria (ismSchema);
                    if (null != relatedInstancesSelectCriteria)
                        {
                        // Replaces the instance's select clause with the producer's
                        // related-instance criteria before the update. When the criteria is null,
                        // the clause set by the query stays in place.
                        dgnInstance.SelectClause = relatedInstancesSelectCriteria;
                        }

                    if (UpdateGraphicRepresentation(producer, dgnInstance))
                        nNeedingUpdate++;

                    // Only root producers report dependent instances. Other complex producers stop
                    // after updating their own instance.
                    IIsmRootInstanceGraphicsProducer    rootProducer = complexProducer as IIsmRootInstanceGraphicsProducer;
                    if (null == rootProducer)
                        continue;
                    IList<IECInstance>   dependents = rootProducer.GetDependentInstances (dgnInstance);
                    if (null == dependents)
                        continue;

                    // The Notify calls bracket the whole dependent loop, so the root producer sees
                    // start and end even when every dependent is skipped for lacking a producer.
                    rootProducer.NotifyProcessingDependentInstances ();
                    foreach (IECInstance dependent in dependents)
                        {
                        IsmGraphicsProducer depProducer = GraphicsProducerInventory.GetInstance().FindGraphicsProducer (dependent);             
                        if (null == depProducer)
                            continue;

                        if (UpdateGraphicRepresentation (depProducer, dependent))
                            nNeedingUpdate++;
                        }
                    rootProducer.NotifyProcessedDependentInstances ();
                    }
                ((IDisposable) dgnEnumerable).Dispose ();
                }
            }

        void UpdateAllComplexGraphicRepresentations ()
            {
            // The schema must match the ISM name and version exactly in this model. Otherwise the
            // assertion fires and no complex graphics are updated.
            IECSchema    ismSchema = DgnECManager.Manager.LocateSchemaInModel 
                (IsmSchemaConstants.SchemaName, IsmSchemaConstants.MajorVersion, IsmSchemaConstants.MinorVersion, SchemaMatchType.Exact, m_dgnConnection.DgnModel, false);
                
            if (null == ismSchema)
                {
                System.Diagnostics.Debug.Assert (false);
                return;
                }
                
            // Each complex producer picks, from the current change set, the instance ids it needs
            // refreshed. Those ids go through the per-instance update above, one producer at a
            // time.
            foreach (IsmGraphicsProducer grfxProducer in GraphicsProducerInventory.GetInstance().GraphicsProducerEnumeration)
                {
                IIsmComplexInstanceGraphicsProducer complexProducer = 
                    grfxProducer.InstanceGraphicsProducer as IIsmComplexInstanceGraphicsProducer;
                
                if (null == complexProducer)
                    continue;
                    
                IList<string>  instanceIds = complexProducer.FindWhatNeedsUpdating(m_changeSet, m_dgnConnection.DgnModel, ismSchema);
                UpdateComplexGraphicRepresentations (instanceIds, ismSchema);
                }
            }
        /// <summary>
        /// The three Monitor helpers forward an operation only when a producer exists and it has an
        /// operation monitor, so a null at either point is a no-op. The update variant also passes
        /// the change set.
        /// </summary>
        void MonitorInsertOperation (IsmGraphicsProducer grfxProducer, IECInstance instance)
            {
            if (null != grfxProducer && null != grfxProducer.InstanceOperationMonitor)
                grfxProducer.InstanceOperationMonitor.OnInsertInstance (m_dgnConnection.DgnModel, instance);
            }

        void MonitorUpdateOperation (IsmGraphicsProducer grfxProducer, IECInstance instance)
            {
            if (null != grfxProducer && null != grfxProducer.InstanceOperationMonitor)
                grfxProducer.InstanceOperationMonitor.OnUpdateInstance (m_dgnConnection.DgnModel, instance, m_changeSet);
            }

        void MonitorDeleteOperation (IsmGraphicsProducer grfxProducer, IECInstance instance)
            {
            if (null != grfxProducer && null != grfxProducer.InstanceOperationMonitor)
                grfxProducer.InstanceOperationMonitor.OnDeleteInstance (m_dgnConnection.DgnModel, instance);
            }

        void MonitorUpdateOperationsPostCommit ()
            {
            //  Monitor updates for producers that return non-null monitors.
            ChangeSetHelper.InstancesToFind criteria = new ChangeSetHelper.InstancesToFind (ChangeSetHelper.InstanceChangeState.Modified);
            // Adds a single placeholder class-name slot so that one criteria object can be reused,
            // with index 0 overwritten for each producer below.
            criteria.ClassNames.Add (null);

            foreach (IsmGraphicsProducer grfxProducer in GraphicsProducerInventory.GetInstance().GraphicsProducerEnumeration)
                {
                if (null == grfxProducer.InstanceOperationMonitor)
                    continue;
                // Producers that handle only a single property are not notified of instance
                // modifications here.
                if (grfxProducer.IsSinglePropertyGraphicsProducer)
                    continue;
                criteria.ClassNames[0] = grfxProducer.ECClassName;
                // Finds the ids of instances of this producer's class that the change set marks as
                // modified. Each one is re-read from the model so the monitor receives the DgnECD
                // instance.
                IList<string>               modifiedInstances = ChangeSetHelper.FindInstances (m_changeSet, criteria);
                if (null != modifiedInstances && 0 != modifiedInstances.Count)
                    {
                    ECQuery     query = new ECQuery ();
                    query.SelectClause.SelectAllProperties = true;
                    
                    foreach (string instanceId in modifiedInstances)
                        {
                        query.WhereClause.Clear();
                        query.WhereClause.Add (new ECInstanceIdExpression (new string[]{instanceId}));
                        DgnECDInstanceEnumerable    dgnEnumerable = 
                            DgnECManager.Manager.GetDgnECDInstanceEnumerable (m_dgnConnection.DgnModel, query);
                        foreach (DgnECDInstance dgnInstance in dgnEnumerable)
                            {
                            MonitorUpdateOperation (grfxProducer, dgnInstance);
                            }
                        ((IDisposable) dgnEnumerable).Dispose ();
                        }
                    }
    
                }
            }

        void DoPostCommitProduction ()
            {
            // With no changes, production is marked done without the cleanup pass, so
            // NotifyCommittedChangeSet will not run it again.
            if (false == m_changeSet.HasChanges)
                {
                m_didPostCommit = true;
                return;
                }
                
            int cInserted = 0, cUpdated = 0, cDeleted = 0, cRelsInserted = 0, cRelsDeleted = 0;

            // Counts instances and relationships by change kind so that only the needed passes
            // run.
            ChangeSetHelper.CountInstances  (ref cInserted, ref cUpdated, ref cDeleted,
                                             ref cRelsInserted, ref cRelsDeleted, m_changeSet);
            if (0 != cUpdated)
                MonitorUpdateOperationsPostCommit ();

            // Deletions alone do not trigger complex updates, but relationship inserts or deletes
            // do. Example: counts of 0 inserted, 0 updated, 3 deleted and 0 relationships skip
            // both passes and go straight to cleanup.
            if (0 != cInserted || 0 != cUpdated || 0 != cRelsInserted || 0 != cRelsDeleted)
                UpdateAllComplexGraphicRepresentations ();
            
            // After a commit, cleanup always runs in full mode, which deletes unused shared cell
            // definitions and levels.
            TidyUpDgn (true);
            
            m_didPostCommit = true;
            }
         
        /// <summary>
        /// With doFullCleanup false, unused shared cells and levels are kept, but the XGraphics
        /// cleanup, level save, color cache clear and change processing still run. ProcessChanges
        /// is called last so that it follows every edit made above.
        /// </summary>
        void TidyUpDgn ([MarshalAs(UnmanagedType.U1)]bool doFullCleanup)
            {
            DgnModel    dgnModel = m_dgnConnection.DgnModel;            
            DgnFile     dgnFile = dgnModel.GetDgnFile();
            
            if (doFullCleanup)
                SharedCellDefinition.DeleteAllUnused(dgnFile);
            XGraphicsCreator.Cleanup (dgnModel, doFullCleanup);
            if (doFullCleanup)
                LevelHelper.DeleteUnusedLevels (dgnFile);
            LevelHelper.SaveChanges (dgnFile);
            TrueColorHelper.ClearElementColorCache (dgnFile);

            dgnFile.ProcessChanges (DgnSaveReason.ApplInitiated);
            }
        /// <summary>
        /// Enable performing dgn graphics production automatically. Graphics will
        /// be produced automatically during PreCommit of the supplied 
        /// DesignSyncConnection.
        /// </summary>
        public void Enable (DesignSyncConnection dsConnection)
            {
            // m_dsConnection is assigned before the null check, so a null argument leaves the
            // producer unenabled, and a later Enable with a valid connection still passes this
            // assertion.
            System.Diagnostics.Debug.Assert (null == m_dsConnection);
            
            m_dsConnection = dsConnection;
            
            if (null == dsConnection)
                {
                System.Diagnostics.Debug.Assert(false);
                return;
                }

            m_dgnConnection = null;
            // If no DgnRepositoryConnection can be obtained, the method returns before any
            // delegate or event is registered. Disable then has nothing to remove apart from
            // clearing the fields.
            if (false == NamedValueAccessor<DgnRepositoryConnectionAccessor, DgnRepositoryConnection>.TryGetFrom (dsConnection.Connection, out m_dgnConnection))
                {
                System.Diagnostics.Debug.Assert(false);
                return;
                }

            // Registration order is element lookup, pre-delete, post-delete, then the committed
            // event. Disable removes them in the reverse order.
            m_getElementDelegate = new GetElementForInstance (GetGraphicElement);
            DgnECPluginHelper.SetElementForInstanceDelegate (m_dsConnection.Connection, m_getElementDelegate);
            
            m_preDeleteDelegate = new PreDeleteOperationEvent(PreDeleteInstance);
            DgnECPluginHelper.SetPreDeleteOperationEvent (m_dsConnection.Connection, m_preDeleteDelegate);
            
            m_postDeleteDelegate = new PostDeleteOperationEvent (PostDeleteInstance);
            DgnECPluginHelper.SetPostDeleteOperationEvent (m_dsConnection.Connection, m_postDeleteDelegate);

            m_onChangeSetCommitted = new EventHandler<UpdateRepositoryChangeSetCommittedEventArgs> (OnChangeSetCommitted);
            m_dsConnection.UpdateRepositoryChangeSetCommitted += m_onChangeSetCommitted;
            }
            
        /// <summary>
        /// Disable automatic dgn graphics production. 
        /// </summary>
        public void Disable ()
            {    
            // Each removal is guarded by its field, so after an Enable that stopped early, only
            // the registrations that actually happened are removed.
            System.Diagnostics.Debug.Assert (null != m_dsConnection);
        
            if (null != m_onChangeSetCommitted)
                {
                m_dsConnection.UpdateRepositoryChangeSetCommitted -= m_onChangeSetCommitted;
                m_onChangeSetCommitted = null;
                }

            if (null != m_postDeleteDelegate)
                {
                DgnECPluginHelper.RemovePostDeleteOperationEvent (m_dsConnection.Connection);
                m_postDeleteDelegate = null;
                }
            
            if (null != m_preDeleteDelegate)
                {
                DgnECPluginHelper.RemovePreDeleteOperationEvent (m_dsConnection.Connection);
                m_preDeleteDelegate = null;
                }

            if (null != m_getElementDelegate)
                {
                DgnECPluginHelper.RemoveElementForInstanceDelegate(m_dsConnection.Connection);
                m_getElementDelegate = null;
                }
            
            // Clearing both connections lets a later Enable pass its assertion that no connection
            // is held.
            m_dgnConnection = null;
            m_dsConnection = null;
            }

        /// <summary>
        /// Call with the changeSet being committed. Must be called before the CommittingChangeSet
        /// event of the DesignSyncConnection is fired.
        /// </summary>
        public void NotifyCommittingChangeSet (ChangeSet changeSet)
            {
            System.Diagnostics.Debug.Assert (null != changeSet);
            // Only one change set may be in progress. The previous one must have been cleared by
            // NotifyCommittedChangeSet first.
            System.Diagnostics.Debug.Assert (null == m_changeSet);
            
            m_changeSet = changeSet;
            // Lets the committed event or NotifyCommittedChangeSet detect whether post-commit
            // production has already run for this change set.
            m_didPostCommit = false;
            }
            
        /// <summary>
        /// Call with the changeSet that was committed. Must be called before the
        /// CommittedChangeSet event of the DesignSyncConnection is fired.
        /// </summary>
        public void NotifyCommittedChangeSet (ChangeSet changeSet)
            {
            // The committed change set must be the same object that was passed to
            // NotifyCommittingChangeSet.
            System.Diagnostics.Debug.Assert (changeSet == m_changeSet);
            
            if (false == m_didPostCommit)
                {
                //  This shouldn't happen unless post commit production doesn't normally happen (when
                //  we are documenting or Enable() isn't called, for example).
                DoPostCommitProduction ();
                }
              
            // Clearing the change set ends the commit cycle, so the next NotifyCommittingChangeSet
            // passes its assertion.
            m_changeSet = null;
            }
        }
    }
