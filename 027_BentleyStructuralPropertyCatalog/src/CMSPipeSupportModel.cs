/*
 * Holds the parts of one cross-section model: solid, segmented and opening shapes. It sums their
 * area and perimeters and finds their area-weighted centroid, then caches boundary regions shifted
 * so that centroid becomes the origin. Every part-adding method drops the cache through
 * ClearGeometry, which also marks the owning CMSPipeSupport dirty. Most geometry getters call
 * InitGeometry, which rebuilds the high-res, very-high-res and bounding-box boundaries once and
 * sets a flag so later calls return at once. Triangulate meshes each cached high-res boundary into
 * the shared MeshNodes and MeshElements lists, and the segment flag picks the InitGeometry branch
 * and makes several add methods return null.
 */
using System;
using System.Collections.Generic;
using Bentley.Structural.PropertyCatalog.Calc.TriMesh;

namespace Bentley.Structural.PropertyCatalog.Client
{
    public class CMSPipeSupportModel 
    {
        
        #region Member Variables

        /// <summary>
        /// Total of the parts' Area values, written only by InitGeometry when that total is
        /// positive; it stays 0 until the first successful build.
        /// </summary>
        private double _area;
        /// <summary>
        /// Plain sum of every top-level part's Perimeter, set by InitGeometry.
        /// </summary>
        private double _perimeter;
        /// <summary>
        /// Plain sum of every top-level part's InternalPerimeter, set by InitGeometry.
        /// </summary>
        private double _internalPerimeter;
        
        /// <summary>
        /// Cache flag: true once InitGeometry has built the boundaries. Every add method, Clear and
        /// ClearGeometry reset it, so the next geometry getter rebuilds.
        /// </summary>
        private bool _bGeomCreated;
        /// <summary>
        /// Picks the InitGeometry branch. NewPart() sets it false, and both NewSegmentedPart
        /// overloads set it true, so the last add call decides the mode for the whole model. While
        /// it is true, circular, elliptical and opening adds return null.
        /// </summary>
        private bool _bSegmentModel;
        
        /// <summary>
        /// Top-level parts keyed by part ID. Openings are not stored here; they live in their
        /// parent part's Openings and are reached through it during InitGeometry.
        /// </summary>
        Dictionary<string, CMSPipeSupportPart> _partStore;

        /// <summary>
        /// Copied into each part made by the parameterless NewSegmentedPart; the setter only stores
        /// the flag.
        /// </summary>
        private bool _closed;

        /// <summary>
        /// Bounding box of the outer high-res boundaries after the centroid shift, so it is in
        /// centroid-relative coordinates. Valid only after a successful InitGeometry.
        /// </summary>
        private double _maxX;
        private double _maxY;
        private double _minX;
        private double _minY;

        /// <summary>
        /// Four-point rectangle built from the bounding box by CreateLowResBoundary.
        /// </summary>
        private CMSPipeSupportBoundary _boundaryLow = new CMSPipeSupportBoundary();
        
        /// <summary>
        /// One boundary per top-level part, in the enumeration order of _partStore, each holding
        /// the part's outer region and any inner regions for its openings.
        /// </summary>
        private List<CMSPipeSupportBoundary> _highResBoundary
            = new List<CMSPipeSupportBoundary>();

        /// <summary>
        /// Same layout as _highResBoundary, built from the parts' VeryHighResBoundaryPoints.
        /// </summary>
        private List<CMSPipeSupportBoundary> _veryHighResBoundary
            = new List<CMSPipeSupportBoundary>();

        /// <summary>
        /// Area-weighted centroid of all parts in the parts' own coordinates. The cached boundaries
        /// are shifted by its negation.
        /// </summary>
        private SpcPoint _centroied = new SpcPoint();

        /// <summary>
        /// Length unit for the geometry; the constructor falls back to "m" when given null or
        /// empty.
        /// </summary>
        private string _strLengthUnit = string.Empty;
        /// <summary>
        /// Derived by appending "2" to the length unit, so "m" gives "m2"; both AreaUnit and the
        /// LengthUnit setter refresh it.
        /// </summary>
        private string _strAreaUnit = string.Empty;

        /// <summary>
        /// Mesh output filled only by Triangulate, which clears both lists first.
        /// </summary>
        private List<Point2D> _meshPoints = new List<Point2D>();
        private List<SpcElement2D> _meshElements = new List<SpcElement2D>();

        /// <summary>
        /// Owning object whose dirty flags ClearGeometry sets. ClearGeometry dereferences it, so it
        /// must not be null once any add method meets an already built geometry.
        /// </summary>
        private CMSPipeSupport _parent = null;

        /// <summary>
        /// Null until InitGeometry reaches its part loop; afterwards it refers to the
        /// DimensionLines list of the last part processed.
        /// </summary>
        private List<SpcDimensionLine> _dimensionLines;

    
        #endregion

        #region Constructors

