namespace Bentley.Structural.PropertyCatalog.Client
{
    /// <summary>
    /// Based class for geometry entiy
    /// </summary>
    public class CMSGeomEntity
    {
        /// <summary>
        /// ID string to assign to the new entry
        /// </summary>
        protected string _strID;

        /// <summary>
        /// type of construction entities
        /// </summary>
        private CMSGeomEntityType _entityType;

        /// <summary>
        /// Read only property, gives out the entity type
        /// </summary>
        public CMSGeomEntityType EntityType
        {
            get { return _entityType; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="sID"></param>
        /// <param name="entityType"></param>
        public CMSGeomEntity(string sID, CMSGeomEntityType entityType)
        {
            if (string.IsNullOrEmpty(sID))
            {
                // we can't supply same IDs for two entities.
                _strID = System.Guid.NewGuid().ToString();
            }
            else
            {
                _strID = sID;
            }

            _entityType = entityType;
        }
    }
}
