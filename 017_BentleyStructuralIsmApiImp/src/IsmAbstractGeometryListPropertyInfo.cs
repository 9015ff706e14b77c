/*
 * Describes list-valued geometric properties: the stored EC value is a geometry group and the API
 * value is a typed IList of IsmGeometric items. The abstract base marks the property as a list and
 * as a geometric list, and passes construction on to IsmEcPropertyInfo. The generic class adds the
 * geometry type, the coordinate system and the item type. UserUnitConversionFactor and
 * ApiUnitConversionFactor both act as multipliers from EC units. ConvertToInternal and
 * ConvertToApi translate between API lists and EC groups, while the user-string and tree-view
 * methods read the stored group and scale it into user units.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Geometry.Common;
using Bentley.GeometryNET;
using Bentley.Structural.PropertyCatalog;

using Bentley.ECExchange;

namespace Bentley.Structural.Ism.ApiImp {

    internal abstract class IsmAbstractGeometryListPropertyInfo : IsmEcPropertyInfo {

        public override bool IsListProperty {
            get {
                return true;
                }
            }

        public override bool IsGeometricListProperty {
            get {
                return true;
                }
            }

        protected IsmAbstractGeometryListPropertyInfo (string propertyName,
                                                       Api firstApiSupported, 
                                                       Api lastApiSupported, 
                                                       IECClass ecClass,
                                                       Type valueType,
                                                       PropertyEditability editability,
                                                       string dimensionString)
            : base (propertyName,
                    firstApiSupported, 
                    lastApiSupported, 
                    ecClass,
                    valueType,
                    editability,
                    dimensionString) {
            }
        }

    /// <summary>
    /// ListItemType is the element type of the API list and also the cast applied to each converted
    /// member in ConvertToApi, so every member produced for GeometryType must be a ListItemType.
    /// </summary>
    internal class IsmGeometryListPropertyInfo<ListItemType> : IsmAbstractGeometryListPropertyInfo where ListItemType : IsmGeometric {
    
        private readonly PropertyGeometryType m_geometryType;
        private readonly PropertyCoordinateSystem m_coordinateSystem;
        
        public override PropertyGeometryType GeometryType {
            get {
                return m_geometryType;
                }
            }

        public override PropertyCoordinateSystem CoordinateSystem {
            get {
                return m_coordinateSystem;
                }
            }

        public override Type ListItemValueType {
            get {
                return typeof (ListItemType);
                }
            }

        /// <summary>
        /// The value type given to the base is always IList&lt;ListItemType&gt;, taken from the
        /// type argument rather than passed in by the caller.
        /// </summary>
        public IsmGeometryListPropertyInfo (string propertyName,
                                            Api firstApiSupported, 
                                            Api lastApiSupported, 
                                            IECClass ecClass,
                                            PropertyEditability editability,
                                            PropertyGeometryType geometryType,
                                            PropertyCoordinateSystem coordinateSystem,
                                            string dimensionString)
            : base (propertyName,
                    firstApiSupported, 
                    lastApiSupported, 
                    ecClass,
                    typeof (IList<ListItemType>),
                    editability,
                    dimensionString) {

            m_geometryType = geometryType;
            m_coordinateSystem = coordinateSystem;
        }

        /// <summary>
        /// Returns the not-set string for a null value. Otherwise it wraps the stored group, scales
        /// it from EC to user units and writes it as XML; with a user factor of 1000, a stored
        /// coordinate of 2.5 is written as 2500. Scaling is skipped when the factor is exactly 1.0.
        /// </summary>
        protected override string InternalGetUserValueString (IECPropertyValue ecValue, int significantFigures) {

            if (ecValue.IsNull) {
                return IsmTranslation.PropertyNotSetString;
                }

            IGroup geomList = (IGroup) ecValue.NativeValue;
            IsmGeometricList valInEcUnits = new IsmGeometricList (geomList);

            IsmGeometricList val = valInEcUnits;
            if (UserUnitConversionFactor != 1.0) {
                val = val.Scaled (UserUnitConversionFactor);
                }

            string strVal = val.ToXml (significantFigures);
            return strVal;
            }

        /// <summary>
        /// An empty string or the not-set string clears the property. Otherwise the XML is parsed
        /// in user units and multiplied by Api/User to reach API units before SetProperty; with an
        /// API factor of 1 and a user factor of 1000, a user value of 2500 becomes 2.5.
        /// </summary>
        protected override void InternalSetUserValueString (IECInstance ecInstance, string userValue) {

            if (userValue.Equals ("") || userValue.Equals (IsmTranslation.PropertyNotSetString)) {
                ClearProperty (ecInstance);
                return;
                }

            IsmGeometricList geomList = IsmGeometryParser.ParseGeometricListXml (userValue);
            double convFactorUnitsToEc = ApiUnitConversionFactor/UserUnitConversionFactor;
            IsmGeometricList geomListInEcUnits = geomList.Scaled (convFactorUnitsToEc);

            // GetTypedList narrows the parsed items to ListItemType so the value passed to
            // SetProperty has the declared IList<ListItemType> shape.
            List<ListItemType> theList = geomListInEcUnits.GetTypedList<ListItemType> ();

            SetProperty (ecInstance, theList);
            }

        /// <summary>
        /// Returns false only for a null value. A null xmlDoc still yields true, with nothing
        /// written.
        /// </summary>
        protected override bool InternalGetPropertyObjectTreeViewContent (IECPropertyValue ecValue, System.Xml.XmlDocument xmlDoc, int significantFigures) {

            if (ecValue.IsNull) {
                return false;
                }

            if (xmlDoc != null) {
                string userUnit = IsmUiUtilities.GetUserUnit (ecValue.Property);

                IGroup geomList = (IGroup) ecValue.NativeValue;
                IsmGeometricList valInEcUnits = new IsmGeometricList (geomList);

                IsmGeometricList val = valInEcUnits;
                if (UserUnitConversionFactor != 1.0) {
                    val = val.Scaled (UserUnitConversionFactor);
                    }

                // The element is appended directly to the document as its root, so xmlDoc must not
                // already have a root element; XmlDocument rejects a second one.
                System.Xml.XmlElement node = xmlDoc.CreateElement ("IsmGeometricList");

                xmlDoc.AppendChild (node);

                val.GetPropertyObjectTreeViewContent (xmlDoc, node, significantFigures, ecValue.AccessString, userUnit);
                }
        
            return true;
            }

        /// <summary>
        /// Turns an API-unit list into stored EC geometry. Each item is checked for null, then the
        /// list is divided by the API factor (a factor of 1000 turns 2500 into 2.5), converted to a
        /// common geometry and tagged.
        /// </summary>
        protected override object ConvertToInternal (object valueInApiUnits) {

            CheckLegalType (valueInApiUnits);

            IList<ListItemType> apiList = (IList<ListItemType>) valueInApiUnits;
            var ismList = new List<IsmGeometric> ();

            double factor = 1.0/ApiUnitConversionFactor;

            foreach (ListItemType val in apiList) {
                // A single null entry aborts the whole conversion with an argument error, so no
                // partial list reaches the stored value.
                if (val == null) {
                    IsmExceptionHelper.ThrowArgumentInvalid ("newValue", "Property \"" + PropertyName + "\" not allowed to have null entries in list.");
                    }
                ismList.Add (val);
                }

            IsmGeometricList geomList = new IsmGeometricList (ismList);
            if (factor != 1.0) {
                geomList = geomList.Scaled (factor);
                }

            IGeometry geomEcUnits = geomList.CommonGeometry ();
            
            IsmGeometryHelper.AddIsmGeometryTag (geomEcUnits, "IsmGeometricListTag");
            return geomEcUnits;
            }

        /// <summary>
        /// Rebuilds the API list from the stored group. Each member is converted according to
        /// GeometryType, multiplied by the API factor (2.5 becomes 2500 with a factor of 1000) and
        /// cast to ListItemType. An empty group gives an empty list.
        /// </summary>
        protected override object ConvertToApi (object valueInEcUnits) {

            IGroup group = (IGroup) valueInEcUnits;
            double factor = ApiUnitConversionFactor;
            var outputList = new List<ListItemType> ();

            foreach (IGeometry geomEcUnits in group.Members ()) {

                IsmGeometric geomEcUnits0 = IsmGeometryHelper.ToIsmGeometry (geomEcUnits, GeometryType);
                
                IsmGeometric geom = geomEcUnits0;
                if (factor != 1.0) {
                    geom = geom.Scaled_Geometric (factor);
                    }

                // The cast throws InvalidCastException if the converted member is not a
                // ListItemType.
                outputList.Add ((ListItemType) geom);
                }
        
            return outputList;
            }

        protected override void InternalForceClearProperty (IECInstance ecInstance) {
            base.InternalForceClearProperty (ecInstance);
            }

        public override bool IsPropertyDefined (IECInstance ecInstance) {

            bool retVal = base.IsPropertyDefined (ecInstance);
            return retVal;
            }

        public override void Debug_CheckConsistency (IECClass ecClass) {

            IECProperty prop = FindPropertyInClassOrBaseClass (PropertyName, ecClass);
            string ecTypeName = prop.Type.Name;
            }	
        }
    }
