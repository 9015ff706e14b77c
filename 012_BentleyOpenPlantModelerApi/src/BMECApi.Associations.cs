using System;
using System.Collections;
using System.Collections.Generic;

using BD = Bentley.DgnPlatform;

using BECL = Bentley.ECObjects;
using BECLI = Bentley.ECObjects.Instance;

using BMEP = Bentley.EC.Persistence;

using BMStructs = Bentley.GeometryNET;
using Bentley.GeometryNET.Structs;
using Bentley.Building.Mechanical.Components;
using Bentley.OpenPlant.Modeler.Api;



using System.Resources;
using System.Windows;


namespace Bentley.OpenPlant.Modeler.Api
{
    /// <summary>
    /// This class is responsible for maintaining any state that in-memory components may refer to,
    /// including the most recently referenced pipeline, segment, collection of previously placed components,
    /// and current discipline.
    /// </summary>
    public partial class BMECApi : IDisposable
    {
        //
        //This method will associate the components with the pipeline. For this it
        //will create a segment under the network. The segment will be added to the 
        //segments collection. Each component will also need to be added to the components
        //collection under segment.
        //
        /// <summary>
        /// Associates Components with the Pipeline.
        /// </summary>
        /// <param name="components">ECInstance List of all components in the pipeline</param>
        /// <param name="pipeLine">ECInstance of the pipeline to connect components with</param>
        public void ConnectComponentsToPipeLine(BECLI.ECInstanceList components, BECLI.IECInstance pipeLine)
        {
            // Nothing is created unless there is at least one component and a pipeline; an empty
            // list leaves the model untouched, so no empty segment is ever persisted.
            if (0 != components.Count && null != pipeLine)
            {
                //create a segment under network
                BECLI.IECInstance newSegment = BMECInstanceManager.Instance.CreateECInstance(NetworkSysInfo.NetworkSegment);

                //Set the Name attribute of the new Segment instance
                BECLI.IECPropertyValue nameProp = newSegment["NAME"];

                // These locals are reused on every pass of the loop below; each pass assigns a
                // fresh relationship before it is added, so no instance is shared between
                // components.
                BECLI.IECInstance compInstance;
                BECLI.IECRelationshipInstance newSegmentToCompRel;
                BECLI.IECRelationshipInstance sysToSegmentRel;

                //Create the first segment
                string segmentName =  ("Seg-" +
                    (FindAllInformationOnInstance(pipeLine).GetRelationshipInstances()).Count);

                // The name uses the count of all relationships on the pipeline, not just its
                // segments, so it gives no unique or sequential numbering; a pipeline carrying 3
                // relationships yields "Seg-3".
                nameProp.StringValue = segmentName;
                // Every segment made here gets the same instance id, so ids alone cannot tell two
                // segments apart.
                newSegment.InstanceId = "mechanical";

                //Create the relationship between the system and the new Segment
                sysToSegmentRel = (BECLI.IECRelationshipInstance)BMECInstanceManager.Instance.CreateECInstance(NetworkSysInfo.NetworkSystemToNetworkSegmentRelation);
                sysToSegmentRel.Source = pipeLine;
                sysToSegmentRel.Target = newSegment;

                //Persist newSegment, Segment to system relationships
                BMEP.ChangeSet changeSet = new BMEP.ChangeSet();
                // The pipeline goes in as Modified because the new system-to-segment relationship
                // hangs off it.
                changeSet.Add(pipeLine, BMEP.ChangeSetElementState.Modified);
                changeSet.Add(newSegment, BMEP.ChangeSetElementState.New);
                changeSet.Add(sysToSegmentRel, BMEP.ChangeSetElementState.New);
                

                // All segment-to-component links are gathered into the same change set as the
                // segment, so the segment, its system link and its component links are committed
                // by one call.
                foreach (BECLI.IECInstance component in components)
                {
                    //Create a relationship between the Segment and the component for the first component
                    compInstance = FindAllInformationOnInstance(component);
                    
                    // Old relationships that target the component are removed first, in their own
                    // commit, so that the component ends up under only the new segment.
                    DeleteExistingBackRelationships(compInstance);

                    BECLI.IECPropertyValue lineNumProp = pipeLine["NAME"];
                    BECLI.IECPropertyValue compLineSpecProp;
                    // Discipline 0 writes the line name into the HVAC identification code; any
                    // other value writes it into the line number.
                    if (0 == NetworkSysInfo.Discipline)
                    {
                        compLineSpecProp = compInstance["HVAC_IDENTIFICATION_CODE"];
                    }
                    else
                    {
                        compLineSpecProp = compInstance["LINENUMBER"];
                    }

                    // When the pipeline has no NAME value the component's code is left as it was;
                    // the component is still linked to the segment.
                    if (null != lineNumProp)
                        compLineSpecProp.StringValue = lineNumProp.StringValue;
                    
                    newSegmentToCompRel =
                        (BECLI.IECRelationshipInstance)BMECInstanceManager.Instance.CreateECInstance(
                        NetworkSysInfo.NetworkSegmentToComponentRelation);
                    newSegmentToCompRel.Source = newSegment;
                    newSegmentToCompRel.Target = compInstance;

                    changeSet.Add(newSegmentToCompRel, BMEP.ChangeSetElementState.New);
                }
                // A failure here leaves the back relationships deleted above already committed,
                // while the segment and its links are not written.
                Persistence.CommitChangeSet(changeSet);
                changeSet.Dispose();
            }
        }

