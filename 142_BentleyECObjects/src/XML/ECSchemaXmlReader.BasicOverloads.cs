/*
 * Reads the parts of ECSchema XML that attach to schema objects: the classes of relationship
 * constraints with their key properties, and custom attribute instances on classes, properties and
 * relationship source and target constraints. Each reader method expects the XmlTextReader to sit
 * on a start element. It loops over the children, skipping non-element nodes, and returns when it
 * meets the matching end element. That end tag, or an empty element left unread, is passed by the
 * caller's own Skip. Nested elements are handled by recursion under the same rule, and each custom
 * attribute element is copied out as standalone XML for an instance reader chosen by the schema
 * its prefix resolves to.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using Bentley.Exceptions;
using Bentley.Collections;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;


namespace Bentley.ECObjects.XML
    {
    /// <summary>
    /// ECXML Reader, can be used to convert ECSchemaXML to an available schema object in memory.
    /// </summary>
    public abstract partial class ECSchemaXmlReader
        {
        
        /// <summary>
        /// Adds to constraintClass the key properties named by KeyProperty children, descending
        /// through nested ConstraintKey elements by recursion. On return the reader is on this
        /// element's end tag, or still on the element itself if it was empty, so the caller's Skip
        /// moves past it either way.
        /// </summary>
        private void DeserializeRelationshipKey (IECRelationshipConstraintClass constraintClass, XmlTextReader reader)
            {
            // An empty element has no children and no separate end tag, so returning without
            // reading leaves the reader where the caller's Skip expects it.
            if (reader.IsEmptyElement)
                return;

            reader.ReadStartElement ();
            do
                {
                if (XmlNodeType.EndElement == reader.NodeType)
                    {
                    // we've reached the end of our section, return
                    return;
                    }
                else if (XmlNodeType.Element != reader.NodeType)
                    {
                    // Any type other than an Element we can simply skip and keep reading.
                    reader.Skip ();
                    continue;
                    }

                // Elements from other namespaces fall through to the Skip below, so unknown
                // content is ignored rather than rejected.
                if (EC_NAMESPACE_URI == reader.NamespaceURI)
                    {
                    if (EC_CONSTRAINTKEY_ELEMENT == reader.LocalName)
                        {
                        // A ConstraintKey wrapper is read with the same constraint class, so its
                        // KeyProperty children are added as if they were direct children; the Skip
                        // below then steps past the wrapper's end tag.
                        DeserializeRelationshipKey (constraintClass, reader);
                        }
                    else if (EC_KEYPROPERTY_ELEMENT == reader.LocalName)
                        {
                        // GetAttribute yields null when the attribute is absent, and that null is
                        // what gets passed to AddKeyProperty.
                        constraintClass.AddKeyProperty (reader.GetAttribute (KEYPROPERTYNAME_ATTRIBUTE));
                        }
                    }

                // And finally, read past this element
                reader.Skip ();
                }
            while (false == reader.EOF);
            }

        /// <summary>
        /// For each Class element under the constraint element, resolves the class through its
        /// namespace prefix, adds it to constraint and then reads that element's key properties;
        /// relClass is used only for its name in the class lookup.
        /// </summary>
        private void DeserializeRelationshipConstraintClasses (IECRelationshipConstraint constraint, XmlTextReader reader, IECRelationshipClass relClass)
            {
            if (reader.IsEmptyElement)
                return;

            reader.ReadStartElement ();
            string classNamespacePrefix;
            string className;
            IECClass constraintClass = null;
            do
                {
                if (XmlNodeType.EndElement == reader.NodeType)
                    {
                    // we've reached the end of our section, return
                    return;
                    }
                else if (XmlNodeType.Element != reader.NodeType)
                    {
                    // Any type other than an Element we can simply skip and keep reading.
                    reader.Skip ();
                    continue;
                    }

                if (EC_NAMESPACE_URI == reader.NamespaceURI)
                    {
                    if (EC_CONSTRAINTCLASS_ELEMENT == reader.LocalName)
                        {
                        string candidateClassName = reader.GetAttribute (CONSTRAINTCLASSNAME_ATTRIBUTE);
                        // When no class name comes back from the parse, the element is skipped and
                        // nothing is added to the constraint.
                        ECObjects.ParseClassName (out className, out classNamespacePrefix, candidateClassName);
                        if (null != className)
                            {
                            IECSchema schema = FindSchemaFromNamespace (classNamespacePrefix, null, className);
                            constraintClass = GetClassFromSchema (schema, className, relClass.Name);
                            IECRelationshipConstraintClass constraintClassInst = constraint.AddClass (constraintClass);
                            // Afterward the reader sits on this element's end tag, or still on the
                            // element if it was empty, and the Skip below passes it.
                            DeserializeRelationshipKey (constraintClassInst, reader);
                            }
                        }
                    }

                // And finally, read past this element
                reader.Skip ();
                }
            while (false == reader.EOF);
            }
        
        /// <summary>
        /// Applies the children of the current element to container. ECCustomAttributes blocks set
        /// instances on a custom attribute container, property elements on a class recurse into the
        /// named property, and source or target elements on a relationship class recurse into that
        /// constraint. Any other element is skipped, so one method serves classes, properties and
        /// constraints.
        /// </summary>
        private void DeserializeContainerCustomAttributes (object container, XmlTextReader reader)
            {
            if (reader.IsEmptyElement)
                return;

            // EC_CLASS_ELEMENT and EC_RELATIONSHIPCLASS_ELEMENT are not strictly necessary here -- any element with 'typeName' will work here, strictly speaking.
            reader.ReadStartElement (reader.LocalName, reader.NamespaceURI);

            do
                {
                if (XmlNodeType.EndElement == reader.NodeType)
                    {
                    // we've reached the end of our section, return
                    return;
                    }
                else if (XmlNodeType.Element != reader.NodeType)
                    {
                    // Any type other than an Element we can simply skip and keep reading.
                    reader.Skip();
                    continue;
                    }

                else if (   EC_NAMESPACE_URI == reader.NamespaceURI
                         && EC_CUSTOM_ATTRIBUTES_ELEMENT == reader.LocalName
                         && container is IECCustomAttributeContainer)
                    {
                    // An empty ECCustomAttributes block holds nothing; Skip passes it and continue
                    // goes straight to the next node without the Skip at the bottom.
                    if (reader.IsEmptyElement)
                        {
                        reader.Skip();
                        continue;
                        }

                    reader.ReadStartElement();
                    do
                        {
                        // Breaking here leaves the reader on the block's end tag, which the Skip
                        // at the bottom of the outer loop then passes.
                        if (XmlNodeType.EndElement == reader.NodeType)
                            {
                            // we've reached the end of our section, break out and keep reading for additional sections
                            break;
                            }
                        else if (XmlNodeType.Element == reader.NodeType)
                            {
                            // The call consumes the whole child element and leaves the reader on
                            // the next node, which is why this branch does not Skip.
                            IECInstance ca = DeserializeCustomAttributeInstance(reader);
                            // A null result adds nothing, and reading goes on with the next child.
                            if (null != ca)
                                {
                                IECCustomAttributeContainer newContainer = (IECCustomAttributeContainer) container;
                                newContainer.SetCustomAttribute(ca);
                                }
                            }
                        else
                            {
                            reader.Skip();
                            }
                        }
                    while (false == reader.EOF);
                    }

                else if (   EC_NAMESPACE_URI == reader.NamespaceURI
                         && IsPropertyNode(reader.LocalName)
                         && container is IECClass)
                    {
                    string memberName = reader.GetAttribute (PROPERTY_NAME_ATTRIBUTE);
                    ECNameValidation.Validate(memberName);
                    IECProperty ecProperty = ((IECClass) container)[memberName];
                    // A property element that names no property of the class is passed by the Skip
                    // below, and its custom attributes are not read.
                    if (null != ecProperty)
                        {
                        DeserializeContainerCustomAttributes (ecProperty, reader);
                        }
                    }

                else if (EC_NAMESPACE_URI == reader.NamespaceURI)
                    {
                    // The constraint becomes the container in the recursive call, so
                    // ECCustomAttributes under it are applied only if that constraint object is an
                    // IECCustomAttributeContainer.
                    if (EC_SOURCECONSTRAINT_ELEMENT == reader.LocalName || EC_TARGETCONSTRAINT_ELEMENT == reader.LocalName)
                        {
                        if (container is IECRelationshipClass)
                            {
                            IECRelationshipConstraint constraint = null;
                            if (EC_SOURCECONSTRAINT_ELEMENT == reader.LocalName)
                                {
                                constraint = ((IECRelationshipClass) container).Source;
                                }
                            else if (EC_TARGETCONSTRAINT_ELEMENT == reader.LocalName)
                                {
                                constraint = ((IECRelationshipClass) container).Target;
                                }

                            if (null != constraint)
                                {
                                DeserializeContainerCustomAttributes (constraint, reader);
                                }
                            }
                        }  // end of check against EC_SOURCECONSTRAINT_ELEMENT || EC_TARGETCONSTRAINT_ELEMENT
                    }  // end of check against EC_NAMESPACE_URI == reader.NamespaceURI
                
                // And finally, read past this element
                reader.Skip ();
                }
            while (false == reader.EOF);
            }

        /// <summary>
        /// Returns the custom attribute instance for the element under the reader and leaves the
        /// reader on the node after that element.
        /// </summary>
        private IECInstance DeserializeCustomAttributeInstance (XmlTextReader reader)
            {
            // Copy the sub-range of the .xml into a memory stream and pass it over to an instance reader
            string prefix = reader.Prefix;
            // Prefix and namespace are captured first, because after Read or ReadInnerXml the
            // reader describes a different node.
            string namespaceUri = reader.NamespaceURI;

            MemoryStream stream = new MemoryStream ();
            // Writing with the reader's encoding makes the copy a standalone document that the
            // instance reader can parse from its own stream.
            XmlTextWriter writer = new XmlTextWriter (stream, reader.Encoding);
            
            writer.WriteStartElement (prefix, reader.LocalName, reader.NamespaceURI);
            // Attributes must be copied while the reader is still on the start element; false
            // leaves out default attributes the reader only infers.
            writer.WriteAttributes (reader, false);
            // For an empty element Read moves past it; otherwise ReadInnerXml returns the children
            // as raw markup and leaves the reader after the end tag, so both branches end on the
            // following node.
            if (reader.IsEmptyElement)
                reader.Read ();
            else
                writer.WriteRaw (reader.ReadInnerXml ());

            writer.WriteEndElement ();
            // Flush pushes buffered output into the stream and Seek rewinds it; without both, the
            // instance reader would find no data at the current position.
            writer.Flush ();
            stream.Seek (0, SeekOrigin.Begin);
            
            // find the schema namespace defined by the prefix
            IECSchema schema = FindSchemaFromNamespace (prefix, namespaceUri, string.Empty);
            // The schema is found from the prefix and namespace URI with an empty class name and
            // is then passed to GetInstanceReader.
            ECInstanceXmlReader instanceReader = GetInstanceReader (schema);

            IECInstance retInstance = instanceReader.Deserialize(stream);
                    
            // Closing the XmlTextWriter also closes the memory stream, so this comes only after
            // Deserialize has read from it.
            writer.Close ();
            return retInstance;
            }
        }
    }
