using System;
using System.Collections.Generic;
using System.Linq;

namespace Bentley.Structural.PropertyCatalog.Client
{
    /// <summary>
    /// The bottom chord of the joist. This provides all the parameters required to create and 
    /// manipulate the bottom chord from U.I developers
    /// </summary>
    public class CMSJoistBottomChord
    {
        private int				_noPanels;                  //The total number of panels
        private double			_panelLength;               //The length of each panel,all panels are of same length 
        private double			_bcppLeftLength;            //The length of left portion of bottom chord where profile is not created
        private double			_bcppRightLength;           //The length of right portion of bottom chord where profile is not created
        private double			_bcxLeftEnd;                //The length of left portion of bottom chord where web member is extended
        private double			_bcxRightEnd;               //The length of right portion of bottom chord where web member is extended
        private string					crossSectionType;           //The Section Type of the Bottom Chord
        private string					crossSection;               //The Section of the Bottom Chord
        private double					rotation;                   //The roatation angle of the bottom chord web members
        private double					crossSectionSpacing;        //The cross section spacing if the Bottom chord is double profile
        private List<SpcPoint>	_panelPoints = new System.Collections.Generic.List<SpcPoint>();
        private SpcSection      _spcSection;
        private CMSJoistModel   _joistModel;
        /// <summary>
        /// The model reference is required. Rotation and CreateSectionProfile reach the catalogue
        /// through _joistModel.Parent, so the model and its parent must both be set before either
        /// is used.
        /// </summary>
        public CMSJoistBottomChord(CMSJoistModel joist)
        {
            _joistModel = joist;
        }
        
        /// <summary>
        /// The profile is built on the first read and then cached. Changing CrossSection,
        /// CrossSectionType or CrossSectionSpacing afterwards does not rebuild it; call
        /// CreateSectionProfile again, or assign a new profile through the setter.
        /// </summary>
        public SpcSection SectionProfile
        {
            get
            {
                if(_spcSection == null)
                {
                    CreateSectionProfile();
                }
                return _spcSection;
            }
            set
            {
                _spcSection = value;
            }
        }
        
        /// <summary>
        /// Property to access lenth of left bottom chord portion where profiles are not created
        /// </summary>
        public double BCPPLeft   
        {
            get
            {
                return _bcppLeftLength;
            }
            internal set
            {
                _bcppLeftLength = value;
            }
        }

        /// <summary>
        /// Property to access lenth of right bottom chord portion where profiles are not created
        /// </summary>
        public double BCPPRight
        {
            get
            {
                return _bcppRightLength;
            }
            internal set
            {
                _bcppRightLength = value;
            }
        }

        /// <summary>
        /// Property to access lenth of left bottom chord portion where web members are extended
        /// </summary>
        public double BCXL
        {
            get
            {
                return _bcxLeftEnd;
            }
            internal set
            {
                _bcxLeftEnd = value;
            }
        }

        /// <summary>
        /// Property to access lenth of right bottom chord portion where web members are extended
        /// </summary>
        public double BCXR
        {
            get
            {
                return _bcxRightEnd;
            }
            internal set
            {
                _bcxRightEnd = value;
            }
        }

        /// <summary>
        /// Property to access number of panels in the bottom chord
        /// </summary>
        public int Panels
        {
            get
            {
                return _noPanels;
            }
            internal set
            {
                _noPanels = value;
            }
        }

        /// <summary>
        /// Property to access panel length of of each panel in the bottom chord
        /// </summary>
        public double PanelLength
        {
            get
            {
                return _panelLength;
            }
            internal set
            {
                _panelLength = value;
            }
        }

        /// <summary>
        /// Property to access array with points of the bottom chord
        /// </summary>
        public SpcPoint[] PanelPoints
        {
            get
            {
                // Returns a new array on each call, so adding to or reordering the result does not
                // change the chord's own list.
                return _panelPoints.ToArray();
            }
        }

        /// <summary>
        /// This property provides the cross section type of the joist bottom chord
        /// </summary>
        public string CrossSectionType
        {
            get
            {
                return crossSectionType;
            }
            set
            {
                crossSectionType = value;
            }
        }


