/*
 * Gathers the IFC property data attached to one entity into named sets of string pairs. It then
 * writes them to ISM objects as custom properties named IFC.<set>.<property>. Import reads in a
 * fixed order: first the property sets of the related type object and that type's own attributes,
 * then the property sets assigned directly to the entity, then the entity's own attributes. A
 * later value for the same set and name replaces an earlier one, so entity-level data overrides
 * type-level data. All gathering finishes before any ISM object is written, and every object
 * passed in gets the same values.
 */
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Structural.Ism.ApiImp;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace Bentley.Structural.Ism.IfcIO
{
    class ImpPropertySets
    {
        ImportSession Session;
        IECInstance IfcEntity;
        /// <summary>
        /// Keyed by property-set name. Entity and type attributes go into sets named after their EC
        /// class.
        /// </summary>
        PropertySets PSets = new PropertySets();
        public ImpPropertySets(ImportSession session, IECInstance ifcEntity)
        {
            Session = session;
            IfcEntity = ifcEntity;
        }

        public void Import(IEnumerable<IsmObject> ismObjects)
        {
            ImportProperties(IfcEntity);
            SetProperties(ismObjects);
        }

        void ImportProperties(IECInstance ifcObj)
        {
            // The same relationship list is filtered twice, first for type relations and then for
            // property relations. This puts type values in place before entity values can
            // overwrite them.
            IEnumerable<IECInstance> ifcRelDefinesByProperties = Session.IfcModel.RefMembers.GetArray(ifcObj, "IfcRelDefinesProperties_RelatedObjects", false);

            ImportDefinesByType(ifcRelDefinesByProperties);
            ImportDefinesByProperties(ifcRelDefinesByProperties);

            PropertySet pset = GetPropertySet(ifcObj.ClassDefinition.Name);
            ImportStaticProperties(pset, ifcObj);
        }

        void ImportDefinesByType(IEnumerable<IECInstance> lstIfcRelDefinesByProperties)
        {
            foreach (IECInstance ifcTypeRel in lstIfcRelDefinesByProperties)
            {
                if (IfcSchema.isa(ifcTypeRel, "IfcRelDefinesByTypeProperties"))
                {
                    ImportDefinesByType(ifcTypeRel);
                }
            }
        }

        void ImportDefinesByType(IECInstance ifcTypeRel)
        {
            IECInstance elemType = Session.IfcModel.RefMembers.GetSingle(ifcTypeRel, "IfcRelDefinesByTypeProperties_RelatingType");
            // A type relation with no relating type adds nothing.
            if (elemType == null)
            {
                return;
            }
            IEnumerable<IECInstance> lstIfcPropSetDef = Session.IfcModel.RefMembers.GetArray(elemType, "IfcTypeObject_HasPropertySets");

            foreach (IECInstance ifcPropSetDef in lstIfcPropSetDef)
            {
                ImportPropSetDef(ifcPropSetDef);
            }

            PropertySet pset = GetPropertySet(elemType.ClassDefinition.Name);
            ImportStaticProperties(pset, elemType);
        }

        void ImportDefinesByProperties(IEnumerable<IECInstance> ifcRelDefinesByProperties)
        {
            foreach (IECInstance ifcPropRel in ifcRelDefinesByProperties)
            {
                if (IfcSchema.isa(ifcPropRel, "IfcRelDefinesByPropertiesProperties"))
                {
                    ImportDefinesByProperties(ifcPropRel);
                }
            }
        }

        void ImportDefinesByProperties(IECInstance ifcPropRel)
        {
            IEnumerable<IECInstance> ifcPropSetDef = Session.IfcModel.RefMembers.GetArray(ifcPropRel, "IfcRelDefinesByPropertiesProperties_RelatingPropertyDefinition");

            foreach (IECInstance ifcPropSetDef1 in ifcPropSetDef)
            {
                ImportPropSetDef(ifcPropSetDef1);
            }
        }

        void ImportPropSetDef(IECInstance ifcPropSetDef)
        {
            // A property set with no Name is stored under the empty key, so several unnamed sets
            // merge into one.
            string psetName = IfcSchema.GetString(ifcPropSetDef["Name"], "");
            PropertySet pset = GetPropertySet(psetName);
            ImportStaticProperties(pset, ifcPropSetDef);
            // Attributes are taken from every property-set definition, but individual properties
            // are read only from IfcPropertySet instances.
            if (IfcSchema.isa(ifcPropSetDef, "IfcPropertySet"))
            {
                IEnumerable<IECInstance> lstIfcProp = Session.IfcModel.RefMembers.GetArray(ifcPropSetDef, "IfcPropertySet_HasProperties");

                foreach (IECInstance prop in lstIfcProp)
                {
                    ImportProperty(pset, prop);
                }
            }
        }

        /// <summary>
        /// Returns the existing set for the name, or creates and registers an empty one. This way
        /// repeated names from the type and the entity share one dictionary.
        /// </summary>
        PropertySet GetPropertySet(string psetName)
        {
            PropertySet pset;
            bool has = PSets.TryGetValue(psetName, out pset);
            if (!has)
            {
                pset = new PropertySet();
                PSets.Add(psetName, pset);
            }
            return pset;
        }

        /// <summary>
        /// Copies every EC property of the instance's class as text. Null values are then dropped
        /// by AddReplace.
        /// </summary>
        void ImportStaticProperties(PropertySet pset, IECInstance inst)
        {
            IECClass def = inst.ClassDefinition;
            foreach (IECProperty p in def)
            {
                string val = IfcSchema.GetString(inst[p.Name]);
                AddReplace(pset, p.Name, val);
            }
        }

        void ImportProperty(PropertySet pset, IECInstance prop)
        {
            string propname = IfcSchema.GetString(prop["Name"], "");
            string propval = ImportPropVal(prop);
            AddReplace(pset, propname, propval);
        }

        void AddReplace(PropertySet pset, string name, string val)
        {
            // Null values are skipped instead of stored, so a missing value never erases one
            // gathered earlier.
            if (val == null)
            {
                return;
            }
            if (pset.ContainsKey(name))
            {
                pset[name] = val;
            }
            else
            {
                pset.Add(name, val);
            }

        }

        /// <summary>
        /// Only IfcPropertySingleValue is converted. Other property kinds are traced and yield
        /// null, which AddReplace ignores.
        /// </summary>
        string ImportPropVal(IECInstance prop)
        {
            if (IfcSchema.isa(prop, "IfcPropertySingleValue"))
            {
                return ImportSingleValue(prop);
            }
            Trace.WriteLine("Unsupported property class " + prop.ClassDefinition.Name);
            return null;
        }

        string ImportSingleValue(IECInstance prop)
        {
            // The nominal value is a separate instance whose Value holds the data. If it is
            // absent, the result is null.
            IECInstance pval = Session.IfcModel.RefMembers.GetSingle(prop, "IfcPropertySingleValue_NominalValue");
            if (pval == null)
            {
                return null;
            }
            return IfcSchema.GetString(pval["Value"]);
        }

        class PropertySet : Dictionary<string, string>
        {
        }

        class PropertySets : Dictionary<string, PropertySet>
        {
        }

        void SetProperties(IEnumerable<IsmObject> ismObjects)
        {
            foreach (IsmObject o in ismObjects)
            {
                SetProperties(o);
            }
        }

        void SetProperties(IsmObject ismObj)
        {
            foreach (KeyValuePair<string, PropertySet> s in PSets)
            {
                foreach (KeyValuePair<string, string> p in s.Value)
                {
                    // For a set "Pset_BeamCommon" with a property "Span", the custom property is
                    // named IFC.Pset_BeamCommon.Span.
                    string propname = string.Format("IFC.{0}.{1}", s.Key, p.Key);
                    ismObj.SetCustomProperty(propname, p.Value);
                }
            }
        }

    }
}
