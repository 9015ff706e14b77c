namespace Bentley.Structural.PropertyCatalog.Client
{
    /// <summary>
    /// Construction geometry base class
    /// </summary>
    public class CMSConstructionGeom
    {
        /// <summary>
        /// Geom ID
        /// </summary>
        protected string _strID;

        /// <summary>
        /// Geom type
        /// </summary>
        private CMSConstructionGeomType _geomType;

        /// <summary>
        /// Geom type
        /// </summary>
        public CMSConstructionGeomType GeomType
        {
            get { return _geomType; }
        }

        /// <summary>
        /// Geom ID.
        /// </summary>
        public string ID
        {
            get { return _strID; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="strID"></param>
        /// <param name="geomType"></param>
        public CMSConstructionGeom(string strID, CMSConstructionGeomType geomType)
        {
            if (string.IsNullOrEmpty(strID))
            {
                // we can't supply same IDs for two entities.
                _strID = System.Guid.NewGuid().ToString();
            }
            else
            {
                _strID = strID;
            }

            _geomType = geomType;
        }
    }
}