        /// <summary>
        /// This property provides the cross section of the joist bottom chord
        /// </summary>
        public string CrossSection
        {
            get
            {
                return crossSection;
            }
            set
            {
                crossSection = value;
            }
        }

        /// <summary>
        /// This property provides the cross section spacing of the joist bottom chord, if it is double profile
        /// </summary>
        public double CrossSectionSpacing
        {
            get
            {
                return crossSectionSpacing;
            }
            set
            {
                crossSectionSpacing = value;
                
            }
        }

        /// <summary>
        /// This property provides the cross section rotation of the joist bottom chord
        /// </summary>
        public double Rotation
        {
            // The stored value is in degrees and is converted to the client's angle unit on every
            // read. For example, a stored 90 reads back as about 1.5708 when the angle unit is
            // "rad". When no angle unit is set, the stored degrees are returned unchanged.
            get
            {
                if (!string.IsNullOrEmpty(_joistModel.Parent.CatalogManager.ClientInfo.AngleUnit))
                {
                    return _joistModel.Parent.CatalogManager.ClientInfo.UnitSystem.UnitConvert(rotation, "deg", _joistModel.Parent.CatalogManager.ClientInfo.AngleUnit);
                }
                else
                    return rotation;
            }
            // The setter stores the value unconverted, so the caller must supply degrees. Writing
            // back a value read in another unit stores it as if it were degrees.
            set
            {
                rotation = value;
                
            }
        }

        /// <summary>
        /// This method provides adds a new point to the bottom chord
        /// </summary>
        /// <param name="x">X Axis coordinates of the point as a double</param>
        /// <param name="y">Y Axis coordinate of the point as a double</param>
        public void AddPanelPoints(string strName, double x, double y)
        {
            // Points are kept in insertion order, and the TCPoint/BCPoint indices in
            // CMSJoistModel.AddWebMember refer to this order.
            SpcPoint p = new SpcPoint(strName, x, y);
            _panelPoints.Add(p);
        }

        /// <summary>
        /// This clears all the points in the bottom chord
        /// </summary>
        public void Clear()
        {
            // Only the points and the panel count are reset. Panel length, the BCPP/BCX lengths,
            // the section names and any cached profile are kept.
            _panelPoints.Clear();
            _noPanels = 0;
        }

        /// <summary>
        /// This method creates a section profile for the bottom chord
        /// </summary>
        public void CreateSectionProfile()
        {
            // The bottom chord always asks for a double profile. A profile is therefore only
            // produced when the catalogue section has an "L" shape; otherwise the result is null.
            _spcSection = _joistModel.CreateSectionProfile(crossSectionType, crossSection, true, crossSectionSpacing);
        }

    }

    /// <summary>
    /// The web members of the joist. This provides all the parameters required to create and 
    /// manipulate the web members from U.I developers
    /// </summary>
    public class CMSJoistWebMember
    {
        private SpcPoint _p1;                       // start point of the web member
        private SpcPoint _p2;                       // end point of the web member

        private string					crossSectionType;           //The Section Type of the Web Member
        private string					crossSection;               //The Section of the Web Member
        private double					crossSectionSpacing;        //The cross section spacing if the Web Member is double profile
        private double					rotationAngle;              //The rotation angle for the Web Member, if the Web Member is double profile
        private bool					doubleProfile;              //Property to indicate whether the Web Member is double profile
        private bool					crimped;                    //It indicates the Web Member is crimped and will be applicable when the the Web Member profile is single profile
        private SpcSection      _spcSection;
        private CMSJoistModel   _joistModel;

        public SpcSection SectionProfile
        {
            get
            {
                if (_spcSection == null)
                {
                    CreateSectionProfile();
                }
                return _spcSection;
            }
            set
            {
                _spcSection = value;
            }
        }
        
        /// <summary>
        /// The model reference is required for the same reasons as on the bottom chord: Rotation
        /// and the profile lookup go through _joistModel.Parent.
        /// </summary>
        public CMSJoistWebMember(CMSJoistModel joist)
        {
            _joistModel = joist;
        }

        /// <summary>
        /// Property to access start point of the Web Member
        /// </summary>
        public SpcPoint StartPoint
        {
            get
            {
                return _p1;
            }
            set
            {
                _p1 = value;
            }

        }

