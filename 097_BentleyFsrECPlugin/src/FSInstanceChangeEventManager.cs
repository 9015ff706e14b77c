/*
 * Wraps the EC persistence change-event manager for one repository connection. Each override
 * writes a debug message and then passes its arguments unchanged to the base class, and it returns
 * whatever the base returns, so listener results are not altered here. Each message is built only
 * after checking that debug severity is enabled on FSPersistenceProvider's shared logger. This
 * means the string concatenation costs nothing when debug logging is off. The class adds no state
 * of its own, so the order and effect of the calls are those of the base manager.
 */
using Bentley.ECSystem.Repository;
using System.Globalization;
using Bentley.ECObjects.Instance;
using System.Collections.Generic;
using Bentley.EC.Persistence;
using Bentley.Logging;


namespace Bentley.FsrECPlugin
    {
    public class FSInstanceChangeEventManager : Bentley.EC.Persistence.InstanceChangeEventManager
        {
        /// <summary>
        /// Hands the connection to the base manager. The debug message embeds the connection's
        /// string form so log lines can be tied to a particular connection.
        /// </summary>
        public FSInstanceChangeEventManager (Bentley.ECSystem.Repository.RepositoryConnection connection)
            : base (connection)
            {
            if (FSPersistenceProvider.s_log.isSeverityEnabled (SEVERITY.LOG_DEBUG))
                FSPersistenceProvider.s_log.debug ("FSInstanceChangeEventManager: FSInstanceChangeEventManager was created for connection: " + connection);
            }

        public override void Clear()
            {
            // The base clears first, so the log line reports a clear that has already happened
            // rather than one that is about to.
            base.Clear();
            if (FSPersistenceProvider.s_log.isSeverityEnabled (SEVERITY.LOG_DEBUG))
                FSPersistenceProvider.s_log.debug ("FSInstanceChangeEventManager: all cached records were cleared.");
            }

        public override void OnInstanceChanged(Bentley.ECObjects.Instance.IECInstance instance, IList<PropertyValueDifference> propertyDifferences, ChangeSetElementState changeAction)
            {
            // Logging happens before delegating, so if the base call throws, the log already shows
            // which record was being added.
            if (FSPersistenceProvider.s_log.isSeverityEnabled (SEVERITY.LOG_DEBUG))
                FSPersistenceProvider.s_log.debug ("FSInstanceChangeEventManager.OnInstanceChange: An InstanceChangeRecord is being added to the cache.");

            // The instance, its property differences and the change action reach the base exactly
            // as received.
            base.OnInstanceChanged(instance, propertyDifferences, changeAction);
            }
        public override InstanceChangePreviewEventArguments OnInstanceChangePreview (Bentley.ECObjects.Instance.IECInstance instance, ChangeSetElementState changeAction)
            {
            // The preview arguments come straight from the base, so anything listeners set on them
            // is returned to the caller as is.
            if (FSPersistenceProvider.s_log.isSeverityEnabled (SEVERITY.LOG_DEBUG))
                FSPersistenceProvider.s_log.debug ("FSInstanceChangeEventManager.OnInstanceChangePreview: InstanceChangeRecord is being previewed by listeners");

            return base.OnInstanceChangePreview (instance, changeAction);
            }
        public override InstanceChangingEventArguments OnInstanceChanging (Bentley.ECObjects.Instance.IECInstance previousInstance, Bentley.ECObjects.Instance.IECInstance newInstance, ChangeSetElementState changeAction)
            {
            // Both the previous and the new instance are forwarded. Nothing here compares them or
            // inspects the change action.
            if (FSPersistenceProvider.s_log.isSeverityEnabled (SEVERITY.LOG_DEBUG))
                FSPersistenceProvider.s_log.debug ("FSInstanceChangeEventManager.OnInstanceChanging: InstanceChangingEvent is being triggered for listeners");

            return base.OnInstanceChanging (previousInstance, newInstance, changeAction);
            }
        public override InstanceChangingEventArguments OnRelationshipChanging (Bentley.ECObjects.Instance.IECRelationshipInstance previousRelationshipInstance, Bentley.ECObjects.Instance.IECRelationshipInstance newRelationshipInstance, ChangeSetElementState changeAction)
            {
            // This is the relationship counterpart of OnInstanceChanging, and its result is
            // likewise returned unchanged from the base.
            if (FSPersistenceProvider.s_log.isSeverityEnabled (SEVERITY.LOG_DEBUG))
                FSPersistenceProvider.s_log.debug ("FSInstanceChangeEventManager.OnRelationshipChanging: InstanceChangingEvent is being triggered for listeners");

            return base.OnRelationshipChanging (previousRelationshipInstance, newRelationshipInstance, changeAction);
            }
        public override InstanceChangePreviewEventArguments OnRelationshipChangePreview (Bentley.ECObjects.Instance.IECRelationshipInstance relationshipInstance, ChangeSetElementState changeAction)
            {
            // The relationship preview is delegated the same way as the instance preview, with
            // only a log line added.
            if (FSPersistenceProvider.s_log.isSeverityEnabled (SEVERITY.LOG_DEBUG))
                FSPersistenceProvider.s_log.debug ("FSInstanceChangeEventManager.OnRelationshipChangePreview: RelationshipChangeRecord is being previewed by listeners");

            return base.OnRelationshipChangePreview (relationshipInstance, changeAction);
            }
        public override void OnRelationshipChanged (Bentley.ECObjects.Instance.IECRelationshipInstance relationshipInstance, ChangeSetElementState changeAction)
            {
            // This overload takes a single relationship with its change action. It logs the same
            // message as the overload below, so the log alone does not tell the two apart.
            if (FSPersistenceProvider.s_log.isSeverityEnabled (SEVERITY.LOG_DEBUG))
                FSPersistenceProvider.s_log.debug ("FSInstanceChangeEventManager:.OnRelationshipChange: RelationshipChangeRecord was added to the cache");

            base.OnRelationshipChanged (relationshipInstance, changeAction);
            }
        public override void OnRelationshipChanged (Bentley.ECObjects.Instance.IECRelationshipInstance previousRelationshipInstance, Bentley.ECObjects.Instance.IECRelationshipInstance updatedRelationshipInstance)
            {
            // This overload receives the previous and updated relationship instances and no change
            // action. Both go to the matching base overload.
            if (FSPersistenceProvider.s_log.isSeverityEnabled (SEVERITY.LOG_DEBUG))
                FSPersistenceProvider.s_log.debug ("FSInstanceChangeEventManager:.OnRelationshipChange: RelationshipChangeRecord was added to the cache");

            base.OnRelationshipChanged (previousRelationshipInstance, updatedRelationshipInstance);
            }
        public override void TriggerChangedEvent(ChangeClassification changeClassification, ICollection<InstanceChangeRecord> instanceChangeRecords, ICollection<RelationshipChangeRecord> relationshipChangeRecords)
            {
            // The record counts are formatted with the invariant culture so the numbers read the
            // same whatever the process locale is. Both collections are read only when debug
            // logging is on.
            if (FSPersistenceProvider.s_log.isSeverityEnabled (SEVERITY.LOG_DEBUG))
                FSPersistenceProvider.s_log.debug ("FSInstanceChangeEventManager: Triggering " + changeClassification.ToString() + " event with " + instanceChangeRecords.Count.ToString(CultureInfo.InvariantCulture) + " InstanceChangeRecords and " + relationshipChangeRecords.Count.ToString(CultureInfo.InvariantCulture) + " RelationshipChangeRecords.");

            base.TriggerChangedEvent(changeClassification, instanceChangeRecords, relationshipChangeRecords);
            }
        public override InstanceChangingEventArguments TriggerChangingEvent(ChangeClassification changeClassification, InstanceChangeRecord instanceChangeRecord, RelationshipChangeRecord relationshipChangeRecord, Bentley.ECObjects.Instance.IECInstance previousInstance)
            {
            // The changing event is passed on with the previous instance so the base can build its
            // event arguments.
            if (FSPersistenceProvider.s_log.isSeverityEnabled (SEVERITY.LOG_DEBUG))
                FSPersistenceProvider.s_log.debug ("FSInstanceChangeEventManager: Triggering Instance Changing event");

            return base.TriggerChangingEvent(changeClassification, instanceChangeRecord, relationshipChangeRecord, previousInstance);
            }
        public override InstanceChangePreviewEventArguments TriggerChangeEventPreview(ChangeClassification changeClassification, InstanceChangeRecord instanceChangeRecord, RelationshipChangeRecord relationshipChangeRecord)
            {
            // The change classification appears in the message so that preview logs for different
            // kinds of change can be told apart.
            if (FSPersistenceProvider.s_log.isSeverityEnabled (SEVERITY.LOG_DEBUG))
                FSPersistenceProvider.s_log.debug ("FSInstanceChangeEventManager: Triggering preview of " + changeClassification.ToString() + " instance change event");

            return base.TriggerChangeEventPreview(changeClassification, instanceChangeRecord, relationshipChangeRecord);
            }
        }
    }
