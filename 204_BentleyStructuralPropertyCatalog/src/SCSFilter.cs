/*
 * Describes a catalog filter as a set of name/value units and decides whether catalog types, table
 * property values, shapes and master templates pass it. A unit's Name selects what is tested and
 * its Value gives one allowed value. Units sharing a Name act as alternatives, and a name no unit
 * mentions always passes. The type checks walk every table property of a type and reject it at the
 * first property that fails, so all properties must pass. All comparisons are case-sensitive and
 * culture-invariant.
 */
using System;
using System.Runtime.Serialization;

namespace Bentley.Structural.PropertyCatalog.ServerData
{
    [DataContract]
    public class SCSFilterUnit
    {
        [DataMember]
        public string ID;
        [DataMember]
        public string Name;
        [DataMember]
        public string Value;

        /// <summary>
        /// Other assemblies cannot create units with new.
        /// </summary>
        internal SCSFilterUnit()
        {
        }
    }

    [DataContract]
    public class SCSFilter
    {
        private String _name = String.Empty;
        private bool _exclution;
        /// <summary>
        /// No initializer, so this is null until FilterUnits is assigned; every check below then
        /// throws instead of passing.
        /// </summary>
        private SCSFilterUnit[] _filters;

        #region public properties
        [DataMember]
        public bool Exclution
        {
            get { return _exclution; }
            set { _exclution = value; }
        }

        [DataMember]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        [DataMember]
        public SCSFilterUnit[] FilterUnits
        {
            get { return _filters; }
            set { _filters = value; }
        }
        #endregion

        #region public methods

        /// <summary>
        /// Builds fresh units holding only Name and Value, so the copies' ID stays null, and this
        /// filter's own Name is not copied. f and f.FilterUnits must be non-null.
        /// </summary>
        public void Copy(SCSFilter f)
        {
            _exclution = f.Exclution;
            int unitCounter = 0;

            _filters = new SCSFilterUnit[f.FilterUnits.Length];
            foreach (SCSFilterUnit fu in f.FilterUnits)
            {
                SCSFilterUnit aFilterUnit = new SCSFilterUnit();
                aFilterUnit.Name = fu.Name;
                aFilterUnit.Value = fu.Value;
                _filters[unitCounter] = aFilterUnit;
                unitCounter++;
            }

        }
        #endregion

