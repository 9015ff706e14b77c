using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;

namespace Bentley.ClashDetection
{
    /// <summary>
    /// Encapsulates a list of <see cref="Criteria"/>.
    /// </summary>
    [ Serializable ]
    public class CriteriaList : List<Criteria>, ISerializable
    {
        private const string s_xmlElementSetElement = "ElementSet";
        private const string s_xmlNamedGroupsElement = "NamedGroups";
        private const string s_xmlNamedGroupElement = "NamedGroup";
        private const string s_xmlLevelsElement = "Levels";
        private const string s_xmlLevelElement = "Level";
        private const string s_xmlReferencesElement = "References";
        private const string s_xmlReferenceElement = "Reference";
        private const string s_xmlVersionAttribute = "version";

        /// <summary>
        /// Creates an empty <see cref="CriteriaList"/>.
        /// </summary>
        public CriteriaList()
        {
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        public CriteriaList(CriteriaList criteriaList)
        {
            foreach (Criteria criteria in criteriaList)
            {
                Add(criteria);
            }
        }

        /// <summary>
        /// Initializes an instance of the <see cref="CriteriaList"/> class from serialized data.
        /// </summary>
        /// <param name="info">Serialized data.</param>
        public CriteriaList(SerializationInfo info, ValueType context)
        {
            // The whole list travels as one XML string under the key "Xml", the same key
            // GetObjectData writes.
            string returnValue = info.GetString("Xml");
            XmlReader reader = null;
            try
            {
                reader = XmlReader.Create(new System.IO.StringReader(returnValue));
                if (!ReadXml(reader))
                {
                    // A document that parses but is rejected by ReadXml, such as a newer major
                    // version, fails deserialization instead of yielding a partial list.
                    throw new SerializationException();
                }
            }
            finally
            {
                if (null != reader)
                {
                    reader.Close();
                }
            }
        }

        private System.Version CurrentVersion
        {
            // Only the major part is checked on read, so a 1.x writer stays readable here while
            // 2.0 is rejected.
            get { return new System.Version(1, 0); }
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            XmlWriter writer = null;
            StringBuilder returnValue = new StringBuilder();
            try
            {
                writer = Utility.CreateXmlWriter(returnValue);
                WriteXml(writer);
            }
            finally
            {
                if (null != writer)
                {
                    writer.Close();
                }
            }
            // Added after the writer is closed so that buffered output has been flushed into the
            // builder.
            info.AddValue("Xml", returnValue.ToString());
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(s_xmlElementSetElement);

            writer.WriteAttributeString(s_xmlVersionAttribute, CurrentVersion.ToString());
            // Blocks are always written grouped by type in this order, whatever order the list
            // holds, so a round trip regroups mixed entries.
            WriteCriteriaBlock(writer, s_xmlLevelsElement, s_xmlLevelElement, CriteriaType.Level);
            WriteCriteriaBlock(writer, s_xmlReferencesElement, s_xmlReferenceElement, CriteriaType.Reference);
            WriteCriteriaBlock(writer, s_xmlNamedGroupsElement, s_xmlNamedGroupElement, CriteriaType.NamedGroup);
            
            writer.WriteEndElement();
        }

        void WriteCriteriaBlock(XmlWriter writer, string groupingElement, string individualElement, CriteriaType type)
        {
            bool firstTime = true;
            foreach (Criteria criteria in this)
            {
                if (criteria.Type == type)
                {
                    // The grouping element opens only on the first match, so a type with no
                    // entries writes no empty block.
                    if (firstTime)
                    {
                        writer.WriteStartElement(groupingElement);
                        firstTime = false;
                    }

                    writer.WriteElementString(individualElement, criteria.Identifier);
                }
            }

            if (!firstTime)
            {
                writer.WriteEndElement();
            }
        }

        public bool ReadXml(XmlReader reader)
        {
            // The list is cleared before parsing, so a false return leaves it empty or partly
            // filled, never with the old contents.
            Clear();

            try
            {
                // A fresh reader sits on no node; stepping past it and an optional XML declaration
                // lets the check below see the root.
                if (reader.NodeType.Equals(XmlNodeType.None))
                {
                    reader.Read();
                }

                if (reader.NodeType.Equals(XmlNodeType.XmlDeclaration))
                {
                    reader.Read();
                }

                if (!reader.IsStartElement(s_xmlElementSetElement))
                {
                    return false;
                }

                if (!reader.MoveToAttribute(s_xmlVersionAttribute))
                {
                    return false;
                }

                // A version string that is not a valid version throws a format exception here,
                // which the XmlException handler does not catch.
                System.Version fileVersion = new System.Version(reader.Value);
                if (fileVersion.Major > CurrentVersion.Major)
                {
                    return false;
                }

                reader.MoveToElement();

                // An empty root such as <ElementSet version="1.0"/> has no end tag, so it must
                // return before the read loop.
                if (reader.IsEmptyElement)
                {
                    return true;
                }

                reader.Read();

                while (reader.IsStartElement())
                {
                    if (reader.Name.Equals(s_xmlLevelsElement))
                    {
                        CriteriaReader.readCriteria(reader, s_xmlLevelsElement, s_xmlLevelElement, new CriteriaAdditionDelegate(AddLevel));
                    }
                    else if (reader.Name.Equals(s_xmlReferencesElement))
                    {
                        CriteriaReader.readCriteria(reader, s_xmlReferencesElement, s_xmlReferenceElement, new CriteriaAdditionDelegate(AddReference));
                    }
                    else if (reader.Name.Equals(s_xmlNamedGroupsElement))
                    {
                        CriteriaReader.readCriteria(reader, s_xmlNamedGroupsElement, s_xmlNamedGroupElement, new CriteriaAdditionDelegate(AddNamedGroup));
                    }
                    else
                    {
                        // Unknown child elements are skipped whole, so files with extra blocks
                        // still load.
                        reader.Skip();
                    }
                }

                // After the loop the reader must rest on the root's end tag; anything else means
                // unexpected content.
                if (!reader.Name.Equals(s_xmlElementSetElement))
                {
                    return false;
                }

                reader.ReadEndElement();
            }
            catch (XmlException)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sorts and removes duplicates within the list.
        /// </summary>
        public void SortAndRemoveDuplicates()
        {
            // Sorting first puts equal criteria side by side, so comparing each entry with its
            // neighbour removes every duplicate.
            Sort();

            // this is done so that two elements can easily be examined together
            for (int index = this.Count - 1; index > 0; --index)
            {
                // Walking from the end keeps lower indices valid after RemoveAt; for [A, A, A] the
                // last two are removed, leaving one.
                int previous = index - 1;
                if (this[index].Equals(this[previous]))
                {
                    RemoveAt(index);
                }
            }
        }

        /// <summary>
        /// Adds the specified level to the <see cref="CriteriaList"/>.
        /// </summary>
        /// <param name="level">Name of level.</param>
        public void AddLevel(string level)
        {
            Add(new Criteria(CriteriaType.Level, level));
        }

        /// <summary>
        /// Removes the specified level from the <see cref="CriteriaList"/>
        /// </summary>
        /// <param name="level"> Name of level.</param>
        public void RemoveLevel(string level)
        {
            RemoveCriteria(CriteriaType.Level, level);
        }

        /// <summary>
        /// Adds the specified reference to the <see cref="CriteriaList"/>.
        /// </summary>
        /// <param name="reference">Name of reference.</param>
        public void AddReference(string reference)
        {
            Add(new Criteria(CriteriaType.Reference, reference));
        }

        /// <summary>
        /// Removes the specified reference from the <see cref="CriteriaList"/>.
        /// </summary>
        /// <param name="reference">Name of reference.</param>
        public void RemoveReference(string reference)
        {
            RemoveCriteria(CriteriaType.Reference, reference);
        }

        /// <summary>
        /// Adds the specified group to the <see cref="CriteriaList"/>.
        /// </summary>
        /// <param name="group">Name of named group.</param>
        public void AddNamedGroup(string group)
        {
            Add(new Criteria(CriteriaType.NamedGroup, group));
        }

        /// <summary>
        /// Removes the specified group from the <see cref="CriteriaList"/>.
        /// </summary>
        /// <param name="group">Name of named group.</param>
        public void RemoveNamedGroup(string group)
        {
            RemoveCriteria(CriteriaType.NamedGroup, group);
        }

        /// <summary>
        /// Removes the specified criteria from the <see cref="CriteriaList"/>.
        /// </summary>
        /// <param name="type">Type of criteria.</param>
        /// <param name="identifier">Identifier of criteria.</param>
        protected void RemoveCriteria(CriteriaType type, string identifier)
        {
            // be very careful when the ordering of the list is removed
            for (int index = Count - 1; index >= 0; --index)
            {
                // Every match is removed, not just the first, and going backwards keeps unvisited
                // indices stable.
                if(this[index].Equals(type, identifier))
                {
                    RemoveAt(index);
                }
            }
        }
    } // class CriteriaList
}
