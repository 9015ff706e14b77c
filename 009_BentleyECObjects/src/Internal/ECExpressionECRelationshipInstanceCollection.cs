/*
 * Serves related-instance queries for ECExpressionECInstance by adding a placeholder instance of
 * the target class to this collection and then enumerating the stored relationships for that class
 * and direction.
 */
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Internal
    {
    internal class ECExpressionECRelationshipInstanceCollection : ECRelationshipInstanceCollection
        {
        public ECExpressionECRelationshipInstanceCollection (IECInstance owner)
            : base (owner)
            {
            }

        public override IEnumerable<IECInstance> GetRelatedInstances (IECRelationshipClass relClass,
            RelatedInstanceDirection direction, IECClass toClass)
            {
            if (null == relClass)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "relClass");

            // Every call builds a new instance with one string property and a fixed id, and calls
            // Add again for relClass and direction.
            ECExpressionECInstance instance = new ECExpressionECInstance (toClass, new ECProperty ("testProp", ECObjects.StringType));
            instance.InstanceId = "dummyID";
            Add (relClass, direction, instance, "dummyReltionshipID");
            return new RelationshipInstancesEnumerable (this, relClass, direction, toClass, false);
            }
        }
    }
