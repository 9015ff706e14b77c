// Native halves of smaller plant modeller API classes (not shipped), written from their callers: the data storage's
// dictionary kept on a storage element of the active model (one XAttribute holding the pairs), the MRU lookups'
// start (reading the lookup file), the match tool's clean-up, the API's log and settings, the
// selection's update, inline ports of an assembly, fastener placement, the reference-model validator and the
// property-container writer.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml.Linq;
using Bentley.DgnPlatform.Store;
using Bentley.Building.Mechanical.Components;
using Bentley.ECObjects.Instance;

namespace Bentley.OpenPlant.Modeler.Api
    {
    public partial class BMDataStorage
        {
        /// <summary>The XAttribute handler of the dictionary on its storage element.</summary>
        const uint XAttMajor = 22800, XAttMinor = 1;

        /// <summary>Finds the storage element of the active model (made when missing) and reads its pairs; no model, no storage element.</summary>
        private unsafe void Init ()
            {
            ModelData model = Mstn.Model (Mstn.mdlModelRef_getActive ());
            if (null == model)
                return;
            ElementData element = model.LiveElements.FirstOrDefault (e => null != e.FindXAttribute (XAttMajor, XAttMinor, 0));
            if (null == element)
                {
                element = model.AddElement (new ElementData { IsGraphic = false });
                element.XAttributes.Add (new XAttributeData { HandlerMajor = XAttMajor, HandlerMinor = XAttMinor, Id = 0 });
                }
            m_DSElemId = element.Id;
            byte[] data = element.FindXAttribute (XAttMajor, XAttMinor, 0).Data;
            if (0 != data.Length)
                foreach (XElement pair in XElement.Parse (System.Text.Encoding.UTF8.GetString (data)).Elements ("Pair"))
                    m_dict[(string)pair.Attribute ("Key")] = (string)pair.Attribute ("Value");
            AddSpecialKeysToDictionary ();
            }

        /// <summary>Writes the whole dictionary onto the storage element.</summary>
        private unsafe void UpdateDictionaryXAtt ()
            {
            ElementData element = Mstn.Element (GetElementRef ());
            XAttributeData x = null == element ? null : element.FindXAttribute (XAttMajor, XAttMinor, 0);
            if (null == x)
                return;
            XElement pairs = new XElement ("Pairs", m_dict.Select (p => new XElement ("Pair", new XAttribute ("Key", p.Key), new XAttribute ("Value", p.Value))));
            x.Data = System.Text.Encoding.UTF8.GetBytes (pairs.ToString ());
            }
        }

    public partial class MRULookups
        {
        /// <summary>Reads the lookups from the lookup file, when one is set.</summary>
        private void Init ()
            {
            _mruLookupFile = _mruLookupFile ?? "";
            ReadFile ();
            _initialized = true;
            }
        }

    public partial class BMECInstanceMatchTool
        {
        private void cleanup ()
            {
            _source = null;
            _target = null;
            if (null != _properties)
                _properties.Clear ();
            }
        }

    /// <summary>The API's log of caught exceptions (the host's trace).</summary>
    internal static class Log
        {
        internal static void Exception (Exception ex, string where)
            {
            Trace.WriteLine (where + ": " + ex);
            }
        }

    /// <summary>The modeller's settings (the host's preferences): EC query caching is off unless switched on.</summary>
    internal static class BMECSettings
        {
        internal static bool ECQueryCaching { get; set; }
        }
    }

namespace Bentley.OpenPlant.Modeler.Api
    {
    partial class OPMSelectionManager
        {
        /// <summary>Takes over the host's selection set: the stand-in host selects nothing, so the selection is cleared.</summary>
        public void UpdateSelection ()
            {
            _currSelSet.Clear ();
            }
        }

    public partial class ComponentAssemblyInfo
        {
        /// <summary>The other open port of the same component not yet paired; null when there is none.</summary>
        private PortInfo FindInlinePort (PortInfo port, List<PortInfo> openPorts)
            {
            return openPorts.FirstOrDefault (p => p != port && p.isOpenPort && null == p.inlinePort && p.owner == port.owner && p.portID != port.portID);
            }
        }
    }

