/*
 * Carries a related EC instance, a relationship name and a direction, given through the
 * constructor; the name and direction can be changed afterwards through their setters.
 */
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.OpenPlant.Modeler.Api
{
    public class RelationArgs
    {
        private IECInstance _relatedInstance;
        private string _relationshipName;
        private RelatedInstanceDirection _direction;

        /// <summary>
        /// Nothing is validated, so null values are stored as given.
        /// </summary>
        public RelationArgs(IECInstance relatedInstance, string relName, RelatedInstanceDirection direction)
        {
            _relatedInstance = relatedInstance;
            _relationshipName = relName;
            _direction = direction;
        }

        public IECInstance RelatedInstance
        {
            get { return _relatedInstance; }
            set { }
        }

        public string RelationshipName
        {
            get { return _relationshipName; }
            set { _relationshipName = value; }
        }

        public RelatedInstanceDirection Direction
        {
            get { return _direction; }
            set { _direction = value; }
        }
    }
}
