/*
 * Hooks into an InstanceComparer to decide how property values and changed instances are compared
 * and copied during tests. A null value, a null-flagged value and an empty array all count as
 * empty; two empty values are equal, and an empty source against a non-empty target is equal only
 * in StandardV1 mode. When a dictionary of modified property names per Id is supplied, the copy
 * and preprocess handlers limit their work to those properties for matching instances; otherwise
 * the copy handler lists every property whose values differ. Only HandlePropertyCompare is
 * attached by the constructor; the other handlers are public for callers to attach.
 */
using System;
using System.Collections.Generic;
using Bentley.ECExchange.Differencing;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.Structural.Ism.ApiImp {
    public class IsmTestPropertyComparer {

        /// <summary>
        /// Exposes the comparer whose PropertyCompare event is already routed to
        /// HandlePropertyCompare.
        /// </summary>
        public InstanceComparer InstanceComparer {
            get {
                return m_internalComparer;
            }
        }

        public IsmTestPropertyComparer(TestComparerMode comparerMode) {
            m_comparerMode = comparerMode;
            m_specifiedModifiedProperties = null;
            m_schema = IsmSchema.GetSchema();

            m_internalComparer = new InstanceComparer();
            m_internalComparer.PropertyCompare += HandlePropertyCompare;
        }

        /// <summary>
        /// The dictionary maps an Id to the property names treated as modified for that instance.
        /// </summary>
        public IsmTestPropertyComparer(TestComparerMode comparerMode, Dictionary<string, List<string>> specifiedModifiedProperties) : this(comparerMode) {
            m_specifiedModifiedProperties = specifiedModifiedProperties;
        }

        /// <summary>
        /// Returns false when no dictionary was given or it has no entry for ismId, leaving both
        /// lists null. Otherwise it copies the entry into regularProperties and returns an empty
        /// customProperties list.
        /// </summary>
        private bool GetModifiedPropertiesLists(string ismId, out List<string> regularProperties, out List<string> customProperties) {
            regularProperties = null;
            customProperties = null;

            if(m_specifiedModifiedProperties == null) {
                return false;
            }
            if(!m_specifiedModifiedProperties.ContainsKey(ismId)) {
                return false;
            }

            var allProperties = m_specifiedModifiedProperties[ismId];
            regularProperties = new List<string>();
            customProperties = new List<string>();
            foreach(string accessString in allProperties) {
                regularProperties.Add(accessString);
            }
            return true;
        }




        #region Property Compare Events
        public void HandlePropertyCompare(object sender, PropertyCompareEventArgs args) {
            IECPropertyValue sourceValue = args.SourceValue;
            IECPropertyValue targetValue = args.TargetValue;

            bool sourceIsEffectivelyNull = IsEffectivelyNull(sourceValue);
            bool targetIsEffectivelyNull = IsEffectivelyNull(targetValue);

            // Two empty values are equal whatever their types, for example a null string against
            // an empty array.
            if(sourceIsEffectivelyNull) {
                if(targetIsEffectivelyNull) {
                    args.Equal = true;
                    args.Processed = true;
                    return;
                }
            }

            // Empty source against a non-empty target is equal in StandardV1 mode and unequal in
            // every other mode.
            if(sourceIsEffectivelyNull) {
                bool isNotV1comparer = m_comparerMode != TestComparerMode.StandardV1;

                args.Equal = !isNotV1comparer;
                args.Processed = true;

                return;
            }

            if(targetIsEffectivelyNull) {
                args.Equal = false;
                args.Processed = true;
                return;
            }

            IECProperty sourceProperty = sourceValue.Property;
            string sourceType = sourceValue.Type.Name;
            string targetType = targetValue.Type.Name;

            // Differing type names are unequal; when the types match, Processed stays unset and
            // the result is left to the comparer.
            if(sourceType != targetType) {
                args.Equal = false;
                args.Processed = true;
            }
        }

        private static bool IsEffectivelyNull(IECPropertyValue propertyValue) {
            if(propertyValue == null) {
                return true;
            }

            if(propertyValue.IsNull) {
                return true;
            }

            string typeName = propertyValue.Type.Name;
            // An array with no elements counts as empty, so it matches a null value.
            if(typeName == "ECArray") {
                IECArrayValue arrayValue = (IECArrayValue)propertyValue;
                if(arrayValue.Count == 0) {
                    return true;
                }
            }

            return false;
        }
        #endregion

        public void HandleCopyModifiedValues(object sender, CopyValuesEventArgs args) {
            IECInstance source = args.SourceInstance;
            IECInstance target = args.TargetInstance;

            // Relationship instances are left unhandled.
            if(source is IECRelationshipInstance) {
                return;
            }

            string ismId = source["Id"].StringValue;
            List<string> regularAccessStrings;
            List<string> customAccessStrings;
            // With a specified list the copy is restricted to those names and the value comparison
            // below is skipped.
            bool modifiedPropertiesSpecified = GetModifiedPropertiesLists(ismId, out regularAccessStrings, out customAccessStrings);
            if(modifiedPropertiesSpecified) {
                if(regularAccessStrings != null) {
                    args.AccessStrings = regularAccessStrings;
                    args.Handled = true;
                }

                if(customAccessStrings != null) {
                    SetSourceToEffectiveCustomPropertyList(source, target, customAccessStrings);
                    args.AccessStrings.Add("CustomProperties");
                }
                return;
            }

            List<string> accessStrings = new List<string>();
            // Without a list, every non-null source property whose value differs from the target's
            // is copied.
            foreach(IECPropertyValue sourceValue in source) {
                if(sourceValue == null) {
                    continue;
                }
                if(sourceValue.IsNull) {
                    continue;
                }

                string accessString = sourceValue.AccessString;
                IECPropertyValue targetValue = target[accessString];

                if(!PropertiesAreEqual(sourceValue, targetValue)) {
                    accessStrings.Add(accessString);
                }
            }

            // Outside StandardV1 mode, target properties that are set while the source's are null
            // are also listed, and the target is notified of a change to each.
            bool isNotV1comparer = m_comparerMode != TestComparerMode.StandardV1;
            if(isNotV1comparer) {
                foreach(IECPropertyValue targetValue in target) {
                    string accessString = targetValue.AccessString;
                    IECPropertyValue sourceValue = source.GetPropertyValue(accessString);
                    if(sourceValue == null || sourceValue.IsNull) {
                        if(targetValue == null || targetValue.IsNull) {
                            continue;
                        }

                        accessStrings.Add(accessString);
                        target.OnECPropertyValueChanged(targetValue);
                    }
                }
            }

            args.AccessStrings = accessStrings;
            args.Handled = true;
        }

        public void HandleInstancePreprocess(object sender, InstancePreprocessEventArgs args) {
            if(args.Instance is IECRelationshipInstance) {
                return;
            }

            // Only modified instances are trimmed, and only when a list exists for their Id.
            if(args.DiffStatus == DiffStatus.Modified) {
                string ismId = args.Instance["Id"].StringValue;

                List<string> regularAccessStrings;
                List<string> customAccessStrings;
                bool modifiedPropertiesSpecified = GetModifiedPropertiesLists(ismId, out regularAccessStrings, out customAccessStrings);
                if(!modifiedPropertiesSpecified) {
                    return;
                }

                if(regularAccessStrings != null) {
                    // Values are collected first and removed in a second loop, because removing
                    // while enumerating the instance would change the collection under the
                    // enumerator. CustomProperties is never removed here.
                    List<IECPropertyValue> properties = new List<IECPropertyValue>();
                    foreach(IECPropertyValue value in args.Instance) {
                        if(value.Property.Name != "CustomProperties") {
                            properties.Add(value);
                        }
                    }
                    foreach(IECPropertyValue value in properties) {
                        // Matched by property name, so a list entry must be the plain name for the
                        // value to be kept.
                        if(!regularAccessStrings.Contains(value.Property.Name)) {
                            args.Instance.RemoveValue(value);
                        }
                    }
                }

                if(customAccessStrings != null) {
                    SetSourceToEffectiveCustomPropertyList(args.Instance, null, customAccessStrings);
                }
            }
        }

        private void SetSourceToEffectiveCustomPropertyList(IECInstance source, IECInstance target, List<string> acceptedCustomProperties) {

        }



        #region Other helpers
        /// <summary>
        /// Uses the inner comparer, which has HandlePropertyCompare attached to its PropertyCompare
        /// event.
        /// </summary>
        public bool PropertiesAreEqual(IECPropertyValue sourceValue, IECPropertyValue targetValue) {
            bool areEqual = m_internalComparer.Compare(sourceValue, targetValue);
            return areEqual;
        }
        #endregion

        private Dictionary<string, List<string>> m_specifiedModifiedProperties;
        private TestComparerMode m_comparerMode;
        private IECSchema m_schema;
        private InstanceComparer m_internalComparer;
    }
}
