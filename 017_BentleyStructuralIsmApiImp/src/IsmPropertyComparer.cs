using Bentley.ECExchange.Differencing;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using System;
using System.Collections.Generic;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// Used to compare property values, supporting a variety of options.
    /// </summary>
    public class IsmPropertyComparer
    {
        /// <summary>
        /// Schema fetched once per comparer. Nothing else in this file reads it.
        /// </summary>
        private IECSchema m_schema;
        private InstanceComparer m_internalComparer;
        /// <summary>
        /// Keyed by element Id. Each value lists the property names accepted for that element. This
        /// stays null unless the second constructor supplies it.
        /// </summary>
        private Dictionary<string, List<string>> m_specifiedModifiedProperties;

        /// <summary>
        /// Returns the internal instance comparer used in comparison.
        /// </summary>
        public InstanceComparer InstanceComparer
        {
            get { return m_internalComparer;  }
        }

        /// <summary>
        /// The comparer mode.
        /// </summary>
        public ComparerMode Mode
        {
            get;
            set;
        }

        /// <summary>
        /// Creates a default instance of the external ISM property comparer.
        /// </summary>
        /// <param name="comparerMode">One of the available comparer modes.</param>
        public IsmPropertyComparer
        (
            ComparerMode    comparerMode
        )
        {
            Mode = comparerMode;
            m_specifiedModifiedProperties = null;

            m_schema = IsmSchema.GetSchema();

            // Every comparison routed through this comparer reaches HandlePropertyCompare first.
            // Any pair the handler leaves unprocessed falls back to the InstanceComparer's own
            // rules.
            m_internalComparer = new InstanceComparer();
            m_internalComparer.PropertyCompare += HandlePropertyCompare;
        }

        /// <summary>
        /// This is the external ISM property comparer constructor that allows a modified property set to be passed in; it
        /// is to be used with the StandardV1 comparer mode and ignored otherwise.
        /// </summary>
        /// <param name="comparerMode">The only legal value on construction is StandardV1.</param>
        /// <param name="specifiedModifiedProperties">For every element, this dictionary contains a list of the modified
        /// properties that exist in the diff report.</param>
        public IsmPropertyComparer
        (
            ComparerMode    comparerMode,
            Dictionary<string, List<string>> specifiedModifiedProperties
        )
            : this(comparerMode)
        {
            // Runs after the chained constructor has set the field to null, so a dictionary passed
            // here replaces that null. A null argument leaves the comparer without an accepted
            // list.
            m_specifiedModifiedProperties = specifiedModifiedProperties;
        }

        /// <summary>
        /// Gets the list of modifications from the dictionary of modifications, given the<paramref name="ismId"/>.
        /// Legacy properties are placed into<paramref name="regularProperties"/> while fully namespaced custom
        /// properties are placed into <paramref name="customProperties"/>.
        /// </summary>
        /// <param name="ismId">The element name, used as it is the key value in the dictionary.</param>
        /// <param name="regularProperties">This is the returned list of property names that are not custom (i.e.
        /// they belong to the IsmStructuralDomain ECSchema) that are to be compared.</param>
        /// <param name="customProperties">This is the returned list of custom property names that are to be
        /// compared.</param>
        /// <returns>True if the modifications that exist for the given id are to be processed, false
        /// if they are to be ignored; the method result should condition the return values of
        /// <paramref name="regularProperties"/> and <paramref name="customProperties"/>.</returns>
        private bool GetModifiedPropertiesLists
        (
            string              ismId,
            out List<string>    regularProperties,
            out List<string>    customProperties
        )
        {
            regularProperties = null;
            customProperties = null;
            if (null == m_specifiedModifiedProperties)
                return false;

            // An element that has no entry returns false. Callers then compute the differences
            // themselves instead of using an accepted list.
            if (false == m_specifiedModifiedProperties.ContainsKey(ismId))
                return false;

            List<string> allModifiedProperties = m_specifiedModifiedProperties[ismId];

            // Both lists are created empty before the loop. An element whose entry is empty
            // returns true with two empty lists, and that rejects every modification for the
            // element.
            regularProperties = new List<string>();
            customProperties = new List<string>();
            foreach (string propertyName in allModifiedProperties)
            {
                if (IsmUiUtilities.IsCustomProperty(propertyName))
                {
                    // Custom names are stored untagged so they can be matched against the names
                    // IsmCustomPropertyHelper.DefinedCustomProperties reports.
                    string customName = IsmCustomPropertyHelper.UnTaggedPropertyName(propertyName);
                    customProperties.Add(customName);
                }
                else
                {
                    regularProperties.Add(propertyName);
                }
            }

            // True only when both out lists are non-null. The null checks in the callers only
            // matter on the false path.
            return true;
        }

        /// <summary>
        /// Implements property comparison by value for diff purposes.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="args">Event arguments.</param>
        public void HandlePropertyCompare
        (
            object sender, 
            PropertyCompareEventArgs args
        )
        {
            IECPropertyValue propSrc = args.SourceValue;
            IECPropertyValue propTgt = args.TargetValue;

            // Both sides go through the same null test. An empty ECArray therefore compares equal
            // to a missing or null value, in every mode.
            bool srcIsNull = IsEffectivelyNull(propSrc);
            bool tgtIsNull = IsEffectivelyNull(propTgt);

            // it is important in any situation that is the standard ISM way to compare that a null and empty list match
            if (srcIsNull && tgtIsNull)
            {
                args.Equal = true;
                // no point in letting anything else try to do anything as they would give the same answer
                args.Processed = true;
                return;
            }

            // the StandardV1 mode treats a null source as matching the target; the other modes treat a null source
            // and a non-null target as different
            if (srcIsNull)
            {
                // StandardV1 treats a missing or empty source as "no change". A value that is set
                // only in the target then never counts as a modification. Standard and Literal
                // report it as different.
                args.Equal = (IsmPropertyComparer.ComparerMode.StandardV1 == Mode);
                args.Processed = true;
                return;
            }

            // it doesn't matter which comparer we're using but one of these being null and the other not means we want
            // the evaluation if there is any merit to it to stop with the answer that they don't match
            if (tgtIsNull)
            {
                args.Equal = false;
                args.Processed = true;
                return;
            }

            IECProperty srcProp = propSrc.Property;
            // Type names are compared as strings. The branches below key on the exact names
            // "double" and "Bentley.Geometry.Common.IGeometry".
            string propTypeNameSrc = propSrc.Type.Name;
            string propTypeNameTgt = propTgt.Type.Name;

            // the standard ISM way to compare is based on value so the types do not need to match, this should fail
            // however because we like to know very early on
            if (propTypeNameSrc != propTypeNameTgt)
            {
                args.Equal = false;
                args.Processed = true;
                return;
            }

            // the only double tolerance in all circumstances we want to allow is this tiny value - if we're willing to
            // be less finicky and not care that coordinates are too far apart etc we can adjust that value
            if ("double" == propTypeNameSrc)
            {
                // Literal always uses 1e-15. The other modes ask IsmUiUtilities for a per-property
                // tolerance. For example, 1.0 and 1.0 + 1e-12 differ in Literal but can match in
                // Standard if that property's tolerance is larger. The third argument is passed as
                // 0.0 here and in the geometry branch.
                double doubleDefaultTolerance = 1e-15;
                if (IsmPropertyComparer.ComparerMode.Literal != Mode)
                {
                    doubleDefaultTolerance = IsmUiUtilities.GetComparisonTolerance(srcProp);
                }

                args.Equal = IsmMath.DoubleEquals(propSrc.DoubleValue, propTgt.DoubleValue, 0.0, doubleDefaultTolerance);
                args.Processed = true;                
                return;
            }

            // geometry types also have to be tested with tolerance
            if ("Bentley.Geometry.Common.IGeometry" == propTypeNameSrc)
            {
                // Same tolerance choice as the double branch. The source property decides the
                // tolerance for both sides.
                double doubleDefaultTolerance = 1e-15;
                if (IsmPropertyComparer.ComparerMode.Literal != Mode)
                {
                    doubleDefaultTolerance = IsmUiUtilities.GetComparisonTolerance(srcProp);
                }

                // The casts rely on the type name already checked above, applied to both values.
                args.Equal = IsmUiUtilities.EqualGeometry((Bentley.Geometry.Common.IGeometry)propSrc.NativeValue, (Bentley.Geometry.Common.IGeometry)propTgt.NativeValue, 0.0, doubleDefaultTolerance);
                args.Processed = true;
                return;
            }

            // otherwise we leave this comparer and let the default instance comparer see how it compares
        }

        /// <summary>
        /// This is the ISM way to assess null - it's not enough that the value is null, it must also have zero elements, 
        /// at which time it is the same as null.
        /// </summary>
        /// <param name="propertyValue">The property value in question - if null this method returns true immediately.</param>
        /// <returns>Returns true when the property value is null, or is an ECArray with Count = 0, otherwise false.</returns>
        public static bool IsEffectivelyNull
        (
            IECPropertyValue    propertyValue
        )
        {
            if (null == propertyValue)
                return true;

            // Checked before the type test. A null ECArray never reaches the Count cast.
            if (propertyValue.IsNull)
                return true;

            string typeName = propertyValue.Type.Name;
            // Only arrays get the emptiness rule. An empty string or a zero number is still a
            // value here.
            if ("ECArray" == typeName)
            {
                // The cast is only reached when the type name is "ECArray".
                IECArrayValue ecArrayValue = (IECArrayValue)propertyValue;
                if (ecArrayValue.Count == 0)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Handler for copying values between instances based on the specified mode of this comparer.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="args">Event arguments.</param>
        public void HandleCopyModifiedValues
        (
            object sender, 
            CopyValuesEventArgs args
        )
        {
            IECInstance sourceInstance = args.SourceInstance;
            IECInstance targetInstance = args.TargetInstance;

            // Diff status is always Modified and we don't want to copy relationships ever
            if (sourceInstance is IECRelationshipInstance)
                return;

            // Save off the properties that were modified so they can be set later in non-Literal modes if they exist
            // in the internally stored list.
            string ismId = sourceInstance["Id"].StringValue;
            List<string> acceptedRegularProperties;
            List<string> acceptedCustomProperties;

            // When an accepted list exists for this Id, it replaces the computed differences
            // entirely. No property-by-property comparison runs.
            bool isActiveList = GetModifiedPropertiesLists(ismId, out acceptedRegularProperties, out acceptedCustomProperties);
            if (isActiveList)
            {
                if (null != acceptedRegularProperties)
                {
                    args.AccessStrings = acceptedRegularProperties;
                    args.Handled = true;
                }
                if (null != acceptedCustomProperties)
                {
                    // if we don't do this, null custom properties that we should treat as ignored stomp on previously
                    // created custom properties in the source
                    SetSourceToEffectiveCustomPropertyList(sourceInstance, targetInstance, acceptedCustomProperties);
                    // The custom properties travel as a single "CustomProperties" entry.
                    // Individual custom names never appear in AccessStrings.
                    args.AccessStrings.Add("CustomProperties");
                }
                return;
            }

            // These are the listed differences - we must discover the Standard and StandardV1 differences at this point
            // as the ECSaveFunction will do it's own thing given that the ModComparer we supply to it must stick to the
            // common modification structure - i.e. it can only use what is stored in this args.AccessStrings etc. to
            // process the save.
            List<string> accessStrings = new List<string>();

            // First pass: values set in the source that differ from the target. Effectively null
            // source values are skipped, so clearing a value is never detected in this pass.
            foreach (IECPropertyValue propChgValue in sourceInstance)
            {
                if (IsEffectivelyNull(propChgValue))
                    continue;

                string propAccessString = propChgValue.AccessString;
                IECPropertyValue valueInUnChanged = targetInstance[propAccessString];
                // PropertiesAreEqual goes back through HandlePropertyCompare. The mode and
                // tolerance rules above therefore decide what counts as changed.
                if (!PropertiesAreEqual(propChgValue, valueInUnChanged))
                {
                    accessStrings.Add(propAccessString);
                }
            }

            // outside the StandardV1 mode, properties that are set in the target but effectively null in the source
            // are differences as well
            if (IsmPropertyComparer.ComparerMode.StandardV1 != Mode)
            {
                // Second pass, outside StandardV1: values set in the target but empty in the
                // source. This is the only place a clear becomes a difference.
                foreach (IECPropertyValue propInUnChangedValue in targetInstance)
                {
                    string propAccessString = propInUnChangedValue.AccessString;
                    IECPropertyValue valueInChanged = sourceInstance[propAccessString];
                    if (IsEffectivelyNull(valueInChanged) && !IsEffectivelyNull(propInUnChangedValue))
                    {
                        accessStrings.Add(propAccessString);
                        // Raises a change notice on the target value so that the later save treats
                        // it as modified.
                        targetInstance.OnECPropertyValueChanged(propInUnChangedValue);
                    }
                }
            }

            // if we're in StandardV1 mode an access string list with zero remains valid; it means no change should be
            // committed
            args.AccessStrings = accessStrings;
            args.Handled = true;
        }

        /// <summary>
        /// InstancePreprocess event handler to be used in StandardV1 contexts.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="args">Event arguments.</param>
        public void HandleInstancePreprocess
        (
            object sender, 
            InstancePreprocessEventArgs args
        )
        {
            // Diff status is always Modified and we don't want to copy relationships ever
            if (args.Instance is IECRelationshipInstance)
                return;

            // Only Modified instances are trimmed. Added and deleted instances pass through
            // untouched.
            if (args.DiffStatus == DiffStatus.Modified)
            {
                // logic here should only be used in StandardV1 modes (Standard doesn't care as it's the same as the
                // InstanceComparer except for zero size sets, and Literal doesn not care at all)
                string ismId = args.Instance["Id"].StringValue;
                List<string> acceptedRegularProperties;
                List<string> acceptedCustomProperties;
                bool isActiveList = GetModifiedPropertiesLists(ismId, out acceptedRegularProperties, out acceptedCustomProperties);
                // No accepted list for this Id means every modified property goes forward
                // unchanged.
                if (!isActiveList)
                    return;

                if (null != acceptedRegularProperties)
                {
                    // Remove all properties that shouldn't go forward. We have to do this because when we tell ECDiff
                    // to save with ModificiationsCommitted, it just commits all the properties that are marked
                    // modified, which is not what we want.
                    List<IECPropertyValue> modifiedProperties = new List<IECPropertyValue>();
                    // The values are collected into a separate list before any are removed, so the
                    // instance is not altered while it is being enumerated.
                    foreach (IECPropertyValue pv in args.Instance)
                    {
                        // CustomProperties is never removed here. Its contents are trimmed one
                        // name at a time by SetSourceToEffectiveCustomPropertyList.
                        if (pv.Property.Name != "CustomProperties")
                            modifiedProperties.Add(pv);
                    }

                    foreach (IECPropertyValue pv in modifiedProperties)
                    {
                        // The match is an exact, case-sensitive comparison of the property name
                        // against the accepted list.
                        if (acceptedRegularProperties.Contains(pv.Property.Name))
                            continue;

                        args.Instance.RemoveValue(pv);
                    }
                }

                if (null != acceptedCustomProperties)
                {
                    // There is no target in preprocessing, so unaccepted custom properties are
                    // only cleared, not restored.
                    SetSourceToEffectiveCustomPropertyList(args.Instance, null, acceptedCustomProperties);                    
                }
            }
        }

        /// <summary>
        /// Make sure the source instance only acts as it should in regard to custom properties.
        /// </summary>
        /// <param name="source">The source instance.</param>
        /// <param name="target">The (optional) target instance from which custom properties outside the accepted
        /// set are restored.</param>
        /// <param name="acceptedCustomProperties">The custom properties that should be accepted in the source
        /// instance.</param>
        private void SetSourceToEffectiveCustomPropertyList(IECInstance source, IECInstance target, List<string> acceptedCustomProperties)
        {
            // custom properties that exist in the source but not in the approved set should be cleared
            List<string> definedSourcePropertyNames = IsmCustomPropertyHelper.DefinedCustomProperties(source);
            // Clearing runs before restoring. An unaccepted name present in both instances
            // therefore ends up with the target's value. One present only in the source ends up
            // cleared.
            foreach (string name in definedSourcePropertyNames)
            {
                if (false == acceptedCustomProperties.Contains(name))
                    IsmCustomPropertyHelper.ClearCustomProperty(source, name);
            }

            // custom properties that are not in the approved set and do exist in the target are restored from the
            // target into the source
            if (null == target)
                return;

            List<string> definedTargetPropertyNames = IsmCustomPropertyHelper.DefinedCustomProperties(target);
            foreach (string name in definedTargetPropertyNames)
            {
                if (acceptedCustomProperties.Contains(name))
                    continue;

                // The value is copied as a string through the helper, whatever its original form.
                string value = IsmCustomPropertyHelper.GetCustomProperty(target, name);
                IsmCustomPropertyHelper.SetCustomProperty(source, name, value);
            }
        }

        /// <summary>
        /// A shortcut for the standard call.
        /// </summary>
        /// <param name="sourceValue">Source property value.</param>
        /// <param name="targetValue">Target property value.</param>
        /// <returns>True if the values are equal.</returns>
        public bool PropertiesAreEqual(IECPropertyValue sourceValue, IECPropertyValue targetValue)
        {
            // Goes through the event-driven comparer, so the mode set on this instance applies.
            return m_internalComparer.Compare(sourceValue, targetValue);
        }

        /// <summary>
        /// External ISM property comparer modes include Standard, Literal and StandardV1:
        ///    Standard is correct in all cases, but literal is sometimes also valid;
        ///    Literal matches ECObjects, and is therefore much, much faster;
        ///    StandardV1 is the only mode that matches the functional modification management
        ///       system currently in use that matches IsmV1ModelManagement.cs.
        /// </summary>
        public enum ComparerMode
        {
            /// <summary>
            /// Compares by value with per-property tolerance. A missing source against a set target
            /// counts as a difference.
            /// </summary>
            Standard,
            /// <summary>
            /// The only mode in which a missing source matches any target. This is also the mode in
            /// which an accepted-properties dictionary is used.
            /// </summary>
            StandardV1,
            /// <summary>
            /// Doubles and geometry use the fixed 1e-15 tolerance instead of the per-property
            /// value.
            /// </summary>
            Literal
        };
    }
}
