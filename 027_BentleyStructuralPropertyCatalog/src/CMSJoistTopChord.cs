#region Using directives

using System.Collections.Generic;
using System.Xml.Serialization;

#endregion

namespace Bentley.Structural.PropertyCatalog.Client
{
    /// <summary>
    /// Part of the joist modeling class, represents properties of the Joists Top Chord.
    /// <remarks>This class is instantiated by the CMSJoistModel class. Property Top Chord in the CMSJoistModel is an instance of this class.</remarks>
    /// </summary>
    public class CMSJoistTopChord
    {
        /// <summary>
        /// Constructor - Creates a new instance of the Joist Top Chord class, but first it must set member variables to mirror that of the parent CMSJoistModel instance that it's linked to.
        /// </summary>
        /// <param name="joist">CMSJoistModel object that's managing this instance.</param>
        public CMSJoistTopChord(CMSJoistModel joist)
        {
            _joistModel = joist;
        }

        #region - Name: Local Property Fields - Summary: Properties of the localized instance of the Joist Top Chord.

        /// <summary>
        /// Property field for the number of panels in the joist.
        /// </summary>
        public int Panels
        {
            get { return _noPanels; }
            internal set { _noPanels = value; }
        }

        /// <summary>
        /// Property field for the setting the length of each panel in the joist.
        /// </summary>
        public double PanelLength
        {
            get { return _panelLength; }
            internal set { _panelLength = value; }
        }

        /// <summary>
        /// Property field for the length of the left end panel of the joist.
        /// </summary>
        public double EndPanelLeft
        {
            get { return _EPLeftLength; }
            internal set { _EPLeftLength = value; }
        }

        /// <summary>
        /// Property field for the length of the right end panel of the joist.
        /// </summary>
        public double EndPanelRight
        {
            get { return _EPRightLength; }
            internal set { _EPRightLength = value; }
        }

        /// <summary>
        /// Property field for the total length of the left end seat of the joist.
        /// </summary>
        public double SeatLengthLeft
        {
            get { return _seatLengthLeft; }
            internal set { _seatLengthLeft = value; }
        }

        /// <summary>
        /// Property field for the total length of the right end seat of the joist.
        /// </summary>
        public double SeatLengthRight
        {
            get { return _seatLengthRight; }
            internal set { _seatLengthRight = value; }
        }

        /// <summary>
        /// Property field for the x-offset value for the left end of the top chord relative to the left inset of the joist.
        /// </summary>
        public double TCXL
        {
            get { return _tcxLeft; }
            internal set { _tcxLeft = value; }
        }

        /// <summary>
        /// Property field for the x-offset value for the right end of the top chord relative to the right inset of the joist.
        /// </summary>
        public double TCXR
        {
            get { return _tcxRight; }
            internal set { _tcxRight = value; }
        }

        /// <summary>
        /// Property field exposing the joist's composite curve, using an array of panel point objects that represent points along the joist's top chord as a composite curve.
        /// </summary>
        public SpcPoint[] PanelPoints
        {
            // Returns a copy, so changes to the array do not reach the chord; use AddPanelPoints
            // and Clear instead.
            get { return _panelPoints.ToArray(); }
        }

        /// <summary>
        /// Property field for the cross section type reference.
        /// <remarks>Secondary type is the geometery to use on the joist: single profile, double profile, double extruded, etc...</remarks>
        /// </summary>
        public string CrossSectionType
        {
            get { return crossSectionType; }

            set
            {
                crossSectionType = value;
            }
        }

        /// <summary>
        /// Property field that represents the name of the cross section for in the table in each geometery's SpcSection.
        /// </summary>
        public string CrossSection
        {
            get { return crossSection; }
            set { crossSection = value; }
        }

        /// <summary>
        /// Property field holding the spacing value for the joist's cross-sections.
        /// </summary>
        public double CrossSectionSpacing
        {
            get { return crossSectionSpacing; }
            set { crossSectionSpacing = value; }
        }

