/*
 * Handles single-geometry properties, converting between stored EC common geometry, API
 * IsmGeometric values and user-facing strings or XML. GeometryType chooses the parser for user
 * input, decides whether output is a plain user string or XML, and steers the EC-to-API
 * conversion. The unit factors act as multipliers from EC units: API values are EC values times
 * ApiUnitConversionFactor, and user values are EC values times UserUnitConversionFactor.
 * Conversions between API and user units therefore use the ratio of the two factors. A derived
 * class for surface member locations replaces the set and clear entry points with direct
 * validation and force calls.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Structural.PropertyCatalog;
using Bentley.Geometry.Common;
using Bentley.GeometryNET;

namespace Bentley.Structural.Ism.ApiImp {
    internal class IsmEcGeometryPropertyInfo : IsmEcPropertyInfo {

        /// <summary>
        /// Fixed at construction; selects the parser, the output format and the EC-to-API
        /// conversion.
        /// </summary>
        private readonly PropertyGeometryType m_geometryType;
        private readonly PropertyCoordinateSystem m_coordinateSystem;

        public override bool IsGeometricProperty {
            get {
                return true;
            }
        }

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

        public IsmEcGeometryPropertyInfo (string propertyName,
                                          Api firstApiSupported, 
                                          Api lastApiSupported, 
                                          IECClass ecClass,
                                          Type valueType,
                                          PropertyEditability editability,
                                          PropertyGeometryType geometryType,
                                          PropertyCoordinateSystem coordinateSystem,
                                          string dimensionString)
            : base (propertyName,
                    firstApiSupported, 
                    lastApiSupported, 
                    ecClass,
                    valueType,
                    editability,
                    dimensionString) {
                        
            m_geometryType = geometryType;
            m_coordinateSystem = coordinateSystem;
        }

        /// <summary>
        /// Reads the API-unit value through GetProperty and multiplies it by User/Api; with an API
        /// factor of 1 and a user factor of 1000, 2.5 becomes 2500.
        /// </summary>
        protected override string InternalGetUserValueString (IECPropertyValue ecValue, int significantFigures) {

            if (ecValue.IsNull) {
                return IsmTranslation.PropertyNotSetString;
                }

            IsmGeometric valueInApiUnits = (IsmGeometric) GetProperty (ecValue.Instance);

            double userUnitFactor = UserUnitConversionFactor/ApiUnitConversionFactor;
            IsmGeometric ismGeom = valueInApiUnits.Scaled_Geometric (userUnitFactor);

            string val;

            // Points, curves, shapes and surfaces, and any type not listed, produce a user string;
            // only General3D, Space3D and Volume3D produce XML.
            switch (GeometryType) {
                case PropertyGeometryType.Point2D:
                case PropertyGeometryType.Curve2D:
                case PropertyGeometryType.Shape2D: {
                    val = ismGeom.UserString (significantFigures);
                    return val;
                    }
                case PropertyGeometryType.Point3D:
                case PropertyGeometryType.Curve3D:
                case PropertyGeometryType.Surface3D: {
                    val = ismGeom.UserString (significantFigures);
                    return val;
                    }
                case PropertyGeometryType.General3D:
                case PropertyGeometryType.Space3D:
                case PropertyGeometryType.Volume3D: {
                    val = ismGeom.ToXml (significantFigures);
                    return val;
                    }
                default: {
                    val = ismGeom.UserString (significantFigures);
                    return val;
                        }
                }
            }

        /// <summary>
        /// Clears on an empty or not-set string. Otherwise it parses in user units with the parser
        /// for GeometryType and multiplies by Api/User to reach API units before SetProperty.
        /// </summary>
        protected override void InternalSetUserValueString (IECInstance ecInstance, string userValue) {

            if (userValue.Equals ("") || userValue.Equals (IsmTranslation.PropertyNotSetString)) {
                ClearProperty (ecInstance);
                return;
                }

            IsmGeometric geom = null;
            switch (GeometryType) {
                case PropertyGeometryType.Point2D: {
                    geom = IsmGeometryParser.ParsePoint2D (userValue);
                    break;
                    }
                case PropertyGeometryType.Point3D: {
                    geom = IsmGeometryParser.ParsePoint3D (userValue);
                    break;
                    }
                case PropertyGeometryType.Curve2D : {
                    geom = IsmGeometryParser.ParseCurve2D (userValue);
                    break;
                    }
                case PropertyGeometryType.Curve3D : {
                    geom = IsmGeometryParser.ParseCurve3D (userValue);
                    break;
                    }
                case PropertyGeometryType.Surface3D : {
                    // A Surface3D string is parsed as a trimmed surface.
                    geom = IsmGeometryParser.ParseTrimmedSurface3D (userValue);
                    break;
                    }
                case PropertyGeometryType.Shape2D: {
                    geom = IsmGeometryParser.ParseShape2D (userValue);
                    break;
                    }
                case PropertyGeometryType.Space3D: {
                    geom = IsmGeometryParser.ParseSpace3DXml (userValue);
                    break;
                    }
                case PropertyGeometryType.Volume3D: {
                    geom = IsmGeometryParser.ParseVolume3DXml (userValue);
                    break;
                    }
                case PropertyGeometryType.General3D: {
                    geom = IsmGeometryParser.ParseGeometric3DXml (userValue);
                    break;
                    }
                // Types not listed reach ThrowUnimplemented instead of a parser.
                default: {
                    IsmExceptionHelper.ThrowUnimplemented();
                    break;
                    }
                }

            double convFactorUnitsToEc = ApiUnitConversionFactor/UserUnitConversionFactor;

            IsmGeometric convertedGeometry = geom.Scaled_Geometric (convFactorUnitsToEc);

            SetProperty (ecInstance, convertedGeometry);
        }

        /// <summary>
        /// Returns false when the value is null or GetProperty yields null, and true otherwise,
        /// even when xmlDoc is null and nothing is written.
        /// </summary>
        protected override bool InternalGetPropertyObjectTreeViewContent (IECPropertyValue ecValue, XmlDocument xmlDoc, int significantFigures) {

            if (ecValue.IsNull) {
                return false;
                }

            IsmGeometric geom = (IsmGeometric) GetProperty (ecValue.Instance);

            if (geom == null) {
                return false;
                }

            if (xmlDoc != null) {
                string userUnit = IsmUiUtilities.GetUserUnit (ecValue.Property);

                // Uses the same User/Api ratio as the user string, so the tree-view numbers match
                // the displayed text.
                double conversionFactor = UserUnitConversionFactor/ApiUnitConversionFactor;
                IsmGeometric scaledGeom = geom.Scaled_Geometric (conversionFactor);

                // Appended as the document root, so xmlDoc must not already have one.
                XmlElement node = xmlDoc.CreateElement ("IsmGeometric");
                xmlDoc.AppendChild (node);

                scaledGeom.GetPropertyObjectTreeViewContent (xmlDoc,
                                                             node,
                                                             significantFigures,
                                                             ecValue.AccessString,
                                                             userUnit);
                }
        
            return true;
            }

        /// <summary>
        /// Divides the API value by the API factor to reach EC units (a factor of 1000 turns 2500
        /// into 2.5) before converting it to common geometry. Scaling is skipped for a factor of
        /// exactly 1.0.
        /// </summary>
        protected override object ConvertToInternal (object valueInApiUnits) {

            CheckLegalType (valueInApiUnits);

            IsmGeometric geom = (IsmGeometric) valueInApiUnits;
            double factInternalEc = 1.0/ApiUnitConversionFactor;
            if (factInternalEc != 1.0) {
                geom = geom.Scaled_Geometric (factInternalEc);
                }

            IGeometry geomECUnits = geom.CommonGeometry ();

            return geomECUnits;
            }

        /// <summary>
        /// The reverse of ConvertToInternal: the stored geometry is rebuilt as IsmGeometric
        /// according to GeometryType, then multiplied by the API factor unless that factor is
        /// exactly 1.0.
        /// </summary>
        protected override object ConvertToApi (object valueInEcUnits) {

            IGeometry geometry = (IGeometry) valueInEcUnits;

            IsmGeometric geom = IsmGeometryHelper.ToIsmGeometry(geometry,GeometryType);

            double factToApi = ApiUnitConversionFactor;
            if (factToApi != 1.0) {
                geom = geom.Scaled_Geometric (factToApi);
                }
        
            return geom;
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

    /// <summary>
    /// Keeps every conversion of its base; only the SetProperty and ClearProperty entry points
    /// change.
    /// </summary>
    internal class IsmSurfaceMemberLocationPropertyInfo : IsmEcGeometryPropertyInfo {

        public IsmSurfaceMemberLocationPropertyInfo (string propertyName,
                                                     Api firstApiSupported, 
                                                     Api lastApiSupported, 
                                                     IECClass ecClass,
                                                     Type valueType,
                                                     PropertyEditability editability,
                                                     PropertyGeometryType geometryType,
                                                     PropertyCoordinateSystem coordinateSystem,
                                                     string dimensionString)
            : base (propertyName,
                    firstApiSupported, 
                    lastApiSupported,
                    ecClass,
                    valueType,
                    editability,
                    geometryType, 
                    coordinateSystem, 
                    dimensionString) {         
        }

        /// <summary>
        /// Runs OnValidateProperty on the new value and then writes it through ForceSetProperty,
        /// replacing the base SetProperty rather than calling it.
        /// </summary>
        public override void SetProperty (IECInstance ecInstance, object newValue) {
            OnValidateProperty (ecInstance, newValue);
            ForceSetProperty (ecInstance, newValue);
            return;
            }

        /// <summary>
        /// Clears through ForceClearProperty directly, without calling the base ClearProperty.
        /// </summary>
        public override void ClearProperty (IECInstance ecInstance) {
            ForceClearProperty (ecInstance);
            return;
            }
        }
    }