        /// <summary>
        /// Property to access end point of the Web Member
        /// </summary>
        public SpcPoint EndPoint
        {
            get
            {
                return _p2;
            }
            set
            {
                _p2 = value;
            }

        }
        /// <summary>
        /// This property provides the cross section type of the Web Member of the joist
        /// </summary>
        public string CrossSectionType
        {
            get
            {
                return crossSectionType;
            }
            set
            {
                crossSectionType = value;
            }
        }

        /// <summary>
        /// This property provides the cross section of the Web Member of the joist
        /// </summary>
        public string CrossSection
        {
            get
            {
                return crossSection;
            }
            set
            {
                crossSection = value;
            }
        }


        /// <summary>
        /// This property indicates whether double profile or not
        /// </summary>
        public bool DoubleProfile
        {
            get
            {
                return doubleProfile;
            }
            set
            {
                doubleProfile = value;
            }
        }

        /// <summary>
        /// This property indicates whether the Web Member is Crimped or not
        /// </summary>
        public bool Crimped
        {
            get
            {
                return crimped;
            }
            set
            {
                crimped = value;
            }
        }

        /// <summary>
        /// This property provides the cross section spacing of the joist Web Member, if it is double profile
        /// </summary>
        public double CrossSectionSpacing
        {
            get
            {
                return crossSectionSpacing;
            }
            set
            {
                crossSectionSpacing = value;
            }
        }

        /// <summary>
        /// This property provides the cross section rotation of the joist Web Member
        /// </summary>
        public double Rotation
        {
            // The stored rotation is in degrees and is converted to the client angle unit on read.
            // The setter takes degrees unconverted.
            get
            {
                if (!string.IsNullOrEmpty(_joistModel.Parent.CatalogManager.ClientInfo.AngleUnit))
                {
                    return _joistModel.Parent.CatalogManager.ClientInfo.UnitSystem.UnitConvert(rotationAngle, "deg", _joistModel.Parent.CatalogManager.ClientInfo.AngleUnit);
                }
                else
                    return rotationAngle;
            }
            set
            {
                rotationAngle = value;
            }
        }

        public void CreateSectionProfile()
        {
            // A single profile is looked up directly from the catalogue. A double profile is built
            // as a 2L section only when the catalogue section is an angle.
            _spcSection = _joistModel.CreateSectionProfile(crossSectionType, crossSection, doubleProfile, crossSectionSpacing);
        }
    }

    /// <summary>
    /// This class defines the model of the joist which can be used to create the geometry of the joist.
    /// </summary>
    public class CMSJoistModel
    {
        private CMSJoist                _parent;
        private CMSJoistTopChord        _topChord;
        private CMSJoistBottomChord     _bottomChord;
        private List<CMSJoistWebMember> _webMembers = new System.Collections.Generic.List<CMSJoistWebMember>();
        private bool					_bGeomCreated;
        private string					_strLengthUnit = string.Empty;
        private List<Line2D>            _loadLines;
        public CMSJoist Parent
        {
            get
            {
                return _parent;
            }
        }
        /// <summary>
        /// The chords are created here and keep a reference to this model. An empty or null unit
        /// falls back to "m", and that unit is what double-profile spacings are converted from.
        /// </summary>
        public CMSJoistModel(String geometryUnit, CMSJoist parent)
        {
            _topChord = new CMSJoistTopChord(this);
            _bottomChord = new CMSJoistBottomChord(this);
            _strLengthUnit = geometryUnit;
            if (String.IsNullOrEmpty(geometryUnit))
            {
                _strLengthUnit = "m";
            }
            _parent = parent;
            _bGeomCreated = false;
        }

