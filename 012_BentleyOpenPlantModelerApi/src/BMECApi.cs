/*
 * Navigates the engineering-content relationships of a plant model: it answers which components,
 * ports, joints, seals, fasteners, nozzles, equipment, isometric sheets and lines are linked to a
 * given instance. Most lookups first reload the instance with all of its relationships through
 * FindAllInformationOnInstance, then filter those relationship instances by class name, strength
 * or direction. Other lookups pass a relationship name to GetRelatedInstances. Compound lookups
 * chain the simple ones, for example component to ports to joints, or joint to ports to owning
 * components. Beyond lookups, the class also moves relationships between objects through two
 * persistence commits, builds query select criteria from a lazily cached schema analyzer, and
 * collects the objects found at a point together with the objects connected to them there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Configuration.Install;
using System.Linq;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.OpenPlant.Modeler.Api;
using Bentley.Building.Mechanical.Components;

using Bentley.GeometryNET;
using Bentley.Collections;
using Bentley.ECSystem;



namespace Bentley.OpenPlant.Modeler.Api
{
    /// <summary>
    /// Provides access to components, ports, joints and their relationships.
    /// </summary>
    ///
    public partial class BMECApi : IDisposable
    {
        /// <summary>
        /// Builds a list in which each object found at the point in the active model is followed by
        /// the object connected to it at that point, if there is one. A connected object that
        /// ObjectContained reports as already among the found objects is disposed and left out, so
        /// it is not returned twice.
        /// </summary>
        internal unsafe List<BMECObject> ScanObjects(DPoint3d* pPoint)
        {
            BMECObject objConnected;
            BMECApi apiMB = BMECApi.Instance;
            List<BMdElementType> eltTypes = new List<BMdElementType>();
            eltTypes.Add(BMdElementType.LINE); eltTypes.Add(BMdElementType.LINE_STRING); eltTypes.Add(BMdElementType.SHAPE); eltTypes.Add(BMdElementType.TEXT);
            // The 0 and the element-type list are passed straight to ScanObjectsAtPoint; the
            // active model reference fixes which model is scanned.
            List<BMECObject> foundObjects = apiMB.ScanObjectsAtPoint(0, Mstn.mdlModelRef_getActive(), pPoint, eltTypes);
            List<BMECObject> otherObjects = new List<BMECObject>();

            // look for connected objects.
            foreach (BMECObject obj in foundObjects)
            {
                otherObjects.Add(obj);

                objConnected = GetConnectedObjectAtPoint(obj, pPoint);
                if (null != objConnected)
                {
                    // The check is made against foundObjects, not the growing otherObjects list,
                    // so only objects that the scan itself returned are suppressed.
                    if (ObjectContained(objConnected, foundObjects))
                    {
                        objConnected.Dispose();
                        continue;
                    }

                    otherObjects.Add(objConnected);
                }
            }

            // Found objects are not disposed here because every one of them was copied into
            // otherObjects, which is returned to the caller.
            foundObjects.Clear();
            IDisposable disposableFound = foundObjects as IDisposable;
            if (null != disposableFound)
                disposableFound.Dispose();
            eltTypes.Clear();
            IDisposable disposableTypes = eltTypes as IDisposable;
            if (null != disposableTypes)
                disposableTypes.Dispose();
            return otherObjects;
        }

        #region static utility methods
        ///<summary>
        /// Create a unique instanceID for a relationship line based on the from, to & relationship strings. 
        ///</summary>
        public string CreateRelationshipInstanceId(IECInstance source, IECInstance target, IECRelationshipClass relClass)
        {
            // The separator joins four parts. A source id "S1", a target id "T1" and a class named
            // REL give "S1:::T1:::" + schema full name + ":::REL".
            string logFormat = ":::";
            return source.InstanceId + logFormat + target.InstanceId + logFormat + relClass.Schema.FullName + logFormat + relClass.Name;

        }

        ///<summary>
        /// Gets instances related to this instance by the relationship strength and direction specified.
        ///</summary>
        public ECInstanceList GetRelatedInstancesByStrengthAndDirection(IECInstance instance, StrengthType relationStrength, bool bFwd)
        {
            ECInstanceList ecList2 = new ECInstanceList();
            if (null == instance)
                return ecList2;

            // The reloaded instance replaces the argument. The Source and Target checks below
            // compare references against this reloaded object, so its relationships must point
            // back to this same object.
            instance = FindAllInformationOnInstance(instance, true);

            IECRelationshipClass ecRelClass;
            foreach (IECRelationshipInstance ecInstance in instance.GetRelationshipInstances())
            {
                ecRelClass = (IECRelationshipClass)ecInstance.ClassDefinition;
                // A negative strength value turns off strength filtering, so only direction is
                // tested. The collection variant below has no such escape and always filters by
                // strength.
                if (relationStrength >= 0 && ecRelClass.Strength != relationStrength)
                    continue;

                // Forward keeps relationships in which the instance is the source and returns
                // their targets. Backward keeps those in which it is the target and returns their
                // sources.
                if (bFwd)
                {
                    if (ecInstance.Source == instance)
                        ecList2.Add(ecInstance.Target);
                }
                else
                {
                    if (ecInstance.Target == instance)
                        ecList2.Add(ecInstance.Source);
                }
            }

            return ecList2;
        }

        ///<summary>
        /// Gets IECRelationshipInstanceCollection involving this instance by the relationship strength and direction specified.
        ///</summary>
        public IECRelationshipInstanceCollection GetRelationshipsByStrengthAndDirection(IECInstance instance, StrengthType relationStrength, bool bFwd)
        {
            // Unlike the list-returning lookups, a null instance yields null here instead of an
            // empty collection.
            if (null == instance)
                return null;

            instance = FindAllInformationOnInstance(instance, true);
            // The collection is created with the reloaded instance as its owner and holds the
            // matching relationship instances themselves, not the instances at their far ends.
            IECRelationshipInstanceCollection ecList = new ECRelationshipInstanceCollection(instance);

            foreach (IECRelationshipInstance ecInstance in instance.GetRelationshipInstances())
            {
                if (((IECRelationshipClass)ecInstance.ClassDefinition).Strength != relationStrength)
                    continue;

                if (bFwd)
                {
                       if (ecInstance.Source == instance)
                            ecList.Add(ecInstance);
                }
                else
                {
                      if (ecInstance.Target == instance)
                            ecList.Add(ecInstance);
                }
            }

            return ecList;
        }

        ///<summary>
        /// Gets instances related to this instance by the specified strength type- EMBEDDING, ASSOCIATION, REFERENCE 
        ///</summary>
        public ECInstanceList GetRelatedInstancesByStrength(IECInstance instance, StrengthType relationStrength)
        {
            ECInstanceList ecList = new ECInstanceList();
            if (null == instance)
                return ecList;

            instance = FindAllInformationOnInstance(instance, true);

            IECInstance relatedInstance;

            foreach (IECRelationshipInstance ecInstance in instance.GetRelationshipInstances())
            {
                if (((IECRelationshipClass)ecInstance.ClassDefinition).Strength != relationStrength)
                    continue;

                // Direction is ignored: a relationship whose source is this instance contributes
                // its target, and any other contributes its source. Example: an embedding from A
                // to B gives B when called for A and A when called for B.
                if (ecInstance.Source == instance)
                    relatedInstance = ecInstance.Target;
                else
                    relatedInstance = ecInstance.Source;

                ecList.Add(relatedInstance);
            }

            return ecList;
        }

        ///<summary>
        /// Gets instances related to this instance by a relation with the specified direction 
        ///</summary>
        public ECInstanceList GetRelatedInstancesByDirection(IECInstance instance, bool bFwd)
        {
            ECInstanceList ecList = new ECInstanceList();
            if (null == instance)
                return ecList;

            instance = FindAllInformationOnInstance(instance, true);

            foreach (IECRelationshipInstance ecInstance in instance.GetRelationshipInstances())
            {
                if (bFwd)
                {
                    if (ecInstance.Source == instance)
                        ecList.Add(ecInstance.Target);
                }
                else
                {
                    if (ecInstance.Target == instance)
                        ecList.Add(ecInstance.Source);
                }
            }

            return ecList;
        }
        ///<summary>
        /// Gets instances related to this instance by a relationship with the specified relationship name & direction.
        ///</summary>
        public ECInstanceList GetRelatedInstances(IECInstance instance, string relationshipName, bool forward, bool bPolymorphicRelationship)
        {
            // Delegates to the six-argument overload, passing null and true for the two extra
            // arguments.
            return GetRelatedInstances(instance, relationshipName, null, forward, bPolymorphicRelationship, true);
        }

        public IECRelationshipInstanceCollection GetAllRelationshipInstances(IECInstance instance)
        {
            // Every relationship of the reloaded instance is copied into a new collection, with no
            // filtering by name, strength or direction.
            instance = FindAllInformationOnInstance(instance, true);
            IECRelationshipInstanceCollection tmpInstances = new ECRelationshipInstanceCollection(instance);
            foreach (IECRelationshipInstance ri in instance.GetRelationshipInstances())
                tmpInstances.Add(ri);
            return tmpInstances;
        }

        ///<summary>
        /// Gets the line related to this component through its network segment.
        ///</summary>
        public IECInstance GetRelatedLineForComponent(IECInstance component)
        {
            if (null == component)
                return null;

            // The relationship class names come from the network system information of the
            // component, so the same two-hop walk serves whichever network the component belongs
            // to.
            OPMCommon.NetworkSystemInfo netSystem = new OPMCommon.NetworkSystemInfo(component);
            string relName = netSystem.NetworkSegmentToComponentRelation;
            bool bPolymorphicRelationship = true;
            // First hop runs backward from the component to its network segment. Second hop runs
            // backward from that segment to its line. Only the first result of each hop is used,
            // and null is returned as soon as either hop finds nothing.
            ECInstanceList segmentList = GetRelatedInstances(component, relName, null, false, bPolymorphicRelationship, true);
            if (segmentList.Count == 0)
                return null;

            relName = netSystem.NetworkSystemToNetworkSegmentRelation;
            IECInstance segment = segmentList[0];
            ECInstanceList lineList = GetRelatedInstances(segment, relName, null, false, bPolymorphicRelationship, true);
            if (lineList.Count == 0)
                return null;

            return lineList[0];
        }

        ///<summary>
        /// Gets Ports related to this component.
        ///</summary>
        public ECInstanceList GetPortsForComponent(IECInstance component)
        {
            if (null == component)
                return null;

            OPMCommon.NetworkSystemInfo netSystem = new OPMCommon.NetworkSystemInfo(component);
            string relName = netSystem.ComponentToPortRelation;
            bool bPolymorphicRelationship = true;
            // Ports are found forward from the component. A null component returns null, while a
            // component with no ports returns the empty list that GetRelatedInstances produces.
            ECInstanceList portList = GetRelatedInstances(component, relName, null, true, bPolymorphicRelationship, true);
            return portList;
        }

        ///<summary>
        /// Gets owner Component for this port.
        ///</summary>
        public IECInstance GetPortOwnerComponent(IECInstance port)
        {
            if (null == port)
                return null;

            port = FindAllInformationOnInstance(port, true);

            foreach (IECRelationshipInstance ecInstance in port.GetRelationshipInstances())
            {
                // The class test is polymorphic, so relationships derived from DEVICE_HAS_PORT
                // also match. The source of the first match is returned without checking that the
                // port is its target.
                if (!InstanceDefinedAsClass(ecInstance, "DEVICE_HAS_PORT", true))
                    continue;

                IECInstance component = ecInstance.Source;
                return component;
            }

            return null;
        }
        ///<summary>
        /// Gets Joint related to this Port.
        ///</summary>
        public IECInstance GetRelatedJointForPort(IECInstance port)
        {
            if (null == port)
                return null;

            string relName = "PORT_HAS_JOINT";
            bool bPolymorphicRelationship = true;
            // PORT_HAS_JOINT runs from port to joint, so the forward direction finds the joint.
            // Only the first joint is returned.
            ECInstanceList jointList = GetRelatedInstances(port, relName, true, bPolymorphicRelationship);
            if (jointList.Count == 0)
                return null;

            return jointList[0] as IECInstance;
        }

        ///<summary>
        /// Gets Ports related to this Joint.
        ///</summary>
        public ECInstanceList GetRelatedPortsForJoint(IECInstance joint)
        {
            if (null == joint)
                return null;

            string relName = "PORT_HAS_JOINT";
            bool bPolymorphicRelationship = true;
            // The same relationship read backward yields every port that shares this joint,
            // normally the ports of the components it connects.
            ECInstanceList portList = GetRelatedInstances(joint, relName, false, bPolymorphicRelationship);
            return portList;
        }

        ///<summary>
        /// Gets Joints related to this Component.
        ///</summary>
        public ECInstanceList GetRelatedJointsForComponent(IECInstance component)
        {
            if (null == component)
                return null;

            ECInstanceList ecList = new ECInstanceList();

            // Each port of the component contributes its joint. Ports without a joint are skipped,
            // and a joint reached through two ports is added once per port.
            ECInstanceList portList = GetPortsForComponent(component);
            if (portList.Count == 0)
                return ecList;

            IECInstance jointInstance;
            foreach (IECInstance port in portList)
            {
                jointInstance = GetRelatedJointForPort(port);
                if (null != jointInstance)
                    ecList.Add(jointInstance);
            }

            return ecList;
        }

        ///<summary>
        /// Gets Isometric Sheet related to this Component.
        ///</summary>
        public IECInstance GetRelatedISOSheetForComponent(IECInstance component)
        {
            if (null == component)
                return null;

            string relName = "ISO_SHEET_HAS_DEVICE";
            bool bPolymorphicRelationship = true;
            // ISO_SHEET_HAS_DEVICE points from sheet to device, so the backward direction from the
            // component reaches the sheet. The local name jointList holds sheets here.
            ECInstanceList jointList = GetRelatedInstances(component, relName, false, bPolymorphicRelationship);
            if (jointList.Count == 0)
                return null;

            return jointList[0] as IECInstance;
        }

        ///<summary>
        /// Gets Constituent Components related to this Joint.
        ///</summary>
        public ECInstanceList GetJointConstituentComponents(IECInstance joint)
        {
            if (null == joint)
                return null;

            IECInstance portOwner;
            ECInstanceList ecList = new ECInstanceList();
            // Goes from the joint back to its ports, then from each port to its owning component.
            // Ports without an owner are skipped, so the list can be shorter than the number of
            // ports.
            foreach (IECInstance port in GetRelatedPortsForJoint(joint))
            {
                portOwner = GetPortOwnerComponent(port);
                if (null != portOwner)
                    ecList.Add(portOwner);
            }

            return ecList;
        }

        ///<summary>
        /// Gets Seals and Fasteners related as components to this Joint.
        ///</summary>
        public ECInstanceList GetSealAndFastenersForJoint(IECInstance joint)
        {
            if (null == joint)
                return null;

            ECInstanceList ecList = new ECInstanceList();
            joint = FindAllInformationOnInstance(joint, true);
            foreach (IECRelationshipInstance ecInstance in joint.GetRelationshipInstances())
            {
                // Matching compares exact class names and is not polymorphic, unlike the
                // InstanceDefinedAsClass tests used elsewhere. The target is added without
                // checking that the joint is the source.
                if (ecInstance.ClassDefinition.Name == "JOINT_HAS_SEAL" || ecInstance.ClassDefinition.Name == "JOINT_HAS_FASTENER")
                    ecList.Add(ecInstance.Target);
            }

            return ecList;
        }

        ///<summary>
        /// Gets Joint related to this Seal or Fastener.
        ///</summary>
        public IECInstance GetJointForSealOrFastener(IECInstance instance)
        {
            if (null == instance)
                return null;

            string relName = String.Empty;
            // The seal test runs first, so an instance that qualifies as both SEAL and FASTENER is
            // looked up through JOINT_HAS_SEAL. An instance that is neither returns null before
            // any query.
            if (InstanceDefinedAsClass(instance, "SEAL", true))
                relName = "JOINT_HAS_SEAL";
            else if (InstanceDefinedAsClass(instance, "FASTENER", true))
                relName = "JOINT_HAS_FASTENER";
            else
                return null;

            ECInstanceList jointList = GetRelatedInstances(instance, relName, false, true);
            if (jointList.Count == 0)
                return null;

            return jointList[0] as IECInstance;
        }

        ///<summary>
        /// Gets Nozzles related to this Component.
        ///</summary>
        public ECInstanceList GetRelatedNozzlesForEquipment(IECInstance equipment)
        {
            if (null == equipment)
                return null;

            string relName = "EQUIPMENT_HAS_NOZZLE";
            bool bPolymorphicRelationship = true;
            // EQUIPMENT_HAS_NOZZLE runs from equipment to nozzle, so forward gives the nozzles and
            // backward, in GetNozzleOwnerEquipment, gives the owning equipment.
            ECInstanceList nozzleList = GetRelatedInstances(equipment, relName, true, bPolymorphicRelationship);
            return nozzleList;
        }

        ///<summary>
        /// Gets Equipment related to this Nozzle.
        ///</summary>
        public IECInstance GetNozzleOwnerEquipment(IECInstance nozzle)
        {
            // Returning the argument here is the same as returning null, because it is known to be
            // null.
            if (null == nozzle)
                return nozzle;

            string relName = "EQUIPMENT_HAS_NOZZLE";
            bool bPolymorphicRelationship = true;
            ECInstanceList equipmentList = GetRelatedInstances(nozzle, relName, false, bPolymorphicRelationship);
            if (equipmentList.Count == 0)
                return null;

            return equipmentList[0] as IECInstance;
        }
        ///<summary>
        /// Overload used when the joint is checked and we need to find the component that goes with the selected one.
        ///</summary>
        public IECInstance FindOtherComponent(IECInstance joint, IECInstance comp1)
        {
            // Returns the first constituent component whose InstanceId differs from comp1, or null
            // when the joint has no other component. Comparing by id means a separately loaded
            // copy of comp1 is still recognised. Both arguments must be non-null.
            IECInstance comp2 = null;

            foreach (IECInstance comp in GetJointConstituentComponents(joint))
            {
                if (comp.InstanceId == comp1.InstanceId)
                    continue;

                comp2 = comp;
                break;
            }

            return comp2;
        }

        public List<RelationArgs> GetRelationships(IECInstance instance, string relationshipName, bool forward)
        {
            IECInstance instanceWithRelations;
            // With no name, all relationships are loaded. With a name, only the named
            // relationships in the given direction are requested through
            // GetInstanceWithSelectedRelationships.
            if (string.IsNullOrEmpty(relationshipName))
                instanceWithRelations = FindAllInformationOnInstance(instance, true);
            else {
                instanceWithRelations = GetInstanceWithSelectedRelationships(instance, relationshipName, forward, true);
            }
                //Even when there are no relations, this will return an empty RelationshipInstanceCollection.
                IECRelationshipInstanceCollection relInstances = instanceWithRelations.GetRelationshipInstances();
            List<RelationArgs> tempRelInstances = new List<RelationArgs>();

            foreach (IECRelationshipInstance inst in relInstances)
            {
                // A null name keeps every relationship class. Direction is then decided by
                // comparing InstanceId strings with the original argument, so this works even
                // though instanceWithRelations may be a different object from instance.
                if (null == relationshipName || inst.ClassDefinition.Name.Equals(relationshipName))
                {
                    if (forward)
                    {
                        if (inst.Source.InstanceId.Equals(instance.InstanceId))
                        {
                            tempRelInstances.Add(new RelationArgs(inst.Target, inst.ClassDefinition.Name, RelatedInstanceDirection.Forward));
                        }
                    }
                    else
                    {
                        if (inst.Target.InstanceId.Equals(instance.InstanceId))
                        {
                            tempRelInstances.Add(new RelationArgs(inst.Source, inst.ClassDefinition.Name, RelatedInstanceDirection.Backward));
                        }
                    }
                }
            }
            return tempRelInstances;
        }
        // Overload used where the direction parameter was not specified. Will perform relationship query in both directions.
        public List<RelationArgs> GetRelationships(IECInstance instance, string relationshipName)
        {
            // All relationships are always loaded, since both directions are needed.
            IECInstance instanceWithRelations = FindAllInformationOnInstance(instance, true);
            //Even when there are no relations, this will return an empty RelationshipInstanceCollection.
            IECRelationshipInstanceCollection relInstances = instanceWithRelations.GetRelationshipInstances();
            List<RelationArgs> tempRelInstances = new List<RelationArgs>();
            foreach (IECRelationshipInstance inst in relInstances)
            {
                if (null == relationshipName || inst.ClassDefinition.Name.Equals(relationshipName))
                {
                    // The else-if means a relationship from the instance to itself is reported
                    // once, as Forward only.
                    if (inst.Source.InstanceId.Equals(instance.InstanceId))
                    {
                        tempRelInstances.Add(new RelationArgs(inst.Target, inst.ClassDefinition.Name, RelatedInstanceDirection.Forward));
                    }
                    else if (inst.Target.InstanceId.Equals(instance.InstanceId))
                    {
                        tempRelInstances.Add(new RelationArgs(inst.Source, inst.ClassDefinition.Name, RelatedInstanceDirection.Backward));
                    }
                }
            }
            return tempRelInstances;
        }

        public void MoveRelationships(string relName, BMECObject objFrom, BMECObject objTo)
        {
            // The change set is reused for both commits and disposed after the try/catch, so it is
            // disposed whether or not a commit throws. Any exception is written to debug output
            // and not rethrown to the caller.
            ChangeSet changeSet = new ChangeSet();
            IECRelationshipClass relClass = null;
            List<IECInstance> targetList = new List<IECInstance>();
            try
            {
                // Every relationship of the given class leaving objFrom is first committed as
                // Deleted, and then a copy from objTo to each old target is committed as Added.
                // Only forward relationships are recreated: the target is always taken as the far
                // end.
                foreach (IECRelationshipInstance item in objFrom.Instance.GetRelationshipInstances())
                {
                    // The match is polymorphic, but relClass records only the class of the first
                    // match. Every recreated relationship is therefore built from that one class,
                    // even when several derived classes matched.
                    if (InstanceDefinedAsClass(item, relName, true)) {
                        changeSet.Add(item, ChangeSetElementState.Deleted);

                        targetList.Add(item.Target);
                        if (null == relClass)
                            relClass = (IECRelationshipClass)item.ClassDefinition;
                    }
                }

                // Deletions are committed on their own before any new relationship is built. The
                // set is cleared so the second commit carries only the new instances.
                if (changeSet.Count > 0)
                    Persistence.CommitChangeSet(changeSet);
                changeSet.Clear();


                // When nothing matched, targetList is empty and this loop never touches relClass,
                // which is still null in that case.
                for (int i = 0; i < targetList.Count; ++i)
                {
                    IECRelationshipInstance newRelationship = (IECRelationshipInstance)relClass.CreateInstance();
                    newRelationship.Source = objTo.Instance;
                    newRelationship.Target = targetList[i];
                    changeSet.Add(newRelationship, ChangeSetElementState.New);
                }

                if (changeSet.Count > 0)
                    Persistence.CommitChangeSet(changeSet);
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.StackTrace);
            }
            ((IDisposable)changeSet).Dispose();
        }

        public void GetOneDirectionalBackwardRelationships(string className)
        {
            string[] idsToSelect = { "123" };
            ECInstanceIdExpression instIdExp = new ECInstanceIdExpression(idsToSelect);
            IECClass[] selectFromClasses = { BMECInstanceManager.Instance.Schema.GetClass(className) };

            // The query selects instances of the named class from the instance manager's schema
            // that match the id expression.
            ECQuery query = new ECQuery(selectFromClasses);

            // enforce that only the instance id will be selected
            query.SelectClause.SelectAllProperties = false;
            query.WhereClause.Add(instIdExp);

            // The extended parameters carry a provider filter built from allowedProviders, and
            // ExecuteQuery receives it together with the query.
            IExtendedParameters options = Bentley.Collections.ExtendedParameters.Create();
            List<string> allowedProviders = new List<string>();
            allowedProviders.Add("Bentley.DgnECPlugin3");
            Bentley.Collections.NamedValueAccessor<ProviderFilter, ProviderFilter>.SetIn(options, new ProviderFilter(true, allowedProviders));

            IDisposable c = ExecuteQuery(query, -1, options);

            if (null != c)
                c.Dispose();
        }
        #endregion static utility methods

        public SelectCriteria CreateSelectCriteriaForClass(IECClass ecClass)
        {
            // The analyzer is created on first use from the instance manager's schema and then
            // cached in _schemaAnalyzer for later calls.
            if (_schemaAnalyzer == null)
            {
                _schemaAnalyzer = new ECSchemaAnalyzer(true, new[] { BMECInstanceManager.Instance.Schema });
            }

            List<RelatedInstanceSelectCriteria> relatedCriteria = new List<RelatedInstanceSelectCriteria>();
            foreach (DirectedRelationship rel in _schemaAnalyzer.GetClassDescriptor(ecClass).DirectedRelationships)
            {
                IECRelationshipConstraintClass[] constraintClasses;
                bool isPolymorphic;
                // The constraint at the far end of the relationship is chosen: the target for a
                // forward relationship, the source for a backward one. Its polymorphic flag then
                // decides whether derived classes are included.
                if (rel.RelatedDirection == RelatedInstanceDirection.Forward)
                {
                    constraintClasses = rel.RelationshipClass.Target.GetClasses();
                    isPolymorphic = rel.RelationshipClass.Target.IsPolymorphic;
                }
                else
                {
                    constraintClasses = rel.RelationshipClass.Source.GetClasses();
                    isPolymorphic = rel.RelationshipClass.Source.IsPolymorphic;
                }

                // One related-instance criterion is added for each class allowed by that
                // constraint. Example: a forward relationship whose target lists two classes adds
                // two criteria, both using the same relationship and direction.
                foreach (IECRelationshipConstraintClass constraintClass in constraintClasses)
                {
                    var specifier = new QueryRelatedClassSpecifier(rel.RelationshipClass, false, rel.RelatedDirection,
                                                                            constraintClass.Class, isPolymorphic);
                    var relCriteria = new RelatedInstanceSelectCriteria(specifier, true);
                    relatedCriteria.Add(relCriteria);
                }
            }

            // When the class takes part in no relationships, a plain SelectCriteria is returned,
            // without related criteria.
            if (relatedCriteria.Count == 0)
                return new SelectCriteria(true);
            else
                return new SelectCriteria(true, relatedCriteria);
        }

        public bool IsRelationshipEmbedding(IECRelationshipClass relClass)
        {
            bool ret = false;
            // Embedding strength is enough by itself. Otherwise, the relationship counts as
            // embedding only if its name exactly matches, case-sensitively, one of the names in
            // _treatRelsAsEmbedded.
            if (relClass.Strength == StrengthType.Embedding)
                return true;

            foreach (string relName in _treatRelsAsEmbedded)
            {
                if (relName.Equals(relClass.Name))
                {
                    ret = true;
                    break;
                }
            }
            return ret;
        }
    }
}