        /// <summary>
        /// Property field for the rotation value of the joist, in the joist's localized instance of units.
        /// </summary>
        public double Rotation
        {
            // Rotation is stored in degrees and converted to the client's angle unit when one is
            // set; the setter takes degrees. Setting the value read back stores a wrong angle
            // unless the unit is degrees.
            get
            {
                if (!string.IsNullOrEmpty(_joistModel.Parent.CatalogManager.ClientInfo.AngleUnit))
                    return _joistModel.Parent.CatalogManager.ClientInfo.UnitSystem.UnitConvert(rotation, "deg", _joistModel.Parent.CatalogManager.ClientInfo.AngleUnit);

                return rotation;
            }

            set
            {
                rotation = value;
            }
        }

        #endregion

        #region - Name: Top Chord Methods - Summary: Methods associated with managing and adding to the Top Chords dictionary of geometries that make up this Joist's top chord.

        /// <summary>
        /// AddPanelPoints adds an array of geom points to the top chord.
        /// </summary>
        /// <param name="strName">strName is the name of the point to add to the array</param>
        /// <param name="x">x value passed in that should always come from the client.</param>
        /// <param name="y">y value passed in that should always come from the client.</param>
        /// <remarks>This method must be passed the properly rotated x and y values, and is used during panel creation after the SpcPostionInfo var has been calculated.</remarks>
        public void AddPanelPoints(string strName, double x, double y)
        {
            SpcPoint point = new SpcPoint(strName, x, y);
            _panelPoints.Add(point);
        }

        #endregion

        /// <summary>
        /// Clear removes all of the points from the Points arrary and resets the paenl count to 0.
        /// </summary>
        public void Clear()
        {
            _panelPoints.Clear();
            _noPanels = 0;
        }

        /// <summary>
        /// Section profile of the top chord, created on first access.
        /// <remarks>Property to call the local method to create the section field.</remarks>
        /// </summary>
        public SpcSection SectionProfile
        {
            // Built lazily from the cross-section fields at first read. Changing those fields
            // later does not rebuild it; call CreateSectionProfile or set it to null.
            get
            {
                if (_spcSection == null)
                    CreateSectionProfile();

                return _spcSection;
            }
            set
            {
                _spcSection = value;
            }
        }

        /// <summary>
        /// Calls the SpcJoistModel class method to create an instance of SpcSection for the top chord. Calls the cross section funciton on the chord to set the resulting var of SpcSection.
        /// </summary>
        public void CreateSectionProfile()
        {
            // The fourth argument passes the cross-section spacing; true marks this as the top
            // chord call.
            _spcSection = _joistModel.CreateSectionProfile(crossSectionType, crossSection, true, crossSectionSpacing); // Call JoistModel method to create the joist. Call the cross section refresher function.
        }

        #region - Name: Local Member Variables - Summary: Private member variables that the localized instance of the Joist Top Chord uses to maintain the localized copy of it's property and method states.

        private int _noPanels; // Number of panels local var.
        private double _panelLength; // Panel length local var.
        private double _EPLeftLength; // Left end panel length local var.
        private double _EPRightLength; // Right end panel length local var.
        private double _seatLengthLeft; // Left seat length local var.
        private double _seatLengthRight; // Right seat length local var.
        private double _tcxLeft; // tcx Left local var.
        private double _tcxRight; // tcx Right local var.

        private string crossSectionType; // cross section type reference local var.
        private string crossSection; // cross section name reference local var.
        private double rotation; // rotation local var.
        private double crossSectionSpacing; // cross section spacing local var.

        private SpcSection _spcSection; // object that contains all of the point objects for the top chord. created delegate style.
        private CMSJoistModel _joistModel; // link back to the joist model instance that contains this chord.


        private List<SpcPoint> _panelPoints = new List<SpcPoint>(); // List collection which becomes the SpcSectionModel, used to define the geometry of this joist chord.

        #endregion
    }
}
