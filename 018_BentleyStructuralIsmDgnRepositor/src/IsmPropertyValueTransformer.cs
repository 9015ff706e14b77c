using System;
using System.Collections.Generic;
using System.Xml;


using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;


using Common = Bentley.Structural.Ism.ApiImp;


namespace Bentley.Structural.Ism.DgnRepository
    {
    class IsmPropertyValueTransformer
        {
        private readonly IECSchema m_ECSchema;
        private readonly string[] m_arrProperties = { "CustomProperties" };
        internal IsmPropertyValueTransformer(IECSchema ecSchema)
            {
            m_ECSchema = ecSchema;
            }

        /// <summary>
        /// Transforms the special property values of the instance into properties of its class.
        /// </summary>
        /// <param name="instToTransform"></param>
        /// <param name="originalProperties">Class and property name pairs of the original schema</param>
        internal void Transform(IECInstance instToTransform, HashSet<string> originalProperties)
            {
            foreach (var prop in m_arrProperties)
                {
                // A missing property is skipped, so instances without CustomProperties pass
                // through unchanged.
                var propertyValue = instToTransform.FindPropertyValue(prop, false, false, false);
                if (propertyValue == null)
                    {
                    continue;
                    }
                switch (prop)
                    {
                    case "CustomProperties":
                        TransformCustomProperties(propertyValue, instToTransform, originalProperties);
                        break;
                    // Every name in m_arrProperties needs its own case; a name without one throws
                    // for every instance that has that property.
                    default:
                        // This means that we did not handle the property and the newly Transformed instances 
                        // will FAIL to properly add.
                        Common.IsmExceptionHelper.ThrowInternalError("Transformation for property '{0} not impelemented.'".Frmt(prop));
                        break;
                    }
                }

            }

        /// <summary>
        /// Adds a string property for each custom key value pair and sets its value. Names colliding with
        /// properties of the original class get a " (1)" suffix.
        /// </summary>
        private void TransformCustomProperties(IECPropertyValue propertyValue, IECInstance instToTransform, HashSet<string> originalProperties)
            {
            if (propertyValue != null && !propertyValue.IsNull)
                {
                var keyValuePairs = Common.IsmUiUtilities.ParseIsmCustomKeyValuePairXML(propertyValue.StringValue);
                foreach (var pair in keyValuePairs)
                    {
                    var encodedName = XmlConvert.EncodeName(pair.Key);
                    // After XML encoding, dots are also replaced, so an encoded name contains only
                    // characters valid in a property name.
                    encodedName = encodedName.Replace(@".", @"x{0}".Frmt(Convert.ToByte('.').ToString("x4")));

                    var prefixedDisplayName = pair.Key;
                    // The clash check uses the encoded name, matching the "Class_Property" keys
                    // built from the ISM schema.
                    var isDuplicate = originalProperties.Contains(string.Format("{0}_{1}", instToTransform.ClassDefinition.Name, encodedName));
                    if (isDuplicate)
                        {
                        // The suffixed name is encoded again because " (1)" contains characters
                        // that are not valid in a name; only the display label keeps the plain
                        // text.
                        encodedName = XmlConvert.EncodeName(encodedName + " (1)");
                        prefixedDisplayName += " (1)";
                        }
                    // Instances of the same class share the class definition, so the property is
                    // added once and reused by later instances.
                    var existingProperty = instToTransform.ClassDefinition.FindLocalProperty(encodedName);
                    if (existingProperty == null)
                        {
                        var prop = new ECProperty(encodedName, ECObjects.ECObjects.StringType);
                        prop.DisplayLabel = prefixedDisplayName;
                        var attributes = propertyValue.Property.GetCustomAttributeList();
                        foreach (var attr in attributes)
                            {
                            // HideProperty is not copied, so the new properties stay visible even
                            // when CustomProperties itself is hidden.
                            if (attr.ClassDefinition.Name != "HideProperty")
                                {
                                prop.SetCustomAttribute(attr);
                                }
                            }

                        instToTransform.ClassDefinition.Add(prop);
                        }

                    instToTransform[encodedName].StringValue = pair.Value;
                    }
                }
            }
        }//End Class
    }//End Namespace
