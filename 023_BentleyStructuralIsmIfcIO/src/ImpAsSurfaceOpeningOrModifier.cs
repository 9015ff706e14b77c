/*
 * Imports an IFC opening element that cuts a surface member as a through opening, a thickness
 * modifier or, as a fallback, a feature subtraction. Each swept solid of the representation is
 * considered only when its sweep is straight and runs along the surface normal. Its profile is
 * then turned into an opening location on the member's surface, and Classify compares how far the
 * sweep penetrates the member's thickness to choose an opening, a modifier or nothing. If no swept
 * solid produced an object, the whole representation goes to ImpAsFeatureSubtraction, which shares
 * this importer's ID counter.
 */
using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.Structural.Ism.ApiImp;
using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.IfcIO
    {
    //----------------------------------------------------------------------------------------
    // @bsiclass                                              09/2020
    //----------------------------------------------------------------------------------------
    internal class ImpAsSurfaceOpeningOrModifier : ImpAsIsmObject
        {
        enum ImportAs
            {
            None,
            Opening,
            Modifier,
            Feature
            }

        /// <summary>
        /// An uncut remainder of the member's thickness below this value makes Classify return
        /// Opening.
        /// </summary>
        static double s_nicheDepthTolerance = 0.01;
        IsmSurfaceMember m_surfaceMember;
        /// <summary>
        /// Decides the trust shortcut in Classify and is passed on to the feature importer.
        /// </summary>
        IsmFeatureSubtractionUse m_featureUse;

        //----------------------------------------------------------------------------------------
        // @bsimethod                                                09/2020
        //----------------------------------------------------------------------------------------
        public ImpAsSurfaceOpeningOrModifier(ImportSession session, IECInstance ifcOpening, IsmSurfaceMember surf, IsmFeatureSubtractionUse use) : base(session, ifcOpening, 0)
            {
            m_surfaceMember = surf; 
            m_featureUse = use;
            }

        //----------------------------------------------------------------------------------------
        // @bsimethod                                                09/2020
        //----------------------------------------------------------------------------------------
        protected override void CreateObjects(ImpRepresentationItem repItem, IECInstance Product)
            {
            List<ImpRepresentationItem.ISweptSolidModel> sweptSolids = new List<ImpRepresentationItem.ISweptSolidModel>();
            repItem.GetSweptSolidModels(sweptSolids);

            // Counted before the loop so the fallback below runs only when no solid added
            // anything.
            int count = this.CreatedObjects.Count;
            int i;

            foreach (var solid in sweptSolids)
                {
                i = this.CreatedObjects.Count;

                CreateObjects(solid);
                ImportSolidFeatures(solid, i);
                }

            // Import Feature if no opening or modifier is created
            if (this.CreatedObjects.Count == count)
                ImportAsFeature(repItem);
            }
        //----------------------------------------------------------------------------------------
        // @bsimethod                                                09/2020
        //----------------------------------------------------------------------------------------
        protected override void CreateObjects(ImpRepresentationItem.ISweptSolidModel solid)
            {
            IsmCurve3D path;
            IsmPlacementSurface placementSurface;

            solid.CreateSweptPath(null, out path, out placementSurface);

            IsmLineSegment3D sweptLine = path as IsmLineSegment3D;
            // Only a straight sweep is handled here; any other path leaves the solid to the
            // feature fallback.
            if (sweptLine == null)
                return;

            IsmTrimmedSurface3D modifierSurface = m_surfaceMember.Location;
            IsmSurface3D baseSurface = modifierSurface.Surface;
            var baseSurfaceNormalVector = baseSurface.NormalVectorAt(sweptLine.StartPoint);
            var sweptLineUnitVector = sweptLine.UnitVector();
            double openingCoaxialTolerance = Settings.Default.OpeningCoaxialTolerance;
            // For unit vectors this magnitude is the sine of the angle between the surface normal
            // at the sweep start and the sweep direction; a 10 degree tilt, for example, gives
            // about 0.17, and anything above the coaxial tolerance is skipped.
            var crossProductMagnitude = baseSurfaceNormalVector.CrossProduct(sweptLineUnitVector).Magnitude();

            if (crossProductMagnitude > openingCoaxialTolerance)
                return;

            IsmTrimmedSurface3D surfBoundaries = solid.CreateBaseSurface();
            // The first boundary of the solid's profile is projected along the sweep direction
            // onto the member's surface; a null result means no opening location and nothing is
            // created.
            IsmTrimmedSurface3D surfOpening = modifierSurface.CreateOpeningLocation(surfBoundaries.Boundaries[0], sweptLine.UnitVector());

            if (surfOpening == null)
                {
                return;
                }

            double nicheDepth;
            double nicheOffset;

            // ImportAs.None, or any value without a case, creates nothing.
            ImportAs importAs = Classify(surfOpening, sweptLine, solid, out nicheDepth, out nicheOffset);
            switch (importAs)
                {
                case ImportAs.Opening:
                    ImportAsOpening(surfOpening);
                    break;

                case ImportAs.Modifier:
                    ImportAsNiche(surfOpening, nicheDepth, nicheOffset);
                    break;
                }
            }

        /// <summary>
        /// nicheOffset stays 0 unless Modifier is returned; nicheDepth is only meaningful for
        /// Modifier.
        /// </summary>
        private ImportAs Classify(IsmTrimmedSurface3D modifierSurface, IsmLineSegment3D sweptLine, ImpRepresentationItem.ISweptSolidModel solid, out double nicheDepth, out double nicheOffset)
            {
            nicheDepth = 0;
            nicheOffset = 0;

            // When the setting trusts the recess type, uses other than a recess (Modifier) are
            // imported as openings without any geometric check.
            if (Settings.Default.TrustRecessObjectType && (m_featureUse != (IsmFeatureSubtractionUse.Modifier)))
                {
                return ImportAs.Opening;
                }

            nicheDepth = 0;
            nicheOffset = 0;

            List<IsmPoint3D> sweptLineIntersectionPoints = modifierSurface.Surface.IntersectLine(sweptLine, solid.GetPrecision());
            // A sweep line that does not meet the surface is treated as an opening.
            if (sweptLineIntersectionPoints.Count == 0)
                {
                return ImportAs.Opening;
                }

            IsmPoint3D point = GetOneIntersectionPointOnBaseSurface(sweptLineIntersectionPoints, sweptLine);
            IsmPoint3D normalVec = modifierSurface.Surface.NormalVectorAt(point);

            double thickness = (this.m_surfaceMember.Thickness == null) ? 0 : this.m_surfaceMember.Thickness.Value;
            IsmPoint3D baseSurfaceOffsetVector = normalVec.Scaled(thickness / 2.0);
            IsmPoint3D point1 = point.Plus(baseSurfaceOffsetVector);
            IsmPoint3D point2 = point.Minus(baseSurfaceOffsetVector);
            // Points half the thickness either side of the surface bound the member; their
            // parameters along the sweep line are clamped to the segment, leaving the part of the
            // sweep inside the member. An overlap shorter than the solid's precision means the
            // solid does not reach the member, so None is returned.
            double ratio1 = sweptLine.Ratio(point1);
            double ratio2 = sweptLine.Ratio(point2);
            if (ratio1 < ratio2)
                {
                ratio1 = System.Math.Max(0, ratio1);
                ratio2 = System.Math.Min(1, ratio2);
                if ((ratio2 - ratio1) * sweptLine.Length < solid.GetPrecision())
                    {
                    return ImportAs.None;
                    }
                }
            else
                {
                ratio1 = System.Math.Min(1, ratio1);
                ratio2 = System.Math.Max(0, ratio2);
                if ((ratio1 - ratio2) * sweptLine.Length < solid.GetPrecision())
                    {
                    return ImportAs.None;
                    }
                }

            point1 = sweptLine.PointAlongRatio(ratio1);
            point2 = sweptLine.PointAlongRatio(ratio2);

            // The depth is the part of the thickness the sweep does not cover; for example,
            // thickness 0.3 with 0.1 swept gives 0.2, a Modifier, while covering more than 0.29
            // gives an Opening.
            nicheDepth = System.Math.Abs(thickness - point1.Distance(point2));
            if (nicheDepth < s_nicheDepthTolerance)
                {
                return ImportAs.Opening;
                }

            // The offset is the signed distance from the intersection point to the middle of the
            // swept part, positive along the normal; a swept part from -0.15 to -0.05 along the
            // normal gives -0.1.
            IsmPoint3D midPoint = point1.Plus(point2).Scaled(0.5);
            IsmPoint3D offsetVector = midPoint.Minus(point);
            nicheOffset = offsetVector.Magnitude();
            if (offsetVector.DotProduct(normalVec) < 0)
                nicheOffset *= -1.0;

            return ImportAs.Modifier;
            }

        /// <summary>
        /// Both branches return the first point; Classify calls this only with a non-empty list.
        /// </summary>
        private IsmPoint3D GetOneIntersectionPointOnBaseSurface(List<IsmPoint3D> lst, IsmLineSegment3D sweptLine)
            {
            if (lst.Count == 1)
                {
                return lst[0];
                }

            return lst[0];
            }
        /// <summary>
        /// The depth and offset from Classify become the modifier's Thickness and Offset.
        /// </summary>
        private void ImportAsNiche(IsmTrimmedSurface3D surf, double thickness, double offset)
            {
            string id = this.GetID();
            IsmSurfaceMemberModifier mod = m_surfaceMember.AddModifier(id);
            this.CreatedObjects.Add(mod);

            mod.Location = surf;
            mod.Thickness = thickness;
            mod.Offset = offset;
            }

        private void ImportAsOpening(IsmTrimmedSurface3D surf)
            {
            string id = this.GetID();
            IsmSurfaceMemberOpening open = m_surfaceMember.AddOpening(id);
            this.CreatedObjects.Add(open);

            open.Location = surf;
            }

        /// <summary>
        /// IDcount is copied into the feature importer before Execute and copied back afterwards,
        /// so this importer continues from the counter value the feature importer left.
        /// </summary>
        private void ImportAsFeature(ImpRepresentationItem repOpening)
            {
            IsmSpace3D space3d = repOpening.CreateSpace3D(m_surfaceMember);

            ImpAsFeatureSubtraction featureImporter = new ImpAsFeatureSubtraction(this.Session, this.IfcEntity, m_surfaceMember, m_featureUse);
            featureImporter.From(space3d);
            featureImporter.IDcount = this.IDcount;
            featureImporter.Execute();
            this.IDcount = featureImporter.IDcount;
            }
        }
    }