        /// <summary>
        /// Remove relationships from an instance of one of the mechanical component classes.
        /// </summary>
        /// <param name="instance">ECInstance of the component whose relationships must be removed</param>
        /// <param name="forwardOnly">true to remove all relationships where the instance is the source of the relationship,
        /// false to remove all relationships where the instance is the target of the relationship</param>
        public void DeleteAllRelationships(BECLI.IECInstance instance,
            bool forwardOnly)
        {
            // A null instance is ignored.
            if (null != instance)
            {
                BMEP.ChangeSet changeSet = new BMEP.ChangeSet();

                // The full instance is loaded first so its relationship list is complete before it
                // is filtered.
                BECLI.IECInstance temp = FindAllInformationOnInstance(instance, true);
                foreach (BECLI.IECRelationshipInstance rel in temp.GetRelationshipInstances())
                {
                    if (forwardOnly)
                    {
                        // Direction is judged by comparing instance ids, so only relationships
                        // whose source or target is this very instance are removed.
                        if ((rel.Source).InstanceId == (temp).InstanceId)
                            changeSet.Add(rel, BMEP.ChangeSetElementState.Deleted);
                    }
                    else
                    {
                        if (rel.Target.InstanceId == (temp).InstanceId)
                            changeSet.Add(rel, BMEP.ChangeSetElementState.Deleted);
                    }
                }

                // Nothing is committed when no relationship matched.
                if (changeSet.Count > 0)
                    Persistence.CommitChangeSet(changeSet);

                changeSet.Dispose();
            }
        }

        /// <summary>
        /// Delete all relationships in any BM component's ECRelationshipInstances list, where the instance matches and 
        /// the input instance is the target.
        /// </summary>
        /// <param name="instance">ECInstance to process</param>
        public void DeleteExistingBackRelationships(BECLI.IECInstance instance)
        {
            // A null instance is ignored.
            if (null != instance)
            {
                BMEP.ChangeSet changeSet = new BMEP.ChangeSet();

                // Unlike DeleteAllRelationships, this reads the relationships already held on the
                // given instance and does not reload it, so the caller must pass a fully loaded
                // instance.
                foreach (BECLI.IECRelationshipInstance rel in instance.GetRelationshipInstances())
                {
                    // Only links pointing at this instance are removed; links it owns as source
                    // are kept.
                    if (rel.Target.InstanceId == (instance).InstanceId)
                        changeSet.Add(rel, BMEP.ChangeSetElementState.Deleted);
                }

                if (changeSet.Count > 0)
                    Persistence.CommitChangeSet(changeSet);

                changeSet.Dispose();
            }
        }

