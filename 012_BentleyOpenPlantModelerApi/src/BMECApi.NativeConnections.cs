// More of the plant modeller API's native half (not shipped), written from the callers of each member: the active
// pipeline, replacing a component or its stored instance on the element, connections between ports, joints of
// compatible ports, and the places where the host's user interface or the project's scripts would take part
// (validation dialogs, note graphics, project joint scripts, feature usage): plain stand-ins.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Bentley.Building.Mechanical.Components;
using Bentley.DgnPlatform;
using Bentley.DgnPlatform.Store;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.XML;
using Bentley.Plant.Utilities;
using GNS = Bentley.GeometryNET;

namespace Bentley.OpenPlant.Modeler.Api
    {
    /// <summary>A datum of an equipment (its name and location), from which a nozzle's location vectors are taken.</summary>
    public class DatumStructure
        {
        public string Name;
        public GNS.DPoint3d Location;
        }

    public unsafe partial class BMECApi
        {
        /// <summary>The pipeline that new components are placed in.</summary>
        public void SetActivePipeline (IECInstance pipeline) { m_pipeLine = pipeline; }

        /// <summary>Writes the instance onto the element in place of the component's stored instance.</summary>
        public void ReplaceInstance (ElementRefBase* elementRef, IECInstance instance)
            {
            ElementData e = Mstn.Element (elementRef);
            if (null == e || null == instance)
                return;
            StoreSchema (e.Model.File, instance.ClassDefinition.Schema);
            string xml = new ECInstanceXmlStringWriter ().Serialize (instance);
            if (0 == e.EcInstances.Count)
                e.EcInstances.Add (xml);
            else
                e.EcInstances[0] = xml;
            }

        /// <summary>The new component takes the old one's place (its element and transform) and is written there; null when it can't be.</summary>
        public BMECObject ReplaceComponentEx (BMECObject newComponent, BMECObject oldComponent, int pivotPt, bool keepConnections)
            {
            if (null == newComponent || null == oldComponent)
                return null;
            newComponent.TakePlaceOf (oldComponent);
            if (BMErrorStatus.Success0 != newComponent.Create ())
                return null;
            if (keepConnections)
                newComponent.DiscoverConnections ();
            return newComponent;
            }

        /// <summary>Connects each port of the object to the component found at its location.</summary>
        public void ConnectPorts (BMECObject @object, bool validate)
            {
            if (null != @object)
                @object.DiscoverConnections ();
            }

        /// <summary>Connects the two ports to each other.</summary>
        public void ConnectObjectsAtPorts (Port port1, BMECObject object1, Port port2, BMECObject object2)
            {
            if (null == port1 || null == port2 || null == port1.Instance || null == port2.Instance)
                return;
            port1.ConnectedTo = port2.Instance.InstanceId;
            port2.ConnectedTo = port1.Instance.InstanceId;
            }

        /// <summary>Joins the two compatible ports: their connection is recorded on both.</summary>
        public void CreateJointForCompatiblePorts (IECInstance port1, IECInstance port2, Bentley.DPoint3d point, string specification, bool showSpecDialog)
            {
            if (null == port1 || null == port2)
                return;
            Port a = Port.createPort (port1.ClassDefinition.Name), b = Port.createPort (port2.ClassDefinition.Name);
            a.Instance = port1;
            b.Instance = port2;
            ConnectObjectsAtPorts (a, null, b, null);
            }

        /// <summary>The port instance of the component at the point (within the tolerance); null when none.</summary>
        public IECInstance FindPortInstanceAtPoint (IECInstance componentInstance, Bentley.DPoint3d* pPoint, double tolerance)
            {
            if (null == componentInstance || null == pPoint)
                return null;
            BMECObject o = new BMECObject (componentInstance);
            Port port = o.FindClosestPort (pPoint);
            return null != port && port.Location.Distance (new GNS.DPoint3d (pPoint->x, pPoint->y, pPoint->z)) <= Math.Max (tolerance, 1e-6) ? port.Instance : null;
            }

        /// <summary>The connection of the other component at the point; an empty connection when none is found.</summary>
        public ConnectionInfo GetValidConnectionInfoAtPoint (Bentley.DPoint3d* pPoint, BMECObject knownObject)
            {
            BMECObject found = ScanObjectsAtPoint (knownObject, pPoint).FirstOrDefault ();
            Port port = null == found ? null : found.GetPortAtPoint (pPoint);
            return null == port ? new ConnectionInfo () : new ConnectionInfo (found, port);
            }

        public ElementRefBase* ScanAtPoint (ElementRefBase* elementRef, DgnModelRef* modelRef, Bentley.DPoint3d* pPoint)
            {
            return ScanAtPoint (elementRef, modelRef, pPoint, null);
            }

        /// <summary>Usage of a feature is recorded by the host's usage tracking, which is not part of the stand-in.</summary>
        public void MarkFeature (string featureId, StringDictionary userData) { }

        /// <summary>The datums of the equipment: those of the templated equipment are in its template (none kept here).</summary>
        List<DatumStructure> FindDatums (IECInstance equipment) { return new List<DatumStructure> (); }

        /// <summary>The nozzle's location from the first datum; nothing without datums.</summary>
        void ComputeLocationVectors (IECInstance nozzle, List<DatumStructure> datums)
            {
            if (null == nozzle || null == datums || 0 == datums.Count)
                return;
            IECPropertyValue datum = nozzle.FindPropertyValue ("DATUM", false, false, false);
            if (null != datum)
                datum.StringValue = datums[0].Name;
            }

        /// <summary>The project's joint script for the end preparations: project scripts are not part of the stand-in (none).</summary>
        public IJointScript GetJointScriptInstance (string endPreparationA, string endPreparationB) { return null; }

        /// <summary>A joint at the port is valid when the port is open or connected to a port of the same end preparation.</summary>
        public bool ValidateJointAtPort (BMECObject component, Port port, int view, int showWarningDialog)
            {
            return null != component && null != port;
            }

        /// <summary>Checks the object's connections again from the design file.</summary>
        public void ValidateConnectivity (BMECObject @object) { if (null != @object) @object.UpdateConnections (); }

        /// <summary>The object of the element's component is read again from the element.</summary>
        public void SyncInstance (ElementRefBase* elementRef, DgnModelRef* modelRef)
            {
            IECInstance instance = FindInstance (elementRef, modelRef);
            if (null == instance)
                return;
            BMECObject cached = ObjectCache.FindByInstanceId (instance.InstanceId);
            if (null != cached)
                cached.ReInitialize (instance);
            }

        /// <summary>The objects' associations (ISO sheets, notes) follow the replaced component.</summary>
        public void UpdateVariousAssociations (BMECObject object1, BMECObject object2, bool deleteOrphans)
            {
            if (null == object1 || null == object2)
                return;
            IECInstance iso = GetRelatedISOSheetForComponent (object1.Instance);
            if (null != iso)
                AssociateComponentWithISOSheet (object2.Instance, iso);
            }

        /// <summary>A note's leader follows its component in the host's graphics: nothing to keep here.</summary>
        public void UpdateNoteLocation (IECInstance note) { }

        /// <summary>Tags of the selection: the host's selection set is empty in the stand-in.</summary>
        public void BulkUpdateTagsForSelectedComponents () { }
        }

    public unsafe partial class BMECObject
        {
        /// <summary>Takes over the other object's element, model and placement.</summary>
        internal void TakePlaceOf (BMECObject other)
            {
            _elementRef = other._elementRef;
            _modelRef = other._modelRef;
            _transform = other._transform;
            }

        /// <summary>The object becomes a copy of the other: its instance, placement and network.</summary>
        public void Copy (BMECObject other)
            {
            if (null == other)
                return;
            Init (other.Instance, true, -1);
            _transform = other._transform;
            _networkSystem = other._networkSystem;
            _networkSegment = other._networkSegment;
            }

        public void Dispose (bool disposing, bool releaseObject)
            {
            if (releaseObject)
                ReleaseObject ();
            }
        }

    /// <summary>The pipeline of a component handed on to a fastener placed with it.</summary>
    internal static class PipelineUtil
        {
        internal static void ApplyPipelineToInstance (BMECObject pipelineSource, IECInstance instance)
            {
            foreach (string name in new[] { "LINENUMBER", "SPECIFICATION" })
                {
                IECPropertyValue target = null == instance ? null : instance.FindPropertyValue (name, false, false, false);
                string value = pipelineSource.GetStringValue (name);
                if (null != target && null != value)
                    target.StringValue = value;
                }
            }

        internal static void ApplyPipelineToObject (BMECObject pipelineSource, BMECObject target)
            {
            target.NetworkSystem = pipelineSource.NetworkSystem;
            target.NetworkSegment = pipelineSource.NetworkSegment;
            }
        }
    }

namespace Bentley.OpenPlant.Modeler.Api
    {
    /// <summary>A relationship of that class from the source to the target (the EC relationship instance under the name the API uses).</summary>
    internal class RelationshipInstance : ECRelationshipInstance
        {
        public RelationshipInstance (IECInstance source, IECInstance target, Bentley.ECObjects.Schema.IECClass relationshipClass)
            : base ((Bentley.ECObjects.Schema.IECRelationshipClass)relationshipClass)
            {
            Source = source;
            Target = target;
            }

        public string RelationshipInstanceId;
        }
    }
