// The native half of BMECApi (its C++/CLI members were not shipped), written from its callers. Components live on
// elements of the design file (the CAD host stand-in's store, see BMECObject.Native.cs): an element holds the
// component's instance and its ports as instance XML, under the persistent ids "elementId:index", and the file holds
// the schemas of those instances in its "ECSchema" table (as the platform's DgnECManager keeps them). What drives the
// host's user interface (key-ins, states, views, selection) is a plain stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Bentley.Building.Mechanical.Components;
using Bentley.DgnPlatform;
using Bentley.DgnPlatform.Store;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Bentley.ECSystem.Repository;
using Bentley.Plant.Utilities;
using GNS = Bentley.GeometryNET;

namespace Bentley.OpenPlant.Modeler.Api
    {
    public unsafe partial class BMECApi
        {
        /// <summary>The design file's table of the schemas of the instances on its elements.</summary>
        internal const string SchemaTable = "ECSchema";

        IntPtr _wcString, _mbString;

        // ---- components on elements

        /// <summary>The modeller object of the instance.</summary>
        public BMECObject CreateBMECObjectForInstance (IECInstance instance)
            {
            return null == instance ? null : new BMECObject (instance);
            }

        /// <summary>Writes the schema of the instance into the file's schema table, once.</summary>
        internal static void StoreSchema (DesignFileData file, IECSchema schema)
            {
            Dictionary<string, string> entry = file.Entry (SchemaTable, schema.Name);
            if (!entry.ContainsKey ("Xml"))
                entry["Xml"] = new ECSchemaXmlStringWriter ().Serialize (schema);
            }

        static IECSchema ReadSchema (DesignFileData file, string schemaName)
            {
            Dictionary<string, Dictionary<string, string>> table;
            Dictionary<string, string> entry;
            string xml;
            if (!file.Tables.TryGetValue (SchemaTable, out table) || !table.TryGetValue (schemaName, out entry) || !entry.TryGetValue ("Xml", out xml))
                return null;
            IECSchema schema = new ECSchemaXmlStringReader (xml).Deserialize ();
            return schema;
            }

        /// <summary>The stored instance at that index of the element, read with the file's schema; null when none.</summary>
        internal static IECInstance ReadInstance (ElementData element, int index)
            {
            if (null == element || index < 0 || index >= element.EcInstances.Count)
                return null;
            string xml = element.EcInstances[index];
            System.Xml.XmlDocument document = new System.Xml.XmlDocument ();
            document.LoadXml (xml);
            string schemaFullName = document.DocumentElement.NamespaceURI;
            string schemaName = schemaFullName.Contains (".") ? schemaFullName.Substring (0, schemaFullName.IndexOf ('.')) : schemaFullName;
            IECSchema schema = ReadSchema (element.Model.File, schemaName);
            if (null == schema)
                return null;
            IECInstance instance = new ECInstanceXmlStringReader (schema, xml).Deserialize ();
            instance.InstanceId = element.Id + ":" + index;
            return instance;
            }

        /// <summary>The component instance on the element (the first instance it holds); null when it holds none.</summary>
        public IECInstance FindInstance (ElementRefBase* elementRef, DgnModelRef* modelRef, RepositoryConnection connection)
            {
            return ReadInstance (Mstn.Element (elementRef), 0);
            }

        /// <summary>The element of a persistent instance id in the model (the active one when none is given); null when not found.</summary>
        static ElementData FindElement (string instanceId, ModelData model, out int index)
            {
            index = -1;
            int colon = null == instanceId ? -1 : instanceId.IndexOf (':');
            ulong id;
            if (colon <= 0 || !ulong.TryParse (instanceId.Substring (0, colon), out id) || !int.TryParse (instanceId.Substring (colon + 1), out index))
                return null;
            if (null == model)
                return null;
            foreach (ModelData m in new[] { model }.Concat (model.File.Models.Where (x => x != model)))
                {
                ElementData e = m.FindElement (id);
                if (null != e)
                    return e;
                }
            return null;
            }

        /// <summary>The model and element that hold the instance of that id, and the name of the model; false when it isn't stored.</summary>
        public bool GetElementRefInfo (out DgnModelRef* modelRef, out ElementRefBase* elementRef, out string modelName, string instanceId)
            {
            int index;
            ElementData e = FindElement (instanceId, Mstn.Model (Mstn.mdlModelRef_getActive ()), out index);
            modelRef = null == e ? null : Mstn.Ref (e.Model);
            elementRef = null == e ? null : Mstn.Ref (e);
            modelName = null == e ? null : e.Model.Name;
            return null != e;
            }

        public bool GetElementRefInfo (out DgnModelRef* modelRef, out ElementRefBase* elementRef, out string modelName, IECInstance instance)
            {
            return GetElementRefInfo (out modelRef, out elementRef, out modelName, null == instance ? null : instance.InstanceId);
            }

        public ElementRefBase* GetElementRef (IECInstance instance)
            {
            DgnModelRef* modelRef;
            ElementRefBase* elementRef;
            string modelName;
            GetElementRefInfo (out modelRef, out elementRef, out modelName, instance);
            return elementRef;
            }

        /// <summary>The component that owns the port: the source of its relationship in memory, else the component stored with it.</summary>
        public IECInstance GetComponentInstance (IECInstance port)
            {
            if (null == port)
                return null;
            foreach (IECRelationshipInstance rel in port.GetRelationshipInstances ())
                if (rel.Target == port && null != rel.Source)
                    return rel.Source;
            int index;
            ElementData e = FindElement (port.InstanceId, Mstn.Model (Mstn.mdlModelRef_getActive ()), out index);
            return 0 < index ? ReadInstance (e, 0) : null;
            }

        /// <summary>True for an instance stored in a model of another file than the active one.</summary>
        public bool IsInstanceFromReferencedModel (IECInstance instance)
            {
            DgnModelRef* modelRef;
            ElementRefBase* elementRef;
            string modelName;
            return GetElementRefInfo (out modelRef, out elementRef, out modelName, instance) && Mstn.mdlModelRef_isReference (modelRef);
            }

        public IECInstance IECInstanceFromElemHandle (long elementHandle)
            {
            EditElementHandle* eh = (EditElementHandle*)elementHandle;
            return FindInstance (MdlInterop.GetElementRef (eh), MdlInterop.GetModelRef (eh));
            }

        /// <summary>The component stored under the instance id that the tag data store keeps for the tag.</summary>
        IECInstance GetFromTagDataStore (string tag)
            {
            int index;
            string instanceId = BMDataStorage.GetInstance ().GetValueForKey (tag);
            return ReadInstance (FindElement (instanceId, Mstn.Model (Mstn.mdlModelRef_getActive ()), out index), index);
            }

        /// <summary>Every component instance stored in the model.</summary>
        internal IECInstance[] GetEverythingFromModel (DgnModelRef* modelRef)
            {
            ModelData model = Mstn.Model (modelRef);
            if (null == model)
                return new IECInstance[0];
            return model.LiveElements.Where (e => 0 != e.EcInstances.Count).Select (e => ReadInstance (e, 0)).Where (i => null != i).ToArray ();
            }

        /// <summary>The instance read again from the file, with what is stored for it.</summary>
        public IECInstance FindAllInformationOnInstanceNew (IECInstance instance)
            {
            int index = -1;
            ElementData e = null == instance ? null : FindElement (instance.InstanceId, Mstn.Model (Mstn.mdlModelRef_getActive ()), out index);
            return null == e ? instance : ReadInstance (e, index) ?? instance;
            }

        /// <summary>The instance with its relationships in memory (the related instances are stored beside it).</summary>
        public IECInstance GetInstanceWithSelectedRelationships (IECInstance instance, string relationshipName, bool forward, bool polymorphic)
            {
            return instance;
            }

        /// <summary>The instances related to the instance through relationships of that name (and, polymorphic, of classes derived from it).</summary>
        public ECInstanceList GetRelatedInstances (IECInstance instance, string relationshipName, string className, bool forward, bool polymorphic, bool loadProperties)
            {
            ECInstanceList list = new ECInstanceList ();
            if (null == instance)
                return list;
            foreach (IECRelationshipInstance rel in instance.GetRelationshipInstances ())
                {
                if (forward ? rel.Source != instance : rel.Target != instance)
                    continue;
                IECClass relClass = rel.ClassDefinition;
                if (null != relationshipName && relClass.Name != relationshipName && !(polymorphic && IsA (relClass, relationshipName)))
                    continue;
                IECInstance related = forward ? rel.Target : rel.Source;
                if (null != className && !IsA (related.ClassDefinition, className))
                    continue;
                list.Add (related);
                }
            return list;
            }

        /// <summary>True when the class is of that name or derives from a class of that name.</summary>
        static bool IsA (IECClass ecClass, string name)
            {
            return ecClass.Name == name || (null != ecClass.BaseClasses && ecClass.BaseClasses.Any (b => IsA (b, name)));
            }

        /// <summary>Copies the values of the source's properties onto the target's properties of the same name.</summary>
        static void CopyInstanceProperties (IECInstance target, IECInstance source)
            {
            if (null == target || null == source)
                return;
            foreach (IECPropertyValue v in source)
                {
                if (null == v || v.IsNull)
                    continue;
                IECPropertyValue t = target.FindPropertyValue (v.Property.Name, false, false, false);
                if (null != t && !t.IsReadOnly)
                    t.NativeValue = v.NativeValue;
                }
            }

        // ---- scans
        public List<BMECObject> ScanObjectsAtPoint (ElementRefBase* knownElement, DgnModelRef* modelRef, Bentley.DPoint3d* pPoint, List<BMdElementType> excludedTypes)
            {
            List<BMECObject> objects = new List<BMECObject> ();
            ModelData model = Mstn.Model (modelRef);
            ElementData known = Mstn.Element (knownElement);
            if (null == model || null == pPoint)
                return objects;
            foreach (ElementData e in model.LiveElements.ToList ())
                {
                if (e == known || 0 == e.EcInstances.Count)
                    continue;
                IECInstance instance = Holds (e, *pPoint) ? ReadInstance (e, 0) : null;
                if (null != instance)
                    objects.Add (new BMECObject (instance));
                }
            return objects;
            }

        public List<BMECObject> ScanObjectsAtPoint (int knownElement, DgnModelRef* modelRef, Bentley.DPoint3d* pPoint, List<BMdElementType> excludedTypes)
            {
            return ScanObjectsAtPoint ((ElementRefBase*)knownElement, modelRef, pPoint, excludedTypes);
            }

        static bool Holds (ElementData e, Bentley.DPoint3d p)
            {
            const double tol = 1e-6;
            double[] r = e.Range;
            return p.x >= r[0] - tol && p.y >= r[1] - tol && p.z >= r[2] - tol && p.x <= r[3] + tol && p.y <= r[4] + tol && p.z <= r[5] + tol;
            }

        /// <summary>The objects at the view point (the host's locate is the same scan of the active model).</summary>
        List<BMECObject> LocateObjects (Bentley.DPoint3d* pHitPoint, Bentley.DPoint3d* pPoint, int view)
            {
            return ScanObjectsAtPoint ((ElementRefBase*)null, Mstn.mdlModelRef_getActive (), null != pHitPoint ? pHitPoint : pPoint, null);
            }

        // ---- the host session
        void KeyInCommand (string keyin) { }
        void mdlState_clear () { Mstn.mdlState_clear (); }
        void mdlState_startDefaultCommand () { Mstn.mdlState_startDefaultCommand (); }
        void mdlSelect_freeAll () { Mstn.mdlSelect_freeAll (); }
        double mdlModelRef_getSubPerMaster (DgnModelRef* modelRef) { return Mstn.mdlModelRef_getSubPerMaster (modelRef); }

        /// <summary>The string as a wide string that stays valid until the next call.</summary>
        char* StringToWc (string value)
            {
            if (IntPtr.Zero != _wcString) Marshal.FreeHGlobal (_wcString);
            _wcString = Marshal.StringToHGlobalUni (value ?? "");
            return (char*)_wcString;
            }

        /// <summary>The string as a multi-byte string that stays valid until the next call.</summary>
        sbyte* StringToMb (string value)
            {
            if (IntPtr.Zero != _mbString) Marshal.FreeHGlobal (_mbString);
            _mbString = Marshal.StringToHGlobalAnsi (value ?? "");
            return (sbyte*)_mbString;
            }

        void ReleaseUnmanagedResources ()
            {
            if (IntPtr.Zero != _wcString) Marshal.FreeHGlobal (_wcString);
            if (IntPtr.Zero != _mbString) Marshal.FreeHGlobal (_mbString);
            _wcString = _mbString = IntPtr.Zero;
            }

        void DisposeManagedResources () { ReleaseManagedResources (); }
        void DisposeUnmanagedResources () { ReleaseUnmanagedResources (); }

        /// <summary>The connection to the active model's repository, for this API.</summary>
        void CreateConnection ()
            {
            _connection = CreateConnection ("Bentley.OpenPlant.Modeler.Api", Session, Bentley.DgnPlatformNET.DgnEC.ReferencedModelScopeOption.All, Bentley.DgnPlatformNET.DgnEC.AllowEditingOption.Yes, Bentley.DgnPlatformNET.DgnEC.DiscoverComponentTypesOption.All);
            }
        }
    }