        /// <summary>
        /// Remove a tap connection between an ECInstance and a tap connection relationship
        /// (necessary because tap connection relationship source must be dynamic)
        /// </summary>
        /// <param name="tappedCompInstance">ECInstance of the component on which the tap connection is the
        /// source of the relationship</param>
        /// <param name="tapConnInstance">ECInstance of the tap connection that is the target of the
        /// relationship</param>
        public void DisassociateTapConnection(BECLI.IECInstance tappedCompInstance,
        BECLI.IECInstance tapConnInstance)
        {
            // This change set is never disposed here, unlike those in the other methods.
            BMEP.ChangeSet changeSet = new BMEP.ChangeSet();
            // The tap connection is reloaded so its relationships include the one that leads back
            // to the tapped component.
            BECLI.IECInstance temp = FindAllInformationOnInstance(tapConnInstance);

            if (null != temp)
            {
                BECLI.IECRelationshipInstanceCollection relInstances = temp.GetRelationshipInstances();
                // The counter is incremented but never read, so removing it changes nothing.
                int relIndex = 1;
                foreach (BECLI.IECRelationshipInstance rel in relInstances)
                {
                    if ((rel.ClassDefinition).Name.Equals("PIPING_COMPONENT_HAS_TAP_CONNECTION"))
                    {
                        // Both ends must match, so a tap connection shared by other components
                        // keeps its other links.
                        if (rel.Target.InstanceId == temp.InstanceId &&
                            rel.Source.InstanceId == tappedCompInstance.InstanceId)
                        {
                            changeSet.Add(rel, BMEP.ChangeSetElementState.Deleted);
                            relIndex++;
                        }
                    }
                }

                if (changeSet.Count > 0 && changeSet.HasChanges)
                {
                    Persistence.CommitChangeSet(changeSet);
                    changeSet.Clear();
                }
            }
        }

        /// <summary>
        /// Delete the joints associated with ports on a component.
        /// </summary>
        /// <param name="object"> The object containing the ports whose joints and seal/fasteners must be deleted</param>
        public void DeleteJoints(BMECObject @object)
        {
            if (null != @object)
            {
                // Ports that are not connected are skipped inside DeleteJoint(Port).
                foreach (Port port in @object.CreatePortList())
                {
                    DeleteJoint(port);

                }
            }
        }

        /// <summary>
        /// Delete the joint of a connected port, together with its seals and fasteners
        /// </summary>
        /// <param name="portInstance"> ECInstance of the port whose joint must be deleted</param>
        public void DeleteJoint(BECLI.IECInstance portInstance)
        {
            if (null != portInstance)
            {
                //Verify whether port is connected
                BECLI.IECInstance toBeDeleted = GetConnectedPortInstance(portInstance);

                if (null != (toBeDeleted))
                {
                    BMEP.ChangeSet changeSet = new BMEP.ChangeSet();

                    // get port has joint relationship, necessary for joint and seal deletions.
                    BECLI.IECInstance sourceInst = GetInstanceWithSelectedRelationships(
                        portInstance,
                        "PORT_HAS_JOINT",
                        true,
                        false);

                    // A null result means the port has no joint relationship and nothing is
                    // deleted.
                    if (null != sourceInst)
                    {
                        // Each joint is deleted together with its seals and fasteners, so no seal
                        // or fastener is left without a joint.
                        foreach (BECLI.IECRelationshipInstance portJointRel in sourceInst.GetRelationshipInstances())
                        {
                            // delete the joint
                            changeSet.Add(portJointRel.Target, BMEP.ChangeSetElementState.Deleted);

                            // delete any fasteners or seals on the joint
                            foreach (BECLI.IECInstance inst in GetSealAndFastenersForJoint(portJointRel.Target))
                            {
                                changeSet.Add(inst, BMEP.ChangeSetElementState.Deleted);
                            }
                        }
                    }

                    // All deletions for this port go out in a single commit.
                    if (changeSet.Count > 0 && changeSet.HasChanges)
                        Persistence.CommitChangeSet(changeSet);

                    changeSet.Dispose();

                }
            }
        }

        /// <summary>
        /// Delete the joint of a connected port
        /// </summary>
        /// <param name="port">Port whose joint must be deleted</param>
        public void DeleteJoint(Port port)
        {
            if (null != port)
            {
                if (port.IsConnected)
                {
                    DeleteJoint(port.Instance);
                }
            }
        }

