// The native half of BMECObject (its C++/CLI members were not shipped), written from its callers: the component's
// instance and its ports are written to an element of the design file (the CAD host stand-in's store) under the
// element's persistent ids "elementId:index", and read back from there. The component's geometry is the plant host's
// (IBMechComponent); the element keeps the component's origin as its range.
using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.Building.Mechanical.Components;
using Bentley.DgnPlatform;
using Bentley.DgnPlatform.Store;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.XML;
using GNS = Bentley.GeometryNET;

namespace Bentley.OpenPlant.Modeler.Api
    {
    public unsafe partial class BMECObject
        {
        /// <summary>The element type that the store gives a plant component's element (a cell).</summary>
        internal const int ComponentElementType = 2;

        /// <summary>The model that holds (or will hold) the component's element.</summary>
        public DgnModelRef* ModelRef { get { return _modelRef; } }

        /// <summary>The component's element, null until it is created.</summary>
        public ElementRefBase* Element { get { return _elementRef; } }

        void PerformInit (IECInstance instance, int numberPropertyValue)
            {
            _modelRef = Mstn.mdlModelRef_getActive ();
            _elementRef = null;
            Init (instance, false, numberPropertyValue);
            }

        /// <summary>The object of the component on the element (its stored instance and ports).</summary>
        void CreateByElementHandle (EditElementHandle* elmHandle)
            {
            _elementRef = MdlInterop.GetElementRef (elmHandle);
            _modelRef = MdlInterop.GetModelRef (elmHandle);
            IECInstance instance = null == _elementRef ? null : BMECApi.Instance.FindInstance (_elementRef, _modelRef);
            Init (instance, false, -1);
            }

        /// <summary>Binds the object to the instance: its ports (the related port instances), its network and its component.</summary>
        void Init (IECInstance instance, bool clearChangeSets, int numberPropertyValue)
            {
            _instance = instance;
            if (null == _ports) _ports = new List<Port> ();
            if (null == _tapPorts) _tapPorts = new List<Port> ();
            if (null == _relationships) _relationships = new List<IECRelationshipInstance> ();
            if (null == _history) _history = new Stack<MarkEntry> ();
            if (null == _changeSet || clearChangeSets) _changeSet = new Bentley.EC.Persistence.ChangeSet ();
            _ports.Clear ();
            _tapPorts.Clear ();
            if (null == _modelRef)
                _modelRef = Mstn.mdlModelRef_getActive ();
            _isReadOnly = null != _modelRef && Mstn.mdlModelRef_isReadOnly (_modelRef);
            if (null == instance)
                return;
            instance.ExtendedDataValueSetter["BMECH_OBJECT"] = this;
            string portRelation = _networkSystemInfo?.ComponentToPortRelation;
            foreach (IECRelationshipInstance rel in instance.GetRelationshipInstances ())
                {
                if (rel.Source != instance || (null != portRelation && portRelation != rel.ClassDefinition.Name))
                    continue;
                Port port = CreatePort (rel.Target);
                if (null == port)
                    continue;
                if (port is TapPort)
                    _tapPorts.Add (port);
                else
                    _ports.Add (port);
                }
            createComponentInstance ();
            }

        /// <summary>The plant host's parametric component of the instance's class: its component classes are not in the stand-in (none).</summary>
        static IBMechComponent GetComponentClassFromInstance (IECInstance instance, ref string placementTool)
            {
            return null;
            }

        void ClearResources ()
            {
            if (_freeNonParametricElement && null != _nonParametricElement)
                MdlInterop.FreeEditElementHandle (_nonParametricElement);
            _nonParametricElement = null;
            _freeNonParametricElement = false;
            }

        /// <summary>
        /// Writes the component to the design file: a new element in the object's model (the active one) the first
        /// time, its stored instance and ports replaced afterwards. Success0, or Error when there is no instance, no
        /// open model, or the file is read-only.
        /// </summary>
        public BMErrorStatus Create ()
            {
            _errorStatus = BMErrorStatus.Error;
            if (null == _instance)
                return _errorStatus;
            if (null == _modelRef)
                _modelRef = Mstn.mdlModelRef_getActive ();
            ModelData model = Mstn.Model (_modelRef);
            if (null == model || model.File.ReadOnly)
                return _errorStatus;
            ElementData element = Mstn.Element (_elementRef);
            if (null == element || element.Deleted)
                {
                element = model.AddElement (new ElementData { Type = ComponentElementType });
                _elementRef = Mstn.Ref (element);
                }
            element.EcInstances.Clear ();
            List<IECInstance> stored = new List<IECInstance> { _instance };
            stored.AddRange (_ports.Concat (_tapPorts).Where (p => null != p.Instance).Select (p => p.Instance));
            for (int i = 0; i < stored.Count; i++)
                stored[i].InstanceId = element.Id + ":" + i;
            ECInstanceXmlStringWriter writer = new ECInstanceXmlStringWriter ();
            foreach (IECInstance instance in stored)
                {
                BMECApi.StoreSchema (model.File, instance.ClassDefinition.Schema);
                element.EcInstances.Add (writer.Serialize (instance));
                }
            GNS.DPoint3d origin = _transform.Translation;
            element.Range = new[] { origin.X, origin.Y, origin.Z, origin.X, origin.Y, origin.Z };
            _isReadOnly = false;
            _errorStatus = BMErrorStatus.Success0;
            return _errorStatus;
            }

        /// <summary>The placement of the component, taken from the native transform.</summary>
        public void SetTransform (Transform* pTransform)
            {
            if (null != pTransform)
                _transform = ComponentHelper.Instance.ConvertFromNativeTransform ((IntPtr)pTransform);
            }

        public void SetTransform (GNS.DTransform3d transform) { _transform = transform; }

        /// <summary>The component is set up again at its transform.</summary>
        void UpdateTransform ()
            {
            if (null != _component)
                _component.Setup ();
            }

        /// <summary>The non-parametric graphics of the component: the plant host draws them; nothing to keep here.</summary>
        void Get3DElementDescr () { }

        /// <summary>The port is connected to the nearest port of another component found at its location, else left open.</summary>
        public void UpdateConnectionAtPort (int portIndex)
            {
            if (portIndex < 0 || portIndex >= _ports.Count)
                return;
            Port port = _ports[portIndex];
            Bentley.DPoint3d location = new Bentley.DPoint3d { x = port.Location.X, y = port.Location.Y, z = port.Location.Z };
            BMECObject other = BMECApi.Instance.ScanObjectsAtPoint (this, &location).FirstOrDefault ();
            Port otherPort = null == other ? null : other.GetPortAtPoint (&location);
            port.ConnectedTo = null == otherPort || null == otherPort.Instance ? "" : otherPort.Instance.InstanceId;
            }

        /// <summary>The connections of every port.</summary>
        public void DiscoverConnections () { UpdateConnections (); }

        public Port GetNthPort (int nth) { return nth >= 0 && nth < _ports.Count ? _ports[nth] : null; }

        /// <summary>The port nearest the point; null for a component without ports.</summary>
        public Port FindClosestPort (Bentley.DPoint3d* pPoint)
            {
            return FindAllClosestPorts (pPoint).FirstOrDefault ();
            }

        public Port FindClosestPort (GNS.DPoint3d* pPoint) { return FindClosestPort ((Bentley.DPoint3d*)pPoint); }

        /// <summary>The ports ordered by their distance from the point, nearest first.</summary>
        public List<Port> FindAllClosestPorts (Bentley.DPoint3d* pPoint)
            {
            GNS.DPoint3d p = null == pPoint ? new GNS.DPoint3d (0, 0, 0) : new GNS.DPoint3d (pPoint->x, pPoint->y, pPoint->z);
            return _ports.OrderBy (port => port.Location.Distance (p)).ToList ();
            }

        public List<Port> FindAllClosestPorts (GNS.DPoint3d* pPoint) { return FindAllClosestPorts ((Bentley.DPoint3d*)pPoint); }

        /// <summary>The port at the point (within the host's tolerance), else null.</summary>
        public Port GetPortAtPoint (Bentley.DPoint3d* pPoint)
            {
            Port port = FindClosestPort (pPoint);
            return null != port && null != pPoint && port.Location.Distance (new GNS.DPoint3d (pPoint->x, pPoint->y, pPoint->z)) < 1e-6 ? port : null;
            }

        /// <summary>The port's outward direction: from the component's origin to the port, as a unit vector.</summary>
        public int GetNthPointDirection (Bentley.DPoint3d* pVector, int nth)
            {
            Port port = GetNthPort (nth);
            if (null == port || null == pVector)
                return (int)BMErrorStatus.Error;
            GNS.DPoint3d o = _transform.Translation, p = port.Location;
            double length = p.Distance (o);
            if (length < 1e-12)
                return (int)BMErrorStatus.Error;
            pVector->x = (p.X - o.X) / length; pVector->y = (p.Y - o.Y) / length; pVector->z = (p.Z - o.Z) / length;
            return 0;
            }

        /// <summary>The port's orientation is the host's component geometry, which the stand-in doesn't keep.</summary>
        public int GetNthPointOrientation (Bentley.DPoint3d* pVector, int nth) { return (int)BMErrorStatus.Error; }

        public BMErrorStatus SetNthPoint (Bentley.DPoint3d* pPoint, int nth)
            {
            Port port = GetNthPort (nth);
            if (null == port || null == pPoint)
                return BMErrorStatus.Error;
            port.Location = new GNS.DPoint3d (pPoint->x, pPoint->y, pPoint->z);
            return BMErrorStatus.Success0;
            }

        /// <summary>The first two ports' locations (a linear component's ends).</summary>
        public int GetLinearPoints (Bentley.DPoint3d* pPnt1, Bentley.DPoint3d* pPnt2)
            {
            if (_ports.Count < 2)
                return (int)BMErrorStatus.Error;
            GNS.DPoint3d a = _ports[0].Location, b = _ports[1].Location;
            pPnt1->x = a.X; pPnt1->y = a.Y; pPnt1->z = a.Z;
            pPnt2->x = b.X; pPnt2->y = b.Y; pPnt2->z = b.Z;
            return 0;
            }

        public BMErrorStatus SetLinearPoints (Bentley.DPoint3d* pPnt1, Bentley.DPoint3d* pPnt2)
            {
            if (_ports.Count < 2)
                return BMErrorStatus.Error;
            SetNthPoint (pPnt1, 0);
            return SetNthPoint (pPnt2, 1);
            }

        public BMErrorStatus SetLinearPoints (GNS.DPoint3d pnt1, GNS.DPoint3d pnt2)
            {
            Bentley.DPoint3d a = new Bentley.DPoint3d { x = pnt1.X, y = pnt1.Y, z = pnt1.Z }, b = new Bentley.DPoint3d { x = pnt2.X, y = pnt2.Y, z = pnt2.Z };
            return SetLinearPoints (&a, &b);
            }
        }
    }
