using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Win32;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;

using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Bentley.ECObjects.Instance;

using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;
using Bentley.DgnPlatformNET.DgnEC;
using Bentley.ECObjects.XML;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.DgnPlatform;
using Bentley.DgnPlatform.Elements;
using Bentley.GeometryNET;
using Bentley.Geometry;

using Bentley.Internal.MstnPlatformNET;
using Bentley.Plant.Utilities;
using Bentley.Interop.MicroStationDGN;
using Bentley.Building.Mechanical.Components;
using OPMCommon;

namespace Bentley.OpenPlant.Modeler.Api
{
    /// <summary>
    /// BMECApi - API class for querying instances from BIM database.
    /// </summary>
    public partial class BMECApi : IDisposable
    {
        #region Public methods

        /// <summary>
        /// Connect two port instances.
        /// </summary>
        /// <param name="source">the first instance to be connected</param>
        /// <param name="target">the second instance to be connected</param>
        /// <returns>true if successfully created</returns>
        public bool ConnectPortInstances(IECInstance source, IECInstance target)
        {
            string newClassName = null;

            // A null on either side returns false without touching the model. Ports with the same
            // InstanceId are rejected before anything is deleted.
            if (null != source && null != target)
            {
                // make sure the two ports are different, no joint for the same port
                if (source.InstanceId == target.InstanceId)
                {
                    return false;
                }

                // delete all existing joint instances
                DeleteJoint(source);
                DeleteJoint(target);

                // determine the class name for the joint to create
                IECPropertyValue sourceEndPreparation = source.GetPropertyValue("END_PREPARATION");
                IECPropertyValue targetEndPreparation = target.GetPropertyValue("END_PREPARATION");
                // If either port lacks an END_PREPARATION property, no joint class can be chosen
                // and the method returns false. The existing joints have already been deleted by
                // this point.
                if (sourceEndPreparation != null && targetEndPreparation != null)
                {
                    Hashtable jointAttributes = new Hashtable();
                    newClassName = "";

                    // Fail only when no joint class is found at all. If GetJointClassName returns
                    // false but still yields a class name, that name is used and the joint is
                    // created.
                    if (!JointValidation.GetJointClassName(sourceEndPreparation.StringValue, targetEndPreparation.StringValue, ref jointAttributes, ref newClassName, true) && newClassName == "")
                    {
                        return false;
                    }

                    // 1. create a joint instance
                    IECInstance jointInstance = BMECInstanceManager.Instance.CreateECInstance("JOINT");
                    jointInstance["TYPE"].StringValue = newClassName;

                    jointInstance.InstanceId = "mechanical";

                    ChangeSet changeSet = new ChangeSet();
                    // The port GUIDs are written only when the joint class defines PORT1_GUID.
                    // PORT2_GUID is then assumed to exist alongside it.
                    IECPropertyValue value = jointInstance.FindPropertyValue("PORT1_GUID", true, false, false);
                    if (null != value)
                    {
                        value.StringValue = source["GUID"].StringValue;
                        value = jointInstance.FindPropertyValue("PORT2_GUID", true, false, false);
                        value.StringValue = target["GUID"].StringValue;
                    }

                    // The joint and both relationships go into one change set. They are persisted
                    // together by the single commit below.
                    changeSet.Add(jointInstance, ChangeSetElementState.New);

                    // 2. relate the first port instance to joint instance
                    // relate the instances
                    // NOTE: If we don't set the RelationshipInstanceId's, then downstream code, such as 
                    //       when we are creating changesets, then one of the file .GetPersistedIdFromSourceId
                    //       calls will get a null pointer exception
                    RelationshipInstance ri1 = new RelationshipInstance(source, jointInstance, BMECInstanceManager.Instance.Schema.GetClass("PORT_HAS_JOINT"));
                    ri1.RelationshipInstanceId = Guid.NewGuid().ToString();
                    ri1.InstanceId = "mechanical";
                    // The relationship is also added to the port's in-memory relationship list.
                    // Code reading the port before a reload then already sees the joint.
                    source.GetRelationshipInstances().Add(ri1);
                    changeSet.Add(ri1, ChangeSetElementState.New);

                    // 3. relate the second port instance to joint instance
                    // relate the instances
                    // NOTE: If we don't set the RelationshipInstanceId's, then downstream code, such as 
                    //       when we are creating changesets, then one of the file .GetPersistedIdFromSourceId
                    //       calls will get a null pointer exception
                    RelationshipInstance ri2 = new RelationshipInstance(target, jointInstance, BMECInstanceManager.Instance.Schema.GetClass("PORT_HAS_JOINT"));
                    ri2.RelationshipInstanceId = Guid.NewGuid().ToString();
                    ri2.InstanceId = "mechanical";
                    target.GetRelationshipInstances().Add(ri2);
                    changeSet.Add(ri2, ChangeSetElementState.New);

                    // Commit must come after all three elements are added. The change set is
                    // disposed only after the commit has used it.
                    Persistence.CommitChangeSet(changeSet);

                    changeSet.Dispose();

                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Create a joint for two compatible ports, using the specification of the first instance.
        /// </summary>
        /// <param name="object1">the first instance</param>
        /// <param name="object2">the second instance</param>
        /// <param name="point">the joint location</param>
        /// <param name="bShowSpecDialog">whether to show the specification dialog</param>
        public void CreateJointForCompatiblePorts(IECInstance object1, IECInstance object2, DPoint3d point, bool bShowSpecDialog)
        {
            // The specification is read from the first instance only; object2's specification is
            // never consulted. object1 must not be null and must have a SPECIFICATION property.
            string spec1 = object1["SPECIFICATION"].StringValue;
            this.CreateJointForCompatiblePorts(object1, object2, point, spec1, bShowSpecDialog);
        }

        /// <summary>
        /// Create a joint for two compatible ports, using the specification of the first instance.
        /// </summary>
        /// <param name="object1">the first instance</param>
        /// <param name="object2">the second instance</param>
        /// <param name="point">the joint location</param>
        public void CreateJointForCompatiblePorts(IECInstance object1, IECInstance object2, DPoint3d point)
        {
            string spec1 = object1["SPECIFICATION"].StringValue;
            this.CreateJointForCompatiblePorts(object1, object2, point, spec1, false);
        }

        /// <summary>
        /// Find the branch port (port sequence number above 2) connected to one of the ports of the instance.
        /// </summary>
        /// <param name="takeOffInstance">the take-off instance</param>
        /// <returns>the connected branch port or null</returns>
        public IECInstance FindConnectedBranchPort(IECInstance takeOffInstance)
        {
            IECInstance branchPort = null;
            IECInstance connectedPort;
            // Which relationship links a component to its ports depends on the network system of
            // the instance. That is why the relation name comes from NetworkSystemInfo.
            NetworkSystemInfo nsInfo = new NetworkSystemInfo(takeOffInstance);
            RelatedInstanceArgs relArgs = new RelatedInstanceArgs(takeOffInstance, "PORT", nsInfo.ComponentToPortRelation, RelatedInstanceDirection.Forward);
            List<IECInstance> portInstances = this.FindRelatedInstances(relArgs);
            foreach (IECInstance portInstance in portInstances)
            {
                connectedPort = this.FindConnectedPort(portInstance);

                if (null != connectedPort)
                {
                    IECPropertyValue portSeqNumValue = connectedPort.GetPropertyValue("PORT_SEQUENCE_NUMBER");
                    if (null != portSeqNumValue)
                    {
                        // Port sequence numbers 1 and 2 are treated as the run ports. Anything
                        // above 2 counts as a branch.
                        if (portSeqNumValue.IntValue > 2)
                        {
                            branchPort = connectedPort;

                        }
                    }
                }

                // The search stops at the first port whose connected port is a branch port. With
                // several branch connections, the first port in query order wins.
                if (null != branchPort)
                {
                    break;
                }
            }
            // The port list is cleared and the helper objects are disposed only if they implement
            // IDisposable. The returned branch port stays usable.
            portInstances.Clear();

            IDisposable disposable = relArgs as IDisposable;
            if (null != disposable)
            {
                disposable.Dispose();
            }
            disposable = nsInfo as IDisposable;
            if (null != disposable)
            {
                disposable.Dispose();
            }
            return branchPort;
        }

        /// <summary>
        /// FindConnectedPort
        /// </summary>
        /// <param name="instance">the port instance</param>
        /// <returns>the other connected port if existing</returns>
        public IECInstance FindConnectedPort(IECInstance instance)
        {
            IECInstance connectedPortInstance = null;
            if (null == instance)
            {
                return connectedPortInstance;
            }

            // A port reaches its partner in two steps: forward to its JOINT, then backward from
            // the joint to every PORT on it. The partner is any port on the joint other than the
            // queried one.
            RelatedInstanceArgs joinArgs = new RelatedInstanceArgs(instance, "JOINT", "PORT_HAS_JOINT", RelatedInstanceDirection.Forward);
            List<IECInstance> jointInstances = this.FindRelatedInstances(joinArgs);
            connectedPortInstance = null;
            foreach (IECInstance iecInstance in jointInstances)
            {
                RelatedInstanceArgs portArgs = new RelatedInstanceArgs(iecInstance, "PORT", "PORT_HAS_JOINT", RelatedInstanceDirection.Backward);
                List<IECInstance> portInstances = this.FindRelatedInstances(portArgs);
                foreach (IECInstance portInstance in portInstances)
                {
                    // Ports are compared by InstanceId, not by reference. The same port loaded
                    // twice is still recognised as itself.
                    if (portInstance.InstanceId != instance.InstanceId)
                    {
                        connectedPortInstance = portInstance;
                        break;
                    }
                }
                // The first joint that yields a different port ends the search. A port with no
                // joint, or with a joint holding only itself, gives null.
                if (null != connectedPortInstance)
                {
                    break;
                }
            }
            return connectedPortInstance;
        }

        /// <summary>
        /// GetConnectedPortInstance - return a port's related port instance.
        /// </summary>
        /// <param name="portInstance">a port of a component instance</param>
        /// <returns>the port's related port instance or null if not exist</returns>
        public IECInstance GetConnectedPortInstance(IECInstance portInstance)
        {
            IECInstance connectedPortInstance = null;
            if (null == portInstance)
            {
                return connectedPortInstance;
            }

            IECInstance jointInstance = this.GetRelatedJointForPort(portInstance);
            if (null == jointInstance)
            {
                return connectedPortInstance;
            }

            // This variant uses the joint helpers rather than a related-instance query. It returns
            // null when there is no joint, or when the joint has no port besides this one.
            List<IECInstance> portInstances = this.GetRelatedPortsForJoint(jointInstance) as List<IECInstance>;
            connectedPortInstance = null;
            foreach (IECInstance portInstance1 in portInstances)
            {
                if (portInstance1.InstanceId != portInstance.InstanceId)
                {
                    connectedPortInstance = portInstance1;
                    break;
                }
            }
            return connectedPortInstance;
        }

        /// <summary>
        /// GetConnectedPortInstance - return a port's related port instance.
        /// </summary>
        /// <param name="port">a port of a component instance</param>
        /// <returns>the port's related port instance or null if not exist</returns>
        public IECInstance GetConnectedPortInstance(Port port)
        {
            // port must not be null; only its Instance is passed on.
            return this.GetConnectedPortInstance(port.Instance);
        }

        /// <summary>
        /// GetPorts - get mdlPorts for an instance
        /// </summary>
        /// <param name="instance">the component instance</param>
        /// <returns>the ports of the instance</returns>
        public unsafe List<Port> GetPorts(IECInstance instance)
        {
            List<Port> ports = new List<Port>();
            ElementRefBase* m_elementRef = null;
            Bentley.DgnPlatform.DgnModelRef* m_model = null;
            string m_elementId = null;

            if (null == instance)
            {
                return ports;
            }

            // The element reference and model come from the instance. The Ports are read from the
            // element, not from the EC data.
            Instance.GetElementRefInfo(out m_model, out m_elementRef, out m_elementId, instance);

            EditElementHandle* editElementHandle = MdlInterop.NewEditElementHandle(m_elementRef, m_model);
            BMECObject mdlInstance = new BMECObject(editElementHandle);
            // Ports are returned in index order from 0 to Count - 1. An instance with no ports
            // gives an empty list, and so does a null instance.
            for (int index = 0; index < mdlInstance.Ports.Count; index++)
            {
                Port port = mdlInstance.GetNthPort(index);
                ports.Add(port);
            }

            // The handle is disposed after the loop. The Port objects already collected are
            // returned to the caller.
            MdlInterop.FreeEditElementHandle(editElementHandle);
            
            return ports;
        }

        /// <summary>
        /// TransferPortConnection
        /// </summary>
        /// <param name="source">the common connected port of all old mdlInstances</param>
        /// <param name="target">the common connected new new port of all copied mdlInstances</param>
        public void TransferPortConnection(Port source, Port target)
        {
            if (null != source && null != target)
            {
                IECInstance sourceJointInstance = this.GetRelatedJointForPort(source.Instance);

                if (null != sourceJointInstance)
                {
                    IECInstance connectedPortInstance = this.GetConnectedPortInstance(source.Instance);
                    if (null != connectedPortInstance)
                    {
                        // get our Gaskets and Bolts.
                        ECInstanceList sealAndFasteners = this.GetSealAndFastenersForJoint(sourceJointInstance);
                        List<BMECObject> bmecObjects = new List<BMECObject>();
                        IECInstance sheetInstance = null;

                        // The ISO sheet is taken from the first seal or fastener only. All
                        // recreated items are later put on that same sheet. With no seals or
                        // fasteners it stays null.
                        if (sealAndFasteners.Count > 0)
                        {
                            sheetInstance = this.GetRelatedISOSheetForComponent(sealAndFasteners[0]);
                        }

                        BMECObject mdlSealsAndFasteners;
                        foreach (IECInstance sealsAndFasteners in sealAndFasteners)
                        {
                            mdlSealsAndFasteners = new BMECObject();
                            // Each seal or fastener is copied into a fresh BMECObject. The copy
                            // outlives the deletion of the old joint and can be created again
                            // under the new one.
                            mdlSealsAndFasteners.Copy(this.CreateBMECObjectForInstance(sealsAndFasteners));
                            bmecObjects.Add(mdlSealsAndFasteners);
                        }

                        // The old connection must be removed before connecting.
                        // ConnectPortInstances deletes joints only on the two ports it is given,
                        // not on source.
                        this.DeleteJoint(source);

                        // The target port is joined to the port that was connected to source. The
                        // joint type is chosen again from their END_PREPARATION values.
                        this.ConnectPortInstances(target.Instance, connectedPortInstance);

                        IECInstance targetJointInstance = this.GetRelatedJointForPort(target.Instance);
                        // If no joint came out of the new connection, the copied seals and
                        // fasteners are not created. They are lost with the old joint.
                        if (null != targetJointInstance)
                        {
                            // create our gaskets and bolts
                            foreach (BMECObject bmecObject in bmecObjects)
                            {
                                bmecObject.Create();
                                this.AssociateComponentWithISOSheet(bmecObject.Instance, sheetInstance);

                                // Commit the created seal or fastener
                                if (bmecObject.ElementType == BMdElementType.Seal)
                                {
                                    this.AddSealToJoint(targetJointInstance, bmecObject.Instance);
                                }
                                else if (bmecObject.ElementType == BMdElementType.Fastener)
                                {
                                    this.AddFastenerToJoint(targetJointInstance, bmecObject.Instance);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Set a range of elements' symbology by the specified NamedExpressionName and bmECObject.
        /// </summary>
        /// <param name="graphics">The element list to set symbology for.</param>
        /// <param name="startPos">The index of the first element to set.</param>
        /// <param name="endPos">The index after the last element to set, or -1 for the end of the list.</param>
        /// <param name="NamedExpressionName">Name of the OPM_SymbologyKeyWord NamedExpression.</param>
        /// <param name="bmECObject">The bmECObject instance to pass in to the NamedExpression</param>
        public static void SetElementListSymbology(List<ElementHolder> graphics, int startPos, int endPos, string NamedExpressionName, object bmECObject)
        {
            // The symbol provider is registered before any expression is evaluated. Expressions
            // that use OpenPlant symbols depend on it.
            OpenPlantSymbolProvider.AddOpenPlantSymbolProvider();
            if (!string.IsNullOrEmpty(NamedExpressionName) && graphics.Count > 0)
            {
                NamedExpression namedExpression = NamedExpressionManager.GetExpressionByName(NamedExpressionName);
                if (null != namedExpression)
                {
                    try
                    {
                        // The expression result is cast to string, so a non-string result throws.
                        // It is logged to debug output and rethrown to the caller.
                        string symbology = (string)NamedExpressionManager.EvaluateExpression(namedExpression.Expression, bmECObject, namedExpression.RequiredSymbolSets);
                        // A null or empty result from the expression leaves every element
                        // unchanged.
                        if (!string.IsNullOrEmpty(symbology))
                        {
                            // An endPos of -1, or one past the list, is clamped to the list size.
                            // With 5 elements and endPos -1, indexes startPos through 4 are set.
                            // startPos is used as given.
                            if (endPos > graphics.Count || -1 == endPos)
                            {
                                endPos = graphics.Count;
                            }
                            for (int index = startPos; index < endPos; index++)
                            {
                                graphics[index].SetElementSymbology(symbology, "");
                            }
                        }
                    }
                    catch (System.Exception exc)
                    {
                        System.Diagnostics.Debug.WriteLine(exc.Message);
                        System.Diagnostics.Debug.WriteLine(exc.StackTrace);
                        // throw without an argument keeps the original stack trace for the caller.
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Set an element's symbology by the specified NamedExpressionName and bmECObject.
        /// </summary>
        /// <param name="element">The element to set the symbology for</param>
        /// <param name="NamedExpressionName">Name of the OPM_SymbologyKeyWord NamedExpression.</param>
        /// <param name="bmECObject">The bmECObject instance to pass in to the NamedExpression</param>
        public static void SetElementSymbology(ElementHolder element, string NamedExpressionName, object bmECObject)
        {
            OpenPlantSymbolProvider.AddOpenPlantSymbolProvider();
            // A null element, or an empty or null expression name, does nothing. So does an
            // expression name that is not found.
            if (!string.IsNullOrEmpty(NamedExpressionName) && null != element)
            {
                NamedExpression namedExpression = NamedExpressionManager.GetExpressionByName(NamedExpressionName);
                if (null != namedExpression)
                {
                    try
                    {
                        string symbology = (string)NamedExpressionManager.EvaluateExpression(namedExpression.Expression, bmECObject, namedExpression.RequiredSymbolSets);
                        if (!string.IsNullOrEmpty(symbology))
                        {
                            element.SetElementSymbology(symbology, "");
                        }
                    }
                    catch (System.Exception exc)
                    {
                        System.Diagnostics.Debug.WriteLine(exc.Message);
                        System.Diagnostics.Debug.WriteLine(exc.StackTrace);
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Evaluate and return the element symbology string based on the specified NamedExpressionName and bmECObject.
        /// </summary>
        /// <param name="NamedExpressionName">Name of the OPM_SymbologyKeyWord NamedExpression.</param>
        /// <param name="bmECObject">The bmECObject instance to pass in to the NamedExpression</param>
        /// <returns>the symbology string, or null if none</returns>
        public static string GetElementSymbologyString(string NamedExpressionName, object bmECObject)
        {
            string symbology = null;

            OpenPlantSymbolProvider.AddOpenPlantSymbolProvider();
            // Returns null for a missing name or an unknown expression. The expression's result
            // may also be null or empty.
            if (string.IsNullOrEmpty(NamedExpressionName))
            {
                return symbology;
            }
            NamedExpression namedExpression = NamedExpressionManager.GetExpressionByName(NamedExpressionName);
            if (null != namedExpression)
            {
                try
                {
                    symbology = (string)NamedExpressionManager.EvaluateExpression(namedExpression.Expression, bmECObject, namedExpression.RequiredSymbolSets);
                }
                catch (System.Exception exc)
                {
                    System.Diagnostics.Debug.WriteLine(exc.Message);
                    System.Diagnostics.Debug.WriteLine(exc.StackTrace);
                    throw;
                }
            }
            return symbology;
        }

        /// <summary>
        /// Get instance's building mechanical element type
        /// </summary>
        /// <param name="instance">the ECInstance</param>
        /// <returns>the element type in building mechanical</returns>
        public BMdElementType GetElementType(IECInstance instance)
        {
            BMdElementType bmdElemType = BMdElementType.kUnknown;

            if (null == instance)
            {
                return BMdElementType.kUnknown;
            }

            // Order matters: the first matching class wins. A class matching several checks gets
            // the type of the earliest one, so specific classes must stay ahead of any later class
            // they derive from.
            if (this.InstanceDefinedAsClass(instance, "NOTE", true))
            {
                bmdElemType = BMdElementType.BMdTextNote;
            }
            else if (this.InstanceDefinedAsClass(instance, "HVAC_FLEXIBLE_DUCT", false))
            {
                bmdElemType = BMdElementType.BMdHVAC_FlexibleDuct;
            }
            else if (this.InstanceDefinedAsClass(instance, "PIPE_NIPPLE", false))
            {
                bmdElemType = BMdElementType.Component;
            }
            else if (this.InstanceDefinedAsClass(instance, "PIPE", true) || this.InstanceDefinedAsClass(instance, "TRAY_STRAIGHT", true) || this.InstanceDefinedAsClass(instance, "HVAC_DUCT", true))
            {
                bmdElemType = BMdElementType.BMdPipeSegment;
            }
            else if (this.InstanceDefinedAsClass(instance, "TAP_CONNECTION", true))
            {
                bmdElemType = BMdElementType.Tap;
            }
            else if (this.InstanceDefinedAsClass(instance, "FLUID_REGULATOR", true) || this.InstanceDefinedAsClass(instance, "CONTROL_VALVE", true))
            {
                bmdElemType = BMdElementType.Valve;
            }
            else if (this.InstanceDefinedAsClass(instance, "NOZZLE", true))
            {
                bmdElemType = BMdElementType.BMdNozzle;
            }
            else if (this.InstanceDefinedAsClass(instance, "EQUIPMENT_DATUM", true))
            {
                bmdElemType = BMdElementType.BMdEquipDatum;
            }
            else if (this.InstanceDefinedAsClass(instance, "EQUIPMENT", true))
            {
                bmdElemType = BMdElementType.BMdEquipmentType;
            }
            else if (this.InstanceDefinedAsClass(instance, "SEAL", true))
            {
                bmdElemType = BMdElementType.Seal;
            }
            else if (this.InstanceDefinedAsClass(instance, "FASTENER", true))
            {
                bmdElemType = BMdElementType.Fastener;
            }
            else if (this.InstanceDefinedAsClass(instance, "VALVE_OPERATING_DEVICE", true))
            {
                bmdElemType = BMdElementType.BMdValveOperatingDevice;
            }
            else if (this.InstanceDefinedAsClass(instance, "OLET", true))
            {
                bmdElemType = BMdElementType.BMdBranchOulet;
            }
            else if (this.InstanceDefinedAsClass(instance, "SUPPORT", true))
            {
                bmdElemType = BMdElementType.BMdSupport;
            }
            else if (this.InstanceDefinedAsClass(instance, "LAP_JOINT_FLANGE", true))
            {
                bmdElemType = BMdElementType.BMdFitting;
            }
            else if (this.InstanceDefinedAsClass(instance, "HVAC_GRILLE", true))
            {
                bmdElemType = BMdElementType.BMdHVAC_Grille;
            }
            else if (this.InstanceDefinedAsClass(instance, "SUPPLY_GRILLE_DIFFUSER", true))
            {
                bmdElemType = BMdElementType.BMdHVAC_SupplyDiffuser;
            }
            else if (this.InstanceDefinedAsClass(instance, "DEVICE", true))
            {
                bmdElemType = BMdElementType.Component;
            }
            else if (this.IsGraphicalAreaInstance(instance))
            {
                bmdElemType = BMdElementType.GraphicalArea;
            }
            else if (this.InstanceDefinedAsClass(instance, "PIPING_NETWORK_SYSTEM", true) || this.InstanceDefinedAsClass(instance, "PIPING_NETWORK_SEGMENT", true) || this.InstanceDefinedAsClass(instance, "ISO_SHEET", true) || this.InstanceDefinedAsClass(instance, "JOINT", true))
            {
                bmdElemType = BMdElementType.NetworkComponent;
            }
            // An instance matching none of the checks returns kUnknown.
            return bmdElemType;
        }

        /// <summary>
        /// FindAllInformationOnInstance - with the maximal depth and filter for property
        /// </summary>
        /// <param name="instance">the knowing instance</param>
        /// <param name="depth">the depth to link</param>
        /// <param name="propertyFilter">the filter about properties to select</param>
        /// <returns>the new instance</returns>
        public IECInstance FindAllInformationOnInstance(IECInstance instance, int depth, IECDeserializationFilter propertyFilter)
        {
            if (null == instance)
            {
                return null;
            }

            IECInstance foundInstance = instance;

            try
            {
                // Only instances with a persistent id are queried. Any other instance is returned
                // unchanged.
                if (IsPersistentId(instance.InstanceId))
                {
                    Bentley.Collections.IExtendedParameters extendedParameters = Bentley.Collections.ExtendedParameters.Create();
                    List<string> providerNames = new List<string>();
                    // The provider filter limits the query to the Bentley.DgnECPlugin3 provider.
                    providerNames.Add("Bentley.DgnECPlugin3");
                    Bentley.Collections.NamedValueAccessor<ProviderFilter, ProviderFilter>.SetIn(extendedParameters, new ProviderFilter(true, providerNames));

                    if (null != propertyFilter)
                    {
                        extendedParameters.Add("PROPERTY_FILTER", propertyFilter);
                    }

                    ECQuery query = null;
                    // The query cache is used when BMECSettings.ECQueryCaching is false. When it
                    // is true, a new query is built on every call.
                    if (!BMECSettings.ECQueryCaching)
                    {
                        // The cache key is the class name followed by the depth. For example,
                        // class PIPE at depth 1 gives "PIPE1". One cached query is shared by all
                        // instances of that class at that depth.
                        string key = instance.ClassDefinition.Name + depth.ToString();
                        if (this._queryCache.ContainsKey(key))
                        {
                            query = _queryCache[key];
                            // A cached query keeps its select clause and related-instance depth.
                            // Only its where clause is replaced, so it targets this instance's id.
                            WhereCriteria ecExp = QueryHelper.CreateQueryForInstanceId(instance.ClassDefinition, instance.InstanceId, true).WhereClause;
                            query.WhereClause = ecExp;
                        }
                        else
                        {
                            query = QueryHelper.CreateQueryForInstanceId(instance.ClassDefinition, instance.InstanceId, true);
                            QueryHelper.SelectAllRelatedInstances(query, true, depth);
                            this._queryCache.Add(key, query);
                        }
                    }
                    else
                    {
                        query = QueryHelper.CreateQueryForInstanceId(instance.ClassDefinition, instance.InstanceId, true);
                        QueryHelper.SelectAllRelatedInstances(query, true, depth);
                    }
                    using (QueryResults queryResults = ExecuteQuery(Connection, query, -1, extendedParameters))
                    {
                        // Only the first result is used. An empty result sets foundInstance to
                        // null, and the finally block then restores the input.
                        if ((queryResults != null) && (queryResults.Count > 0))
                        {
                            foundInstance = queryResults.GetElement(0) as IECInstance;
                        }
                        else
                        {
                            foundInstance = null;
                        }
                    }
                }
            }
            catch (System.Exception exc)
            {
                // Errors are reported to the message center at Info priority and then rethrown.
                SendToMessageCenter(Bentley.DgnPlatform.OutputMessagePriority.Info, exc.Message);
                SendToMessageCenter(Bentley.DgnPlatform.OutputMessagePriority.Info, exc.StackTrace);
                throw;
            }
            finally
            {
                // The finally block guarantees a non-null return: when the query finds nothing,
                // the original instance is returned. It also runs before an exception is rethrown.
                if (null == foundInstance)
                {
                    foundInstance = instance;
                }
            }
            return foundInstance;
        }

        /// <summary>
        /// FindAllInformationOnInstance - with the maximal depth
        /// </summary>
        /// <param name="instance">the knowing instance</param>
        /// <param name="depth">the depth to link</param>
        /// <returns>the new instance</returns>
        public IECInstance FindAllInformationOnInstance(IECInstance instance, int depth)
        {
            return this.FindAllInformationOnInstance(instance, depth, null);
        }

        /// <summary>
        /// FindAllInformationOnInstance - load the instance with its related information.
        /// </summary>
        /// <param name="instance">the instance to do the update</param>
        /// <param name="bLoadRightAway">load right away with all related information; otherwise depth 1 is used.</param>
        /// <returns>the found instance</returns>
        public IECInstance FindAllInformationOnInstance(IECInstance instance, bool bLoadRightAway)
        {
            if (bLoadRightAway)
            {
                return this.FindAllInformationOnInstanceNew(instance);
            }
            else
            {
                // Without loading right away, depth 1 is used: only directly related instances are
                // loaded.
                return this.FindAllInformationOnInstance(instance, 1, null);
            }
        }

        /// <summary>
        /// FindAllInformationOnInstance - depth defaulted to 1.
        /// </summary>
        /// <param name="instance">the knowing instance</param>
        /// <returns>the new instance</returns>
        public IECInstance FindAllInformationOnInstance(IECInstance instance)
        {
            return this.FindAllInformationOnInstance(instance, 1, null);
        }

        /// <summary>
        /// GetAllRelatedInstance - get all related instances for one instance
        /// </summary>
        /// <param name="instance">the instance</param>
        /// <param name="forward">a flag to indicate find forward or backward</param>
        /// <returns>a list of all related instances</returns>
        public ECInstanceList GetAllRelatedInstance(IECInstance instance, bool forward)
        {
            IECInstance foundInstance = this.FindAllInformationOnInstanceNew(instance);
            IECRelationshipInstance relationshipInstance;
            ECInstanceList relatedInstanceList = new ECInstanceList();
            // The looked-up instance itself is always the first list entry, even when it has no
            // relationships.
            relatedInstanceList.Add(foundInstance);

            using (IEnumerator<IECRelationshipInstance> relationshipInstances = foundInstance.GetRelationshipInstances().GetEnumerator())
            {
                while (relationshipInstances.MoveNext())
                {
                    relationshipInstance = relationshipInstances.Current;
                    if (forward)
                    {
                        // Source and target are compared by reference with the looked-up instance.
                        // Related instances reached in other ways may not match.
                        if (relationshipInstance.Source == foundInstance)
                        {
                            relatedInstanceList.Add(relationshipInstance.Target);
                        }
                    }
                    else
                    {
                        if (relationshipInstance.Target == foundInstance)
                        {
                            relatedInstanceList.Add(relationshipInstance.Source);
                        }
                    }
                }
            }
            return relatedInstanceList;
        }

        /// <summary>
        /// GetAllRelatedInstance - get all related instances with default direction forward
        /// </summary>
        /// <param name="instance">the instance</param>
        /// <returns>a list of all related instances</returns>
        public ECInstanceList GetAllRelatedInstance(IECInstance instance)
        {
            return this.GetAllRelatedInstance(instance, true);
        }

        #region Methods that are Used to Stands In For OPMPersistence
        /// <summary>
        /// GetJointInstances - get the joint instances for the port
        /// </summary>
        /// <param name="instance">the network component</param>
        /// <param name="portIndex">the index of port</param>
        /// <returns>the connected Joint instances</returns>
        public ECInstanceList GetJointInstances(IECInstance instance, int portIndex)
        {
            ECInstanceList joints = new ECInstanceList();
            NetworkSystemInfo systemInfo = new NetworkSystemInfo(instance);
            // When several ports have the same sequence number, the joints of the last matching
            // one win. With no match, the list stays empty.
            List<IECInstance> portInstances = this.GetRelatedInstances(instance, systemInfo.ComponentToPortRelation, true, true);
            foreach (IECInstance port in portInstances)
            {
                // Every port must have PORT_SEQUENCE_NUMBER; the indexer is used without a null
                // check.
                if (port["PORT_SEQUENCE_NUMBER"].IntValue == portIndex)
                {
                    joints = this.GetRelatedInstances(port, "PORT_HAS_JOINT", true, true);
                }
            }

            IDisposable disposable = systemInfo as IDisposable;
            if (null != disposable)
            {
                disposable.Dispose();
            }
            return joints;
        }

        #endregion

        /// <summary>
        /// FindInstances
        /// </summary>
        /// <param name="connection">the repository connection</param>
        /// <param name="classType">the class name to search</param>
        /// <param name="propertyName">the property to compare</param>
        /// <param name="propertyValue">the value the property must equal</param>
        /// <param name="isPolyMorphic">whether derived classes are searched too</param>
        /// <returns>the found instances</returns>
        public ECInstanceList FindInstances(RepositoryConnection connection, string classType, string propertyName, string propertyValue, bool isPolyMorphic)
        {
            ECInstanceList instances = new ECInstanceList();
            IECClass currClass = BMECInstanceManager.Instance.Schema.GetClass(classType);
            // An unknown class or property gives an empty list rather than an error.
            if (null == currClass)
            {
                return instances;
            }

            IECProperty ecProperty = currClass[propertyName];
            if (null == ecProperty)
            {
                return instances;
            }

            // Only exact equality on propertyName is tested. propertyValue is compared as given.
            Expression expression = new Expression(RelationalOperator.EQ, propertyName, propertyValue);

            ECQuery query;

            // A polymorphic search also covers derived classes. Otherwise only currClass itself is
            // searched.
            if (isPolyMorphic)
            {
                query = new ECQuery();
                query.AddSearchClass(currClass, isPolyMorphic);
            }
            else
            {
                query = new ECQuery(new IECClass[1] { currClass });
            }

            query.WhereClause.Add(expression);
            List<IECProperty> selectedProps = new List<IECProperty>();
            selectedProps.Add(ecProperty);
            // Only the compared property is selected. Other properties of the returned instances
            // may not be loaded.
            query.SelectClause.SelectedProperties = selectedProps;

            Bentley.Collections.IExtendedParameters extendedParameters = Bentley.Collections.ExtendedParameters.Create();
            List<string> providerNames = new List<string>();
            providerNames.Add("Bentley.DgnECPlugin3");
            Bentley.Collections.NamedValueAccessor<ProviderFilter, ProviderFilter>.SetIn(extendedParameters, new ProviderFilter(true, providerNames));
            using (QueryResults queryResults = ExecuteQuery(connection, query, -1, extendedParameters))
            {
                for (int index = 0; index < queryResults.Count; index++)
                {
                    IECInstance netComp = queryResults.GetElement(index) as IECInstance;
                    instances.Add(netComp);
                }
            }
            return instances;
        }

        /// <summary>
        /// FindInstances connection and not polymorphic
        /// </summary>
        /// <param name="connection">the repository connection</param>
        /// <param name="classType">the class name to search</param>
        /// <param name="propertyName">the property to compare</param>
        /// <param name="propertyValue">the value the property must equal</param>
        /// <returns>the found instances</returns>
        public ECInstanceList FindInstances(RepositoryConnection connection, string classType, string propertyName, string propertyValue)
        {
            return this.FindInstances(connection, classType, propertyName, propertyValue, false);
        }

        /// <summary>
        /// FindInstances - no connection
        /// </summary>
        /// <param name="classType">the class name to search</param>
        /// <param name="propertyName">the property to compare</param>
        /// <param name="propertyValue">the value the property must equal</param>
        /// <returns>the found instances</returns>
        public ECInstanceList FindInstances(string classType, string propertyName, string propertyValue)
        {
            // No connection is passed here, and only exact-class matches are returned.
            return this.FindInstances(null, classType, propertyName, propertyValue, false);
        }

        #endregion
    }
}