        /// <summary>
        /// Returns true when no unit has this name, or when some unit with this name also has this
        /// value. Example: units Standard=A, Standard=B, Grade=50; ("Standard","B") gives true,
        /// ("Standard","C") gives false, ("Size","X") gives true because no unit is named Size.
        /// </summary>
        private bool ApplyFilter(string name, string value)
        {
            bool NameFound = false;
            bool valueFound = false;
            
            foreach (SCSFilterUnit f in _filters)
            {
                // Matching names keep the loop going, because a later unit with the same name may
                // carry the wanted value.
                if (String.Compare(f.Name, name, false, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    NameFound = true;
                    if (String.Compare(f.Value, value, false, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    {
                        valueFound = true;
                        break;
                    }
                }
            }

            if (NameFound == false)
            {
                return true;
            }
            else
            {
                return valueFound;
            }
        }

        /// <summary>
        /// Each property's type ID is matched against unit names and the property's own ID against
        /// unit values. An empty filter or a type with no properties yields true.
        /// </summary>
        public bool IsSectionTypeRequired(SCSSectionType secType)
        {
            bool include = true;
            foreach (SCSTableProperty pty in secType.Properties.Values)
            {
                bool isApplied = ApplyFilter(pty.Type.ID, pty.ID);
                if (isApplied == false)
                {
                    include = false;
                    break;
                }
            }
            return include;
        }

        /// <summary>
        /// Same rule as IsSectionTypeRequired, applied to a metal deck type's properties.
        /// </summary>
        public bool IsMetalDeckTypeRequired(CMSSMetalDeckType metType)
        {
            bool include = true;
            foreach (SCSTableProperty pty in metType.Properties.Values)
            {
                bool isApplied = ApplyFilter(pty.Type.ID, pty.ID);
                if (isApplied == false)
                {
                    include = false;
                    break;
                }
            }
            return include;
        }

        /// <summary>
        /// Same rule as IsSectionTypeRequired, applied to a joist type's properties.
        /// </summary>
        public bool IsJoistTypeRequired(CMSSJoistType jstType)
        {
            bool include = true;
            foreach (SCSTableProperty pty in jstType.Properties.Values)
            {
                bool isApplied = ApplyFilter(pty.Type.ID, pty.ID);
                if (isApplied == false)
                {
                    include = false;
                    break;
                }
            }
            return include;
        }

        /// <summary>
        /// Same rule as IsSectionTypeRequired, applied to a material type's properties.
        /// </summary>
        public bool IsMaterialTypeRequired(SCSMaterialType mType)
        {
            bool include = true;
            foreach (SCSTableProperty pty in mType.Properties.Values)
            {
                bool isApplied = ApplyFilter(pty.Type.ID, pty.ID);
                if (isApplied == false)
                {
                    include = false;
                    break;
                }
            }
            return include;
        }

        /// <summary>
        /// Same decision as ApplyFilter for one property/value pair; the early return for an empty
        /// array gives the same true the loop would.
        /// </summary>
        public bool IsTablePropertyValueRequired (String strProperty, String strValue)
        {
            if(_filters.Length == 0)
                return true;

            bool include = false;
            bool bPropertyFound = false;
            foreach (SCSFilterUnit fu in _filters)
            {
                if (String.Compare(fu.Name, strProperty, false, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    bPropertyFound = true;
                    if (String.Compare(fu.Value, strValue, false, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    {
                        include = true;
                        break;
                    }
                }
            }
            if (bPropertyFound == false)
                include = true;
            return include;
        }

        /// <summary>
        /// Tests only units named exactly "Shape"; if none exist, every shape passes.
        /// </summary>
        public bool IsShapeRequired(string strShape)
        {
            if (_filters.Length == 0)
                return true;

            bool include = false;
            bool bPropertyFound = false;
            foreach (SCSFilterUnit fu in _filters)
            {
                if (String.Compare(fu.Name,"Shape", false, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    bPropertyFound = true;
                    if (String.Compare(fu.Value, strShape, false, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    {
                        include = true;
                        break;
                    }
                }
            }
            if (bPropertyFound == false)
                include = true;
            return include;
        }

        /// <summary>
        /// Tests only units named exactly "MetalDeckMasterTemplate"; if none exist, every template
        /// passes.
        /// </summary>
        public bool IsMetalDeckMasterTemplateRequired(string strMetalDeckMasterTemplate)
        {
            if (_filters.Length == 0)
                return true;

            bool include = false;
            bool bTemplateNameFound = false;
            foreach (SCSFilterUnit fu in _filters)
            {
                if (String.Compare(fu.Name, "MetalDeckMasterTemplate", false, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    bTemplateNameFound = true;
                    if (String.Compare(fu.Value, strMetalDeckMasterTemplate, false, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    {
                        include = true;
                        break;
                    }
                }
            }
            if (bTemplateNameFound == false)
                include = true;
            return include;
        }

        /// <summary>
        /// Tests only units named exactly "JoistMasterTemplate"; if none exist, every template
        /// passes.
        /// </summary>
        public bool IsJoistMasterTemplateRequired(string strJoistMasterTemplate)
        {
            if (_filters.Length == 0)
                return true;

            bool include = false;
            bool bTemplateNameFound = false;
            foreach (SCSFilterUnit fu in _filters)
            {
                if (String.Compare(fu.Name, "JoistMasterTemplate", false, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    bTemplateNameFound = true;
                    if (String.Compare(fu.Value, strJoistMasterTemplate, false, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    {
                        include = true;
                        break;
                    }
                }
            }
            if (bTemplateNameFound == false)
                include = true;
            return include;
        }
    }
}
