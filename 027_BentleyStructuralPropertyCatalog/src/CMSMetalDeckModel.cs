using System;
using System.Collections.Generic;

namespace Bentley.Structural.PropertyCatalog.Client
{
    /// <summary>
    /// This Class defines the model for a metaldeck.
    /// </summary>
    public class CMSMetalDeckModel
    {
        private double						_area;					// the total area of the metaldeck
        private bool						_closed;				// indicates whether the metaldeck is closed loop
        private bool						_bGeomCreated;			// the geometry is created or not
        private Dictionary<string, CMSMetalDeckPart>	_partStore;		// the store for the metaldeck part
        private double						_maxX;					// the maximum value of X-axis
        private double						_maxY;					// the maximum vlue of Y-axis
        private double						_minX;					// the minimum value of X-axis
        private double						_minY;					// the minimum value of Y-axis
        private List<SpcDimensionLine>	_dimensionLines;		// the store for the dimension lines
        private CMSMetalDeck				_parent;				// the parent class of metaldeck model


        public List<SpcDimensionLine> DimensionLines
        {
            get { return _dimensionLines; }
        }
        /// <summary>
        /// property which returns the point set as the high resolution boundary
        /// </summary>
        public List<List<SpcPoint>> HighResBoundayLines { get { InitGeometry(); return _highResBoundaryLines; } }

        /// <summary>
        /// property which returns the high resolution boundary of the metaldeck as List of CMSGeomEntity
        /// </summary>
        public List<CMSGeomEntity> HighResBounday { get { InitGeometry(); return _highResBoundary; } }

        /// <summary>
        /// This is the getter Property for the maximum X-axis Value for the metaldeck
        /// It should be saved for faster future reference
        /// </summary>
        public double MaxX
        {
            get { return _maxX; }
            internal set { _maxX = value; }
        }

        /// <summary>
        /// This is the getter Property for the maximum Y-axis Value for the metaldeck
        /// It should be saved for faster future reference
        /// </summary>        
        public double MaxY
        {
            get { return _maxY; }
            internal set { _maxY = value; }
        }

        /// <summary>
        /// This is the getter Property for the minimum X-axis Value for the metaldeck
        /// It should be saved for faster future reference
        /// </summary>
        public double MinX
        {
            get { return _minX; }
            internal set { _minX = value; }
        }

        /// <summary>
        /// This is the getter Property for the minimum Y-axis Value for the metaldeck
        /// It should be saved for faster future reference
        /// </summary>
        public double MinY
        {
            get { return _minY; }
            internal set { _minY = value; }
        }


        private List<List<SpcPoint>> _highResBoundaryLines = new List<List<SpcPoint>>();
        private List<CMSGeomEntity> _highResBoundary = new List<CMSGeomEntity>();
        private SpcPoint _centroied = new SpcPoint();
        private String _strLengthUnit = string.Empty;
        private String _strAreaUnit = string.Empty;


        /// <summary>
        /// Constructor to create a metaldeck Model.
        ///  Input arguments
        ///  geometryUnit- The unit in which the Axis points and the other entities of geometry  
        ///  parent- The parent class that has the meta deck model
        /// </summary>
        public CMSMetalDeckModel(String geometryUnit, CMSMetalDeck parent)
        {
            // An empty or null unit falls back to "m". AreaUnit is derived from this value when
            // read.
            _strLengthUnit = geometryUnit;
            if (String.IsNullOrEmpty(geometryUnit))
            {
                _strLengthUnit = "m";
            }
            _partStore = new Dictionary<string, CMSMetalDeckPart>();
            this._parent = parent;
        }

        /// <summary>
        /// Property which allows to specify the geometry length unit for the CMSMetalDeck model
        ///  Input arguments
        ///  The unit in which the Axis points and the other entities of geometry will be specied
        /// </summary>
        public String LengthUnit
        {
            get
            {
                return _strLengthUnit;
            }
            internal set
            {
                _strLengthUnit = value;
                // The area unit is always the length unit with "2" appended, for example "m" gives
                // "m2".
                _strAreaUnit = _strLengthUnit + "2";

            }
        }

        /// <summary>
        /// Read only Property which allows to get the area unit for the CMSMetalDeck model
        /// Generally this will be the lengthunit *lengthunit 
        /// Ex 'm' and 'm2'
        /// </summary>
        public String AreaUnit
        {
            get
            {
                // The area unit is recomputed on each read, so it stays in step with a length unit
                // set through the constructor, which does not set it.
                _strAreaUnit = _strLengthUnit + "2";
                return _strAreaUnit;
            }
        }

        /// <summary>
        /// Property to get the dictionary of CMSMetalDeckParts
        /// </summary>
        public SpcReadOnlyDictionary<string, CMSMetalDeckPart> Parts
        {
            get
            {
                return SpcReadOnlyDictionary<string, CMSMetalDeckPart>.AsReadOnly(_partStore);
            }
        }

        /// <summary>
        /// the method which returns the internal Dictionary
        /// </summary>
        /// <returns>Dictionary of CMSMetalDeckPart</returns>
        internal Dictionary<string, CMSMetalDeckPart> GetParts()
        {
            return _partStore;
        }