        /// <summary>
        /// This stays null until AddLoadLine is first called.
        /// </summary>
        public List<Line2D> LoadLines
        {
            get
            {
                return _loadLines;
            }
        }
        /// <summary>
        /// This property defines the length unit of the joist geometry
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
            }
        }

        /// <summary>
        /// Property to get the Top Chord of the joist
        /// </summary>
        public CMSJoistTopChord TopChord
        {
            get
            {
                return _topChord;
            }
        }

        /// <summary>
        /// Property to get the Bottom Chord of the joist
        /// </summary>
        public CMSJoistBottomChord BottomChord
        {
            get
            {
                return _bottomChord;
            }
        }

        /// <summary>
        /// Property to get the array of Web Member of the joist
        /// </summary>
        public CMSJoistWebMember[] WebMembers
        {
            get
            {
                return _webMembers.ToArray();
            }
        }

        /// <summary>
        /// Adds a web member in the joist
        /// </summary>
        /// <param name="TCPoint">Index of Top chord point from where the web member starts</param>
        /// <param name="BCPoint">Index of Bottom chord point from where the web member starts</param>
        /// <param name="SectionType">The Web Member's cross section type</param>
        /// <param name="Section">The Web Member's cross section</param>
        public void AddWebMember(int TCPoint, int BCPoint, string SectionType, string Section)
        {
            // Only the upper bound is checked. An index past the end adds nothing and raises no
            // error, while a negative index passes this check and reaches the array indexer.
            if ((TCPoint < _topChord.PanelPoints.Count()) && (BCPoint < _bottomChord.PanelPoints.Count()))
            {
                CMSJoistWebMember webMember = new CMSJoistWebMember(this);
                // The web member holds the same point objects as the chords, not copies of them.
                webMember.StartPoint = _topChord.PanelPoints[TCPoint];
                webMember.EndPoint = _bottomChord.PanelPoints[BCPoint];
                webMember.CrossSectionType = SectionType;
                webMember.CrossSection = Section;
                // The plain overload always makes a single, uncrimped profile with zero rotation
                // and zero spacing.
                webMember.DoubleProfile = false;
                webMember.Crimped = false;
                webMember.Rotation = 0.0;
                webMember.CrossSectionSpacing = 0.0;
                _webMembers.Add(webMember);
            }
        }

        public bool AddLoadLine(double x1, double y1, double x2, double y2)
        {
            try
            {
                // The list is created lazily, so LoadLines reads null until the first line is
                // added.
                if (_loadLines == null)
                {
                    _loadLines = new List<Line2D>();
                }
                Line2D line = new Line2D(x1, y1, x2, y2);
                _loadLines.Add(line);
            }
            catch
            {
            }
            return true;
        }
        /// <summary>
        /// Adds a web member in the joist
        /// </summary>
        /// <param name="TCPoint">Index of Top chord point from where the web member starts</param>
        /// <param name="BCPoint">Index of Bottom chord point from where the web member starts</param>
        /// <param name="SectionType">The Web Member's cross section type</param>
        /// <param name="Section">The Web Member's cross section</param>        
        /// <param name="spacing">The web Member's cross section spacing, if it is a double profile</param>
        /// <param name="rotation">The web Member's cross section rotation, if it is a double profile</param>
        public void AddWebMember(int TCPoint, int BCPoint, string SectionType, string Section, double spacing, double rotation)
        {
            // As in the single-profile overload, an out-of-range upper index means no member is
            // added.
            if ((TCPoint < _topChord.PanelPoints.Count()) && (BCPoint < _bottomChord.PanelPoints.Count()))
            {
                CMSJoistWebMember webMember = new CMSJoistWebMember(this);
                webMember.StartPoint = _topChord.PanelPoints[TCPoint];
                webMember.EndPoint = _bottomChord.PanelPoints[BCPoint];
                webMember.CrossSectionType = SectionType;
                webMember.CrossSection = Section;
                // This overload always marks the member as a double profile. The rotation is taken
                // as degrees, and the spacing is taken in the joist length unit.
                webMember.DoubleProfile = true;
                webMember.Crimped = false;
                webMember.Rotation = rotation;
                webMember.CrossSectionSpacing = spacing;
                _webMembers.Add(webMember);
            }
        }

        /// <summary>
        /// Adds a web member in the joist
        /// </summary>
        /// <param name="TCPoint">Index of Top chord point from where the web member starts</param>
        /// <param name="BCPoint">Index of Bottom chord point from where the web member starts</param>
        /// <param name="SectionType">The Web Member's cross section type</param>
        /// <param name="Section">The Web Member's cross section</param>
        /// <param name="crimped">Indicates whether the web member is crimped, if it is a single profile</param>
        /// <param name="rotation">The web Member's cross section rotation, if it is a single profile</param>
        public void AddWebMember(int TCPoint, int BCPoint, string SectionType, string Section, bool crimped, double rotation)
        {
            // An out-of-range upper index means no member is added.
            if ((TCPoint < _topChord.PanelPoints.Count()) && (BCPoint < _bottomChord.PanelPoints.Count()))
            {
                CMSJoistWebMember webMember = new CMSJoistWebMember(this);
                webMember.StartPoint = _topChord.PanelPoints[TCPoint];
                webMember.EndPoint = _bottomChord.PanelPoints[BCPoint];
                webMember.CrossSectionType = SectionType;
                webMember.CrossSection = Section;
                // This overload always makes a single profile; the crimped flag only applies here,
                // and the spacing is fixed at zero.
                webMember.DoubleProfile = false;
                webMember.Crimped = crimped;
                webMember.Rotation = rotation;
                webMember.CrossSectionSpacing = 0.0;
                _webMembers.Add(webMember);
            }
        }

        /// <summary>
        /// Clears the joist, all its web members and also the top and bottom chord
        /// </summary>
        public void Clear()
        {
            // Web members are cleared along with the chord points, so no member is left pointing
            // at removed points.
            _webMembers.Clear();
            _topChord.Clear();
            _bottomChord.Clear();
            // A joist model without a parent is tolerated here, but the profile and rotation code
            // still needs one.
            if (_parent != null)
            {
                _parent.GeometryIsDirty = true;
            }
        }

        /// <summary>
        /// Method to intitalise the geometry of the joist.
        /// </summary>
        public bool InitGeometry()
        {
            // This only records that geometry was initialised; no geometry is computed here.
            if(_bGeomCreated)
            {
                return true;
            }
            _bGeomCreated = true;
            return true;
        }

        internal SpcSection CreateSectionProfile(string crossSectionType, string crossSection, bool doubleProfile, double crossSectionSpacing)
        {
            SpcSection tempSection = null;
            if (!doubleProfile)
            {
                tempSection = _parent.CatalogManager.GetSection(crossSectionType, crossSection);
            }
            else
            {
                // The cast assumes the catalogue returns a parametric section for this type. Any
                // other section type throws InvalidCastException at this line.
                Sections.SpcParametricSection sectionGeometry = (Sections.SpcParametricSection)_parent.CatalogManager.GetSection(crossSectionType, crossSection);
                // Only an angle ("L") shape is turned into a double profile. For any other shape
                // the method returns null.
                if ((sectionGeometry != null) && (String.Compare(sectionGeometry.Shape.ID, "L", false, System.Globalization.CultureInfo.InvariantCulture) == 0))
                {
                    SpcUnitSystem unitSystem = _parent.CatalogManager.ClientInfo.UnitSystem;
                    SpcSectionTemplate template = _parent.CatalogManager.SectionTemplates["US-2L"];
                    // The built section is named "2" followed by the single section name, and it
                    // uses the "US-2L" template, which must exist in the catalogue.
                    tempSection = Sections.SpcParametricSection.CreateParametricSection(_parent.CatalogManager, "2" + crossSection, template);
                    // The parameters are set between StartInput and EndInput so that the section
                    // takes them as one update.
                    tempSection.StartInput();
                    // D, B and T are copied from the single angle as-is, so both sections are
                    // assumed to use the same units for these values.
                    tempSection["D"].DValue = sectionGeometry["D"].DValue;
                    tempSection["B"].DValue = sectionGeometry["B"].DValue;
                    tempSection["T"].DValue = sectionGeometry["T"].DValue;
                    // The spacing is given in the joist length unit and converted to the
                    // template's input unit. For example, 0.01 in "m" becomes 10 when the input
                    // unit is "mm".
                    tempSection["S"].DValue = unitSystem.UnitConvert(crossSectionSpacing, LengthUnit, tempSection["S"].InputUnit);
                    tempSection.EndInput();
                }
            }
            return tempSection;
        }
    }
}
