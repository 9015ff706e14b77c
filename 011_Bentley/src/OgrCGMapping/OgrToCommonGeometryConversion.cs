/*
 * Maps OGR geometry type codes and layer GType strings to EC geometry types, and converts native
 * OGR points, multi-points and multi-polygons into common-geometry objects. Conversion methods
 * look for an OgrToCgConversionContext in the extended parameters. When one is found it can
 * replace Z with a fixed elevation, wrap the result in a TransformedGeometry holding its transform
 * when rotation or scale is enabled, and attach symbology values to the geometry as extended data.
 * A single point gets elevation, then the transform, then symbology. Multi-point members get
 * elevation and symbology one by one, and any transform is applied once to the whole chain.
 */
using System;
using Bentley.Collections;
using Bentley.ECObjects.Schema;
using Bentley.Geometry;
using Bentley.Geometry.Common;

namespace Bentley.OgrCGMapping
    {
    /// <summary>
    /// Defines common geometry mapping utilities
    /// </summary>
    public partial class OgrToCommonGeometryConversion
        {
        /// <summary>
        /// Returns the IECtype for the given OGR geometry type;
        /// if the IECtype cannot be determined, Null is returned.
        /// </summary>
        /// <param name="geomType">the OGR geometry type of interest.</param>
        public static IECType ECGeometryTypeFromOGRGeometryType(OGRwkbGeometryType geomType)
            {
            // Clearing bit 31 folds OGR's 2.5D variants, such as wkbPoint25D, onto their base
            // type, so one case matches both the 2D and the 2.5D code.
            OGRwkbGeometryType geomTypeExByteOrderBit = geomType & (OGRwkbGeometryType)0x7FFFFFFF;
            switch (geomTypeExByteOrderBit)
                {
                    case OGRwkbGeometryType.wkbPoint:
                        return ECObjects.ECObjects.GeometryType.ICoordinate;
                    case  OGRwkbGeometryType.wkbLineString:
                        return ECObjects.ECObjects.GeometryType.ILineString;
                    case OGRwkbGeometryType.wkbPolygon:
                        // A single polygon maps to one surface patch, while a linear ring maps to
                        // a curve chain, not a surface.
                        return ECObjects.ECObjects.GeometryType.ISurfacePatch;
                    case OGRwkbGeometryType.wkbMultiPoint:
                        return ECObjects.ECObjects.GeometryType.IPointGroup;
                    case OGRwkbGeometryType.wkbMultiLineString:
                        return ECObjects.ECObjects.GeometryType.ICurveGroup;
                    case OGRwkbGeometryType.wkbMultiPolygon:
                        return ECObjects.ECObjects.GeometryType.ISurfaceGroup;
                    case OGRwkbGeometryType.wkbLinearRing:
                        return ECObjects.ECObjects.GeometryType.ICurveChain;
                    // Geometry collections, unknown codes and any type not listed above fall
                    // through to a null result.
                    default:
                        break;
                }
            return null;
            }

        /// <summary>
        /// Returns the IECType for the geometry contained in the GType string.;
        /// if the IECtype cannot be determined, Null is returned.
        /// </summary>
        /// <param name="gType">the Layer Gtype that contains the geometry of interest.</param>
        public static IECType GetECGeometryTypeFromLayerGType(String gType)
            {
            // The comparisons are exact and case-sensitive, so "point" or " POINT" returns null,
            // and a null gType throws a NullReferenceException on the first Equals call.
            if (gType.Equals("POINT"))             {return ECObjects.ECObjects.GeometryType.ICoordinate;}
            if (gType.Equals("MULTIPOINT"))        {return ECObjects.ECObjects.GeometryType.IPointGroup;}
            // CURVE and LINE both map to ILineString, just as MULTICURVE and MULTILINE below both
            // map to ICurveGroup.
            if (gType.Equals("CURVE"))             {return ECObjects.ECObjects.GeometryType.ILineString;}
            if (gType.Equals("LINE"))              {return ECObjects.ECObjects.GeometryType.ILineString;}
            if (gType.Equals("MULTICURVE"))        {return ECObjects.ECObjects.GeometryType.ICurveGroup;}
            if (gType.Equals("MULTILINE"))         {return ECObjects.ECObjects.GeometryType.ICurveGroup;}
            if (gType.Equals("POLYGON"))           {return ECObjects.ECObjects.GeometryType.ISurfacePatch;}
            if (gType.Equals("MULTIPOLYGON"))      {return ECObjects.ECObjects.GeometryType.ISurfaceGroup;}
            // COLLECTION maps to the generic IGroup, which ECGeometryTypeFromOGRGeometryType never
            // returns.
            if (gType.Equals("COLLECTION"))        {return ECObjects.ECObjects.GeometryType.IGroup;}
            return null;
            }

        /// <summary>
        /// The geometry is not changed. The result pairs it with the context's transform, and
        /// transformContext must be non-null because GetTransform is called on it.
        /// </summary>
        public unsafe static TransformedGeometry ApplyRotationAndScale(IGeometry containedGeometry, OgrToCgConversionContext transformContext)
            {
            TransformedGeometry transdGeom = new TransformedGeometry();
            transdGeom.SetGeometry(containedGeometry);
            DTransform3d transform = transformContext.GetTransform();
            transdGeom.SetTransform(transform);
            return transdGeom;
            }
        public unsafe static IGeometry ApplyRotationScaleAndElevation(OGRPoint* ogrPt, IExtendedParameters parameters)
            {
            OgrToCgConversionContext transformContext = null;
            Bentley.Geometry.Common.ICoordinate cgPt;
            DPoint3d dPt = new DPoint3d();
            // Reads the x, y and z fields straight from the native OGRPoint, so ogrPt must point
            // to a valid point. BuildCGPointFromOGRPoint checks it for null before calling this.
            dPt.X = ogrPt->x;
            dPt.Y = ogrPt->y;
            dPt.Z = ogrPt->z;
            // TryGetFrom reports whether a context is present. Each later use of transformContext
            // is guarded by this flag, so no context means a plain coordinate with the source Z.
            bool transdGeom = NamedValueAccessor<OgrToCgConversionContextAccessor, OgrToCgConversionContext>.TryGetFrom((IReadAndRemoveNamedValues<object>)parameters, out transformContext);
            if (transdGeom && transformContext.ApplyElevation)
                {
                // Elevation replaces Z rather than adding to it, for example (10, 20, 5) with
                // Elevation 100 becomes (10, 20, 100).
                dPt.Z = transformContext.Elevation;
                }
            cgPt = new Bentley.Geometry.Common.Coordinate(dPt);
            // Only the rotation or scale flag causes wrapping. A context that sets just elevation
            // still yields a plain Coordinate.
            if (transdGeom && (transformContext.ApplyRotation  || transformContext.ApplyScale))
            return ApplyRotationAndScale(cgPt, transformContext);
            else return cgPt;
            }
        /// <summary>
        /// Does nothing when geometry or parameters is null, or when no conversion context is
        /// stored in parameters.
        /// </summary>
        public static void TryApplySymbology(IGeometry geometry, IExtendedParameters parameters)
            {
            OgrToCgConversionContext transformContext = null;
            if (null != geometry && null != parameters)
                {
                    if (NamedValueAccessor<OgrToCgConversionContextAccessor, OgrToCgConversionContext>.TryGetFrom((IReadAndRemoveNamedValues<object>)parameters, out transformContext))
                        {
                            // Each Apply flag is checked on its own, so any mix of color, weight,
                            // style, level and template values can be written. The geometry must
                            // implement IExtendable, or the cast throws.
                            if (transformContext.ApplyColorNumber)
                                NamedValueAccessor<ElementColorContext, uint>.SetIn((IAddAndSetNamedValues<object>)((IExtendable)geometry).ExtendedDataValueSetter, transformContext.ColorNumber);
                            if (transformContext.ApplyWeightNumber)
                                NamedValueAccessor<ElementWeightContext, uint>.SetIn((IAddAndSetNamedValues<object>)((IExtendable)geometry).ExtendedDataValueSetter, transformContext.WeightNumber);
                            // Style is stored as an int, while color, weight and level number are
                            // stored as uint.
                            if (transformContext.ApplyStyleNumber)
                                NamedValueAccessor<ElementStyleContext, int>.SetIn((IAddAndSetNamedValues<object>)((IExtendable)geometry).ExtendedDataValueSetter, (int)transformContext.StyleNumber);
                            // Level by name and level by number are independent, so both can be
                            // set on the same geometry.
                            if (transformContext.ApplyLevelByName)
                                NamedValueAccessor<ElementLevelNameContext, string>.SetIn((IAddAndSetNamedValues<object>)((IExtendable)geometry).ExtendedDataValueSetter, transformContext.LevelName);
                            if (transformContext.ApplyLevelByNumber)
                                NamedValueAccessor<ElementLevelNumberContext, uint>.SetIn((IAddAndSetNamedValues<object>)((IExtendable)geometry).ExtendedDataValueSetter, transformContext.LevelNumber);
                            if (transformContext.ApplySymbologyTemplateName)
                                NamedValueAccessor<ElementSymbologyTemplateContext, string>.SetIn((IAddAndSetNamedValues<object>)((IExtendable)geometry).ExtendedDataValueSetter, transformContext.SymbologyTemplateName);
                            }
                    }
            }
        /// <summary>
        /// Attempt to create a Bentley Geometry point from an OGR point.
        /// </summary>
        /// <param name="ogrPt">the OGR point that contains the geometry of interest.</param>
        /// <param name="parameters">the extended parameters that may hold the conversion context.</param>
        public unsafe static IGeometry BuildCGPointFromOGRPoint(OGRPoint* ogrPt, IExtendedParameters parameters)
            {
            if (ogrPt == null)
                return null;
            IGeometry bmPt = ApplyRotationScaleAndElevation(ogrPt, parameters);
            if (null == bmPt)
                return null;
            // When the point was wrapped, symbology goes on the outer TransformedGeometry, not on
            // the inner coordinate.
            TryApplySymbology(bmPt, parameters);
            return bmPt;
            }


        /// <summary>
        /// Attempt to create a Bentley Geometry multi-point from an OGR multi-point.
        /// </summary>
        /// <param name="ogrMultiPoint">the OGR multi-point that contains the geometry of interest.</param>
        /// <param name="parameters">the extended parameters that may hold the conversion context.</param>
        public unsafe static IGeometry BuildCGMultiPointFromOGRMultiPoint(OGRMultiPoint* ogrMultiPoint, IExtendedParameters parameters)
            {
            OgrToCgConversionContext transformContext = null;
            if (ogrMultiPoint == null)
                return null;

            int geometryCount;
            OGRPoint* ogrPt;
            DPoint3d pt;

            PointChain bmPointChain = new PointChain();
            Bentley.Geometry.Common.ICoordinate cgPt;
            bool elevationStatus;

            // The context is looked up once, and the elevation flag below is computed once for all
            // members.
            bool transdGeom = NamedValueAccessor<OgrToCgConversionContextAccessor, OgrToCgConversionContext>.TryGetFrom((IReadAndRemoveNamedValues<object>)parameters, out transformContext);
            if (transdGeom && transformContext.ApplyElevation)
                elevationStatus  = true;
            else
                elevationStatus = false;
            geometryCount = OgrNative.GetNumGeometries((OGRGeometryCollection*)ogrMultiPoint);
            for (int i = 0; i < geometryCount; i++)
                {
                // Each member is treated as an OGRPoint and its fields are read directly.
                ogrPt = (OGRPoint*)(OgrNative.GetGeometryRef((OGRGeometryCollection*)ogrMultiPoint, i));
                pt = new DPoint3d();
                pt.X = ogrPt->x;
                pt.Y = ogrPt->y;
                pt.Z = ogrPt->z;
                if (elevationStatus)
                    pt.Z=transformContext.Elevation;
                cgPt = new Bentley.Geometry.Common.Coordinate(pt);
                // Symbology is attached to each coordinate rather than to the PointChain that
                // holds them.
                TryApplySymbology(cgPt, parameters);
                bmPointChain.AddPoint((ISinglePoint)cgPt);
                // The member count is read again after each member, so the loop bound follows the
                // collection's current size.
                geometryCount = OgrNative.GetNumGeometries((OGRGeometryCollection*)ogrMultiPoint);
                }
            // One transform wraps the whole chain. With zero members, an empty chain (wrapped or
            // not) is returned.
            if (transdGeom && (transformContext.ApplyRotation || transformContext.ApplyScale))
                return ApplyRotationAndScale(bmPointChain, transformContext);
            else
            return bmPointChain;
            }

        private static System.Resources.ResourceManager s_stringResourceManager = null;
        internal static System.Resources.ResourceManager StringResourceManager
            {
            get
                {
                // The resource manager is created on the first access and reused for every later
                // access.
                if (s_stringResourceManager == null)
                    {
                    System.Reflection.Assembly thisAssembly = System.Reflection.Assembly.GetAssembly(typeof(OgrToCommonGeometryConversion));
                    // The "LocalizableStrings" resources are looked up in the assembly that
                    // defines this class.
                    s_stringResourceManager = new System.Resources.ResourceManager("LocalizableStrings", thisAssembly);
                    }
                return s_stringResourceManager;
                }
            }
        /// <summary>
        /// Attempt to create a Bentley Geometry surface group from an OGR multi-polygon.
        /// </summary>
        /// <param name="ogrMultiPoly">the OGR multi-polygon that contains the geometry of interest.</param>
        /// <param name="parameters">the extended parameters that may hold the conversion context.</param>
        public unsafe static IGeometry BuildCGSurfaceGroupFromOGRMultiPolygon(OGRMultiPolygon* ogrMultiPoly, IExtendedParameters parameters)
            {
            if (ogrMultiPoly == null)
                return null;

            int geometryCount;
            ISurfacePatch srfPatch;

            SurfaceGroup resultSrfGroup = new SurfaceGroup();
            geometryCount = OgrNative.GetNumGeometries((OGRGeometryCollection*)ogrMultiPoly);
            for (int i = 0; i < geometryCount; i++)
                {

                // Each member is converted as a polygon with the same parameters, so elevation,
                // transform and symbology are applied per patch.
                srfPatch =(ISurfacePatch) BuildCGSurfacePatchFromOGRPolygon((OGRPolygon*)(OgrNative.GetGeometryRef((OGRGeometryCollection*)ogrMultiPoly, i)), parameters);
                // Members that fail to convert are skipped, so the group can hold fewer surfaces
                // than the source has members.
                if (null != srfPatch)
                resultSrfGroup.AddSurface((ISurface)srfPatch);
                geometryCount = OgrNative.GetNumGeometries((OGRGeometryCollection*)ogrMultiPoly);
                }

            // The group is returned even when empty, so a null result comes only from a null
            // ogrMultiPoly.
            return resultSrfGroup;
            }
        }
    }