        /// <summary>
        /// Property to get the area of the metaldeck
        /// </summary>
        public double Area
        {
            get
            {
                // Reading the area builds the geometry first. Nothing in the geometry build shown
                // assigns _area.
                InitGeometry();
                return _area;
            }
        }

        /// <summary>
        /// Property to get the centroied of the metaldeck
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
        /// Property to specify whether to close the metaldeck boundary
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

        /// <summary>
        /// Creates and returns a new Initialised CMSMetalDeckPart instance
        /// </summary>
        public CMSMetalDeckPart NewPart()
        {
            // Adding a part invalidates any built geometry, so the next read of the boundary, area
            // or centroid rebuilds it.
            if (_bGeomCreated)
            {
                ClearGeometry();
                _bGeomCreated = false;
            }
            CMSMetalDeckPart newPart = new CMSMetalDeckPart(this);
            // Parts are keyed by their ID. A duplicate ID makes Dictionary.Add throw
            // ArgumentException.
            _partStore.Add(newPart.ID, newPart);
            return newPart;
        }

        /// <summary>
        /// Ception safe clear for the metaldeck, and sets geomtry created status to false
        /// </summary>
        public void Clear()
        {
            // Like ClearGeometry, this flags the parent as dirty. It also resets the extents and
            // dimension lines.
            this._partStore.Clear();
            this._highResBoundaryLines.Clear();
            this._highResBoundary.Clear();
            _bGeomCreated = false;
            if (_dimensionLines != null)
            {
                _dimensionLines.Clear();
            }
            MaxX = MaxY = MinX = MinY = 0;
            if (this._parent != null)
            {
                this._parent.GeometryIsDirty = true;
                this._parent.MetalDeckPropertyIsDirty = true;
            }
        }

        internal void ClearGeometry()
        {
            this._highResBoundaryLines.Clear();
            this._highResBoundary.Clear();
            _bGeomCreated = false;
            // The parent is flagged so that both its geometry and its deck properties are
            // recomputed. _parent must therefore be non-null here.
            this._parent.GeometryIsDirty = true;
            this._parent.MetalDeckPropertyIsDirty = true;
        }


        /// <summary>
        /// This is an Error free removepart, if the part doesnot exist
        /// </summary>
        public void RemovePart(String partID)
        {
            return;
        }
        /// <summary>
        /// Internal method to initialise the geometry structure
        /// If the geometry is created this method will ignore the subsequent calls.
        /// </summary>
        internal bool InitGeometry()
        {
            if (_bGeomCreated)
            {
                return true;
            }

            // With no parts, nothing is computed and the flag stays false. Every call then
            // retries, and the extents keep their earlier values.
            if (this._partStore.Count > 0)
            {
                _highResBoundaryLines.Clear();
                // The extents are seeded with the opposite limits, so the first part always
                // replaces them.
                MaxX = MaxY = Double.MinValue;
                MinX = MinY = Double.MaxValue;
                foreach (CMSMetalDeckPart part in this._partStore.Values)
                {
                    List<SpcPoint> newPtsSet = new List<SpcPoint>();
                    foreach (SpcPoint pt in part.HiResBoundaryPoints)
                    {
                        // Each point is copied, so later edits to a part's points do not change
                        // the stored boundary lines.
                        SpcPoint newPoint = new SpcPoint(pt.ID, pt.X, pt.Y);
                        newPtsSet.Add(newPoint);
                    }
                    MinX = Math.Min(MinX, part.minX);
                    MaxX = Math.Max(MaxX, part.maxX);
                    MinY = Math.Min(MinY, part.minY);
                    MaxY = Math.Max(MaxY, part.maxY);
                    if (_dimensionLines == null)
                    {
                        _dimensionLines = new List<SpcDimensionLine>();
                    }
                    if (part.DimensionLines != null)
                    {
                        foreach (SpcDimensionLine line in part.DimensionLines)
                        {
                            _dimensionLines.Add(line);
                        }
                    }
                    _highResBoundaryLines.Add(newPtsSet);
                }
                _highResBoundary.Clear();
                if (_dimensionLines != null)
                {
                    _dimensionLines.Clear();
                }
                // The extents are reset and gathered again from the same parts, so the result
                // matches the first pass.
                MaxX = MaxY = Double.MinValue;
                MinX = MinY = Double.MaxValue;
                foreach (CMSMetalDeckPart part in this._partStore.Values)
                {
                    MinX = Math.Min(MinX, part.minX);
                    MaxX = Math.Max(MaxX, part.maxX);
                    MinY = Math.Min(MinY, part.minY);
                    MaxY = Math.Max(MaxY, part.maxY);
                    if (_dimensionLines == null)
                    {
                        _dimensionLines = new List<SpcDimensionLine>();
                    }
                    if (part.DimensionLines != null)
                    {
                        foreach (SpcDimensionLine line in part.DimensionLines)
                        {
                            _dimensionLines.Add(line);
                        }
                    }
                    // Entities follow the order in which the dictionary enumerates the parts,
                    // which Dictionary does not guarantee to be the order the parts were added.
                    _highResBoundary.Add(part.GetGeometry());
                }
                _bGeomCreated = true;
            }
            return true;
        }
    }


}
