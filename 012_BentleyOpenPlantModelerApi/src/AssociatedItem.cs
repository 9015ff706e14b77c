/*
 * Pairs an EC relationship class with a parent EC instance; both properties are plain get/set with
 * no checks, so either may be null.
 */
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.OpenPlant.Modeler.Api
{
    public class AssociatedItem
    {
        private IECRelationshipClass _relationship;
        private IECInstance _parentInstance;

        public IECRelationshipClass Relationship
        {
            get { return _relationship; }
            set { _relationship = value; }
        }

        public IECInstance ParentInstance
        {
            get { return _parentInstance; }
            set { _parentInstance = value; }
        }
    }
}
