namespace Bentley.Structural.PropertyCatalog.Client
{
    /// <summary>
    /// This class represents a line with text , denoting a dimension
    /// this class is used to create dimension or label lines in a view
    /// </summary>
    public class CMSLine : CMSGeomEntity
    {
        private SpcPoint                _startPoint;
        private SpcPoint                _endPoint;
        private CMSLineEndStyle         _LineEndStyle;
        private CMSLineTextPoint        _LineTextPoint;
        private CMSLineTextDirection    _LineTextDirection;
        private bool					_drawExtensionLine;
        private string					_lineText;

        ///<summary>
        ///This is the constructor to create an empty Dimension Line.  
        ///  Input arguments
        ///  id -      The identifier of the dimension line, this id should be unique accross the metaldeck
        ///  lineText- The string value of the text with which this line shoud be marked.
        ///  startPointX- The x value of the 2d coordinate of the start point of the Dimension line
        ///  startPointY- The y value of the 2d coordinate of the start point of the Dimension line
        ///  endPointX-   The x value of the 2d coordinate of the end point of the Dimension line
        ///  endPointY-   The y value of the 2d coordinate of the end point of the Dimension line
        ///</summary>
        public CMSLine(string id, string lineText, double startPointX, double startPointY, double endPointX, double endPointY)
            : base(id, CMSGeomEntityType.cmsLine)
        {
            // New point objects are created, so the line does not share points with the caller.
            _startPoint = new SpcPoint();
            _startPoint.X = startPointX;
            _startPoint.Y = startPointY;
            _endPoint = new SpcPoint();
            _endPoint.X = endPointX;
            _endPoint.Y = endPointY;
            _lineText = lineText;
            // A new line starts with a simple end style, inline text centred on the line, and no
            // extension line. There is no public setter for any of these.
            _LineEndStyle = CMSLineEndStyle.Simple;
            _LineTextDirection = CMSLineTextDirection.Inline;
            _LineTextPoint = CMSLineTextPoint.Centre;
            _drawExtensionLine = false;
        }

        /// <summary>
        /// Property to get the start anchor xy coordinate of the line
        /// </summary>
        public SpcPoint StartPoint
        {
            get
            {
                return _startPoint;
            }
            set
            {
                _startPoint = value;
            }

        }

        /// <summary>
        /// Property to get the end anchor xy coordinate of the line
        /// </summary>
        public SpcPoint EndPoint
        {
            get
            {
                return _endPoint;
            }
            set
            {
                _endPoint = value;
            }

        }

        /// <summary>
        /// Property to get the ID of the CMSLine
        /// </summary>
        public string ID
        {
            get
            {
                // The ID comes from the base entity, so it is the id passed to the constructor.
                return _strID;
            }

        }

        /// <summary>
        /// Property to get the text of the CMSLine
        /// </summary>
        public string DimensionText
        {
            get
            {
                return _lineText;
            }
        }

        /// <summary>
        /// Property to get the Dimension line end style
        /// </summary>
        public CMSLineEndStyle DimLineEndStyle
        {
            get
            {
                return _LineEndStyle;
            }
        }

        /// <summary>
        /// Property to get the text point of the Dimension line
        /// </summary>
        public CMSLineTextPoint DimLineTextPoint
        {
            get
            {
                return _LineTextPoint;
            }
        }

       
        /// <summary>
        /// Property to get the Dimension line text direction 
        /// </summary>
        public CMSLineTextDirection DimLineTextDirection
        {
            get
            {
                return _LineTextDirection;
            }
        }
        /// <summary>
        /// Property that gets whether to draw extension line
        /// </summary>
        public bool DrawExtensionLine
        {
            get
            {
                return _drawExtensionLine;
            }
        }
    }

}
