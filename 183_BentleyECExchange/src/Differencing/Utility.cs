using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECExchange.Differencing;
using Bentley.ECExchange.Synchronization;

namespace Bentley.ECExchange.Differencing
{
    /// <summary>
    /// EC object utility methods
    /// </summary>
    public abstract class Utility
    {
        /// <summary>
        /// Performs a CopyPropertyValue for each modified property of target instance.
        /// InstanceDifference does not provide any access to inner or array difference
        /// that was detected in ECInstanceDiffencences.
        /// </summary>
        /// <see cref="CopyPropertyValue(string,IECInstance,IECInstance)" />
        public static void CopyModifiedProperties (IECInstance sourceInstance, IECInstance targetInstance)
        {
            // Only the top-level access strings in the difference list are copied. Each one is
            // copied in full, including its nested members and array elements.
            ECInstanceDifferences.DifferenceList differences = ECInstanceDifferences.GetInstanceDifferences (sourceInstance,
                targetInstance);
            foreach (string accessor in differences.DifferenceAccessStrings)
                CopyPropertyValue (accessor, sourceInstance, targetInstance);
        }

        /// <summary>
        /// Copy the list of properties (by accessors) from source to target instance.
        /// </summary>
        /// <param name="properties">Accessors to properties that need to be copied.</param>
        /// <param name="sourceInstance">Source instance from which values needs to be copied.</param>
        /// <param name="targetInstance">Target instance to which values needs to be copied.</param>
        public static void CopyProperties (List<string> properties, IECInstance sourceInstance,
            IECInstance targetInstance)
        {
            foreach (string accessor in properties)
                CopyPropertyValue (accessor, sourceInstance, targetInstance);
        }

        private static void CopyPropertyValue (string accessor, IECInstance fromInstance, IECInstance toInstance)
        {
            // A missing source value removes the target value. A null source value sets the target
            // to null. Any other value is copied according to its kind.
            IECPropertyValue fromValue = fromInstance.GetPropertyValue (accessor);
            if (fromValue == null)
            {
                IECPropertyValue toValue = toInstance.GetPropertyValue (accessor);
                if (toValue != null)
                    toInstance.RemoveValue (toValue);
            }
            else if (fromValue.IsNull)
                toInstance[accessor].SetToNull();
            else if (fromValue.IsPrimitive)
            {
                IECPropertyValue toValue = toInstance.GetPropertyValue (accessor);
                // The target is cleared first, so the native value is written over an empty slot
                // rather than combined with the old one.
                if (toValue != null) // No need for null check in TD PropertyValues
                    toValue.SetToNull();
                toInstance[accessor].NativeValue = fromValue.NativeValue;
            }
            else if (fromValue.IsArray)
            {
                // The target array is cleared and then each source element is copied by index. For
                // example, "Pts" with 3 elements recurses on "Pts[0]", "Pts[1]" and "Pts[2]".
                IECArrayValue fromArray = (IECArrayValue) fromValue;
                ((IECArrayValue) toInstance[accessor]).Clear();
                for (int i = 0; i < fromArray.Count; i++)
                    CopyPropertyValue (accessor + "[" + i + "]", fromInstance, toInstance);
            }
            else if (fromValue.IsStruct)
            {
                // Members are copied through their full access strings, so nested structs and
                // arrays are handled by recursion.
                IECStructValue fromStruct = (IECStructValue) fromValue;
                foreach (IECPropertyValue member in fromStruct)
                    CopyPropertyValue (member.AccessString, fromInstance, toInstance);
            }
        }

        /// <summary>
        /// Get ECKey for EC instance. May return SyncID if is available.
        /// </summary>
        /// <param name="instance">Instance to figure out synchronization key for.</param>
        /// <param name="applySyncID">If sync IDs should be applied on the instance.</param>
        /// <param name="handleReferenceTypeRelationships">If sync key should be assigned accounting reference relationships behavior. Please note that to apply sync IDs on relationship instance, this flag must be set to false. So if applySyncID is true and instance is IECRelationshipInstance, this flag will be ignored, and instance sync ID will not be relationship aware sync ID, but is going to be sync ID that points to regular instance.</param>
        /// <returns>ECKey of the instance</returns>
        public static ECKey GetSyncKey (IECInstance instance, bool applySyncID, bool handleReferenceTypeRelationships)
        {
            ECKey key = new ECKey(instance);

            IECRelationshipInstance asRelationship = instance as IECRelationshipInstance;
            // With neither flag set, or with only the relationship flag set on a plain instance,
            // the instance's own key is returned unchanged.
            if(!applySyncID && (!handleReferenceTypeRelationships || asRelationship == null))
                return key;

            // The key of a reference-type relationship is the length of the source key's ID, a
            // colon, the source key's ID and the target key's ID. For example, "A1" and "B2" give
            // "2:A1B2". The ends are resolved with the relationship flag off, so the recursion
            // stops after one level.
            if (asRelationship != null && handleReferenceTypeRelationships && RelationshipTypeAccessor.IsOfReferenceType(asRelationship))
            {
                string sourceID = GetSyncKey(asRelationship.Source, applySyncID, false).InstanceId ?? "";
                return new ECKey(key.SchemaName, key.ClassName, sourceID.Length.ToString(System.Globalization.CultureInfo.InvariantCulture) + ":" + sourceID + GetSyncKey(asRelationship.Target, applySyncID, false).InstanceId);
            }

            string syncIDOfInstance = SyncIDAccessor.GetSyncID(instance);

            // Falls back to the instance's own key when there is no sync ID.
            if (string.IsNullOrEmpty(syncIDOfInstance))
                return key;
            return new ECKey(key.SchemaName, key.ClassName, syncIDOfInstance);
        }
 
    }
}