        public CMSPipeSupportModel (bool bSegmentModel, 
                                    string geometryUnit,
                                    CMSPipeSupport parent)
        {
            // The segment mode given here can be overridden later by whichever add method runs
            // last.
            _bSegmentModel = bSegmentModel;
            _strLengthUnit = geometryUnit;
            if (string.IsNullOrEmpty(geometryUnit))
            {
                // Null or empty units default to metres so AreaUnit never yields a bare "2".
                _strLengthUnit = "m";                
            }
         
            _partStore = new Dictionary<string, CMSPipeSupportPart>();

            _parent = parent;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The internal setters exist so InitGeometry can widen the box part by part; outside
        /// callers only read the result.
        /// </summary>
        public double MaxX
        {
            get { return _maxX; }
            internal set { _maxX = value; }
        }

        public double MaxY
        {
            get { return  _maxY; }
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

        public string AreaUnit
        {
            // Recomputed on every read from the current length unit, so it stays in step even if
            // the area field was never set.
            get { _strAreaUnit = _strLengthUnit + "2";
            return _strAreaUnit; }
        }
        
        /// <summary>
        /// Triggers InitGeometry and returns the cached list itself, so callers see later rebuilds
        /// and any edits they make change the cache.
        /// </summary>
        public List<CMSPipeSupportBoundary> HighResBoundaries
        {
            get
            {
                InitGeometry();
                return _highResBoundary;
            }
        }
        
        /// <summary>
        /// Same lazy build as HighResBoundaries, returning the list made from the very-high-res
        /// part points.
        /// </summary>
        public List<CMSPipeSupportBoundary> VeryHighResBoundaries
        {
            get
            {
                InitGeometry();
                return _veryHighResBoundary;
            }
        }

        /// <summary>
        /// Builds the geometry first; the rectangle's four corners come from the centroid-relative
        /// bounding box.
        /// </summary>
        public CMSPipeSupportBoundary LowResBoundaryPoints
        {
            get
            {
                InitGeometry();
                return _boundaryLow;
            }
        }

        /// <summary>
        /// Read-only view for public callers; internal code that must mutate the store uses
        /// GetParts instead.
        /// </summary>
        public SpcReadOnlyDictionary<string, CMSPipeSupportPart> Parts
        {
            get
            {
                return SpcReadOnlyDictionary
                    <string, CMSPipeSupportPart>.AsReadOnly(_partStore);
            }
        }

        /// <summary>
        /// Returns 0 if InitGeometry has never succeeded, for example with no parts or a
        /// non-positive total area.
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
        /// Does not call InitGeometry, so it returns null until some other geometry getter or
        /// Triangulate has built the geometry.
        /// </summary>
        public List<SpcDimensionLine> DimensionLines
        {
            get
            {
                return _dimensionLines;
            }
        }

        /// <summary>
        /// Builds the geometry first. The centroid is in the parts' original coordinates, not the
        /// shifted ones the boundaries use.
        /// </summary>
        public SpcPoint Centroid
        {
            get
            {
                InitGeometry();
                return _centroied;
            }
        }

        public double Perimeter
        {
            get 
            {
                InitGeometry();
                return _perimeter;
            }
        }

        public double InternalPerimeter
        {
            get 
            {
                InitGeometry();
                return _internalPerimeter;
            }
        }

        /// <summary>
        /// Read by the parameterless NewSegmentedPart when it creates a part; setting it does not
        /// touch geometry or existing parts here.
        /// </summary>
        public bool ClosedSegmentModel 
        {
            get 
            {
                return _closed;
            }
            set 
            {
                _closed = value;
            }
        }

        public string LengthUnit
        {
            get { return _strLengthUnit; }
            // Keeps the area unit in step: setting "mm" makes the area unit "mm2".
            internal set { 
                _strLengthUnit = value;
                _strAreaUnit = _strLengthUnit + "2";
            }
        }

        /// <summary>
        /// Filled only by Triangulate; nodes from all boundaries share this one list.
        /// </summary>
        public List<Point2D> MeshNodes
        {
            get
            {
                return _meshPoints;
            }
        }

        /// <summary>
        /// Triangles whose corner indices point into MeshNodes across all meshed boundaries.
        /// </summary>
        public List<SpcElement2D> MeshElements
        {
            get
            {
                return _meshElements;
            }
        }

        #endregion

        #region Internal Methods
        
        /// <summary>
        /// Gives internal callers the mutable dictionary that Parts only exposes read-only.
        /// </summary>
        internal Dictionary<string, CMSPipeSupportPart> GetParts()
        {
            return _partStore;
        }

        #endregion

        #region Public API Methods


        /// <summary>
        /// Adds a new arbitrarily shaped part.
        /// A part can be used as a skeleton for a section generation.
        /// Sections can't be generated out of a segment model.
        /// To create a section : set all of the part's points,
        /// then call CMSMemberFactory.IsValidSection,
        /// then call CMSMemberFactory.CreateSection.
        /// </summary>

        public CMSPipeSupportPart NewPart()
        {
            // Switches the whole model to non-segment mode, which re-enables the circular,
            // elliptical and opening overloads.
            _bSegmentModel = false;
            // Adding a part changes the totals, so any built geometry is dropped and rebuilt on
            // the next getter.
            if (_bGeomCreated)
            {
                ClearGeometry();
                _bGeomCreated = false;
            }
            CMSPipeSupportPart ps = new CMSPipeSupportPart(this,
                                                           false);
            // Dictionary.Add throws if a part with the same ID is already stored.
            _partStore.Add(ps.ID, ps);
            return ps;
        }

        /// <summary>
        /// Adds a new arbitrarily shaped segmented part.
        /// A part can be used as a skeleton for a section generation process.
        /// Sections can't be generated out of a segment model.
        /// To create a section : set all of the part's points,
        /// then call CMSMemberFactory.IsValidSection,
        /// then call CMSMemberFactory.CreateSection.
        /// </summary>
        
        public CMSPipeSupportPart NewSegmentedPart()
        {
            // Switches the whole model to segment mode, after which NewOpening and the circular
            // and elliptical NewPart overloads return null.
            _bSegmentModel = true;
            if (_bGeomCreated)
            {
                ClearGeometry();
                _bGeomCreated = false;
            }
            CMSPipeSupportPart ps = new CMSPipeSupportPart(this,
                                                           false);
            ps.Segmented = true;
            // The current ClosedSegmentModel value is copied in at creation; changing the flag
            // later does not reach this part through this class.
            ps.ClosedSegment = _closed;
            _partStore.Add(ps.ID, ps);
            return ps;
        }

        /// <summary>
        /// Adds a new opening for an arbitrarily shaped section.
        /// To create an arbitrarily shaped opening, set all of the part's 
        /// points, then call CMSMemberFactory.IsValidSection,
        /// then call CMSMemberFactory.CreateSection for the opening.
        /// 
        /// Openings can't be added for a segmented/segment model.
        /// </summary>
        /// <param name="parent">The parent part.</param>
        /// <returns>The newly added opening.</returns>
        public CMSPipeSupportPart NewOpening(CMSPipeSupportPart parent)
        {
            // Openings are refused in segment mode and the caller receives null instead of a part.
            if (_bSegmentModel)
            {
                return null;
            }
            if (_bGeomCreated)
            {
                ClearGeometry();
                _bGeomCreated = false;
            }
            // The second argument true marks this part as an opening, where the top-level
            // overloads pass false.
            CMSPipeSupportPart ps = new CMSPipeSupportPart(this,
                                                           true);
            // The opening is linked to the given parent and stored only in the parent's Openings;
            // a null parent makes these two lines throw.
            ps.SetParent(parent);
            parent.Openings.Add(ps.ID, ps);
            return ps;
        }

        /// <summary>
        /// Adds a new circular part, normal elastic or thin walled elastic.
        /// </summary>
        /// <param name="cx">center x coordinate</param>
        /// <param name="cy">center y coordinate</param>
        /// <param name="radius">radius</param>
        /// <returns>added structure part pointer</returns>
        public CMSPipeSupportPart NewPart(double cx, 
                                          double cy, 
                                          double radius)
        {
            // Circular solid parts are refused in segment mode and null is returned.
            if (_bSegmentModel)
            {
                return null;
            }
            if (_bGeomCreated)
            {
                ClearGeometry();
                _bGeomCreated = false;
            }
            CMSPipeSupportPart ps = new CMSPipeSupportPart(this, 
                                                           cx, 
                                                           cy, 
                                                           radius, 
                                                           false);
            _partStore.Add(ps.ID, ps);
            return ps;
        }
        
        /// <summary>
        /// a new circular ring segmented part.
        /// </summary>
        /// <param name="cx">center X coordinate</param>
        /// <param name="cy">center Y coordinate</param>
        /// <param name="radius">radius</param>
        /// <param name="thickness">ring thickness</param>
        /// <returns>added structure part pointer</returns>
        public CMSPipeSupportPart NewSegmentedPart(double cx,
                                                   double cy,
                                                   double radius,
                                                   double thickness)
        {
            // This overload is the only circular one allowed in segment mode; it forces the model
            // into that mode rather than refusing.
            if (!_bSegmentModel)
            {
                _bSegmentModel = true;
            }
            if (_bGeomCreated)
            {
                ClearGeometry();
                _bGeomCreated = false;
            }
            // The thickness overload of the part constructor is used here. InitGeometry then
            // treats Radius as the wall's mid-line, placing the outer edge at Radius plus half the
            // thickness.
            CMSPipeSupportPart ps = new CMSPipeSupportPart(this, 
                                                           cx, 
                                                           cy, 
                                                           radius, 
                                                           thickness);
            _partStore.Add(ps.ID, ps);
            return ps;
        }
     
        /// <summary>
        /// a circular opening for a normal/thin wall elastic pipeSupport.
        /// </summary>
        /// <param name="cx">center x coordinate</param>
        /// <param name="cy">center y coordinate</param>
        /// <param name="radius">radius</param>
        /// <param name="parent">the parent part</param>
        /// <returns>added structure part pointer</returns>
        public CMSPipeSupportPart NewOpening(double cx, 
                                             double cy, 
                                             double radius, 
                                             CMSPipeSupportPart parent)
        {
            // Same segment-mode refusal as the polygonal NewOpening overload.
            if (_bSegmentModel)
            {
                return null;
            }
            if (_bGeomCreated)
            {
                ClearGeometry();
                _bGeomCreated = false;
            }
            CMSPipeSupportPart ps = new CMSPipeSupportPart(this, 
                                                           cx, 
                                                           cy, 
                                                           radius, 
                                                           true);
            // As with the other openings, it is kept only in the parent's Openings, never in
            // _partStore.
            ps.SetParent(parent);
            parent.Openings.Add(ps.ID, ps);
            return ps;
        }

        /// <summary>
        /// Adds a new elliptical part, normal elastic or thin walled elastic.
        /// </summary>
        /// <param name="cx">center x coordinate</param>
        /// <param name="cy">center y coordinate</param>
        /// <param name="a">first semi-axis</param>
        /// <param name="b">second semi-axis</param>
        /// <returns>added structure part pointer</returns>
        public CMSPipeSupportPart NewPart(double cx, 
                                          double cy, 
                                          double a, 
                                          double b)
        {
            // Elliptical parts are refused in segment mode and null is returned.
            if (_bSegmentModel)
            {
                return null;
            }
            if (_bGeomCreated)
            {
                ClearGeometry();
                _bGeomCreated = false;
            }
            CMSPipeSupportPart p;
	    
            // The final false marks a solid part; the elliptical NewOpening overload passes true
            // here.
            p = new CMSPipeSupportPart(this, cx, cy, a, b, false);
            _partStore.Add(p.ID, p);
            return p;
        }

    
        /// <summary>
        /// an elliptical opening for a normal/thin wall elastic pipeSupport.
        /// </summary>
        /// <param name="cx">center x coordinate</param>
        /// <param name="cy">center y coordinate</param>
        /// <param name="a">first semi-axis</param>
        /// <param name="b">second semi-axis</param>
        /// <param name="parent">the parent part</param>
        /// <returns>added structure part pointer</returns>
        public CMSPipeSupportPart NewOpening(double cx, 
                                             double cy, 
                                             double a, 
                                             double b, 
                                             CMSPipeSupportPart parent)
        {
            // Elliptical openings are refused in segment mode, as the other opening overloads are.
            if (_bSegmentModel)
            {
                return null;
            }
            if (_bGeomCreated)
            {
                ClearGeometry();
                _bGeomCreated = false;
            }
            CMSPipeSupportPart p;
	    
            // True marks an opening, which is then linked into the parent's Openings below.
            p = new CMSPipeSupportPart(this, cx, cy, a, b, true);
            p.SetParent(parent);
            parent.Openings.Add(p.ID, p);
            return p;
        }
        
                                
        /// <summary>
        /// Removes all parts.
        /// </summary>
        public void Clear()
        {
            // Parts are dropped but the cached totals, centroid and bounds keep their old values;
            // with no parts the next InitGeometry returns false without overwriting them.
            _partStore.Clear();
            // The low-res region is null until InitGeometry first builds it, hence the check.
            if (_boundaryLow.OuterBoundary != null)
                _boundaryLow.OuterBoundary.Points.Clear();
            _highResBoundary.Clear();
            _veryHighResBoundary.Clear();
            _bGeomCreated = false;
        }

        /// <summary>
        /// Drops the cached boundaries, flags the parent's geometry and properties as dirty, and
        /// asks each top-level part to drop its own geometry. Openings are reached only if the
        /// part's own ClearGeometry handles them.
        /// </summary>
        internal void ClearGeometry()
        {
            if (_boundaryLow.OuterBoundary != null)
                _boundaryLow.OuterBoundary.Points.Clear();
            _highResBoundary.Clear();
            _veryHighResBoundary.Clear();

            _bGeomCreated = false;
            // These flags tell the owning object that its derived section data must be recomputed
            // after this model changed.
            _parent.GeometryIsDirty = true;
            _parent.PipeSupportPropertyIsDirty = true;

            foreach (CMSPipeSupportPart ps in _partStore.Values)
            {
                ps.ClearGeometry();
            }
        }

        public void RemovePart(string partID)
        {
        
        }

        public void RemoveSegment(string SegmentID)
        {
        }

        /// <summary>
        /// Forces to init section's geometry, after (re)adding the parts.
        /// </summary>
        internal bool InitGeometry()
        {
            // Lazy builder behind most getters. With at least one part, it sums area,
            // area-weighted centroid and perimeters, then builds each part's outer and opening
            // regions, shifts them so the centroid is the origin, and widens the bounding box. It
            // returns false, leaving the flag unset so the next call retries, when there are no
            // parts or the total area is not positive.
            if (_bGeomCreated)
            {
                return true;
            }
            CMSPipeSupportBoundary bndryX, bndryCoarse;
           
            // Non-segment branch; the segmented branch below repeats the same steps with a
            // different handling of region types.
            if (!_bSegmentModel && _partStore.Count > 0)
            {
                double _totalArea = 0;
                double _Ax = 0; 
                double _Ay = 0;
                double _perimeter = 0; 
                double _internalPerimeter = 0;
                
                // Area-weighted centroid: with part areas 2 and 6 at x 0 and 4, _Ax becomes 2·0 +
                // 6·4 = 24 and dividing by 8 gives x 3.
                foreach (CMSPipeSupportPart ps in _partStore.Values)
                {
                    _totalArea += ps.Area;
                    _Ax += ps.Area * ps.Centroid.X; 
                    _Ay += ps.Area * ps.Centroid.Y;
                    _perimeter += ps.Perimeter;
                    _internalPerimeter += ps.InternalPerimeter;
                }

                // A zero or negative total would make the division below meaningless, so nothing
                // is cached and false is returned.
                if (_totalArea > 0)
                {
                    _Ax /= _totalArea;
                    _Ay /= _totalArea;
                    
                    _area = _totalArea;
                    _centroied.X = _Ax;
                    _centroied.Y = _Ay;

                    this._perimeter = _perimeter;
                    this._internalPerimeter = _internalPerimeter;
                    
                    // Starting from the extreme opposite values lets the first part's bounds
                    // replace them through Math.Min and Math.Max.
                    this.MaxX = this.MaxY = double.MinValue;
                    this.MinX = this.MinY = double.MaxValue;
                    
                    // The cached lists are only appended to here; they start empty because every
                    // path that resets _bGeomCreated also clears them.
                    foreach (CMSPipeSupportPart ps in _partStore.Values)
                    {
                         bndryX = new CMSPipeSupportBoundary();
                        bndryCoarse = new CMSPipeSupportBoundary();
                        
                        // Circular, shell and elliptical regions get their analytic parameters
                        // before Create is called with the part's points; all other types,
                        // polygons included, are built from the points alone.
                        if (ps.RegionType == SpcClosedRegionType.Circular)
                        {
                            bndryX.OuterBoundary = new SpcClosedRegion(SpcClosedRegionType.Circular);                           
                            bndryCoarse.OuterBoundary = new SpcClosedRegion(SpcClosedRegionType.Circular);

                            bndryX.OuterBoundary.Center.X = ps.Center.X;
                            bndryX.OuterBoundary.Center.Y = ps.Center.Y;                	
                            bndryX.OuterBoundary.Radius = ps.Radius;

                            bndryCoarse.OuterBoundary.Center.X = ps.Center.X;
                            bndryCoarse.OuterBoundary.Center.Y = ps.Center.Y;
                            bndryCoarse.OuterBoundary.Radius = ps.Radius;

                            
                        }
                        else if (ps.RegionType == SpcClosedRegionType.CircularShell)
                        {
                            bndryX.OuterBoundary = new SpcClosedRegion(SpcClosedRegionType.Circular);
                            bndryCoarse.OuterBoundary = new SpcClosedRegion(SpcClosedRegionType.Circular);
                            
                            bndryX.OuterBoundary.Center.X = ps.Center.X;
                            bndryX.OuterBoundary.Center.Y = ps.Center.Y;
                            // The part's Radius is the wall's mid-line, so the outer edge lies
                            // half a thickness beyond it: radius 10 with thickness 2 gives an
                            // outer radius of 11.
                            bndryX.OuterBoundary.Radius = ps.Radius + ps.Thickness / 2;

                            bndryCoarse.OuterBoundary.Center.X = ps.Center.X;
                            bndryCoarse.OuterBoundary.Center.Y = ps.Center.Y;
                            bndryCoarse.OuterBoundary.Radius = ps.Radius + ps.Thickness / 2;
                            
                        }
                        else if (ps.RegionType == SpcClosedRegionType.Elliptical)
                        {
                            bndryX.OuterBoundary = new SpcClosedRegion(SpcClosedRegionType.Elliptical);                           
                            bndryCoarse.OuterBoundary = new SpcClosedRegion(SpcClosedRegionType.Elliptical);

                            bndryX.OuterBoundary.Center.X = ps.Center.X;
                            bndryX.OuterBoundary.Center.Y = ps.Center.Y;                	
                            bndryX.OuterBoundary.A = ps.A;
                            bndryX.OuterBoundary.B = ps.B;

                            bndryCoarse.OuterBoundary.Center.X = ps.Center.X;
                            bndryCoarse.OuterBoundary.Center.Y = ps.Center.Y;                	
                            bndryCoarse.OuterBoundary.A = ps.A;
                            bndryCoarse.OuterBoundary.B = ps.B;

                            
                        }
                        else
                        {
                            bndryX.OuterBoundary = new SpcClosedRegion(ps.RegionType);
                            bndryCoarse.OuterBoundary = new SpcClosedRegion(ps.RegionType); 
                        }

                        // Both resolutions are built from the part's own point sets before any
                        // shift.
                        bndryX.OuterBoundary.Create(ps.HiResBoundaryPoints);
                        bndryCoarse.OuterBoundary.Create(ps.VeryHighResBoundaryPoints);                       

                        //Create and shift by the centroid                        
                        bndryX.OuterBoundary.ShiftOrigin(-_centroied.X,
                                                         -_centroied.Y);
                        _highResBoundary.Add(bndryX);

                        // The list allocated here is replaced at once by the part's own list, so
                        // after the loop only the last part's dimension lines are kept.
                        if(_dimensionLines == null)
                        {
                            _dimensionLines = new List<SpcDimensionLine>();
                        }
                        _dimensionLines = ps.DimensionLines;
                            
                        // Moves the dimension line ends by the same offset as the boundaries so
                        // they stay aligned in centroid-relative coordinates.
                        ShiftDimensionPointsWRTCentroid(-_centroied.X,
                                                        -_centroied.Y);
                        
                        //Shift the points also
                        bndryCoarse.OuterBoundary.ShiftOrigin(-_centroied.X,
                                                              -_centroied.Y);
                        _veryHighResBoundary.Add(bndryCoarse);
                        
                        
                        // Each opening becomes an inner region of this part's boundary, shifted by
                        // the same centroid offset as the outer region.
                        if (ps.Openings.Count > 0)
                        {
                            bndryX.InnerBoundaries = new List<SpcClosedRegion>();                            
                            bndryCoarse.InnerBoundaries = new List<SpcClosedRegion>();
                            foreach (CMSPipeSupportPart p in ps.Openings.Values)
                            {
                                SpcClosedRegion innerX, innerCoarse;
	                            innerX = new SpcClosedRegion(p.RegionType);
                                innerCoarse = new SpcClosedRegion(p.RegionType);
                                // Polygonal openings skip the analytic setup and rely on Create
                                // with their points alone.
                                if (p.RegionType !=
                                    SpcClosedRegionType.Polygonal)
                                {
                                    if (p.RegionType == 
                                        SpcClosedRegionType.Circular)
                                    {

                                        innerX.Center.X = p.Center.X;
                                        innerX.Center.Y = p.Center.Y;
                                        innerX.Radius = p.Radius;

                                        innerCoarse.Center.X = p.Center.X;
                                        innerCoarse.Center.Y = p.Center.Y;
                                        innerCoarse.Radius = p.Radius;   
                                    }
                                    else if (p.RegionType == 
                                        SpcClosedRegionType.Elliptical)
                                    {

                                        innerX.Center.X = p.Center.X;
                                        innerX.Center.Y = p.Center.Y;
                                        innerX.A = p.A;
                                        innerX.B = p.B;

                                        innerCoarse.Center.X = p.Center.X;
                                        innerCoarse.Center.Y = p.Center.Y;
                                        innerCoarse.A = p.A;
                                        innerCoarse.B = p.B;
                                    }
                                }
                                innerX.Create(p.HiResBoundaryPoints);
                                innerCoarse.Create(p.VeryHighResBoundaryPoints);
                                
                                //shift to centroid location
                                innerX.ShiftOrigin(-_centroied.X, 
                                                   -_centroied.Y);
                                innerCoarse.ShiftOrigin(-_centroied.X, 
                                                        -_centroied.Y);

                                bndryX.InnerBoundaries.Add(innerX);
                                bndryCoarse.InnerBoundaries.Add(innerCoarse);
                    
                            }
                        }

                        // Bounds are taken from the already shifted high-res outer region, so
                        // MinX, MaxX, MinY and MaxY are relative to the centroid.
                        this.MinX = Math.Min(this.MinX, bndryX.OuterBoundary.minX);
                        this.MaxX = Math.Max(this.MaxX, bndryX.OuterBoundary.maxX);
                        this.MinY = Math.Min(this.MinY, bndryX.OuterBoundary.minY);
                        this.MaxY = Math.Max(this.MaxY, bndryX.OuterBoundary.maxY);

                        // Re-created for every part with that part's region type.
                        // CreateLowResBoundary then refills it from the bounds so far, so after
                        // the last part the rectangle spans all parts.
                        _boundaryLow.OuterBoundary = new SpcClosedRegion(ps.RegionType);
                        CreateLowResBoundary();
                    }

                    // Setting the flag only after the loop means an exception partway through
                    // leaves it false.
                    _bGeomCreated = true;
                    
                    return true;
                }
            }
            else if (_partStore.Count > 0)
            {
                
           
                //Segmented part is the same as normal part
                
                double _totalArea = 0;
                // Same weighted sums as the non-segment branch.
                double _Ax = 0;
                double _Ay = 0;
                double _perimeter = 0;
                double _internalPerimeter = 0;
                
                foreach (CMSPipeSupportPart ps in _partStore.Values)
                {
                    _totalArea += ps.Area;
                    _Ax += ps.Area * ps.Centroid.X;
                    _Ay += ps.Area * ps.Centroid.Y;
                    _perimeter += ps.Perimeter;
                    _internalPerimeter += ps.InternalPerimeter;
                }

                // As before, a non-positive total area leaves the cache empty and falls through to
                // return false.
                if (_totalArea > 0)
                {
                    _Ax /= _totalArea;
                    _Ay /= _totalArea;
                    
                    this._area = _totalArea;
                    this._centroied.X = _Ax;
                    this._centroied.Y = _Ay;
                    this._perimeter = _perimeter;
                    this._internalPerimeter = _internalPerimeter;
                    
                    // Reset to the extreme opposite values so the first part sets the bounds.
                    this.MaxX = this.MaxY = double.MinValue;
                    this.MinX = this.MinY = double.MaxValue;
                    
                    foreach (CMSPipeSupportPart ps in _partStore.Values)
                    {
                        bndryX = new CMSPipeSupportBoundary();
                        bndryCoarse = new CMSPipeSupportBoundary();
                        
                        // Unlike the non-segmented branch, Polygonal is created from points here.
                        // Region types not listed here leave OuterBoundary null, and the
                        // calls below would then fail.
                        if (ps.RegionType == SpcClosedRegionType.Polygonal)
                        {
                            bndryX.OuterBoundary = new SpcClosedRegion(
                                SpcClosedRegionType.Polygonal);                         
                            bndryCoarse.OuterBoundary = new SpcClosedRegion(
                                SpcClosedRegionType.Polygonal);

                            bndryX.OuterBoundary.Create(ps.HiResBoundaryPoints);
                            bndryCoarse.OuterBoundary.Create(ps.VeryHighResBoundaryPoints);
                        }
                        else if (ps.RegionType == SpcClosedRegionType.Circular)
                        {
                            bndryX.OuterBoundary = new SpcClosedRegion(
                                SpcClosedRegionType.Circular);                         
                            bndryCoarse.OuterBoundary = new SpcClosedRegion(
                                SpcClosedRegionType.Circular);

                            bndryX.OuterBoundary.Center.X = ps.Center.X;
                            bndryX.OuterBoundary.Center.Y = ps.Center.Y;                	
                            bndryX.OuterBoundary.Radius = ps.Radius;

                            bndryCoarse.OuterBoundary.Center.X = ps.Center.X;
                            bndryCoarse.OuterBoundary.Center.Y = ps.Center.Y;
                            bndryCoarse.OuterBoundary.Radius = ps.Radius;
                        }
                        else if (ps.RegionType == SpcClosedRegionType.CircularShell)
                        {
                            bndryX.OuterBoundary = new SpcClosedRegion(SpcClosedRegionType.Circular);                            
                            bndryCoarse.OuterBoundary = new SpcClosedRegion(SpcClosedRegionType.Circular);
                            
                            bndryX.OuterBoundary.Center.X = ps.Center.X;
                            bndryX.OuterBoundary.Center.Y = ps.Center.Y;
                            // A segmented shell's outer edge is likewise the mid-line radius plus
                            // half the wall thickness.
                            bndryX.OuterBoundary.Radius = ps.Radius + ps.Thickness / 2;
                          
                            bndryCoarse.OuterBoundary.Center.X = ps.Center.X;
                            bndryCoarse.OuterBoundary.Center.Y = ps.Center.Y;
                            bndryCoarse.OuterBoundary.Radius = ps.Radius + ps.Thickness / 2;                             
                        }
                        else if (ps.RegionType == SpcClosedRegionType.Elliptical)
                        {
                            bndryX.OuterBoundary = new SpcClosedRegion(SpcClosedRegionType.Elliptical);                         
                            bndryCoarse.OuterBoundary = new SpcClosedRegion(SpcClosedRegionType.Elliptical);

                            bndryX.OuterBoundary.Center.X = ps.Center.X;
                            bndryX.OuterBoundary.Center.Y = ps.Center.Y;                	
                            bndryX.OuterBoundary.A = ps.A;
                            bndryX.OuterBoundary.B = ps.B;

                            bndryCoarse.OuterBoundary.Center.X = ps.Center.X;
                            bndryCoarse.OuterBoundary.Center.Y = ps.Center.Y;                	
                            bndryCoarse.OuterBoundary.A = ps.A;
                            bndryCoarse.OuterBoundary.B = ps.B;
                        }

                        // Polygonal regions were already created from their points above, so only
                        // the analytic types are created here.
                        if (ps.RegionType != SpcClosedRegionType.Polygonal)
                        {
                            bndryX.OuterBoundary.Create(ps.HiResBoundaryPoints);
                            bndryCoarse.OuterBoundary.Create(ps.VeryHighResBoundaryPoints);
                        }

                        //shift towards the centroid position
                        bndryX.OuterBoundary.ShiftOrigin(-_centroied.X,
                                                         -_centroied.Y);
                        
                        _highResBoundary.Add(bndryX);

                        if(_dimensionLines == null)
                        {
                            _dimensionLines = new List<SpcDimensionLine>();
                        }
                        // As in the other branch, the last part's dimension lines win and are
                        // shifted by the centroid offset.
                        _dimensionLines = ps.DimensionLines;
                            
                        ShiftDimensionPointsWRTCentroid(-_centroied.X,
                                                        -_centroied.Y);
                        
                        //Shift the points also
                        bndryCoarse.OuterBoundary.ShiftOrigin(-_centroied.X,
                                                              -_centroied.Y);
                        _veryHighResBoundary.Add(bndryCoarse);

                        // Openings in this branch also set the Opening flag on circular and
                        // elliptical inner regions.
                        if (ps.Openings.Count > 0)
                        {
                            bndryX.InnerBoundaries = new List<SpcClosedRegion>();                            
                            bndryCoarse.InnerBoundaries = new List<SpcClosedRegion>();
                            foreach (CMSPipeSupportPart p in ps.Openings.Values)
                            {
                                SpcClosedRegion innerX, innerCoarse;
	                            innerX = new SpcClosedRegion(p.RegionType);
                                innerCoarse = new SpcClosedRegion(p.RegionType);
                                if (p.RegionType !=
                                    SpcClosedRegionType.Polygonal)
                                {
                                    if (p.RegionType == 
                                        SpcClosedRegionType.Circular)
                                    {

                                        innerX.Center.X = p.Center.X;
                                        innerX.Center.Y = p.Center.Y;
                                        innerX.Radius = p.Radius;
                                        innerX.Opening = true;

                                        innerCoarse.Center.X = p.Center.X;
                                        innerCoarse.Center.Y = p.Center.Y;
                                        innerCoarse.Radius = p.Radius;   
                                        innerCoarse.Opening = true;
                                    }
                                    else if (p.RegionType == 
                                        SpcClosedRegionType.Elliptical)
                                    {

                                        innerX.Center.X = p.Center.X;
                                        innerX.Center.Y = p.Center.Y;
                                        innerX.A = p.A;
                                        innerX.B = p.B;
                                        innerX.Opening = true;

                                        innerCoarse.Center.X = p.Center.X;
                                        innerCoarse.Center.Y = p.Center.Y;
                                        innerCoarse.A = p.A;
                                        innerCoarse.B = p.B;
                                        innerCoarse.Opening = true;
                                    }
                                }
                                innerX.Create(p.HiResBoundaryPoints);
                                innerX.ShiftOrigin(-_centroied.X, 
                                                   -_centroied.Y);
                                bndryX.InnerBoundaries.Add(innerX);
                                
                        
                                innerCoarse.Create(p.HiResBoundaryPoints);
                                innerCoarse.ShiftOrigin(-_centroied.X, 
                                                        -_centroied.Y);
                                bndryCoarse.InnerBoundaries.Add(innerCoarse);
                    
                            }
                        }

                        // Bounds come from the shifted outer region, so they are centroid-relative
                        // here too.
                        this.MinX = Math.Min(this.MinX, bndryX.OuterBoundary.minX);
                        this.MaxX = Math.Max(this.MaxX, bndryX.OuterBoundary.maxX);
                        this.MinY = Math.Min(this.MinY, bndryX.OuterBoundary.minY);
                        this.MaxY = Math.Max(this.MaxY, bndryX.OuterBoundary.maxY);

                        // Rebuilt for each part; after the final part the rectangle covers the
                        // bounding box of all parts.
                        _boundaryLow.OuterBoundary = new SpcClosedRegion(ps.RegionType);
                        CreateLowResBoundary();
                    }

                    _bGeomCreated = true;
                    
                    return true;
                }
            }
            // Reached with no parts or with a non-positive total area; callers reading Area or
            // Centroid then get whatever was cached before.
            return false;
        }
        
        /// <summary>
        /// Meshes every cached high-res boundary with its own generator and appends the nodes and
        /// triangles to MeshNodes and MeshElements. It returns true if at least one boundary
        /// meshed, and false when none did or there were no boundaries.
        /// </summary>
        public bool Triangulate(double maxArea)
        {
            // The result is not checked: if the build fails, the boundary list is empty and the
            // method returns false.
            InitGeometry();
            bool bRes = false;
            // Earlier mesh results are discarded so repeated calls do not pile up nodes.
            _meshPoints.Clear();
            _meshElements.Clear();
            
            foreach (CMSPipeSupportBoundary bndry in _highResBoundary)
            {
                TriMeshGenerator gen = new TriMeshGenerator();
                gen.FirstNumber = 0;
                gen.Poly = true;
                gen.Quality = true;
                gen.MinAngle = 20.0;
                gen.FixedArea = true;
                // The caller's maxArea caps each triangle's area in every boundary's mesh.
                gen.MaxArea = maxArea;

                SpcPointList pts;
                pts = bndry.OuterBoundary.Points;
                
                // Outer boundary points are fed in their stored, already centroid-shifted order.
                for (int i = 0; i < pts.Count; i++)
                {
                    SpcPoint p;
                    p = pts[i];
                    gen.AddBoundaryPoint(p.X, p.Y, 1);
                }


                // OpeningCount decides whether InnerBoundaries is read, so parts without openings
                // never touch that list.
                if(bndry.OpeningCount > 0)
                {
                    foreach (SpcClosedRegion innerBoundary in bndry.InnerBoundaries)
                    {
                        SpcPointList innerPts;
                        int n;
            
                        innerPts = innerBoundary.Points ;
                        // Each inner region gets a fresh opening index from the generator, and its
                        // points are added under that index.
                        n = gen.AddOpening();
            
                        foreach (SpcPoint p in innerPts)
                        {
                            gen.AddOpeningPoint(n, p.X, p.Y, 1);
                        }
                    }
                }
     
                if (gen.GenerateMesh())
                {
                    // Nodes and triangles are appended, and triangle indices are offset by the
                    // number of nodes already stored so they point at this boundary's own nodes
                    // in MeshNodes.
                    int nodeOffset = _meshPoints.Count;
                    for (int i = 0; i < gen.PointsCount; i++)
                    {
                        // With 30 nodes already stored, a triangle corner 0 from this boundary is
                        // stored as 30.
                        _meshPoints.Add(new Point2D(gen.Points[i].X, gen.Points[i].Y));
                    }
                    for (int i = 0; i < gen.TringlesCount; i++)
                    {
                        _meshElements.Add(new SpcElement2D(gen.Tringles[i].A + nodeOffset, gen.Tringles[i].B + nodeOffset,gen.Tringles[i].C + nodeOffset,-1));
                    }

                    // A boundary whose mesh fails adds nothing, while others may still succeed.
                    bRes = true;
                }
            }
            return bRes;

        }
        #endregion

        #region Helper Methods
        
        /// <summary>
        /// Makes the bounding box of the current MinX, MaxX, MinY and MaxY into a four-point
        /// rectangle, reusing the existing region and clearing its points rather than allocating a
        /// new one.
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

            // The code 65 converts to the character 'A', so the corners are labelled A to D in
            // turn.
            int ascii = 65;
            SpcPoint pt;
            char ID = System.Convert.ToChar(ascii);
            // Corner order is (MinX, MinY), (MinX, MaxY), (MaxX, MaxY), (MaxX, MinY), running up
            // the left side and then across the top.
            pt = new SpcPoint(ID.ToString(), MinX, MinY);
            ascii++;

            _boundaryLow.OuterBoundary.Points.Add(pt);
            
            ID = System.Convert.ToChar(ascii);
            pt = new SpcPoint(ID.ToString(), MinX, MaxY);
            ascii++;
            _boundaryLow.OuterBoundary.Points.Add(pt);
            
            ID = System.Convert.ToChar(ascii);
            pt = new SpcPoint(ID.ToString(), MaxX, MaxY);
            ascii++;
            _boundaryLow.OuterBoundary.Points.Add(pt);
            
            pt = new SpcPoint(System.Convert.ToChar(ascii).ToString(), MaxX, MinY);
            ascii++;
            _boundaryLow.OuterBoundary.Points.Add(pt);

        }
        /// <summary>
        /// Adds the given offsets to both end points of each dimension line; InitGeometry passes
        /// the negated centroid so the lines match the shifted boundaries.
        /// </summary>
        private void ShiftDimensionPointsWRTCentroid(double x,
                                                     double y)
        {
            
            // Returns quietly when no dimension lines have been assigned.
            if (_dimensionLines == null)
            {
                return;
            }
            foreach (SpcDimensionLine dl in _dimensionLines)
            {
                dl.StartPoint.X = dl.StartPoint.X + x;
                dl.StartPoint.Y = dl.StartPoint.Y + y;
                dl.EndPoint.X = dl.EndPoint.X + x;
                dl.EndPoint.Y = dl.EndPoint.Y + y;
            }
        }
        #endregion
    }
}
