using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.Geometry;
using Bentley.Geometry.Common;
using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// Provides summary information about IsmSurfaceMember instances
    /// and its associated regions and openings.  Provides
    /// calculated volume and weight information.
    /// </summary>
    public class IsmSurfaceMemberSummary
    {
        #region Summary Info Types
        /// <summary>
        /// Provides summary information about a feature (a region or an opening).
        /// </summary>
        public class Feature
        {
            private IsmShape2D      m_shape;
            private double          m_bottomElevation;
            private double          m_topElevation;

            /// <summary>
            /// The two dimensional region formed by the
            /// result of adding / subtracting this
            /// feature.
            /// </summary>
            public IsmShape2D       Shape
            {
                get { return m_shape; }
            }

            /// <summary>
            /// The bottom elevation of the feature.
            /// </summary>
            public double BottomElevation
            {
                get { return m_bottomElevation; }
            }

            /// <summary>
            /// Top elevation of the feature
            /// </summary>
            public double TopElevation
            {
                get { return m_topElevation; }
            }

            /// <summary>
            /// Area of the feature.  (note that this is not multiplied by thickness
            /// of the parent member, just the area of the shape.
            /// </summary>
            public double Area
            {
                get { return Shape.Area(); }
            }

            /// <summary>
            /// Volume of the feature
            /// </summary>
            public double Volume
            {
                get { return Area * (TopElevation - BottomElevation); }
            }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="shape">Shape of the feature</param>
            /// <param name="bottomElevation">Bottom elevation of the feature</param>
            /// <param name="topElevation">Top elevation of the feature</param>
            public Feature(IsmShape2D shape, double bottomElevation, double topElevation)
            {
                m_shape = shape;
                m_bottomElevation = bottomElevation;
                m_topElevation = topElevation;
            }
        }

        /// <summary>
        /// Provides summary information about region of a surface member.
        /// Note that a single region may be composed of multiple shapes.
        /// </summary>
        public class RegionInfo
        {
            private IsmObject                       m_relatedObject;
            private double                          m_bottomElevation;
            private double                          m_topElevation;
            private int                             m_priority;
            private IsmShape2D                      m_originalShape;
            private IsmShape2D                      m_netShape;
            private List<Feature>                   m_additiveFeatures;
            private List<Feature>                   m_subtractiveFeatures;

            /// <summary>
            /// The related object which this region info provides summary information about.
            /// </summary>
            public IsmObject                        RelatedObject
            {
                get { return m_relatedObject; }
            }

            /// <summary>
            /// The lower bounding elevation of this region, along global Z.
            /// </summary>
            public double                           BottomElevation
            {
                get { return m_bottomElevation; }
            }

            /// <summary>
            /// The top bounding elevation of this region, along global Z.
            /// </summary>
            public double                           TopElevation
            {
                get { return m_topElevation; }
            }

            /// <summary>
            /// The priority of this region.  Higher priority regions overwrite
            /// (e.g. interfere) lower priority regions.
            /// </summary>
            public int                              Priority
            {
                get { return m_priority; }
            }

            /// <summary>
            /// The original shape of this region, before any
            /// higher priority regions make changes
            /// </summary>
            public IsmShape2D                       OriginalShape
            {
                get { return m_originalShape; }
            }

            /// <summary>
            /// The net shape of this region, after incorporating
            /// any higher priority regions.
            /// </summary>
            public IsmShape2D                       NetShape
            {
                get { return m_netShape; }
            }

            /// <summary>
            /// The area of the original shape of this region
            /// </summary>
            public double                           OriginalArea
            {
                get { return OriginalShape.Area(); }
            }

            /// <summary>
            /// The volume of the original shape of this region.
            /// </summary>
            public double                           OriginalVolume
            {
                get { return OriginalArea * (TopElevation - BottomElevation); }
            }

            /// <summary>
            /// Indicates whether this region is the main surface member.
            /// </summary>
            public bool                             IsMainSurfaceMember
            {
                get { return m_relatedObject is IsmSurfaceMember; }
            }

            /// <summary>
            /// Indicates whether this region is a surface member modifier.
            /// </summary>
            public bool                             IsmModifier
            {
                get { return m_relatedObject is IsmSurfaceMemberModifier; }
            }

            /// <summary>
            /// Indicates whether this region is an opening.
            /// </summary>
            public bool                             IsOpening
            {
                get { return m_relatedObject is IsmSurfaceMemberOpening; }
            }

            /// <summary>
            /// The collection of features in this region which add
            /// volume to the surface member.
            /// </summary>
            public IEnumerable<Feature>             AdditiveFeatures
            {
                get { return m_additiveFeatures; }
            }

            /// <summary>
            /// The collection of features in this region which remove
            /// volume from the surface member.
            /// </summary>
            public IEnumerable<Feature>             SubtractiveFeatures
            {
                get { return m_subtractiveFeatures; }
            }

            /// <summary>
            /// Indicates total number of features in this region.
            /// </summary>
            public int FeatureCount
            {
                get { return m_additiveFeatures.Count + m_subtractiveFeatures.Count; }
            }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="relatedObject">The related object which this region info provides summary information about.</param>
            /// <param name="bottomElevation">The bounding bottom elevation.</param>
            /// <param name="topElevation">The bounding top elevation.</param>
            /// <param name="priority">The priority of this region.</param>
            /// <param name="boundaries">The 2D boundary curves of this region.</param>
            public RegionInfo(IsmObject relatedObject, double bottomElevation, double topElevation, int priority, List<IsmCurve2D> boundaries)
            {
                m_relatedObject = relatedObject;
                m_topElevation = topElevation;
                m_bottomElevation = bottomElevation;
                m_priority = priority;

                //create the shape of the original region:
                foreach (var boundary in boundaries)
                {
                    // The first boundary starts the shape and each later boundary is unioned in,
                    // so no boundaries leave the shape null.
                    if (null == m_originalShape)
                    {
                        m_originalShape = new IsmPerimeterSurface2D(boundary);
                    }
                    else
                    {
                        m_originalShape = m_originalShape.Union(new IsmPerimeterSurface2D(boundary));
                    }
                }

                m_netShape = m_originalShape;
                m_additiveFeatures = new List<Feature>();
                m_subtractiveFeatures = new List<Feature>();
            }

            /// <summary>
            /// Creates a Feature struct for the original (non-higher-priority-modified) shape of this region.
            /// </summary>
            /// <returns></returns>
            public Feature MainSurfaceMemberFeature()
            {
                return new Feature(OriginalShape, BottomElevation, TopElevation);
            }

            /// <summary>
            /// Used to modify this region's net shape given a higher priority region.
            /// </summary>
            /// <param name="otherRegion">The higher priority region to use to modify
            /// this region.</param>
            internal void IncorporateHigherPriorityRegion(RegionInfo otherRegion)
            {
                // A net shape that is already null was fully covered; it stays null.
                if (null == m_netShape) return;

                //trim off the higher priority shape:
                m_netShape = m_netShape.Subtract(otherRegion.NetShape);
            }

            /// <summary>
            /// Determines the features which compose this region result from the
            /// incorporation of a higher priority region.
            /// </summary>
            /// <param name="mainRegion">The higher priority region used to modify this
            /// region.</param>
            internal void DetermineFeatures(RegionInfo mainRegion)
            {
                // Features only exist where this region's net shape overlaps the main member's
                // original outline; elsewhere it adds nothing relative to the main member.
                IsmShape2D intersection = mainRegion.OriginalShape.Intersection(NetShape);
                if (null == intersection)
                {
                    //there needs to be an intersection for features to occur
                    return;
                }

                double bottomElevation = BottomElevation;
                double topElevation = TopElevation;
                double mainBottomElevation = mainRegion.BottomElevation;
                double mainTopElevation = mainRegion.TopElevation;

                //there are 4 features we could have here, 2 accrual, 2 removal of
                // material with respect to the main surface member
                //at the top
                if (topElevation > mainTopElevation)
                {
                    double maxTopElevation = topElevation;
                    double maxBottomElevation = Math.Max(bottomElevation, mainTopElevation);
                    Feature feature = new Feature(intersection, maxBottomElevation, maxTopElevation);
                    m_additiveFeatures.Add(feature);
                }
                else if (topElevation < mainTopElevation)
                {
                    double maxTopElevation = mainTopElevation;
                    double maxBottomElevation = Math.Max(topElevation, mainBottomElevation);
                    Feature feature = new Feature(intersection, maxBottomElevation, maxTopElevation);
                    m_subtractiveFeatures.Add(feature);
                }

                //at the bottom                
                if (bottomElevation < mainBottomElevation)
                {
                    double minTopElevation = Math.Min(topElevation, mainBottomElevation);
                    double minBottomElevation = bottomElevation;
                    Feature feature = new Feature(intersection, minBottomElevation, minTopElevation);
                    m_additiveFeatures.Add(feature);
                }
                else if (bottomElevation > mainBottomElevation)
                {
                    double minTopElevation = Math.Min(bottomElevation, mainTopElevation);
                    double minBottomElevation = mainBottomElevation;
                    Feature feature = new Feature(intersection, minBottomElevation, minTopElevation);
                    m_subtractiveFeatures.Add(feature);
                }
            }

        }

        #endregion //Summary Info Types

        private IsmSurfaceMember                                 m_surfaceMember;
        private IsmPlane3D                                       m_plane;
        private bool                                             m_isValid;
        private Dictionary<IsmObject, RegionInfo>                m_regionInfo;
        private DEllipse3d                                       m_cachedEllipse3D;        
        private static double                                    s_absoluteTolerance = IsmTolerances.LengthTolerance;
                
        /// <summary>
        /// The surface member this summary information provides detail upon.
        /// </summary>
        public IsmSurfaceMember SurfaceMember
        {
            get { return m_surfaceMember; }
        }

        /// <summary>
        /// The planar surface of the main surface member
        /// </summary>
        public IsmPlane3D   Plane
        {
            get { return m_plane; }
        }

        /// <summary>
        /// Whether or not this surface member is valid.
        /// </summary>
        public bool         IsValid
        {
            get { return m_isValid; }
        }

        /// <summary>
        /// List of Y coordinates that represent transition points in a 2D cylindrical projection.  The list
        /// is represented in points that are located at X=0.
        /// </summary>
        private List<double> m_transitionPoints = new List<double>();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="surfaceMember">The ISM surface member to summarize.</param>
        public IsmSurfaceMemberSummary(IsmSurfaceMember surfaceMember)
        {
            m_regionInfo = new Dictionary<IsmObject, RegionInfo>();
            m_surfaceMember = surfaceMember;
           
            if (surfaceMember.IsPlanar)
            {
                m_plane = surfaceMember.GetPlane();
                if (null == m_plane)
                {
                    m_isValid = false;
                    return;
                }
            }

            // Int32.MinValue as the main member's priority puts it first in the sort, so every
            // modifier and opening cuts it.
            int priority = Int32.MinValue;

            if (!AddRegion(surfaceMember, priority))
            {
                m_isValid = false;
                return;
            }

            m_isValid = true;
            RegionInfo surfaceMemberRegion = InfoFor(surfaceMember);

            //establish regions for the modifiers:
            foreach (IsmSurfaceMemberModifier modifier in surfaceMember.Modifiers)
            {
                // Modifiers are only supported on planar members; a curved member with any
                // modifier is invalid, though its region is already stored.
                if (!surfaceMember.IsPlanar)
                {
                    m_isValid = false;
                    return;
                }

                // A modifier with no priority gets 0.
                priority =  modifier.ModificationPriority != null ? modifier.ModificationPriority.GetValueOrDefault() : 0;
                AddRegion(modifier, priority);
            }

            //establish regions for the openings:
            foreach (IsmSurfaceMemberOpening opening in surfaceMember.Openings)
            {
                IsmCurve3D planarBoundary = opening.PlanarBoundary;
                List<IsmCurve2D> boundaries = null;

                if (null == planarBoundary)
                {
                    // On a curved member the opening is projected onto the surface at the member's
                    // own placement offset, measured from the reference surface it is placed on.
                    var normalShift = surfaceMember.PlacementSurface;
                    double? offset;
                    switch (normalShift)
                    {
                        case IsmPlacementSurface.Bottom:
                            offset = surfaceMember.Thickness;
                            break;
                        case IsmPlacementSurface.Middle:
                            offset = surfaceMember.Thickness != null ? surfaceMember.Thickness / 2 : null;
                            break;
                        case IsmPlacementSurface.Top:
                            offset = 0;
                            break;
                        default:
                            offset = 0;
                            break;
                    }

                    //here: project 3D opening to 2D plane of surface member region:
                    boundaries = ProjectTo2D(opening.Location, offset);
                }

                if (null != planarBoundary || null != boundaries)
                {
                    //openings aren't meant to modify to other members,
                    //in fact, they are needed to signify the difference between a missing member and an opening.
                    int priorityOfOpenings = int.MaxValue;
                    double topElevationOfOpening = surfaceMemberRegion.BottomElevation;
                    double bottomElevationOfOpening = surfaceMemberRegion.BottomElevation;

                    if (null != planarBoundary)
                    {
                        AddRegionInfo(opening, bottomElevationOfOpening, topElevationOfOpening, priorityOfOpenings, planarBoundary);
                    }
                    else if (null != boundaries)
                    {
                        AddRegionInfo(opening, bottomElevationOfOpening, topElevationOfOpening, priorityOfOpenings, boundaries);
                    }
                }
            }

            ProcessRegions();
        }
        
        /// <summary>
        /// Generates a region given a surface member, material, or
        /// opening.
        /// </summary>
        /// <param name="region">The surface member, material, or
        /// opening to generate the region from.</param>
        /// <param name="priority">The priority of the region being generated.
        /// Higher priority regions will overwrite lower priority regions.</param>
        /// <returns>Boolean value indicating success.</returns>
        private bool AddRegion(IsmSurfaceMemberRegion region, int priority)
        {
            double? thickness = region.Thickness;
            // When no thickness is set, a steel deck takes its profile height; without either, the
            // region is rejected below.
            if(!(null != thickness))
            {
                IsmSteelDeck steelDeckMaterial = region.Material as IsmSteelDeck;
                if(null != steelDeckMaterial)
                {
                    IsmCurve2D profile = steelDeckMaterial.Profile;
                    if (null != profile)
                    {
                        thickness = profile.BoundingBox.Height();
                    }
                }
            }

            double offset = region.Offset != null ? (double)region.Offset.GetValueOrDefault() : 0.0;
            double currThickness = thickness != null ? (double)thickness.GetValueOrDefault() : 0.0;
            IsmPlacementSurface placementSurface = region.PlacementSurface ?? IsmPlacementSurface.Middle;
            switch (placementSurface)
            {
                case IsmPlacementSurface.Middle:
                    // Elevations are measured from the reference surface. A thickness of 200
                    // placed at middle with offset 0 spans -100..100; placed at top it spans
                    // -200..0.
                    offset += -currThickness * 0.5;
                    break;
                case IsmPlacementSurface.Top:
                    offset += -currThickness;
                    break;
                case IsmPlacementSurface.Bottom:
                    break;
            }
            double bottomElevation = offset;
            double topElevation = offset + currThickness;

            //boundary defined in 3D or 2D?
            IsmCurve3D boundary = region.PlanarBoundary;
            List<IsmCurve2D> boundaries = null;
            if (null == region.PlanarBoundary)
            {
                double? additiveThickness;
                switch (placementSurface)
                {
                    case IsmPlacementSurface.Bottom:
                        additiveThickness = thickness;
                        break;
                    case IsmPlacementSurface.Middle:
                        additiveThickness = null != thickness ? thickness / 2 : thickness;
                        break;
                    case IsmPlacementSurface.Top:
                        additiveThickness = 0;
                        break;
                    default:
                        additiveThickness = 0;
                        break;
                }
                boundaries = ProjectTo2D(region.Location, additiveThickness);
            }

            // A region needs a boundary, planar or projected, and a thickness.
            if (null == boundary && null == boundaries || !(null != thickness))
            {
                return false;
            }

            if (null != boundary)
            {
                AddRegionInfo(region.RealIsmObject, bottomElevation, topElevation, priority, boundary);
            }
            else
            {
                AddRegionInfo(region.RealIsmObject, bottomElevation, topElevation, priority, boundaries);
            }

            return true;
        }

        /// <summary>
        /// Finds the region info corresponding to a region or opening.
        /// </summary>
        /// <param name="part">The surface member region or opening to get region
        /// information about.</param>
        /// <returns>The RegionInfo instance corresponding to the part, if available.</returns>
        public RegionInfo InfoFor(IsmObject part)
        {
            if (m_regionInfo.ContainsKey(part))
            {
                return m_regionInfo[part];
            }
            return null;
        }

        /// <summary>
        /// Finds the total volume of the surface member including modifications from
        /// modifiers and openings. 
        /// Returns null if regions of the same priority overlap.
        /// </summary>
        /// <returns>The total volume, if available.</returns>
        public double? TotalVolume()
        {
            // Each pair is tested once, from the point where the outer key appears in the inner
            // loop.
            foreach (IsmObject region in m_regionInfo.Keys)
            {
                RegionInfo regionInfo = m_regionInfo[region];
                bool first = false;
                foreach (IsmObject otherRegion in m_regionInfo.Keys)
                {
                    if (region == otherRegion)
                    {
                        first = true;
                    }
                    else if (first)
                    {
                        RegionInfo otherRegionInfo = m_regionInfo[otherRegion];
                        if (regionInfo.Priority == otherRegionInfo.Priority && 
                            null != regionInfo.NetShape.Intersection(otherRegionInfo.NetShape))
                        {
                            //we have intersection at the plane level which we 
                            //can only calculate if both items are the same priority.
                            return null;
                        }
                    }
                }
            }

            // A curved member is measured as its total unrolled area times the first non-opening
            // region's thickness.
            if (!SurfaceMember.IsPlanar)
            {
                foreach (IsmObject region in m_regionInfo.Keys)
                {
                    RegionInfo regionInfo = m_regionInfo[region];
                    if (!regionInfo.IsOpening)
                    {
                        double thickness = regionInfo.TopElevation - regionInfo.BottomElevation;
                        double totalArea = TotalArea();
                        return totalArea * thickness;
                    }
                }                
            }

            double result = 0;
            foreach (IsmObject region in m_regionInfo.Keys)
            {
                RegionInfo regionInfo = m_regionInfo[region];
                if (!regionInfo.IsOpening)
                {
                    double area = 0;
                    if (null != regionInfo.NetShape)
                    {
                        area = regionInfo.NetShape.Area();
                    }

                    double thickness = regionInfo.TopElevation - regionInfo.BottomElevation; 
                    result += area * thickness;
                }
            }
            return result;
        }

        /// <summary>
        /// Calculates the total area of this surface member.
        /// Takes modifiers and openings into account.
        /// This is the planar area of the plane.
        /// </summary>
        /// <returns>The total area of this surface member.</returns>
        public double TotalArea()
        {
            //sum up the area of all the regions which are not openings:
            double result = 0;

            //also make sure any overlapping modifier regions are
            //not double counted:
            IsmShape2D overlaps = null; 

            foreach (IsmObject region in m_regionInfo.Keys)
            {
                RegionInfo regionInfo = m_regionInfo[region];
                if (!regionInfo.IsOpening)
                {
                    IsmShape2D netShape = regionInfo.NetShape;
                    if(null != netShape)
                    {
                        if (regionInfo.IsmModifier)
                        {
                            //if a modifier, add it (and any other modifiers) to the overlap shape "pool"
                            if (null == overlaps)
                            {
                                overlaps = netShape;
                            }
                            else
                            {
                                overlaps = overlaps.Union(netShape);
                            }
                        }
                        else
                        {
                            //otherwise just add its area.
                            result += netShape.Area();
                        }
                    }
                }
            }

            if (null != overlaps)
            {
                result += overlaps.Area();
            }
            return result;
        }

        /// <summary>
        /// Returns the total weight of this surface member.  Takes
        /// regions' densities into account.
        /// </summary>
        /// <returns>The weight of this surface member.</returns>
        public double? TotalWeight()
        {
            //check for overlapping regions of the same priority:
            foreach (IsmObject region in m_regionInfo.Keys)
            {
                RegionInfo regionInfo = m_regionInfo[region];
                foreach (IsmObject otherRegion in m_regionInfo.Keys)
                {
                    if (region != otherRegion)
                    {
                        RegionInfo otherRegionInfo = m_regionInfo[otherRegion];
                        if (regionInfo.Priority == otherRegionInfo.Priority && 
                            null != regionInfo.NetShape.Intersection(otherRegionInfo.NetShape))
                        {
                            //we have intersection at the plane level which we 
                            //can only calculate if both items are the same 
                            //priority.
                            return null;
                        }
                    }
                }
            }

            IsmConcrete concreteMaterial = null;
            IsmSteel steelMaterial = null;
            foreach (IsmObject region in m_regionInfo.Keys)
            {
                var regionInfo = m_regionInfo[region];
                if (regionInfo.IsMainSurfaceMember)
                {
                    IsmSurfaceMemberMaterial material = (regionInfo.RelatedObject as IsmSurfaceMember).Material;

                    //No material?  No thanks.
                    if (null == material)
                    {
                        return null;
                    }

                    // The exact type must match; subclasses of IsmConcrete or IsmSteel fall
                    // through and give null.
                    if (material.GetType() == typeof(IsmConcrete))
                    {
                        concreteMaterial = material as IsmConcrete;
                        if (!concreteMaterial.UnitMass.HasValue)
                        {
                            //no value for density?  No thanks.
                            return null;
                        }
                        break;
                    }
                    else if (material.GetType() == typeof(IsmSteel))
                    {
                        steelMaterial = material as IsmSteel;
                        break;
                    }
                    else
                    {
                        return null;
                    }
                }
            }

            double density;
            if (null != concreteMaterial)
            {
                density = (double)concreteMaterial.UnitMass;
            }
            else if (null != steelMaterial)
            {
                // Steel always uses the library default unit mass.
                density = IsmSteel.DefaultUnitMass;
            }
            else
            {
                return null;
            }

            if (!SurfaceMember.IsPlanar)
            {
                foreach (IsmObject region in m_regionInfo.Keys)
                {
                    var regionInfo = m_regionInfo[region];
                    if (!regionInfo.IsOpening)
                    {
                        var volume = TotalVolume();
                        return volume * density;
                    }
                }
            }

            //sum up the weight of all the regions which are not openings:
            double result = 0;
            foreach (IsmObject region in m_regionInfo.Keys)
            {
                RegionInfo regionInfo = m_regionInfo[region];
                if (!regionInfo.IsOpening)
                {
                    double area = 0;
                    if (null != regionInfo.NetShape)
                    {
                        area = regionInfo.NetShape.Area();
                    }
                    double thickness = 0;
                    // A negative thickness counts as zero instead of subtracting weight.
                    if (regionInfo.TopElevation - regionInfo.BottomElevation > 0)
                    {
                        thickness = regionInfo.TopElevation - regionInfo.BottomElevation;
                    }
                    if (regionInfo.RelatedObject is IsmSurfaceMember)
                    {
                        result += area * thickness * density;
                    }
                    else
                    {
                        var material = (regionInfo.RelatedObject as IsmSurfaceMemberModifier).Material;
                        // A modifier with no material of its own takes the main member's density.
                        if (null == material)
                        {
                            result += area * thickness * density;
                        }
                        else if (material.GetType() == typeof(IsmConcrete))
                        {
                            var modifierConcrete = material as IsmConcrete;
                            if (!modifierConcrete.UnitMass.HasValue)
                            {
                                return null;
                            }
                            var modifierDensity = (double)modifierConcrete.UnitMass;
                            result += area * thickness * modifierDensity;
                        }
                        else if (material.GetType() == typeof(IsmSteel))
                        {
                            //steel has no density properties.
                            var modifierDensity = IsmSteel.DefaultUnitMass;
                            result += area * thickness * modifierDensity;
                        }
                        else
                        {
                            return null;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Adds new information about a region to the RegionInfo dictionary.
        /// </summary>
        /// <param name="part">The object we are making the information for.</param>
        /// <param name="bottomElevation">The Z height at the bottom of this region.</param>
        /// <param name="topElevation">The Z height at the top of this region.</param>
        /// <param name="priority">The priority of this region.</param>
        /// <param name="boundary">The 3D boundary curve for this region.</param>
        private void AddRegionInfo(IsmObject ismObject, double bottomElevation, double topElevation, int priority, IsmCurve3D boundary)
        {
            IsmCurve2D boundary2D = boundary.FlattenedToPlaneNoThrow(m_plane);
            List<IsmCurve2D> boundaries = new List<IsmCurve2D>();
            boundaries.Add(boundary2D);
            AddRegionInfo(ismObject, bottomElevation, topElevation, priority, boundaries);
        }
        
        /// <summary>
        /// Adds new information about a region to the RegionInfo dictionary.
        /// </summary>
        /// <param name="part">The object we are making the information for.</param>
        /// <param name="bottomElevation">The Z height at the bottom of this region.</param>
        /// <param name="topElevation">The Z height at the top of this region.</param>
        /// <param name="priority">The priority of this region.</param>
        /// <param name="boundary">The 2D boundary curves for this region.</param>
        private void AddRegionInfo(IsmObject ismObject, double bottomElevation, double topElevation, int priority, List<IsmCurve2D> boundary)
        {
            RegionInfo newInfo = new RegionInfo(ismObject, bottomElevation, topElevation, priority, boundary);
            m_regionInfo[ismObject] = newInfo;
        }

        /// <summary>
        /// Returns the sorted collection of region info instances,
        /// sorted by priority and related object id.  First entry is the main
        /// surface member with lowest priority.
        /// </summary>
        /// <returns>The sorted collection of region info instances.</returns>
        private List<RegionInfo> SortedRegions()
        {
            List<RegionInfo> sortedRegions = new List<RegionInfo>(m_regionInfo.Values);
            Comparison<RegionInfo> comparison = delegate(RegionInfo region1, RegionInfo region2)
            {
                if (region1.Priority < region2.Priority)
                {
                    return -1;
                }
                else if (region1.Priority > region2.Priority)
                {
                    return +1;
                }
                else
                {
                    return string.Compare(region1.RelatedObject.Id, region2.RelatedObject.Id, StringComparison.InvariantCulture);
                }
            };

            sortedRegions.Sort(comparison);
            return sortedRegions;
        }

        /// <summary>
        /// Calculate all valid regions in this surface member by:
        /// computing the net shape of lower priority regions
        /// and computing any relevant accruals of volume / 
        /// removal of volume.
        /// </summary>
        private void ProcessRegions()
        {
            List<RegionInfo> sortedRegions = SortedRegions();
            int count = sortedRegions.Count;

            // Each region loses the parts covered by every region after it with a higher priority;
            // equal priorities do not cut each other, which is why TotalVolume and TotalWeight
            // refuse to continue when they overlap.
            for (int j = 0; j < count; j++)
            {
                RegionInfo lowerPriorityRegion = sortedRegions[j];
                for (int i = j + 1; i < count; i++)
                {
                    RegionInfo higherPriorityRegion = sortedRegions[i];
                    if (lowerPriorityRegion.Priority != higherPriorityRegion.Priority)
                    {
                        // The higher region's net shape is already used here, so what it lost to
                        // still higher regions is not cut from lower ones.
                        lowerPriorityRegion.IncorporateHigherPriorityRegion(higherPriorityRegion);
                    }
                }
            }

            //process features:
            RegionInfo mainSurfaceMember = m_regionInfo[m_surfaceMember];
            for (int i = 0; i < count; i++)
            {
                RegionInfo region = sortedRegions[i];
                if (region != mainSurfaceMember)
                {
                    // Regions that were entirely covered are removed from the results, but they
                    // are still passed to DetermineFeatures, which then runs Intersection with a
                    // null NetShape.
                    if (null == region.NetShape)
                    {
                        m_regionInfo.Remove(region.RelatedObject);
                    }
                    region.DetermineFeatures(mainSurfaceMember);
                }
            }
        }

        /// <summary>
        /// Projects a 3D space to a 2D space by flattening out a cylinder.
        /// The x-axis in the 2D space represents the arc length of the cylinder.
        /// The y-axis in the 2D space represents the Z-axis of the 3D space.
        /// </summary>
        /// <param name="location">The 3D location which includes the cylindrical surface.</param>
        /// <param name="additiveThickness">An additive thickness that should be applied to
        /// the cylindrical radii.</param>
        /// <returns>The 2D space, split up into parts.</returns>
        private List<IsmCurve2D> ProjectTo2D(IsmTrimmedSurface3D location, double? additiveThickness)
        {
            if (null == location)
            {
                return null;
            }

            //get control points for outer and inner boundaries
            IsmPolyline3D outerPolyline = location.Boundaries[0].ToDefaultPolyline();
            // Only a single hole is handled: exactly two boundaries means an outer ring and one
            // inner ring, and any other count uses only the first boundary.
            IsmPolyline3D innerPolyline = 2 == location.Boundaries.Length ? location.Boundaries[1].ToDefaultPolyline() : null;

            IsmCylinder3D cylinder = location.Surface as IsmCylinder3D;
            IsmEllipticalCylinder3D ellipticalCylinder = location.Surface as IsmEllipticalCylinder3D;
            
            //get the coordinate system
            IsmCoordinateSystem3D coordinateSystem = (null != ellipticalCylinder ? ellipticalCylinder.CoordinateSystem : cylinder.CoordinateSystem) as IsmCoordinateSystem3D;
            
            double cylinderRadiusX = null != cylinder ? cylinder.Radius : ellipticalCylinder.RAxisRadius;
            double cylinderRadiusY = null != cylinder ? cylinder.Radius : ellipticalCylinder.SAxisRadius;

            // The placement offset widens the radius. With radius 5 and a middle placement on a
            // thickness of 0.4, the projection radius is 5.2.
            cylinderRadiusX += null != additiveThickness ? (double)additiveThickness.GetValueOrDefault() : 0.0;
            cylinderRadiusY += null != additiveThickness ? (double)additiveThickness.GetValueOrDefault() : 0.0;

            DVector3d xV = DVector3d.UnitX;
            xV.ScaleInPlace(cylinderRadiusX);
            DVector3d yV = DVector3d.UnitY;
            yV.ScaleInPlace(cylinderRadiusY);

            // The ellipse is stored for the later helpers (IsBoundaryClockwise, MergeBoundaries,
            // ProjectPointsTo2DSpace and the transition checks), all of which read this field, so
            // it must be set before they run. The radii include the additive thickness, so the
            // unrolled width is measured at the shifted surface.
            m_cachedEllipse3D = new DEllipse3d(ref DPoint3d.Zero, ref xV, ref yV);

            //convert control points to local coordinate system
            outerPolyline = outerPolyline.InLocalCoordinates(coordinateSystem);
            innerPolyline = innerPolyline != null ? innerPolyline.InLocalCoordinates(coordinateSystem) : null;

            if (null == innerPolyline)
            {
                //convert to points
                List<IsmPoint3D> controlPoints = outerPolyline.ControlPoints();

                //this determines whether it's a hole or a new boundary.
                //control points need to be clockwise depending on whether 
                //it's a hole or a new boundary.
                if (!IsBoundaryClockwise(controlPoints))
                {
                    controlPoints.Reverse();
                }

                return ConvertToBoundaries(ProjectPointsTo2DSpace(controlPoints));
            }
            else
            {
                // regions have to be contiguous.
                IList<IsmPoint3D> mergedControlPoints = MergeBoundaries(outerPolyline, innerPolyline);
                return ConvertToBoundaries(ProjectPointsTo2DSpace(mergedControlPoints));
            }
        }

        /// <summary>
        /// Determines if a boundary is defined in clockwise orientation.
        /// </summary>
        /// <param name="boundary">The boundary to orient</param>
        /// <returns>True if it's clockwise orientated, false otherwise.</returns>
        private bool IsBoundaryClockwise(List<IsmPoint3D> boundary)
        {
            // Direction is judged at the highest point: the angle step from it to a neighbour on
            // the ellipse shows the turning direction.
            double maxZ = boundary.Max(point => point.Z);
            // The tolerance is LengthTolerance squared; if no point matched, firstMaxZ would be
            // null and the next lines would throw.
            IsmPoint3D firstMaxZ = boundary.FirstOrDefault(point => IsmMath.DoubleEquals(point.Z, maxZ, 0, IsmTolerances.LengthTolerance * IsmTolerances.LengthTolerance));
            int indexOfIt = boundary.IndexOf(firstMaxZ);
            DPoint3d firstMaxZDPoint3d = firstMaxZ.ToDPoint3d();
            
            double angleOfFirstMaxZ = m_cachedEllipse3D.AngleAtFraction(m_cachedEllipse3D.FractionAtPoint(ref firstMaxZDPoint3d)).Radians;
            int indexBefore = indexOfIt - 1 < 0 ? boundary.Count - 1 : indexOfIt - 1;
                        
            DPoint3d preMaxZDPoint3d = boundary[indexBefore].ToDPoint3d();
            double fractionOfPreMaxZ = m_cachedEllipse3D.FractionAtPoint(ref preMaxZDPoint3d);
            double anglePreMaxZ = m_cachedEllipse3D.AngleAtFraction(fractionOfPreMaxZ).Radians;

            //
            // This is to ensure the Max Z we found was actually a new vertices point and don't circle around due to a hole
            //
            bool preMaxZ = IsmMath.DoubleEquals(angleOfFirstMaxZ, anglePreMaxZ, 0, IsmTolerances.LengthTolerance * IsmTolerances.LengthTolerance);

            double angle1;
            bool isClockwise;
            if (preMaxZ)
            {
                int indexAfter = (indexOfIt + 1) % boundary.Count;
                DPoint3d postMaxZDPoint3d = boundary[indexAfter].ToDPoint3d();
                double angleOfPostMaxZ = m_cachedEllipse3D.AngleAtFraction(m_cachedEllipse3D.FractionAtPoint(ref postMaxZDPoint3d)).Radians;
                angle1 = Math.Abs(angleOfFirstMaxZ - angleOfPostMaxZ);
                isClockwise = angleOfFirstMaxZ > angleOfPostMaxZ;
            }
            else
            {
                angle1 = Math.Abs(angleOfFirstMaxZ - anglePreMaxZ);
                isClockwise = angleOfFirstMaxZ < anglePreMaxZ;
            }
            
            // A step of pi or more means the neighbour is reached across the angle 0 seam, so the
            // raw comparison is reversed.
            return angle1 >= Math.PI ? !isClockwise : isClockwise;
        }

        /// <summary>
        /// Merges two boundaries into one, usually if there's a hole.
        /// </summary>
        /// <param name="boundary1"></param>
        /// <param name="boundary2"></param>
        /// <returns></returns>
        private IList<IsmPoint3D> MergeBoundaries(IsmPolyline3D boundary1, IsmPolyline3D boundary2)
        {
            List<IsmPoint3D> controlPoints1 = boundary1.ControlPoints();
            List<IsmPoint3D> controlPoints2 = boundary2.ControlPoints();

            double maxZ1 = controlPoints1.Max(point => point.Z);
            double maxZ2 = controlPoints2.Max(point => point.Z);
            // The ring that reaches higher in Z is taken as the outer one.
            var outerBoundary = maxZ1 > maxZ2 ? controlPoints1 : controlPoints2;
            var innerBoundary = maxZ1 > maxZ2 ? controlPoints2 : controlPoints1;

            DPoint3d boundaryStartPoint = outerBoundary[0].ToDPoint3d(); // boundaryStartPoint should be in the outer boundary 
            // A bridge from the outer ring's first point can go straight to inner points directly
            // below it (same X and Y).
            var startPointList = innerBoundary.Where(point => IsmMath.DoubleEquals(point.X, boundaryStartPoint.X, 0, s_absoluteTolerance) && IsmMath.DoubleEquals(point.Y, boundaryStartPoint.Y, 0, s_absoluteTolerance)).ToList();
            List<IsmPoint3D> sortedStartPointList;
            IsmPoint3D outerBoundaryMatchingPoint;

            int indexBefore;
            int indexAfter;

            bool noMatchingPoint = false;

            int deltaIndexForInnerBoundary = +1; // traverse the inner boundary control points from low index to high index
            if (startPointList.Any())
            {
                  // For human eyes, this is picking the top point closest to the start point.
                  sortedStartPointList = startPointList.OrderBy(point => point.Z).ToList();
     
                  // The highest of those matches is taken, so the bridge is as short as possible.
                  outerBoundaryMatchingPoint = sortedStartPointList.Last();
                  var index = innerBoundary.IndexOf(outerBoundaryMatchingPoint);
     
                  indexBefore = index - 1 < 0 ? innerBoundary.Count - 1 : index - 1;
                  // The modulus is Count - 1, not Count, so the last index wraps to 0; this
                  // appears to assume the ring repeats its first point at the end.
                  indexAfter = (index + 1) % (innerBoundary.Count - 1);
              }
            else // start point doesn't exist in inner boundary so need to check edge overlap condition
            {
                noMatchingPoint = true;
                // When no inner point lies directly below, the bridge ends at a point placed on an
                // inner edge; if none is found, the indexes are -1 and later indexing fails.
                outerBoundaryMatchingPoint = CalculateMatchingPoint(boundaryStartPoint, innerBoundary, out indexBefore, out indexAfter);
            }

            bool isOuterBoundaryClockwise = IsBoundaryClockwise(outerBoundary);
            bool isInnerBoundaryClockwise = IsBoundaryClockwise(innerBoundary);
            if (!isOuterBoundaryClockwise)
            {
                outerBoundary.Reverse();
            }

            // A clockwise inner ring is walked backwards, starting from the point before the
            // match, so it winds opposite to the outer ring as a hole must.
            if (isInnerBoundaryClockwise)
            {
                indexAfter = indexBefore;
                deltaIndexForInnerBoundary = -1;
            }

            List<IsmPoint3D> mergedList = new List<IsmPoint3D>();
            mergedList.Add(new IsmPoint3D(boundaryStartPoint));
            mergedList.Add(outerBoundaryMatchingPoint);

            int count = innerBoundary.Count;
            // The loop adds Count - 1 inner points, so the starting match is not added twice.
            while (count > 1) // count will be equal to 0 when it reaches start (end) point
            {
                mergedList.Add(innerBoundary[indexAfter]);
                count--;
                indexAfter = indexAfter + deltaIndexForInnerBoundary;
                if (deltaIndexForInnerBoundary > 0 && indexAfter == innerBoundary.Count)
                {
                    indexAfter = 0;
                } 
                else if (deltaIndexForInnerBoundary < 0 && indexAfter == -1)
                {
                    indexAfter = innerBoundary.Count - 1;
                }
            }

            if (noMatchingPoint)
            {
                mergedList.Add(outerBoundaryMatchingPoint);
            }

            // The bridge start point is placed before or after the outer ring depending on whether
            // the outer ring was reversed, so the merged ring returns to its start.
            if (!isOuterBoundaryClockwise)
            {
                mergedList.Add(new IsmPoint3D(boundaryStartPoint));
            }
            
            mergedList.AddRange(outerBoundary);
           
            if (isOuterBoundaryClockwise)
            {
                mergedList.Add(new IsmPoint3D(boundaryStartPoint));
            }

            return mergedList;
        }

        private IsmPoint3D CalculateMatchingPoint(DPoint3d point, IList<IsmPoint3D> boundary, out int indexBefore, out int indexAfter)
        {
            double desiredAngle = m_cachedEllipse3D.AngleAtFraction(m_cachedEllipse3D.FractionAtPoint(ref point)).Radians;
            Dictionary<LineSegment, double[]> matchingBoundaryPoints = new Dictionary<LineSegment, double[]>();
            for (int i = 0; i < boundary.Count - 1; i++)
            {
                DPoint3d point1 = boundary[i].ToDPoint3d();
                double boundaryAngle1 = m_cachedEllipse3D.AngleAtFraction(m_cachedEllipse3D.FractionAtPoint(ref point1)).Radians;

                DPoint3d point2 = boundary[i + 1].ToDPoint3d();
                double boundaryAngle2 = m_cachedEllipse3D.AngleAtFraction(m_cachedEllipse3D.FractionAtPoint(ref point2)).Radians;

                // A gap over pi means the edge crosses the angle 0 seam. Shifting all three angles
                // by pi/4 before the Between test moves the seam out of the way.
                if (Math.Abs(boundaryAngle1 - boundaryAngle2) > Math.PI)
                {
                    // There is a discontinuity along the X axis so we need to account for this and shift everything PI/4 (45 degrees) to the right.
                    if (IsmMath.Between(IsmMath.NormalizeAngle(boundaryAngle1 - Math.PI / 4), IsmMath.NormalizeAngle(desiredAngle - Math.PI / 4), IsmMath.NormalizeAngle(boundaryAngle2 - Math.PI / 4)))
                    {
                        matchingBoundaryPoints.Add(new LineSegment(point1, point2), new double[] { boundaryAngle1, boundaryAngle2 });
                    }
                }
                else
                {
                    if (IsmMath.Between(boundaryAngle1, desiredAngle, boundaryAngle2))
                    {
                        matchingBoundaryPoints.Add(new LineSegment(point1, point2), new double[] { boundaryAngle1, boundaryAngle2 });
                    }
                }
            }

            // Closest points are found in the XY projection only, and Z is then taken from the
            // true edge at the same fraction.
            DPoint3d closetPoint = new DPoint3d(point.X, point.Y, 0); // all the calculation is going to be on the two-dimensional plane
            Dictionary<IsmPoint3D, int[]> pointDictionary = new Dictionary<IsmPoint3D, int[]>();
            foreach (KeyValuePair<LineSegment, double[]> pair in matchingBoundaryPoints)
            {
                DPoint3d startPoint;
                DPoint3d endPoint;
                pair.Key.GetLineSegment(out startPoint, out endPoint);
                DPoint3d start = new DPoint3d(startPoint.X, startPoint.Y, 0);
                DPoint3d end = new DPoint3d(endPoint.X, endPoint.Y, 0);
                LineSegment boundaryLine = new LineSegment(start, end);
                double t;
                DPoint3d closestBoundaryPoint;
                boundaryLine.ClosestPoint(closetPoint, out t, out closestBoundaryPoint);

                DPoint3d originalPoint = pair.Key.PointAtFraction(t);
                IsmPoint3D ismPoint3d = new IsmPoint3D(closetPoint.X, closetPoint.Y, originalPoint.Z);
                int index1 = boundary.IndexOf(new IsmPoint3D(startPoint));
                int index2 = boundary.IndexOf(new IsmPoint3D(endPoint));

                // Dictionary.Add throws if two segments produce equal points, unless IsmPoint3D
                // equality treats them as different.
                pointDictionary.Add(ismPoint3d, new int[] { index1, index2 }); // use a dictionary in case two different line segment generate same point;
            }

            if (!pointDictionary.Any())
            {
                indexAfter = -1;
                indexBefore = -1;
                return null;
            }
            {
                //
                // This is merly for human eyes, this is picking the point on the boundary that projects to the desired point on the edge,
                // and then finds the top most one (closest to Z).
                //
                var result = pointDictionary.OrderBy(item => item.Key.Z).Last();
                IsmPoint3D point3D = result.Key;
                indexBefore = result.Value[0];
                indexAfter = result.Value[1];
                return point3D;
            }
        }

        /// <summary>
        /// Projects a 3D coordinate system to a 2D coordinate system so
        /// that it can be processed better in the UI.
        /// </summary>
        /// <param name="controlPoints">The control points to project.</param>
        /// <returns>The 2D space.</returns>
        private List<IsmPoint2D> ProjectPointsTo2DSpace(IList<IsmPoint3D> controlPoints)
        {
            List<IsmPoint2D> result = new List<IsmPoint2D>();
            m_transitionPoints.Clear();

            // Each point's X is the arc length from angle 0 to the point's angle on the cached
            // ellipse, and Y is its local Z. This needs m_cachedEllipse3D to be set by ProjectTo2D
            // first.
            var thePlacementZX = new PlacementZX(m_cachedEllipse3D.Center, m_cachedEllipse3D.Vector0, m_cachedEllipse3D.Vector90);

            Bentley.Geometry.Angle startAngle = new Bentley.Geometry.Angle();
            startAngle.Degrees = 0;
            var point = controlPoints[0].ToDPoint3d();
            double fraction = m_cachedEllipse3D.FractionAtPoint(ref point);
            var angle = m_cachedEllipse3D.AngleAtFraction(fraction);

            var ellipArc = new EllipticArc(thePlacementZX, m_cachedEllipse3D.Vector0.Magnitude, m_cachedEllipse3D.Vector90.Magnitude, startAngle, angle);
            // On a circle of radius 2, a point at 90 degrees maps to X = pi, about 3.14.
            double dis = ellipArc.Length();
            double y = controlPoints[0].Z;

            IsmPoint2D point2d = new IsmPoint2D(dis, y);
            result.Add(point2d);

            var prePoint2d = point2d;
            int controlPointCount = controlPoints.Count;
            for (int i = 1; i < controlPointCount; ++i)
            {
                point = controlPoints[i].ToDPoint3d();
                fraction = m_cachedEllipse3D.FractionAtPoint(ref point);
                angle = m_cachedEllipse3D.AngleAtFraction(fraction);

                ellipArc = new EllipticArc(thePlacementZX, m_cachedEllipse3D.Vector0.Magnitude, m_cachedEllipse3D.Vector90.Magnitude, startAngle, angle);
                dis = ellipArc.Length();
                y = controlPoints[i].Z;

                point2d = new IsmPoint2D(dis, y);
             
                // Neutralize Transition Points
                if (IsInThirdThird(prePoint2d) && IsInFirstThird(point2d)) 
                {
                    IsmPoint2D pointX0 = new IsmPoint2D(0, point2d.Y);
                    // If the new point lies exactly on the seam at X=0, it is moved to X=ArcLength
                    // so the boundary stays on the side it came from and no seam piece is needed.
                    if (point2d.Equals(pointX0, IsmTolerances.ProportionalTolerance, s_absoluteTolerance)) 
                    {
                        point2d = new IsmPoint2D(m_cachedEllipse3D.ArcLength(), y); //move the point to x = length( At the end of the third last portion of the cylinder)
                    }
                    else
                    {
                        // Both seam edges get a point at this height, one at X=ArcLength ending
                        // the piece on the right and one at X=0 starting the piece on the left,
                        // unless the neighbouring point is already there.
                        IsmPoint2D cylinderLength = new IsmPoint2D(m_cachedEllipse3D.ArcLength(), y); // Pre second last point, arcLength) 
                        IsmPoint2D cylinderLengthX0 = new IsmPoint2D(0, y); // starting point for the second point of the region

                        // The crossing height is recorded so ConvertToBoundaries can later split
                        // the ring and join the matching ends along the seam.
                        m_transitionPoints.Add(y);

                        if (!prePoint2d.Equals(cylinderLength, IsmTolerances.ProportionalTolerance, s_absoluteTolerance))
                        {
                            result.Add(cylinderLength);
                        }
                        if (!point2d.Equals(cylinderLengthX0, IsmTolerances.ProportionalTolerance, s_absoluteTolerance))
                        {
                            result.Add(cylinderLengthX0);
                        }
                    }

                }
                else if (IsInFirstThird(prePoint2d) && IsInThirdThird(point2d))
                {
                    IsmPoint2D pointLength0 = new IsmPoint2D(0, y);
                    IsmPoint2D pointLength1 = new IsmPoint2D(m_cachedEllipse3D.ArcLength(), y);

                    m_transitionPoints.Add(y);

                    if (!prePoint2d.Equals(pointLength0, IsmTolerances.ProportionalTolerance, s_absoluteTolerance))
                    {
                        result.Add(pointLength0);
                    }
                    if (!point2d.Equals(pointLength1, IsmTolerances.ProportionalTolerance, s_absoluteTolerance))
                    {
                        result.Add(pointLength1);
                    }
                }

                result.Add(point2d);
                prePoint2d = point2d;
            }

            return result;
        }

        /// <summary>
        /// Indicates if the point2d is in the first third of the cylinder (Projected space)
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        private bool IsInFirstThird(IsmPoint2D point)
        {
            // Thirds of the unrolled width are a guess at what counts as a jump: a step between
            // the outer thirds is read as crossing the seam, and no real edge is expected to span
            // more than a third of the circumference.
            if (point.X < (m_cachedEllipse3D.ArcLength() / 3))
                return true;
            return false;
        }

        /// <summary>
        /// Indicates if the point2d is in the third third of the cylinder (Projected space)
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        private bool IsInThirdThird(IsmPoint2D point)
        {
            if (point.X > (m_cachedEllipse3D.ArcLength() * 2 / 3))
                return true;
            return false;
        }

 
        private List<IsmCurve2D> ConvertToBoundaries(List<IsmPoint2D> points)
        {
            List<IsmCurve2D> result = new List<IsmCurve2D>();
            // Sorting puts the seam crossing heights in ascending order, which
            // GetOtherTransitionPoint relies on to pair them.
            m_transitionPoints.Sort();

            // Each pass of the outer loop pulls one closed polyline out of the flat point list,
            // and every point visited is removed, so the loop ends once every point belongs to
            // some boundary.
            while (points.Count > 0)
            {
                List<IsmPoint2D> boundary = new List<IsmPoint2D>();
                IsmPoint2D point1 = points.First();
                var first = new IsmPoint2D(point1.X, point1.Y);

                IsmPoint2D point2;
                var next = false;

                while (true)
                {
                    boundary.Add(first);
                    int index = points.IndexOf(first);

                    //assembling boundaries: check to see if we're at the end of a boundary:
                    if (points.Count == index + 1 && boundary.Count > 2)
                    {
                        points.Remove(first);
                        boundary.Add(point1);
                        next = false;
                        break;
                    }

                    // At a seam point the walk jumps along the seam to the paired crossing instead
                    // of following list order; the next flag makes the following step resume list
                    // order, so a point is not jumped from twice.
                    if (IsTransitionPoint(first) && boundary.Count > 2)
                    {
                        if (!next)
                        {
                            next = true;
                            point2 = GetOtherTransitionPoint(first);
                            if (point2 == null)
                            {
                                return null;
                            }
                            // When the paired crossing is the boundary start, the piece is
                            // complete and is closed immediately.
                            if (point2.Equals(point1, IsmTolerances.ProportionalTolerance, s_absoluteTolerance))
                            {
                                boundary.Add(first);
                                boundary.Add(point1);
                                points.Remove(first);

                                next = false;
                                break;
                            }
                        }
                        else
                        {
                            next = false;
                            // A point not found in the list (index -1) means the walk lost its
                            // place, and null is returned instead of indexing from a bad position.
                            if (index < 0)
                            {
                                return null;
                            }

                            // This read throws if first was the last list entry; the end check
                            // above catches that only when the boundary already has more than two
                            // points.
                            point2 = points[index + 1];
                        }
                    }
                    else
                    {
                        if (index < 0)
                        {
                            return null;
                        }
                        point2 = points[index + 1];
                    }

                    points.Remove(first);
                    first = point2;
                }

                // Each assembled point ring becomes one closed 2D polyline. A ring that wraps
                // across the seam is returned as separate pieces, one on each side.
                IsmPolyline2D polyline = new IsmPolyline2D(boundary.ToArray(), IsmPolylineCreationFlags.None);
                result.Add(polyline);
            }

            return result;
        }

        /// <summary>
        /// From a transition Point, gets the other transition point to which the transition point is connected to
        /// through the line that crosses along the X axis
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        private IsmPoint2D GetOtherTransitionPoint(IsmPoint2D point)
        {
            // Transition Y values are sorted, so each pair (0,1), (2,3) and so on is taken as the
            // two ends of one seam crossing; an even index pairs with the next entry and an odd
            // index with the previous one.
            int index = m_transitionPoints.IndexOf(point.Y);
            if (index%2 == 0)
                index = index + 1;
            else 
                index = index - 1;

            // An unpaired Y (odd count) or a Y not in the list (IndexOf gives -1, so the partner
            // index becomes -2) returns null, which makes ConvertToBoundaries give up.
            if (index < 0 || index >= m_transitionPoints.Count)
            {
                return null;
            }

            // The partner keeps the same X, so the boundary runs straight along the seam edge from
            // one crossing height to the other.
            return new IsmPoint2D(point.X, m_transitionPoints[index]);
        }

        /// <summary>
        /// Determines if a point is a transition point, by concidering the current values of transition points
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        private bool IsTransitionPoint(IsmPoint2D point)
        {
            double x = point.X;
            // Exact equality, not tolerance: only points placed exactly at 0 or at ArcLength() by
            // the seam splitting count, and their Y must equal a stored transition value bit for
            // bit.
            if (x.Equals(0.0) || point.X.Equals(m_cachedEllipse3D.ArcLength()))
            {
                if (m_transitionPoints.Contains(point.Y))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
