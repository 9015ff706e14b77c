/*
 * Builds two versions of one IsmCurveMember instance, the second with a one-element
 * SteelConnectionTagAtStart array. It compares them through a change set configured with
 * IsmTestPropertyComparer in Standard mode. Run enumerates the changed properties of each instance
 * in the change set and then disposes the change set.
 */
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using System;
using System.Collections.Generic;
using Bentley.EC.Persistence;
using Bentley.ECSystem;
using Bentley.ECExchange.Differencing;

namespace Bentley.Structural.Ism.ApiImp {
    internal static class TestNullArrayComparisons {
        public static void Run() {
            IECSchema schema = GetSchema();
            List<IECInstance> instances = GetInstances(schema, false);
            List<IECInstance> instances2 = GetInstances(schema, true);

            using(ChangeSet changeSet = GetChangeSet(instances, instances2)) {
                foreach(IECInstance instance in changeSet) {
                    changeSet.GetChangedPropertiesEnumerator(instance);
                }
            }
        }


        private static IECSchema GetSchema() {
            IECSchema schema = IsmSchema.GetSchema();
            return schema;
        }

        private static List<IECInstance> GetInstances(IECSchema schema, bool includeArrayProperty) {
            IECInstance curveMember = schema["IsmCurveMember"].CreateInstance();
            // Each call gets a fresh GUID as InstanceId, while Id is the same in both versions.
            curveMember.InstanceId = Guid.NewGuid().ToString("D");
            curveMember["Id"].StringValue = "MyCurveMember";

            if(includeArrayProperty) {
                // Clears the array and adds one string element, so the target has a non-empty
                // array where the source has none.
                var arrayProperty = (IECArrayValue)curveMember.FindPropertyValue("SteelConnectionTagAtStart", true, true, true);
                arrayProperty.Clear();
                IECPropertyValue newValue = arrayProperty.Add();
                newValue.NativeValue = "Test Value";
            }

            return new List<IECInstance> { curveMember };
        }

        private static void TouchProperty(IECInstance curveMember) {
            curveMember.FindPropertyValue("SteelConnectionTagAtStart", false, false, false);
        }

        private static ChangeSet GetChangeSet(IList<IECInstance> sourceInstances, IList<IECInstance> targetInstances) {
            ObjectSetComparer objectSetComparer = GetObjectSetComparer(sourceInstances, targetInstances);

            CommitAssistant assistant = new CommitAssistant(objectSetComparer);

            // Standard is not StandardV1, so the array that is set only on the target side is
            // reported as a change.
            IsmTestPropertyComparer customConverter = new IsmTestPropertyComparer(TestComparerMode.Standard);

            assistant.CopyModifiedValues += customConverter.HandleCopyModifiedValues;
            objectSetComparer.InstanceComparer = customConverter.InstanceComparer;

            ChangeSet changeSet = assistant.GetChangeSet(false);

            return changeSet;
        }

        private static ObjectSetComparer GetObjectSetComparer(IList<IECInstance> sourceInstances, IList<IECInstance> targetInstances) {
            // Both hashed sets are built with the same arguments, so only the instances differ.
            HashedObjectSet sourceHash = new HashedObjectSet(null, true, true, sourceInstances, true);
            HashedObjectSet targetHash = new HashedObjectSet(null, true, true, targetInstances, true);

            return new ObjectSetComparer(sourceHash, targetHash);
        }
    }
}
