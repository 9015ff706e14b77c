/*
 * Describes an EC instance together with a class name, a relationship name and a direction, all
 * behind plain get/set properties. The class definition and instance id are read from the instance
 * once, in the constructor, so setting Instance later leaves them unchanged.
 */
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.OpenPlant.Modeler.Api
{
    public class RelatedInstanceArgs
    {
        private IECClass _classDefinition;
        private string _instanceId;
        private string _className;
        private string _relationshipName;
        private RelatedInstanceDirection _direction;
        private IECInstance _instance;

        public RelatedInstanceArgs(IECInstance instance, string className, string relName, RelatedInstanceDirection direction)
        {
            // A null instance throws here, since its ClassDefinition is read before anything is
            // stored.
            _classDefinition = instance.ClassDefinition;
            _instanceId = instance.InstanceId;
            _className = className;
            _relationshipName = relName;
            _direction = direction;
            _instance = instance;
        }

        /// <summary>
        /// Strings start empty, Instance and ClassDefinition null, and Direction at its enum
        /// default.
        /// </summary>
        public RelatedInstanceArgs()
        {
            _instance = null;
            _instanceId = _className = _relationshipName = "";
        }

        public IECClass ClassDefinition
        {
            get { return _classDefinition; }
            set { _classDefinition = value; }
        }

        public string InstanceId
        {
            get { return _instanceId; }
            set { _instanceId = value; }
        }

        public string ClassName
        {
            get { return _className; }
            set { _className = value; }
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

        public IECInstance Instance
        {
            get { return _instance; }
            set { _instance = value; }
        }
    }
}
