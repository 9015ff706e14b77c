/*
 * Holds the solid parts and openings of a structural cross-section and derives combined geometry
 * from them only when it is asked for. Factory methods add plain, circular, elliptical or
 * segmented parts to a store keyed by part ID, or add openings to a parent part. Before adding,
 * each factory call discards any cached geometry and marks the owning section dirty. The area,
 * perimeter, centroid and boundary getters call InitGeometry. It sums the part values and takes
 * the area-weighted centroid, then builds high and very high resolution outlines offset by that
 * centroid, plus a four-corner bounding outline. Triangulate meshes each high resolution outline
 * with its holes and merges the results into one node and triangle list. A segment-model flag, set
 * by whichever factory ran last, selects how InitGeometry builds outlines and whether openings and
 * circle or ellipse parts may be added.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ServiceModel;

using Bentley.Structural.PropertyCatalog.Calc.TriMesh;

namespace Bentley.Structural.PropertyCatalog.Client
{
    /// <summary>
    /// Geometry is cached: once InitGeometry succeeds it returns at once until a factory call,
    /// Clear or ClearGeometry resets _bGeomCreated, so the derived values reflect the parts as they
    /// were at that moment.
    /// </summary>
    public class SpcModel
    {
        #region Model Descriptors

        /// <summary>
        /// Totals filled in by InitGeometry from the sum over all top-level parts; they stay zero
        /// until InitGeometry first succeeds.
        /// </summary>
        double _area;
        double _perimeter;
        double _internalPerimeter;

        /// <summary>
        /// Cache flag checked first by InitGeometry; every factory method and both clear methods
        /// set it back to false so the next getter rebuilds.
        /// </summary>
        bool _bGeomCreated = false;
        /// <summary>
        /// Chooses which InitGeometry branch runs; while true, NewOpening and the circle and
        /// ellipse NewPart overloads refuse to add anything and return null.
        /// </summary>
        bool _bSegmentModel;
        /// <summary>
        /// Top-level parts only, keyed by each part's ID; openings are kept in their parent part's
        /// Openings dictionary instead.
        /// </summary>
        Dictionary<string, SpcPart> _partStore;

        /// <summary>
        /// Closed flag handed to parts made by the parameterless NewSegmentedPart; the overload
        /// taking isClosed ignores it.
        /// </summary>
        bool _closed;

        /// <summary>
        /// Four-corner outline of the model bounding box, rebuilt by CreateLowResBoundary after
        /// each part is processed in InitGeometry.
        /// </summary>
        private SpcSectionBoundary _boundaryLow = new SpcSectionBoundary();
        /// <summary>
        /// One entry per top-level part, appended by InitGeometry; each holds the part outline and,
        /// when the part has openings, its hole outlines.
        /// </summary>
        private List<SpcSectionBoundary> _highResBoundary = new List<SpcSectionBoundary>();
        /// <summary>
        /// Same layout as _highResBoundary but built from each part's VeryHighResBoundaryPoints.
        /// </summary>
        private List<SpcSectionBoundary> _veryHighResBoundary = new List<SpcSectionBoundary>();

        /// <summary>
        /// Area-weighted centroid of all parts, in the model's original coordinates; every stored
        /// boundary is offset by its negation.
        /// </summary>
        private SpcPoint _centroied = new SpcPoint();
        private string _strLengthUnit = string.Empty;
        private string _strAreaUnit = string.Empty;

        /// <summary>
        /// Bounding box of the high resolution outer boundaries after the centroid offset, so a
        /// symmetric section gives MinX equal to minus MaxX.
        /// </summary>
        double _maxX;
        double _maxY;
        double _minX;
        double _minY;
        public double MaxX
        {
            get { return _maxX; }
            internal set { _maxX = value; }
        }
        public double MaxY
        {
            get { return _maxY; }
            internal set { _maxY = value; }
        }
        public double MinX
        {
            get { return _minX; }
            internal set { _minX = value; }
        }
        public double MinY
        {
            get { return _minY; }
            internal set { _minY = value; }
        }
        /// <summary>
        /// Null until InitGeometry processes a part; then it holds that part's dimension lines,
        /// moved by the negated centroid.
        /// </summary>
        List<SpcDimensionLine>  _dimensionLines;

        #endregion

        #region Internal Mesh Descriptors
        /// <summary>
        /// Output of Triangulate: shared node list and triangles indexing into it; both are empty
        /// until Triangulate has run.
        /// </summary>
        List<Point2D> _meshPoints = new List<Point2D>();
        List<SpcElement2D> _meshElements = new List<SpcElement2D>();
        #endregion

        /// <summary>
        /// A null or empty geometryUnit falls back to "m"; parent must be the owning section
        /// because ClearGeometry writes its dirty flags.
        /// </summary>
        public SpcModel(bool bSegmentModel, string geometryUnit , SpcSection parent)
        {
            _bSegmentModel = bSegmentModel;
            _strLengthUnit  = geometryUnit;
            if (string.IsNullOrEmpty(geometryUnit) )
            {
                _strLengthUnit = "m";
            }
            _partStore = new Dictionary<string, SpcPart>();
            _parent = parent;
        }

        /// <summary>
        /// Built on each read by appending "2" to the length unit, e.g. "mm" gives "mm2".
        /// </summary>
        public string AreaUnit
        {
            get
            {
                _strAreaUnit = _strLengthUnit + "2";
                return _strAreaUnit;
            }
        }

        /// <summary>
        /// Reading this triggers InitGeometry; if no part has positive total area the list stays
        /// empty.
        /// </summary>
        public List<SpcSectionBoundary> HighResBoundaries 
        {
            get
            {
                InitGeometry();
                return _highResBoundary; 
            }
        }

        public List<SpcSectionBoundary> VeryHighResBoundaries
        {
            get
            {
                InitGeometry();
                return _veryHighResBoundary;
            }
        }

        /// <summary>
        /// Triggers InitGeometry; the returned outline has points A to D at the corners of MinX,
        /// MinY, MaxX and MaxY.
        /// </summary>
        public SpcSectionBoundary LowResBoundaryPoints
        {
            get
            {
                InitGeometry();
                return _boundaryLow;
            }
        }


        /// <summary>
        /// Read-only wrapper over the part store; internal code that needs to change parts uses
        /// GetParts instead.
        /// </summary>
        public SpcReadOnlyDictionary<string, SpcPart> Parts
        {
            get
            {
                return SpcReadOnlyDictionary<string, SpcPart>.AsReadOnly(_partStore);
            }
        }

        /// <summary>
        /// Sum of all top-level part areas, computed lazily through InitGeometry.
        /// </summary>
        public double Area
        {
            get
            {
                InitGeometry();
                return _area;
            }
        }

        /// <summary>
        /// Does not call InitGeometry, so it stays null until a geometry getter or Triangulate has
        /// built the geometry.
        /// </summary>
        public List<SpcDimensionLine> DimensionLines
        {
            get
            {
                return _dimensionLines;
            }
        }
        
        

        /// <summary>
        /// Triggers InitGeometry; the value is in the same coordinates as the parts, before any
        /// centroid offset.
        /// </summary>
        public SpcPoint Centroid
        {
            get
            {
                InitGeometry();
                return _centroied;
            }
        }

        /// <summary>
        /// Sum of the Perimeter of every top-level part, computed lazily.
        /// </summary>
        public double Perimeter
        {
            get
            {
                InitGeometry();
                return _perimeter;
            }
        }

        /// <summary>
        /// Sum of every top-level part's InternalPerimeter, computed lazily.
        /// </summary>
        public double InternalPerimeter
        {
            get
            {
                InitGeometry();
                return _internalPerimeter;
            }
        }

        /// <summary>
        /// Read by the parameterless NewSegmentedPart when it sets a new part's ClosedSegment.
        /// </summary>
        public bool ClosedSegmentModel
        {
            get { return _closed; }

            set { _closed = value; }
        }

        /// <summary>
        /// The internal setter also refreshes the area unit so the two stay consistent.
        /// </summary>
        public string LengthUnit
        {
            get { return _strLengthUnit; }
            internal set 
            {
                _strLengthUnit = value; 
                _strAreaUnit  = _strLengthUnit + "2";
            }
        }

        /// <summary>
        /// Filled only by Triangulate and replaced on each call to it.
        /// </summary>
        public List<Point2D> MeshNodes
        {
           get { return  _meshPoints;}
        }
        public List<SpcElement2D> MeshElements
        {
           get { return  _meshElements;}
        }

        /// <summary>
        /// Gives internal callers the live dictionary, unlike Parts, so changes here bypass the
        /// geometry cache reset done by the factory methods.
        /// </summary>
        internal Dictionary<string, SpcPart> GetParts()
        {
            return _partStore;
        }

        /// <summary>
        /// Adds an empty non-circular part and switches the model out of segment mode, which
        /// re-enables openings and circle or ellipse parts.
        /// </summary>
        public SpcPart NewPart()
        {
            _bSegmentModel = false;

            // Clear the geometry since models will be reinited.
            if (_bGeomCreated == true)
            {
                ClearGeometry();
                _bGeomCreated = false;
            }

            // The second argument false marks this as a solid part; the opening factories pass
            // true.
            SpcPart sp = new SpcPart(this, false);
            // Dictionary.Add throws ArgumentException if a part with the same ID is already
            // stored.
            _partStore.Add(sp.ID, sp);

            return sp;
        }

        /// <summary>
        /// Switches the model into segment mode and copies the model-wide ClosedSegmentModel flag
        /// into the new part.
        /// </summary>
        public SpcPart NewSegmentedPart()
        {
            _bSegmentModel = true;
            // Clear the geometry since models will be reinited.
            if (_bGeomCreated == true)
            {
                ClearGeometry();
                _bGeomCreated = false;
            }

            SpcPart sp = new SpcPart(this, false);
            sp.Segmented = true;
            sp.ClosedSegment = _closed;
            _partStore.Add(sp.ID, sp);

            return sp;
        }

        /// <summary>
        /// Returns null in segment mode; otherwise parent must be non-null, because the opening is
        /// stored in parent.Openings and not in the model's part store.
        /// </summary>
        public SpcPart NewOpening(SpcPart parent)
        {
            if (_bSegmentModel == true)
                return null;

            // Clear the geometry since models will be reinited.
            if (_bGeomCreated == true)
            {
                ClearGeometry();
                _bGeomCreated = false;
            }

            SpcPart sp = new SpcPart(this, true);
            // Linking the parent before adding keeps the opening's parent reference and the
            // parent's Openings entry consistent.
            sp.SetParent(parent);
            parent.Openings.Add(sp.ID, sp);

            return sp;

        }

        /// <summary>
        /// Circular part centred at (cx, cy); unlike the parameterless NewPart it does not leave
        /// segment mode, it just returns null there.
        /// </summary>
        public SpcPart NewPart(double cx, double cy, double radius)
        {
            if (_bSegmentModel == true)
                return null;

            // Clear the geometry since models will be reinited.
            if (_bGeomCreated == true)
            {
                ClearGeometry();
                _bGeomCreated = false;
            }

            SpcPart sp = new SpcPart(this, cx, cy, radius, false);
            
            _partStore.Add(sp.ID, sp);
            
            return sp;
        }

       

        /// <summary>
        /// Same as the parameterless version except the closed state comes from isClosed instead of
        /// ClosedSegmentModel.
        /// </summary>
        public SpcPart NewSegmentedPart(bool isClosed)
        {
            if (_bSegmentModel == false)
                _bSegmentModel = true;

            // Clear the geometry since models will be reinited.
            if (_bGeomCreated == true)
            {
                ClearGeometry();
                _bGeomCreated = false;
            }

            SpcPart sp = new SpcPart(this, false);
            sp.Segmented = true;
            sp.ClosedSegment = isClosed;
            _partStore.Add(sp.ID, sp);

            return sp;
        }

        /// <summary>
        /// Circular opening inside parent; refused with null in segment mode, and parent must be
        /// non-null.
        /// </summary>
        public SpcPart NewOpening(double cx, double cy, double radius, SpcPart parent)
        {
            if (_bSegmentModel == true)
                return null;

            // Clear the geometry since models will be reinited.
            if (_bGeomCreated == true)
            {
                ClearGeometry();
                _bGeomCreated = false;
            }

            SpcPart sp = new SpcPart(this, cx, cy, radius, true);
            sp.SetParent(parent);
            parent.Openings.Add(sp.ID, sp);

            return sp;

        }


        /// <summary>
        /// Elliptical part centred at (cx, cy) with axis values a and b; returns null in segment
        /// mode.
        /// </summary>
        public SpcPart NewPart(double cx, double cy, double a, double b)
        {
            if (_bSegmentModel == true)
                return null;

            // Clear the geometry since models will be reinited.
            if (_bGeomCreated == true)
            {
                ClearGeometry();
                _bGeomCreated = false;
            }

            SpcPart p = new SpcPart(this, cx, cy, a, b, false);
            _partStore.Add(p.ID, p);

            return p;
        }

        /// <summary>
        /// Elliptical opening stored in parent.Openings; returns null in segment mode.
        /// </summary>
        public SpcPart NewOpening(double cx, double cy, double a, double b, SpcPart parent)
        {
            if (_bSegmentModel == true)
                return null;

            // Clear the geometry since models will be reinited.
            if (_bGeomCreated == true)
            {
                ClearGeometry();
                _bGeomCreated = false;
            }

            SpcPart p = new SpcPart(this, cx, cy, a, b, true);
            p.SetParent(parent);
            parent.Openings.Add(p.ID, p);

            return p;

        }


        /// <summary>
        /// Drops every part and the cached outlines; it does not mark the parent section dirty and
        /// leaves the mesh lists as they are.
        /// </summary>
        public void Clear()
        {
            _partStore.Clear();
            if (_boundaryLow.OuterBoundary != null)
            {
                _boundaryLow.OuterBoundary.Points.Clear();
            }
            _highResBoundary.Clear();
            _veryHighResBoundary.Clear();
            _bGeomCreated = false;
        }

        /// <summary>
        /// Keeps the parts but discards every derived outline and flags the owning section so its
        /// geometry and section properties are recomputed.
        /// </summary>
        internal void ClearGeometry()
        {
            if (_boundaryLow.OuterBoundary != null)
            {
                _boundaryLow.OuterBoundary.Points.Clear();
            }
            _highResBoundary.Clear();
            _veryHighResBoundary.Clear();
            _bGeomCreated = false;
            _parent.GeometryIsDirty = true;
            _parent.SectionPropertyIsDirty = true;
            
            // Each part also drops its own cached geometry, so part-level areas and boundary
            // points are rebuilt from scratch on the next read.
            foreach (SpcPart spc in _partStore.Values)
            {
                spc.ClearGeometry();
            }
        }

        public void RemovePart(string partID)
        {

        }


        public void RemoveSegment(string SegmentID)
        {

        }

        /// <summary>
        /// Returns true when geometry is already cached or was just built; returns false, leaving
        /// the cache unset, when there are no parts or the summed area is not positive. It appends
        /// to the boundary lists, so they must be empty on entry, which the factories ensure by
        /// calling ClearGeometry whenever geometry had been built.
        /// </summary>
        internal bool InitGeometry()
        {

            if (_bGeomCreated == true)
            {
                return true;
            }

            if (_bSegmentModel == false && _partStore.Count > 0)
            {
                // First pass accumulates area and area moments so the centroid can be formed as
                // moment divided by area.
                double ar = 0, cx = 0, cy = 0, p = 0, internalPerim =0;
                foreach (SpcPart sp in _partStore.Values)
                {
                    ar += sp.Area;
                    cx += sp.Area * sp.Centroid.X;
                    cy+= sp.Area * sp.Centroid.Y;
                    p +=  sp.Perimeter;
                    internalPerim += sp.InternalPerimeter;

                }
                // A zero total area would make the centroid division undefined, so nothing is
                // built and false is returned.
                if (ar > 0)
                {
                    // Example: parts of area 2 at (0,0) and area 6 at (4,0) give cx = (0 + 24) / 8
                    // = 3.
                    cx /= ar;
                    cy /= ar;
                    _area = ar;
                    _centroied.X = cx;
                    _centroied.Y = cy;
                    _perimeter = p;
                    _internalPerimeter = internalPerim;

                    // Sentinels so the first part's extents always replace them in the Math.Min
                    // and Math.Max calls below.
                    MaxX = MaxY = double.MinValue;
                    MinX = MinY = double.MaxValue;

                    foreach (SpcPart spc in _partStore.Values)
                    {
                        SpcSectionBoundary sectionBoundary = new SpcSectionBoundary();
                        SpcSectionBoundary sectionBoundaryVeryHiRes = new SpcSectionBoundary();
                        // Circular and elliptical parts pass their centre and size to the region
                        // before Create is called with the part's boundary points.
                        if (spc.RegionType == SpcClosedRegionType.Circular)
                        {
                            sectionBoundary.OuterBoundary = new SpcClosedRegion(SpcClosedRegionType.Circular);
                            sectionBoundaryVeryHiRes.OuterBoundary = new SpcClosedRegion(SpcClosedRegionType.Circular);
                            sectionBoundary.OuterBoundary.Center.X = spc.Center.X;
                            sectionBoundary.OuterBoundary.Center.Y = spc.Center.Y;
                            sectionBoundary.OuterBoundary.Radius = spc.Radius;
                            sectionBoundaryVeryHiRes.OuterBoundary.Center.X = spc.Center.X;
                            sectionBoundaryVeryHiRes.OuterBoundary.Center.Y = spc.Center.Y;
                            sectionBoundaryVeryHiRes.OuterBoundary.Radius = spc.Radius;
                        }
                        else if (spc.RegionType == SpcClosedRegionType.CircularShell)
                        {
                            sectionBoundary.OuterBoundary = new SpcClosedRegion(SpcClosedRegionType.Circular);
                            sectionBoundaryVeryHiRes.OuterBoundary = new SpcClosedRegion(SpcClosedRegionType.Circular);
                            sectionBoundary.OuterBoundary.Center.X = spc.Center.X;
                            sectionBoundary.OuterBoundary.Center.Y = spc.Center.Y;
                            // A shell is drawn as a full circle at the outer face: radius 100 and
                            // thickness 10 give an outer radius of 105.
                            sectionBoundary.OuterBoundary.Radius = spc.Radius + spc.Thickness / 2;
                            sectionBoundaryVeryHiRes.OuterBoundary.Center.X = spc.Center.X;
                            sectionBoundaryVeryHiRes.OuterBoundary.Center.Y = spc.Center.Y;
                            sectionBoundaryVeryHiRes.OuterBoundary.Radius = spc.Radius + spc.Thickness / 2;
                        }
                        else if (spc.RegionType == SpcClosedRegionType.Elliptical)
                        {
                            sectionBoundary.OuterBoundary = new SpcClosedRegion(SpcClosedRegionType.Elliptical);
                            sectionBoundaryVeryHiRes.OuterBoundary = new SpcClosedRegion(SpcClosedRegionType.Elliptical);
                            sectionBoundary.OuterBoundary.Center.X = spc.Center.X;
                            sectionBoundary.OuterBoundary.Center.Y = spc.Center.Y;
                            sectionBoundary.OuterBoundary.A = spc.A;
                            sectionBoundary.OuterBoundary.B = spc.B;
                            sectionBoundaryVeryHiRes.OuterBoundary.Center.X = spc.Center.X;
                            sectionBoundaryVeryHiRes.OuterBoundary.Center.Y = spc.Center.Y;
                            sectionBoundaryVeryHiRes.OuterBoundary.A = spc.A;
                            sectionBoundaryVeryHiRes.OuterBoundary.B = spc.B;
                        }
                        else
                        {
                            // Any other region type, such as polygonal, gets a region of the same
                            // type described only by the points passed to Create.
                            sectionBoundary.OuterBoundary = new SpcClosedRegion(spc.RegionType);
                            sectionBoundaryVeryHiRes.OuterBoundary = new SpcClosedRegion(spc.RegionType);
                        }
                        sectionBoundary.OuterBoundary.Create(spc.HiResBoundaryPoints);
                        sectionBoundaryVeryHiRes.OuterBoundary.Create(spc.VeryHighResBoundaryPoints);
                        
                        // Both resolutions are offset by the negated centroid, so the section's
                        // centroid sits at the origin of the stored outlines.
                        sectionBoundary.OuterBoundary.ShiftOrigin(-_centroied.X, -_centroied.Y);
                        _highResBoundary.Add(sectionBoundary);

                        if (_dimensionLines == null)
                            _dimensionLines = new List<SpcDimensionLine>();

                        _dimensionLines = spc.DimensionLines;
                        // ShiftDimensionPointsWRTCentroid adds its arguments to both ends of each
                        // line: with centroid (3,0) an end at (5,2) becomes (2,2).
                        ShiftDimensionPointsWRTCentroid(-_centroied.X, -_centroied.Y);
                        
                        sectionBoundaryVeryHiRes.OuterBoundary.ShiftOrigin(-_centroied.X, -_centroied.Y);
                        _veryHighResBoundary.Add(sectionBoundaryVeryHiRes);

                        // InnerBoundaries is created only when openings exist, which is why
                        // Triangulate checks OpeningCount before enumerating it.
                        if (spc.Openings.Count > 0)
                        {
                            sectionBoundary.InnerBoundaries = new List<SpcClosedRegion>();
                            sectionBoundaryVeryHiRes.InnerBoundaries = new List<SpcClosedRegion>();
                            foreach (SpcPart opening in spc.Openings.Values)
                            {
                                SpcClosedRegion cr = new SpcClosedRegion(opening.RegionType);
                                SpcClosedRegion crVeryHiRes = new SpcClosedRegion(opening.RegionType);

                                // Polygonal openings rely on their boundary points alone; circular
                                // and elliptical ones also carry centre and size.
                                if (opening.RegionType != SpcClosedRegionType.Polygonal)
                                {
                                    if (opening.RegionType == SpcClosedRegionType.Circular)
                                    {
                                        cr.Center.X = opening.Center.X;
                                        cr.Center.Y = opening.Center.Y;
                                        cr.Radius = opening.Radius;
                                        crVeryHiRes.Center.X = opening.Center.X;
                                        crVeryHiRes.Center.Y = opening.Center.Y;
                                        crVeryHiRes.Radius = opening.Radius;
                                    }
                                    else if (opening.RegionType == SpcClosedRegionType.Elliptical)
                                    {
                                        cr.Center.X = opening.Center.X;
                                        cr.Center.Y = opening.Center.Y;
                                        cr.A = opening.A;
                                        cr.B = opening.B;
                                        crVeryHiRes.Center.X = opening.Center.X;
                                        crVeryHiRes.Center.Y = opening.Center.Y;
                                        crVeryHiRes.A = opening.A;
                                        crVeryHiRes.B = opening.B;
                                    }
                                }
                                cr.Create(opening.HiResBoundaryPoints);
                                crVeryHiRes.Create(opening.VeryHighResBoundaryPoints);

                                cr.ShiftOrigin(-_centroied.X, -_centroied.Y);
                                crVeryHiRes.ShiftOrigin(-_centroied.X, -_centroied.Y);

                                sectionBoundary.InnerBoundaries.Add(cr);
                                sectionBoundaryVeryHiRes.InnerBoundaries.Add(crVeryHiRes);
                            }
                        }

                        // Get the Max and Min boundary points of the model
                        this.MinX = Math.Min(this.MinX, sectionBoundary.OuterBoundary.minX);
                        this.MaxX = Math.Max(this.MaxX, sectionBoundary.OuterBoundary.maxX);
                        this.MinY = Math.Min(this.MinY, sectionBoundary.OuterBoundary.minY);
                        this.MaxY = Math.Max(this.MaxY, sectionBoundary.OuterBoundary.maxY);
                        // Replaced on every part, so after the loop the low resolution region has
                        // the region type of the last part processed.
                        _boundaryLow.OuterBoundary = new SpcClosedRegion(spc.RegionType);
                        // Called inside the loop on the running extents, so the outline built for
                        // the final part spans the whole model.
                        this.CreateLowResBoundary();
                        
                    }
                    // Set only after every part is processed, so an exception part-way leaves the
                    // cache unset.
                    _bGeomCreated = true;
                    return true;
                }
            }
            else if (_partStore.Count > 0)
            {
                // Segment-model branch: the same totals and centroid, but outer boundaries are
                // built per region type without a catch-all case.
                double ar = 0, cx = 0, cy = 0, p = 0, internalPerim = 0;
                foreach (SpcPart sp in _partStore.Values)
                {
                    ar += sp.Area;
                    cx += sp.Area * sp.Centroid.X;
                    cy += sp.Area * sp.Centroid.Y;
                    p += sp.Perimeter;
                    internalPerim += sp.InternalPerimeter;

                }
                if (ar > 0)
                {
                    cx /= ar;
                    cy /= ar;
                    _area = ar;
                    _centroied.X = cx;
                    _centroied.Y = cy;
                    _perimeter = p;
                    _internalPerimeter = internalPerim;

                    MaxX = MaxY = double.MinValue;
                    MinX = MinY = double.MaxValue;
                    foreach (SpcPart spc in _partStore.Values)
                    {
                        SpcSectionBoundary sectionBoundary = new SpcSectionBoundary();
                        SpcSectionBoundary sectionBoundaryVeryHiRes = new SpcSectionBoundary();
                        // Here only polygonal outer boundaries get point lists through Create;
                        // circular, shell and elliptical ones are described by centre and radius
                        // or axes.
                        if (spc.RegionType == SpcClosedRegionType.Polygonal)
                        {
                            sectionBoundary.OuterBoundary = new SpcClosedRegion(SpcClosedRegionType.Polygonal);
                            sectionBoundaryVeryHiRes.OuterBoundary = new SpcClosedRegion(SpcClosedRegionType.Polygonal);
                            sectionBoundary.OuterBoundary.Create(spc.HiResBoundaryPoints);
                            sectionBoundaryVeryHiRes.OuterBoundary.Create(spc.VeryHighResBoundaryPoints);
                        }
                        else if (spc.RegionType == SpcClosedRegionType.Circular)
                        {
                            sectionBoundary.OuterBoundary = new SpcClosedRegion(SpcClosedRegionType.Circular);
                            sectionBoundaryVeryHiRes.OuterBoundary = new SpcClosedRegion(SpcClosedRegionType.Circular);
                            sectionBoundary.OuterBoundary.Center.X = spc.Center.X;
                            sectionBoundary.OuterBoundary.Center.Y = spc.Center.Y;
                            sectionBoundary.OuterBoundary.Radius = spc.Radius;
                            sectionBoundaryVeryHiRes.OuterBoundary.Center.X = spc.Center.X;
                            sectionBoundaryVeryHiRes.OuterBoundary.Center.Y = spc.Center.Y;
                            sectionBoundaryVeryHiRes.OuterBoundary.Radius = spc.Radius;
                        }
                        else if (spc.RegionType == SpcClosedRegionType.CircularShell)
                        {
                            sectionBoundary.OuterBoundary = new SpcClosedRegion(SpcClosedRegionType.Circular);
                            sectionBoundaryVeryHiRes.OuterBoundary = new SpcClosedRegion(SpcClosedRegionType.Circular);
                            sectionBoundary.OuterBoundary.Center.X = spc.Center.X;
                            sectionBoundary.OuterBoundary.Center.Y = spc.Center.Y;
                            sectionBoundary.OuterBoundary.Radius = spc.Radius + spc.Thickness / 2;
                            sectionBoundaryVeryHiRes.OuterBoundary.Center.X = spc.Center.X;
                            sectionBoundaryVeryHiRes.OuterBoundary.Center.Y = spc.Center.Y;
                            sectionBoundaryVeryHiRes.OuterBoundary.Radius = spc.Radius + spc.Thickness / 2;
                        }
                        else if (spc.RegionType == SpcClosedRegionType.Elliptical)
                        {
                            sectionBoundary.OuterBoundary = new SpcClosedRegion(SpcClosedRegionType.Elliptical);
                            sectionBoundaryVeryHiRes.OuterBoundary = new SpcClosedRegion(SpcClosedRegionType.Elliptical);
                            sectionBoundary.OuterBoundary.Center.X = spc.Center.X;
                            sectionBoundary.OuterBoundary.Center.Y = spc.Center.Y;
                            sectionBoundary.OuterBoundary.A = spc.A;
                            sectionBoundary.OuterBoundary.B = spc.B;
                            sectionBoundaryVeryHiRes.OuterBoundary.Center.X = spc.Center.X;
                            sectionBoundaryVeryHiRes.OuterBoundary.Center.Y = spc.Center.Y;
                            sectionBoundaryVeryHiRes.OuterBoundary.A = spc.A;
                            sectionBoundaryVeryHiRes.OuterBoundary.B = spc.B;
                        }
                        
                        sectionBoundary.OuterBoundary.ShiftOrigin(-_centroied.X, -_centroied.Y);
                        _highResBoundary.Add(sectionBoundary);
                        if (_dimensionLines == null)
                            _dimensionLines = new List<SpcDimensionLine>();

                        _dimensionLines = spc.DimensionLines;
                        ShiftDimensionPointsWRTCentroid(-_centroied.X, -_centroied.Y);
                        
                        sectionBoundaryVeryHiRes.OuterBoundary.ShiftOrigin(-_centroied.X, -_centroied.Y);
                        _veryHighResBoundary.Add(sectionBoundaryVeryHiRes);

                        if (spc.Openings.Count > 0)
                        {
                            sectionBoundary.InnerBoundaries = new List<SpcClosedRegion>();
                            sectionBoundaryVeryHiRes.InnerBoundaries = new List<SpcClosedRegion>();
                            foreach (SpcPart opening in spc.Openings.Values)
                            {
                                SpcClosedRegion cr = new SpcClosedRegion(opening.RegionType);
                                SpcClosedRegion crVeryHiRes = new SpcClosedRegion(opening.RegionType);
                                if (opening.RegionType != SpcClosedRegionType.Polygonal)
                                {
                                    if (opening.RegionType == SpcClosedRegionType.Circular)
                                    {
                                        cr.Center.X = opening.Center.X;
                                        cr.Center.Y = opening.Center.Y;
                                        cr.Radius = opening.Radius;
                                        // In this branch circular and elliptical holes are also
                                        // flagged with Opening set to true.
                                        cr.Opening = true;
                                        crVeryHiRes.Center.X = opening.Center.X;
                                        crVeryHiRes.Center.Y = opening.Center.Y;
                                        crVeryHiRes.Radius = opening.Radius;
                                        crVeryHiRes.Opening = true;
                                    }
                                    else if (opening.RegionType == SpcClosedRegionType.Elliptical)
                                    {
                                        cr.Center.X = opening.Center.X;
                                        cr.Center.Y = opening.Center.Y;
                                        cr.A = opening.A;
                                        cr.B = opening.B;
                                        cr.Opening = true;
                                        crVeryHiRes.Center.X = opening.Center.X;
                                        crVeryHiRes.Center.Y = opening.Center.Y;
                                        crVeryHiRes.A = opening.A;
                                        crVeryHiRes.B = opening.B;
                                        crVeryHiRes.Opening = true;
                                    }
                                }
                                cr.Create(opening.HiResBoundaryPoints);
                                cr.ShiftOrigin(-_centroied.X, -_centroied.Y);
                                sectionBoundary.InnerBoundaries.Add(cr);

                                crVeryHiRes.Create(opening.HiResBoundaryPoints);
                                crVeryHiRes.ShiftOrigin(-_centroied.X, -_centroied.Y);
                                sectionBoundaryVeryHiRes.InnerBoundaries.Add(crVeryHiRes);
                            }
                        }

                        // Get the Max and Min boundary points of the model
                        this.MinX = Math.Min(this.MinX, sectionBoundary.OuterBoundary.minX);
                        this.MaxX = Math.Max(this.MaxX, sectionBoundary.OuterBoundary.maxX);
                        this.MinY = Math.Min(this.MinY, sectionBoundary.OuterBoundary.minY);
                        this.MaxY = Math.Max(this.MaxY, sectionBoundary.OuterBoundary.maxY);
                        _boundaryLow.OuterBoundary = new SpcClosedRegion(spc.RegionType);
                        this.CreateLowResBoundary();
                    }
                    _bGeomCreated = true;
                    return true;
                }
            }
            // Reached when there are no parts or the summed area is not positive.
            return false;
        }

        /// <summary>
        /// Builds geometry if needed, then meshes each high resolution part outline separately;
        /// returns true if at least one part produced a mesh.
        /// </summary>
        public bool Triangulate(double maxArea)
        {
            InitGeometry();
            bool success = false;

            // Cleared before meshing so repeated calls replace the previous mesh and do not append
            // to it.
            _meshPoints.Clear();
            _meshElements.Clear();

            foreach (SpcSectionBoundary sb in _highResBoundary)
            {
                // A fresh generator per part keeps parts independent; numbering from 0 is what
                // makes the node offset below necessary.
                TriMeshGenerator m = new TriMeshGenerator();
                m.FirstNumber = 0;
                m.Poly = true;
                m.Quality = true;
                // Quality meshing with a 20 degree minimum angle and FixedArea with MaxArea cap
                // triangle shape and size; a smaller maxArea gives more triangles.
                m.MinAngle = 20.0;
                m.FixedArea = true;
                m.MaxArea = maxArea;
                SpcPointList points = sb.OuterBoundary.Points;
                for (int i=0; i<points.Count; i++)
                {
                    SpcPoint p = points[i];
                    m.AddBoundaryPoint(p.X, p.Y, 1 );
                }

                // InnerBoundaries is null for parts without openings, so this guard avoids
                // enumerating it.
                if (sb.OpeningCount > 0)
                {
                    foreach (SpcClosedRegion cr in sb.InnerBoundaries)
                    {
                        SpcPointList pts = cr.Points;
                        // Each hole gets its own handle from AddOpening, and its points are added
                        // under that handle.
                        int hNodeHole = m.AddOpening();
                        foreach(SpcPoint pt in pts)
                        {
                            m.AddOpeningPoint(hNodeHole, pt.X, pt.Y, 1);
                        }
                    }
                    
                }
                
                // A part whose mesh fails contributes nothing, but the parts after it are still
                // meshed.
                if (m.GenerateMesh() == true)
                {
                    // Example: if the first part produced 10 nodes, the second part's triangle
                    // (0,1,2) is stored as (10,11,12).
                    int nodeOffset = _meshPoints.Count;

                    for (int i = 0; i < m.PointsCount; i++)
                    {
                        // Nodes from every boundary are added to one shared list. Each generator
                        // starts numbering at 0, so the triangle indices of later boundaries are
                        // offset by the number of nodes already in _meshPoints.
                        _meshPoints.Add(new Point2D(m.Points[i].X, m.Points[i].Y));
                    }

                    for (int i = 0; i < m.TringlesCount; i++)
                    {
                        _meshElements.Add(new SpcElement2D(m.Tringles[i].A + nodeOffset, m.Tringles[i].B + nodeOffset, m.Tringles[i].C + nodeOffset, -1));
                    }

                    // One successful part is enough for a true result, even if other parts failed.
                    success = true;
                }
            }
            return success;
        }



        #region Geometry

        /// <summary>
        /// Builds a four-point outline from the current MinX, MinY, MaxX and MaxY, reusing the
        /// existing region when there is one.
        /// </summary>
        private void CreateLowResBoundary()
        {
            if (_boundaryLow.OuterBoundary == null)
            {
                _boundaryLow.OuterBoundary = new SpcClosedRegion(SpcClosedRegionType.Polygonal);
            }
            else
            {
                _boundaryLow.OuterBoundary.Points.Clear();
            }
            // Corner labels start at character code 65 and rise by one per corner, giving A, B, C
            // and D.
            int index = 65; //Ascii A
            SpcPoint pt;
            // Corners go from lower left to upper left, upper right, then lower right.
            pt = new SpcPoint(Convert.ToChar(index).ToString(), MinX, MinY);
            index++;

            _boundaryLow.OuterBoundary.Points.Add(pt);

            pt = new SpcPoint(Convert.ToChar(index).ToString(), MinX, MaxY);

            index++;
            _boundaryLow.OuterBoundary.Points.Add(pt);

            pt = new SpcPoint(Convert.ToChar(index).ToString(), MaxX, MaxY);

            index++;
            _boundaryLow.OuterBoundary.Points.Add(pt);

            pt = new SpcPoint(Convert.ToChar(index).ToString(), MaxX, MinY);
            index++;
            _boundaryLow.OuterBoundary.Points.Add(pt);
        }
        #endregion

        /// <summary>
        /// Adds (x, y) to the start and end of every current dimension line in place; does nothing
        /// when there are none.
        /// </summary>
        private void ShiftDimensionPointsWRTCentroid(double x,double y)
        {
            if(_dimensionLines == null)
                return;
            foreach (SpcDimensionLine dim in _dimensionLines)
            {
                dim.StartPoint.X = dim.StartPoint.X + x;
                dim.StartPoint.Y = dim.StartPoint.Y + y;
                dim.EndPoint.X   = dim.EndPoint.X + x;
                dim.EndPoint.Y   = dim.EndPoint.Y + y;
            }
        }
        /// <summary>
        /// Owning section, whose GeometryIsDirty and SectionPropertyIsDirty flags ClearGeometry
        /// sets to true.
        /// </summary>
        SpcSection _parent;
    }
}