        /// <summary>
        /// Does the port have seal.
        /// </summary>
        /// <param name="portInstance">The port instance.</param>
        /// <returns>
        /// <c>true</c> if [port has seal] [the specified port instance]; otherwise, <c>false</c>.
        /// </returns>
        public bool DoesPortHaveSeal(BECLI.IECInstance portInstance)
        {
            // A null port counts as having no seal.
            if (null == portInstance)
            {
                return false;
            }

            // get the port with its PORT_HAS_JOINT relationships
            BECLI.IECInstance source = GetInstanceWithSelectedRelationships(
                portInstance,
                "PORT_HAS_JOINT",
                true,
                true);

            // get seal classdef
            BECL.Schema.IECClass sealClassDef = portInstance.ClassDefinition.Schema.GetClass("SEAL");

            // When the port's schema has no SEAL class, no instance can be a seal, so the answer
            // is false.
            if (null == sealClassDef)
            {
                return false;
            }

            if (null != source)
            { 
                foreach (BECLI.IECRelationshipInstance rel in source.GetRelationshipInstances())
                {
                    // only relationships where the port is the source lead to its joint
                    if (rel.Source.InstanceId == source.InstanceId)
                    {
                        // get all the seals and fasteners on the joint
                        foreach (BECLI.IECInstance inst in GetSealAndFastenersForJoint(rel.Target))
                        {
                            // if we found that the joint instance has a seal in a class hierarchy then 
                            // return true
                            if (inst.ClassDefinition.Is(sealClassDef))
                            {
                                // Is() accepts subclasses of SEAL, so a derived seal type also
                                // counts.
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// Does the port have seal.
        /// </summary>
        /// <param name="port">The port.</param>
        /// <returns>
        /// <c>true</c> if [port has seal] [the specified port]; otherwise, <c>false</c>.
        /// </returns>
        public bool DoesPortHaveSeal(Port port)
        {
            // An unconnected port has no joint and so no seal.
            if (null != port && port.IsConnected)
            {
                return DoesPortHaveSeal(port.Instance);
            }

            return false;
        }

        /// <summary>
        /// The object is rebuilt from its instance under the given segment, so its network
        /// membership is set before Create runs.
        /// </summary>
        public void RefreshComponent(BECLI.IECInstance component, BECLI.IECInstance Segment)
        {
            BMECObject @object = CreateBMECObjectForInstance(component);
            @object.NetworkSegment = Segment;
            @object.Create();
        }
        public void RefreshComponent(BECLI.IECInstance component)
        {
            BMECObject @object = CreateBMECObjectForInstance(component);
            @object.Create();
        }

        /// <summary>
        /// Registering a name a second time keeps the first tool and ignores the new one.
        /// </summary>
        public void RegisterTool(String name, IPlacementTool placementTool)
        {
            if (!_placementTools.ContainsKey(name))
            {
                _placementTools.Add(name, placementTool);
            }
        }

        /// <summary>
        /// Associates the component with ISO sheet.
        /// </summary>
        /// <param name="component">The component.</param>
        /// <param name="isoSheet">The iso sheet.</param>
        public void AssociateComponentWithISOSheet(BECLI.IECInstance component, BECLI.IECInstance isoSheet)
        {
            // Both arguments are required; with either null nothing happens.
            if ((null != component) && (null != isoSheet))
            {
                BMECInstanceManager mgr = BMECInstanceManager.Instance;
                BMEP.ChangeSet changeSet;

                string disableAutoFix = BMECInstanceManager.FindConfigVariableName("DISABLE_AUTO_FIX_FOR_ISO");

                // Setting DISABLE_AUTO_FIX_FOR_ISO to "1" turns off all ISO reassignment here; any
                // other value, or no value, allows it.
                if ((string.IsNullOrEmpty(disableAutoFix) || (disableAutoFix != "1")))
                {
                    changeSet = new BMEP.ChangeSet();

                    // Existing sheet links are removed and committed before the new one is added,
                    // so a component is left on only one ISO sheet.
                    try
                    {
                        component = FindAllInformationOnInstance(component, true);

                        foreach (BECLI.IECRelationshipInstance relationship in component.GetRelationshipInstances())
                        {
                            // The third argument lets derived relationship classes count as
                            // ISO_SHEET_HAS_DEVICE too.
                            if (!InstanceDefinedAsClass(relationship, "ISO_SHEET_HAS_DEVICE", true))
                                continue;

                            changeSet.Add(relationship, BMEP.ChangeSetElementState.Deleted);
                        }

                        if (changeSet.Count > 0)
                        {
                            Persistence.CommitChangeSet(changeSet);
                            // The change set is emptied so the deletions are not sent again with
                            // the addition below.
                            changeSet.Clear();
                        }

                        BECLI.IECRelationshipInstance rel = (BECLI.IECRelationshipInstance)mgr.Schema.GetClass(
                            "ISO_SHEET_HAS_DEVICE").CreateInstance();
                        rel.Source = isoSheet;
                        rel.Target = component;

                        changeSet.Add(rel, BMEP.ChangeSetElementState.New);

                        Persistence.CommitChangeSet(changeSet);

                        // Seals and fasteners on the component's joints are then moved to the same
                        // sheet, checking existing links.
                        UpdateComponentJointsForISO(component, true);
                    }
                    catch (Exception ex)
                    {
                        this.SendToMessageCenter(BD.OutputMessagePriority.Error, ex.Message);
                        // The message is logged before the exception is passed on to the caller.
                        throw ex;
                    }
                    finally
                    {
                        if (null != changeSet)
                        {
                            changeSet.Dispose();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Updates the component joints for ISO sheet.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <param name="bVerifyExistingRels">if set to <c>true</c> [b verify existing rels].</param>
        public void UpdateComponentJointsForISO(BECLI.IECInstance instance, bool bVerifyExistingRels)
        {
            BMECInstanceManager mgr = BMECInstanceManager.Instance;
            BECLI.IECRelationshipInstance relISO = null;
            BECLI.IECInstance dupCheckSheet;

            string disableAutoFix = BMECInstanceManager.FindConfigVariableName("DISABLE_AUTO_FIX_FOR_ISO");

            // This test differs from the caller's: only "0" or no value enables the work, so a
            // value such as "2" disables it here but not in AssociateComponentWithISOSheet.
            if ((string.IsNullOrEmpty(disableAutoFix) || (disableAutoFix == "0")))
            {
                // Only the incoming ISO_SHEET_HAS_DEVICE links are loaded, so the first
                // relationship found is the sheet that holds this component.
                instance = GetInstanceWithSelectedRelationships(
                    instance,
                    "ISO_SHEET_HAS_DEVICE",
                    false,
                    true);

                BECLI.IECRelationshipInstanceCollection collIsoRels = instance.GetRelationshipInstances();
                foreach (BECLI.IECRelationshipInstance isoRel in collIsoRels)
                {
                    // find only the first
                    relISO = isoRel;
                    break;
                }

                // A component not on any sheet has nothing to spread to its joints.
                if (null != relISO)
                {
                    // the ISO sheet the component is on
                    dupCheckSheet = relISO.Source;

                    // New links reuse the class of the existing one, so they match it exactly.
                    BECL.Schema.IECRelationshipClass classISOHas =
                        (BECL.Schema.IECRelationshipClass)relISO.ClassDefinition;

                    // Removals and additions are kept apart so all stale links are committed
                    // before any new one.
                    BMEP.ChangeSet changeSetAdd;
                    BMEP.ChangeSet changeSetRemove;

                    changeSetAdd = new BMEP.ChangeSet();
                    changeSetRemove = new BMEP.ChangeSet();

                    try
                    {
                        // look for joints connected to part, and through that joints' relationships, 
                        // see if they are supposed to be connected to an ISO
                        BECLI.IECInstance instRelJoint;
                        // Reset for each joint so a component found on an earlier joint is not
                        // carried over.
                        BECLI.IECInstance found;
                        BECLI.IECInstance existingISOSheet;

                        // look for joints connected on this part (may not exist)
                        foreach (BECLI.IECInstance instJoint in GetRelatedJointsForComponent(instance))
                        {
                            instRelJoint = instJoint;
                            found = null;
                            // get full information (not likely we already have it since it's probably
                            // related and not directly persisted in changeset)
                            instRelJoint = FindAllInformationOnInstance(instRelJoint, true);

                            // if we should make sure existing relationships are correct
                            // find the other component if one exists, so we can make sure other components on this
                            // joint have a mismatched ISO sheet
                            if (bVerifyExistingRels)
                            {
                                // The component at the joint's other end is used to decide whether
                                // an existing sheet link on a seal is mismatched.
                                found = FindOtherComponent(instRelJoint, instance);
                            }

                            foreach (BECLI.IECRelationshipInstance relJoint in instRelJoint.GetRelationshipInstances())
                            {
                                // only the joint's seal and fastener relationships are of interest
                                if (!InstanceDefinedAsClass(relJoint, "JOINT_HAS_SEAL", true) &&
                                    !InstanceDefinedAsClass(relJoint, "JOINT_HAS_FASTENER", true))
                                    continue;


                                // set when the seal or fastener already has a valid ISO relationship
                                bool hasValidISORel = false;

                                // A seal or fastener is fully loaded so that any sheet links it
                                // already has are found.
                                foreach (BECLI.IECRelationshipInstance checkHasISOOnSealRel in FindAllInformationOnInstance(relJoint.Target, true).GetRelationshipInstances())
                                {
                                    if (!InstanceDefinedAsClass(checkHasISOOnSealRel, "ISO_SHEET_HAS_DEVICE", true))
                                        continue;

                                    // Without verification any existing sheet link is accepted as
                                    // valid.
                                    if (bVerifyExistingRels && (null != found))    // if verifying relationships, look for mismatched ISO relationship
                                    {
                                        existingISOSheet = GetRelatedISOSheetForComponent(found);

                                        // A link is dropped only if its sheet is neither the other
                                        // component's sheet nor this component's sheet; a link to
                                        // either is kept.
                                        if (null != existingISOSheet &&
                                            checkHasISOOnSealRel.Source.InstanceId != existingISOSheet.InstanceId &&
                                            checkHasISOOnSealRel.Source.InstanceId != dupCheckSheet.InstanceId)
                                        {
                                            // seal attached to joint for another part is on a different ISO sheet
                                            // so we remove this rel
                                            changeSetRemove.Add(checkHasISOOnSealRel, BMEP.ChangeSetElementState.Deleted);

                                            // log it
                                            string currentISO = checkHasISOOnSealRel.Source.FindPropertyValue("ISO_DRAWING", false, false, false).StringValue;
                                            string oldISO = dupCheckSheet.FindPropertyValue("ISO_DRAWING", false, false, false).StringValue;

                                            this.SendToMessageCenter(BD.OutputMessagePriority.Warning,
                                                string.Format(GetLocalizedString("ISO_Invalid_Association"),
                                                found.InstanceId, currentISO, oldISO));

                                            // The loop moves on to the seal's other sheet links
                                            // after a mismatch, so one valid link is enough to
                                            // keep it from being relinked.
                                            continue;
                                        }
                                    }

                                    hasValidISORel = true;
                                    break;
                                }

                                // A seal or fastener already on a valid sheet keeps its link and
                                // gets no second one.
                                if (hasValidISORel)
                                    continue;

                                // relate the seal or fastener to the component's ISO sheet
                                relISO = (BECLI.IECRelationshipInstance)classISOHas.CreateInstance();
                                relISO.Source = dupCheckSheet;
                                relISO.Target = relJoint.Target;

                                changeSetAdd.Add(relISO, BMEP.ChangeSetElementState.New);
                            }
                        }

                        // Removals are committed first so a seal never holds both the stale and
                        // the new link at commit time.
                        if (changeSetRemove.Count > 0)
                            Persistence.CommitChangeSet(changeSetRemove);

                        if (changeSetAdd.Count > 0)
                            Persistence.CommitChangeSet(changeSetAdd);
                    }
                    catch (Exception ex)
                    {
                        // The error is logged and then passed on.
                        SendToMessageCenter(BD.OutputMessagePriority.Error, ex.Message);

                        throw ex;
                    }
                    finally
                    {
                        // Both change sets are disposed even when a commit throws.
                        if (null != changeSetAdd)
                        {
                            changeSetAdd.Dispose();
                        }

                        if (null != changeSetRemove)
                        {
                            changeSetRemove.Dispose();
                        }
                    }
                }
            }
        }

 
        /// <summary>
        /// Moves the support from one pipe to another.
        /// </summary>
        /// <param name="pipeFrom">The pipe from.</param>
        /// <param name="pipeTo">The pipe to.</param>
        /// <param name="support">The support.</param>
        public void MoveSupportFromPipeToPipe(
            BMECObject pipeFrom,
            BMECObject pipeTo,
            BECLI.IECInstance support)
        {
            // Both objects must be pipes, or derived from PIPE; otherwise the support is left
            // where it was.
            if (InstanceDefinedAsClass(pipeFrom.Instance, "PIPE", true) &&
                InstanceDefinedAsClass(pipeTo.Instance, "PIPE", true))
            {
                BMEP.ChangeSet changeSet = new BMEP.ChangeSet();

                foreach (BECLI.IECRelationshipInstance rel in pipeFrom.Instance.GetRelationshipInstances())
                {
                    if ((rel.ClassDefinition).Name.Equals("DEVICE_HAS_SUPPORT"))
                    {
                        if (rel.Target.InstanceId == support.InstanceId &&
                            rel.Source.InstanceId == pipeFrom.Instance.InstanceId)
                        {
                            // remove the DEVICE_HAS_SUPPORT relationship instance
                            changeSet.Add(rel, BMEP.ChangeSetElementState.Deleted);
                            // Only the first matching link is removed, so a duplicate link to the
                            // same support would remain.
                            break;
                        }
                    }
                }

                if (changeSet.Count > 0 && changeSet.HasChanges)
                    Persistence.CommitChangeSet(changeSet);

                // Clearing lets the same change set carry the new link without sending the
                // deletion again.
                changeSet.Clear();

                // The new link is added even when no old link was found, so the support can end up
                // on both pipes.
                BECLI.IECRelationshipInstance rel1 = (BECLI.IECRelationshipInstance)
                    BMECInstanceManager.Instance.CreateECInstance("DEVICE_HAS_SUPPORT");
                rel1.Source = pipeTo.Instance;
                rel1.Target = support;
                changeSet.Add(rel1, BMEP.ChangeSetElementState.New);

                // This commit goes through the persistence service with this connection, unlike
                // the delete above.
                BMPersistenceService.CommitChangeSet(this.Connection, changeSet);

                changeSet.Dispose();
            }
        }

        /// <summary>
        /// Moves the note from pipe to pipe.
        /// </summary>
        /// <param name="pipeFrom">The pipe from.</param>
        /// <param name="pipeTo">The pipe to.</param>
        /// <param name="note">The note.</param>
        public void MoveNoteFromPipeToPipe(
            BMECObject pipeFrom,
            BMECObject pipeTo,
            BECLI.IECInstance note)
        {
            // Both objects must be pipes, or derived from PIPE; otherwise the note stays where it
            // was.
            if (InstanceDefinedAsClass(pipeFrom.Instance, "PIPE", true) &&
                InstanceDefinedAsClass(pipeTo.Instance, "PIPE", true))
            {
                BMEP.ChangeSet changeSet = new BMEP.ChangeSet();

                foreach (BECLI.IECRelationshipInstance rel in pipeFrom.Instance.GetRelationshipInstances())
                {
                    if ((rel.ClassDefinition).Name.Equals("PIPING_COMPONENT_HAS_NOTE"))
                    {
                        if (rel.Target.InstanceId == note.InstanceId &&
                            rel.Source.InstanceId == pipeFrom.Instance.InstanceId)
                        {
                            // remove the PIPING_COMPONENT_HAS_NOTE relationship instance
                            changeSet.Add(rel, BMEP.ChangeSetElementState.Deleted);
                            // Only the first matching link is removed.
                            break;
                        }
                    }
                }

                if (changeSet.Count > 0 && changeSet.HasChanges)
                    Persistence.CommitChangeSet(changeSet);

                changeSet.Clear();

                // The new link is added even when the source pipe had no link to this note.
                BECLI.IECRelationshipInstance rel1 = (BECLI.IECRelationshipInstance)
                    BMECInstanceManager.Instance.CreateECInstance("PIPING_COMPONENT_HAS_NOTE");
                rel1.Source = pipeTo.Instance;
                rel1.Target = note;
                changeSet.Add(rel1, BMEP.ChangeSetElementState.New);

                Persistence.CommitChangeSet(changeSet);

                changeSet.Dispose();
            }
        }
        public void InitializeFastenerCache()
        {
            // Any cached fasteners are dropped when a new cache is created.
            _fastenerCache = new System.Collections.Hashtable();
        }
        public void ClearFastenerCache()
        {
            _fastenerCache = null;
        }
        public unsafe void SelectSetChanged(SelectionSetAction action, BD.ElementRefBase* elementRef, BD.DgnModelRef* modelRef)
        {
            // Nothing is raised when no handler is attached.
            if (null != _eventManager.SelectSetChangedEvent)
            {
                _eventManager.SelectSetChangedEvent(this, new SelectSetChangedEventArgs(action, elementRef, modelRef));
            }
        }

        /// <summary>
        /// Perform AutoFitting on a list of components
        /// </summary>
        /// <param name="componentList">A List of BMECObject's that represent source and target components for AutoFitting</param>
        /// <param name="location">Point that if non-zero will be used a the location to locate the center of the Fitting, otherwise it is found by AutoFitting</param>
        /// <returns>True if AutoFitting was successful, else False</returns>
        public unsafe bool AutoFit(List<BMECObject> componentList, BMStructs.DPoint3d* location)
        {
            // At least a source and a target are needed; fewer than two components returns false.
            if (2 <= componentList.Count)
            {
                BMECObject sourceObject = componentList[0];

                if (null != sourceObject)
                {
                    bool bNozzle = Instance.InstanceDefinedAsClass(sourceObject.Instance, "NOZZLE", true);

                    // Nozzles are allowed without a pipeline or segment; any other source must
                    // have both, or the fitting is refused.
                    if (bNozzle == false && ((null == sourceObject.NetworkSystem) || (null == sourceObject.NetworkSegment)))
                    {
                        SendToMessageCenter(BD.OutputMessagePriority.Error, GetLocalizedString("ActivePipelineOrSegmentOfSourceComponentsNotSetAutoFittingAborted"));

                        return false;
                    }

                    // Discipline, pipeline and segment follow the source, so the fitting is placed
                    // in the source's network.
                    ChangeDiscipline(sourceObject.Discipline);

                    SetActivePipeline(sourceObject.NetworkSystem);
                    SetActiveSegment(sourceObject.NetworkSegment);

                    // Reference components and ghosted fasteners from an earlier attempt are
                    // cleared so they do not affect this one.
                    _fastenerPlacementUtil.ClearRefComponents();
                    //Clear any Ghosted fasteners from previous success or failure
                    _fastenerPlacementUtil.Cache.Clear();

                    BMECInstanceManager mgr = BMECInstanceManager.Instance;
                    string disablePivotSwap = BMECInstanceManager.FindConfigVariableName("OPM_AUTOFIT_DISABLE_PIVOT_SWAP");

                    // Determine if Automation has disabled the PivotSwap feature of AutoFitting
                    if (string.IsNullOrEmpty(disablePivotSwap) ||
                        ((disablePivotSwap != "1") && (string.Compare(disablePivotSwap, "true", true) != 0)))
                    {	// a pipe source connected to another kind of component references that component
                        // With a pipe source joined to a non-pipe, the non-pipe is used as the
                        // reference.
                        if ((sourceObject.ElementType == Bentley.Building.Mechanical.Components.BMdElementType.Pipe) &&
                            (componentList[1].ElementType != Bentley.Building.Mechanical.Components.BMdElementType.Pipe))
                        {
                            _fastenerPlacementUtil.AddRefComponent(componentList[1]);
                        }
                        else
                        {
                            _fastenerPlacementUtil.AddRefComponent(sourceObject);
                        }
                    }
                    else    // reference the source point always
                    {
                        _fastenerPlacementUtil.AddRefComponent(sourceObject);
                    }

                    _fastenerPlacementUtil.WaferedAdjustment = true;

                    // The fitting manager returns 0 on success; any other code is treated as
                    // failure.
                    int retSuccess = _fittingManager.CreateFitting(componentList, (Bentley.DPoint3d*)location);

                    return retSuccess == 0;
                }
            }

            return false;
        }

        public void ConnectPorts(BMECObject @object)
        {
            // Delegates with false as the second argument.
            ConnectPorts(@object, false);
        }
        public bool ConnectPorts(Bentley.Building.Mechanical.Components.Port source, Bentley.Building.Mechanical.Components.Port target)
        {
            if (null != source && null != target)
            {
                string sourceConnectedToID = source.ConnectedTo;
                string targetConnectedToID = target.ConnectedTo;

                //return false if ports already connected
                if (sourceConnectedToID == target.Instance.InstanceId &&
                    targetConnectedToID == source.Instance.InstanceId)
                    return false;

                return ConnectPortInstances(source.Instance, target.Instance);
            }

            // A null port yields false.
            return false;
        }
    }
}
