using System;
using Bentley.Collections;
using Bentley.Geometry;
using Bentley.Geometry.Common;

namespace Bentley.OgrCGMapping
    {
    // The native half of the conversion: which OGR geometry becomes which common geometry.
    public partial class OgrToCommonGeometryConversion
        {
        /// <summary>
        /// True for a missing geometry, a line or ring with no points, a polygon with no rings and a collection with no members.
        /// </summary>
        public unsafe static bool IsEmptyGeometry(OGRGeometry* ogrGeom)
            {
            if (ogrGeom == null)
                return true;
            switch (ogrGeom->eType & (OGRwkbGeometryType)0x7FFFFFFF)
                {
                case OGRwkbGeometryType.wkbPoint:
                    return false;
                case OGRwkbGeometryType.wkbLineString:
                case OGRwkbGeometryType.wkbLinearRing:
                    return ((OGRLineString*)ogrGeom)->nPointCount == 0;
                case OGRwkbGeometryType.wkbPolygon:
                    return ((OGRPolygon*)ogrGeom)->nRingCount == 0;
                default:
                    return OgrNative.GetNumGeometries((OGRGeometryCollection*)ogrGeom) == 0;
                }
            }

        /// <summary>
        /// Converts by the geometry's type; a type with no common geometry (a bare collection) is refused.
        /// </summary>
        public unsafe static IGeometry BuildCGGeometryFromOGRGeometry(OGRGeometry* ogrGeom, IExtendedParameters parameters)
            {
            if (ogrGeom == null)
                return null;
            switch (ogrGeom->eType & (OGRwkbGeometryType)0x7FFFFFFF)
                {
                case OGRwkbGeometryType.wkbPoint:
                    return BuildCGPointFromOGRPoint((OGRPoint*)ogrGeom, parameters);
                case OGRwkbGeometryType.wkbLineString:
                    return BuildCGLineStringFromOGRLineString((OGRLineString*)ogrGeom, parameters);
                case OGRwkbGeometryType.wkbPolygon:
                    return BuildCGSurfacePatchFromOGRPolygon((OGRPolygon*)ogrGeom, parameters);
                case OGRwkbGeometryType.wkbMultiPoint:
                    return BuildCGMultiPointFromOGRMultiPoint((OGRMultiPoint*)ogrGeom, parameters);
                case OGRwkbGeometryType.wkbMultiLineString:
                    CurveGroup curves = new CurveGroup();
                    OGRGeometryCollection* lines = (OGRGeometryCollection*)ogrGeom;
                    for (int i = 0; i < OgrNative.GetNumGeometries(lines); i++)
                        curves.AddCurve((ICurve)BuildCGLineStringFromOGRLineString((OGRLineString*)OgrNative.GetGeometryRef(lines, i), parameters));
                    return curves;
                case OGRwkbGeometryType.wkbMultiPolygon:
                    return BuildCGSurfaceGroupFromOGRMultiPolygon((OGRMultiPolygon*)ogrGeom, parameters);
                }
            throw new NotSupportedException("OGR geometry type " + ogrGeom->eType);
            }

        /// <summary>
        /// A line string's points as a common line string, elevation, rotation, scale and symbology applied as for a point.
        /// </summary>
        public unsafe static IGeometry BuildCGLineStringFromOGRLineString(OGRLineString* ogrLine, IExtendedParameters parameters)
            {
            if (ogrLine == null)
                return null;
            return TransformAndApplySymbology(LineStringFromOGRLineString(ogrLine, parameters), parameters);
            }

        /// <summary>
        /// Ring 0 becomes the patch's exterior loop and the other rings its holes, each loop a chain of one line string;
        /// symbology goes on the patch. It stays a patch (a multi-polygon's members are read as patches), so no rotation
        /// or scale wraps it.
        /// </summary>
        public unsafe static IGeometry BuildCGSurfacePatchFromOGRPolygon(OGRPolygon* ogrPoly, IExtendedParameters parameters)
            {
            if (ogrPoly == null || ogrPoly->nRingCount == 0)
                return null;
            SurfacePatch patch = new SurfacePatch();
            for (int i = 0; i < ogrPoly->nRingCount; i++)
                {
                CurveChain loop = new CurveChain();
                loop.AddCurve(LineStringFromOGRLineString((OGRLineString*)ogrPoly->papoRings[i], parameters));
                if (i == 0)
                    patch.SetExteriorLoop(loop);
                else
                    patch.AddHoleLoop(loop);
                }
            TryApplySymbology(patch, parameters);
            return patch;
            }

        /// <summary>
        /// The points, each with the context's elevation in place of its Z when one is to be applied.
        /// </summary>
        private unsafe static LineString LineStringFromOGRLineString(OGRLineString* ogrLine, IExtendedParameters parameters)
            {
            OgrToCgConversionContext transformContext = null;
            bool elevate = NamedValueAccessor<OgrToCgConversionContextAccessor, OgrToCgConversionContext>.TryGetFrom((IReadAndRemoveNamedValues<object>)parameters, out transformContext)
                && transformContext.ApplyElevation;
            LineString lineString = new LineString();
            for (int i = 0; i < ogrLine->nPointCount; i++)
                {
                OGRPoint* ogrPt = ogrLine->paoPoints + i;
                DPoint3d pt = new DPoint3d();
                pt.X = ogrPt->x;
                pt.Y = ogrPt->y;
                pt.Z = elevate ? transformContext.Elevation : ogrPt->z;
                lineString.AddPoint(pt);
                }
            return lineString;
            }

        private static IGeometry TransformAndApplySymbology(IGeometry geometry, IExtendedParameters parameters)
            {
            OgrToCgConversionContext transformContext = null;
            if (NamedValueAccessor<OgrToCgConversionContextAccessor, OgrToCgConversionContext>.TryGetFrom((IReadAndRemoveNamedValues<object>)parameters, out transformContext)
                && (transformContext.ApplyRotation || transformContext.ApplyScale))
                geometry = ApplyRotationAndScale(geometry, transformContext);
            TryApplySymbology(geometry, parameters);
            return geometry;
            }
        }
    }
