using System;
using System.Xml;

// declare a delegate for adding criteria
internal delegate void CriteriaAdditionDelegate(string criteria);

/// <summary>
/// Expects the reader on a group start element; on any other node it reads nothing and leaves the
/// reader where it is.
/// </summary>
internal class CriteriaReader
{
    internal static void readCriteria(XmlReader reader, String groupElement,
        String criteriaElement, CriteriaAdditionDelegate addCriteria)
    {
        if (reader.IsStartElement () && reader.Name.Equals (groupElement))
        {
            // An empty group element like <Levels/> has no content and no end tag, so it is only
            // stepped over.
            if (reader.IsEmptyElement)
            {
                reader.Read();
                return;
            }
            reader.Read();
            if (reader.IsStartElement ())
            {
                while (reader.Name.Equals (criteriaElement))
                {
                    addCriteria (reader.ReadString ());
                    reader.ReadEndElement();
                    // Stops when the next node is not a start element, such as the group's end
                    // tag, which is then consumed below.
                    if (false == reader.IsStartElement()) break;
                }
            }

            reader.ReadEndElement ();
        }
    }
}
