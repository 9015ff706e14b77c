/*
 * Writes an EC value container's properties as XML elements, sorted by property name so the output
 * order doesn't depend on enumeration order. SerializeValueContainer collects and sorts the names,
 * then writes primitives as text elements, structs by calling itself on their contained values,
 * and arrays as a wrapper element with one child per entry. The inherited UseReportFormat flag
 * adds displayLabel attributes and switches primitive text to display formatting through
 * GetDisplayString. The schema's full name is the element namespace at every nesting level.
 */
using System;
using System.Xml;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using System.Collections;
using Bentley.ECObjects.XML;
using Bentley.ECObjects.UI;

namespace Bentley.ECExchange.Differencing
{
    public class ECInstanceSortedXmlWriter : ECInstanceXmlWriter
    {
        protected override void SerializeValueContainer(XmlWriter writer, IECValueContainer valueContainer, IECSchema schema)
        {
            if (null == writer)
            {
                throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "writer");
            }

            if (null == valueContainer)
            {
                throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "valueContainer");
            }

            string schemaNamespace = null == schema ? null : schema.FullName;

            ArrayList propertyNames = new ArrayList();
            foreach (IECPropertyValue propValue in valueContainer)
            {
                propertyNames.Add(propValue.Property.Name);
            }
            // Default string sort, so properties "Width" and "Area" are written as Area, then
            // Width.
            propertyNames.Sort();

            foreach (string accessString in propertyNames)
            {
                // The lookup uses Property.Name as the access string.
                IECPropertyValue propValue = valueContainer.GetPropertyValue(accessString);

                IECProperty prop = propValue.Property;

                if (propValue.IsPrimitive)
                {
                    // Null primitives write no element at all, unlike null array entries below.
                    if (!propValue.IsNull)
                    {
                        string value = GetDisplayString(propValue);

                        writer.WriteStartElement(prop.Name, schemaNamespace);
                        if (UseReportFormat)
                        {
                            writer.WriteAttributeString("displayLabel", prop.DisplayLabel);
                        }
                        writer.WriteString(value);
                        writer.WriteEndElement();
                    }
                }
                else if (propValue.IsStruct)
                {
                    // Struct elements get no displayLabel, even in report format.
                    writer.WriteStartElement(prop.Name, schemaNamespace);
                    // The same schema is passed down, so nested elements share the outer
                    // namespace.
                    SerializeValueContainer(writer, propValue.ContainedValues, schema);
                    writer.WriteEndElement();
                }
                else if (propValue.IsArray)
                {
                    writer.WriteStartElement(prop.Name, schemaNamespace);
                    if (UseReportFormat)
                    {
                        writer.WriteAttributeString("displayLabel", prop.DisplayLabel);
                    }

                    foreach (IECPropertyValue entry in propValue.ContainedValues)
                    {
                        if (entry.IsPrimitive)
                        {
                            // A null entry still writes an empty element, so later entries keep
                            // their positions.
                            string value = string.Empty;
                            if (!entry.IsNull)
                            {
                                value = entry.XmlStringValue;
                            }
                            // Array entries always use XmlStringValue and are named by their type,
                            // not the property; entries that are neither primitive nor struct are
                            // skipped.
                            writer.WriteElementString(entry.Type.Name, schemaNamespace, value);
                        }
                        else if (entry.IsStruct)
                        {
                            writer.WriteStartElement(entry.Type.Name, schemaNamespace);
                            SerializeValueContainer(writer, entry.ContainedValues, schema);
                            writer.WriteEndElement();
                        }
                    }
                    writer.WriteEndElement();
                }
            }
        }
        /// <summary>
        /// Report format gives the user-facing display text; otherwise the XML form is used.
        /// </summary>
        private string GetDisplayString(IECPropertyValue propertyValue)
        {
            if (!UseReportFormat)
            {
                return propertyValue.XmlStringValue;
            }

            return ECMultiInstancePropertyAdapter.GetDefaultDisplayString(propertyValue);
        }
    }
}