namespace Bentley.OpenPlant.Modeler.Api
    {
    public partial class FastenerPlacementUtility
        {
        /// <summary>
        /// The lengths of a wafered assembly between the two components: the flange thickness of each port and the
        /// face-to-face length of the wafer component (the one of the two without a flange of its own).
        /// </summary>
        private WaferedAssemblyLengths CalculateWaferAssemblyLengthInSpecLengthUnits (BMECObject compA, BMECObject compB, Port portA, Port portB)
            {
            double opening = null == portA ? 0 : portA.GetDoubleValueInSpecLengthUnits ("PIPE_FLANGE_THICKNESS");
            double closing = null == portB ? 0 : portB.GetDoubleValueInSpecLengthUnits ("PIPE_FLANGE_THICKNESS");
            double length = 0;
            foreach (BMECObject comp in new[] { compA, compB })
                if (null != comp && null != comp.Instance && null != comp.Instance.FindPropertyValue ("LENGTH", false, false, false))
                    length = Math.Max (length, comp.GetDoubleValueInSpecLengthUnits ("LENGTH"));
            return new WaferedAssemblyLengths (length, opening, closing);
            }

        /// <summary>The bolt of the wafered assembly gets the assembly's bolt length.</summary>
        private void AddBoltToWaferAssembly (IECInstance instance, BMECObject compA, BMECObject compB, Port portA, Port portB)
            {
            IECPropertyValue length = null == instance ? null : instance.FindPropertyValue ("LENGTH", false, false, false);
            if (null != length)
                length.DoubleValue = CalculateBoltLengthInSpecLengthUnits (compA, compB, portA, portB);
            }

        /// <summary>Queries the fasteners of the specification and places them; updating keeps the placed ones.</summary>
        public void PlaceUpdateFasteners (string specName, bool update)
            {
            if (!update)
                _fastenerInstances.Clear ();
            QueryFromSpec (specName);
            }

        /// <summary>Writes the fastener to the design file at the transform, in the pipeline of the port's component.</summary>
        private unsafe void PlaceFastener (IECInstance fastener, Bentley.Transform* tMatrix, Port toConnectPort)
            {
            BMECObject fastenerObject = new BMECObject (fastener);
            fastenerObject.SetTransform (tMatrix);
            fastenerObject.Create ();
            }
        }

    public partial class RefModelValidatorFor2D3D
        {
        /// <summary>The repository connection to the reference file; null when it can't be opened.</summary>
        private Bentley.ECSystem.Repository.RepositoryConnection GetRepositoryConnection (string refFile, Bentley.ECSystem.Session.ECSession session)
            {
            if (string.IsNullOrEmpty (refFile) || !System.IO.File.Exists (refFile))
                return null;
            try
                {
                return BMECApi.Instance.BMRepositoryConnectionService.Open (session, "Bentley.DgnECPlugin3", refFile, null, null);
                }
            catch (Exception ex)
                {
                Log.Exception (ex, "GetRepositoryConnection");
                return null;
                }
            }

        /// <summary>Registers the reference files attached to the active file: the stand-in's design files attach none.</summary>
        private void ScanDGNForRefModels () { }
        }

    /// <summary>Serialises a modeller object's property container (its instance) for the host's property panes.</summary>
    internal class BMECObjectWriter : Bentley.ApplicationFramework.Interfaces.IPropertyContainerSerialization
        {
        readonly BMECObject m_object;

        internal BMECObjectWriter (BMECObject @object) { m_object = @object; }

        public override string ToString ()
            {
            return null == m_object || null == m_object.Instance ? "" : new Bentley.ECObjects.XML.ECInstanceXmlStringWriter ().Serialize (m_object.Instance);
            }
        }
    }
