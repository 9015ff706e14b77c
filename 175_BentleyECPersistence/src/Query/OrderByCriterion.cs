using System;
using System.Globalization;
using System.Collections;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;

using Bentley.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.UI;
using Bentley.ECObjects.Schema;
using Bentley.General;
using Bentley.Serialization;
using Bentley.Exceptions;

namespace Bentley.EC.Persistence.Query
{
    ///<summary>
    /// A simple holder for the attributes of an ORDER BY clause item (a criterion).
    ///</summary>
    [DataContract()]
    public class OrderByItem
    {
        #region XML Serialization

        internal static string XmlElementName = "OrderByItem";
        internal static string XmlAttributeAccessor = "Property";
        internal static string XmlAttributeDirection = "SortAscending";
        internal static string XmlAttributeSortByDisplayString = "SortByDisplayString";

        #endregion

        /// <summary>
        /// The property accessor string.  -or-
        /// A special value specifying a pseudo-property that may order in a new way.
        /// </summary>
        [DataMember()]
        public string PropertyAccessor;

        /// <summary>
        /// true if items are ordered ascending, false if they are order descending.
        /// </summary>
        [DataMember()]
        public bool SortAscending;

        private bool m_sortByDisplayString;

        /// <summary>
        /// Constructor initializing a single item ordered ascending.
        /// </summary>
        /// <param name="propertyAccessor"> The accessor for the thing to be ordered by. </param>
        public OrderByItem(string propertyAccessor)
        {
            PropertyAccessor = propertyAccessor;
            SortAscending = true;
        }

        /// <summary>
        /// Constructor initializing an order by ecproperty
        /// </summary>
        /// <param name="propertyAccessor"> The accessor for the thing to be ordered by. </param>
        /// <param name="ascending"> true if sorted in ascending order, false for descending </param>
        public OrderByItem(string propertyAccessor, bool ascending)
        {
            PropertyAccessor = propertyAccessor;
            SortAscending = ascending;
        }

        /// <summary>
        /// A displayed version of your ORDER BY criterion.
        /// </summary>
        /// <returns> The display string </returns>
        public override string ToString()
        {
            return String.Format(CultureInfo.InvariantCulture, "{0} {1}", PropertyAccessor, SortAscending ? "ASC" : "DESC");
        }

        /// <summary>
        /// Converts the ORDER BY criterion to an ECSQL format string for use in SELECT statements
        /// </summary>
        /// <returns> The display string for an ecsql ORDERBY</returns>
        public string ToECSqlString()
        {
            return String.Format(CultureInfo.InvariantCulture, "[{0}] {1}", PropertyAccessor, SortAscending ? "ASC" : "DESC");
        }

        /// <summary>
        /// If true, the sort will be done by display strings so that enums will be sorted alphabetically by their display string instead of their type values. 
        /// </summary>
        [DataMember()]
        public bool SortByDisplayString
        {
            get { return m_sortByDisplayString; }
            set { m_sortByDisplayString = value; }
        }
    }


    ///<summary>
    /// A simple holder for ORDER BY criteria.
    ///</summary>
    [DataContract()]
    public class OrderByCriterion : IXmlSerializableWithContext, ICloneable
    {
        #region local vars

        [DataMember(Name = "Items")]
        private ArrayList m_items;
        /// <summary>
        /// Starts at -1 so that Current throws until MoveNext has been called once.
        /// </summary>
        [DataMember(Name = "Position")]
        private int m_position = -1;

        #endregion

        #region XML Serialization

        internal static string XmlElementName = "OrderByCriterion";

        #endregion

        /// <summary>
        /// Default constructor.
        /// </summary>
        public OrderByCriterion()
        {
            m_items = new ArrayList();
        }

        /// <summary>
        /// Constructor initializing criterion from an array of ORDER BY items.
        /// </summary>
        /// <param name="items"> The array of OrderByItems. </param>
        public OrderByCriterion(OrderByItem[] items)
        {
            // A null array makes the ArrayList constructor throw ArgumentNullException.
            m_items = new ArrayList(items);
        }

        /// <summary>
        /// Constructor for a single item order criterion.
        /// </summary>
        /// <param name="propertyAccessor"> The accessor for the thing to be ordered by. </param>
        /// <param name="ascending"> true if sorted in ascending order, false for descending </param>
        public OrderByCriterion(string propertyAccessor, bool ascending)
        {
            m_items = new ArrayList();
            m_items.Add(new OrderByItem(propertyAccessor, ascending));
        }

        ///<summary>
        /// Gets the count of order by items in this criterion..
        ///</summary>
        public int Count { get { return m_items.Count; } }

        /// <summary>
        /// Adds an item to the criteria.
        /// </summary>
        /// <param name="propertyAccessor"> The accessor for the thing to be ordered by. </param>
        /// <param name="ascending"> true if sorted in ascending order, false for descending </param>
        public void Add(string propertyAccessor, bool ascending)
        {
            m_items.Add(new OrderByItem(propertyAccessor, ascending));
        }

        /// <summary>
        /// Adds an item to the criteria.
        /// </summary>
        /// <param name="item"> The item to add, as an OrderByItem </param>
        public void Add(OrderByItem item)
        {
            m_items.Add(item);
        }

        ///<summary>
        /// Removes a criterion.
        ///</summary>
        ///<param name="item"> The  OrderByItem to remove </param>
        public void Remove(OrderByItem item)
        {
            int i = IndexOf(item);
            if (i < 0)
                return;
            // Removing an item must keep the cursor pointing at the same logical item, or at the
            // one before a removed current item.
            m_items.RemoveAt(i);
            // shift the position back if an item at or before it was removed.
            if (m_position >= i)
                m_position--;
        }

        /// <summary>
        /// Inserts a criterion.
        /// </summary>
        /// <param name="propertyAccessor"> The accessor for the thing to be ordered by. </param>
        /// <param name="ascending"> true if sorted in ascending order, false for descending </param>
        /// <param name="index"> the index to place the property at </param>
        public void Insert(int index, string propertyAccessor, bool ascending)
        {
            Insert(index, new OrderByItem(propertyAccessor, ascending));
        }

        /// <summary>
        /// Inserts a criterion.
        /// </summary>
        /// <param name="item"> The item to add, as an OrderByItem </param>
        /// <param name="index"> the index to palce the given property at </param>
        public void Insert(int index, OrderByItem item)
        {
            // Insert does not adjust m_position, so inserting at or before the cursor shifts which
            // item Current returns.
            m_items.Insert(index, item);
        }

        /// <summary>
        /// Resets the internal iterator for GetNext.
        /// </summary>
        public void Reset()
        {
            m_position = -1;
        }

        /// <summary>
        /// Gets the next item in the criterion.
        /// </summary>
        public bool MoveNext()
        {
            // MoveNext only advances while another item exists, so on an empty list it returns
            // false and leaves the cursor at -1.
            if (m_position < m_items.Count - 1)
            {
                m_position++;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the next item in the criterion.
        /// </summary>
        public OrderByItem Current
        {
            get
            {
                if (m_position < 0)
                    throw new InvalidOperationException();
                // GetAt casts with "as", so a non-OrderByItem in the list yields null here rather
                // than an exception.
                return this.GetAt(m_position);
            }
        }

        /// <summary>
        /// Gets the order by item at the specified index in the collection.
        /// </summary>
        public OrderByItem GetAt(int index)
        {
            return m_items[index] as OrderByItem;
        }

        /// <summary>
        /// Gets a particular Order By item by property accessor from the collection.
        /// </summary>
        public OrderByItem Get(string propertyAccessor)
        {
            for (int i = 0; i < m_items.Count; i++)
            {
                OrderByItem item = m_items[i] as OrderByItem;
                // Accessors are compared with ordinal string equality; the first match wins when
                // an accessor appears more than once.
                if (item.PropertyAccessor == propertyAccessor)
                    return item;
            }
            return null;
        }

        ///<summary>
        /// Determines if the given property accessor exist in the order by criterion
        ///</summary>
        public bool Contains(string propertyAccessor)
        {
            return Get(propertyAccessor) != null;
        }

        /// <summary>
        /// Returns the index of this order by item in this criterion's collection.
        /// </summary>
        public int IndexOf(OrderByItem obj)
        {
            return m_items.IndexOf(obj);
        }

        /// <summary>
        /// Removes the elements from the criterion.
        /// </summary>
        public void Clear()
        {
            m_items.Clear();
            // Clearing also resets the cursor, so a stale position never points past the now empty
            // list.
            Reset();
        }

        /// <summary>
        /// A displayed version of OrderByCriterion.
        /// </summary>
        /// <returns> The display string. </returns>
        public override string ToString()
        {
            if (m_items.Count == 0)
                return "";
            string str = "( ";
            for (int i = 0; i < m_items.Count; i++)
            {
                if (i > 0)
                    str += ", ";
                str += m_items[i].ToString();
            }
            str += ")";
            return str;
        }

        /// <summary>
        /// Converts the ORDER BY criterion to an ECSQL format for use in SELECT statements
        /// </summary>
        /// <returns> The display string for an ECSQL ORDERBY </returns>
        public string ToECSqlString()
        {
            if (m_items.Count == 0)
                return "";
            string str = "";
            for (int i = 0; i < m_items.Count; i++)
            {
                if (i > 0)
                    str += ", ";
                str += ((OrderByItem)m_items[i]).ToECSqlString();
            }
            return str;
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        public object Clone()
        {
            OrderByCriterion obj = new OrderByCriterion();
            // Shallow copy: the clone gets its own list but shares the OrderByItem objects, so
            // changing an item's fields affects both.
            obj.m_items = (ArrayList)m_items.Clone();
            // The cursor position is copied too, so the clone continues from the same item.
            obj.m_position = m_position;
            return obj;
        }

        #region IXmlSerializableWithContext Members

        /// <summary>
        /// Writes a representation of this criterion as xml to the writer.
        /// </summary>
        /// <param name="writer"> The writer to write the xml to </param>
        /// <param name="parameters"> Additional parameter information to modify the Xml writing process </param>
        public void WriteXml(XmlWriter writer, IExtendedParameters parameters)
        {
            if (writer == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("writer"));
            writer.WriteStartElement(XmlElementName, ECQuery.XmlNamespace_1_0);
            DynamicXmlSerializer.WriteTypeAttribute(writer, this);

            for (int i = 0; i < m_items.Count; i++)
            {
                OrderByItem item = m_items[i] as OrderByItem;

                writer.WriteStartElement(OrderByItem.XmlElementName, ECQuery.XmlNamespace_1_0);

                writer.WriteAttributeString(OrderByItem.XmlAttributeAccessor, item.PropertyAccessor);
                // XmlConvert writes "true" or "false", which ReadXml parses back with
                // XmlConvert.ToBoolean.
                writer.WriteAttributeString(OrderByItem.XmlAttributeDirection, XmlConvert.ToString(item.SortAscending));
                writer.WriteAttributeString(OrderByItem.XmlAttributeSortByDisplayString, XmlConvert.ToString(item.SortByDisplayString));

                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads the next bits of xml from the reader into this criterion.
        /// </summary>
        /// <param name="reader"> The reader to read the xml from </param>
        /// <param name="parameters"> Additional parameter information to modify the Xml reading process </param>
        public void ReadXml(XmlReader reader, IExtendedParameters parameters)
        {
            XmlHelper.MoveToExpectedElement(reader, XmlElementName);
            // An empty element has no children, so it is skipped whole; existing items are kept
            // since nothing is cleared.
            if (reader.IsEmptyElement)
            {
                reader.Skip();
                return; // nothing else to do.
            }
            if (!XmlHelper.ReadStartElementAndCheckForEnd(reader, OrderByCriterion.XmlElementName))
            {
                while (!XmlHelper.IsEndOfElement(reader, XmlElementName))
                {
                    if (!reader.IsStartElement())
                    {
                        reader.Skip();
                        reader.MoveToContent(); // There can be whitespace between elements without this being an error.
                        continue;
                    }

                    if (reader.LocalName == OrderByItem.XmlElementName)
                    {
                        XmlHelper.MoveToExpectedElement(reader, OrderByItem.XmlElementName);
                        string propertyAccessor = reader.GetAttribute(OrderByItem.XmlAttributeAccessor);
                        // An item without an accessor or direction attribute is silently dropped,
                        // but its element is still skipped below.
                        if (propertyAccessor != null)
                        {
                            string sortField = reader.GetAttribute(OrderByItem.XmlAttributeDirection);
                            if (sortField != null)
                            {
                                OrderByItem item = new OrderByItem(propertyAccessor, XmlConvert.ToBoolean(sortField));

                                string sortOnDisplayString = reader.GetAttribute(OrderByItem.XmlAttributeSortByDisplayString);
                                if (sortOnDisplayString != null)
                                {
                                    // A missing display-string attribute leaves the default of
                                    // false, so older XML without it still reads.
                                    item.SortByDisplayString = XmlConvert.ToBoolean(sortOnDisplayString);
                                }

                                m_items.Add(item);
                            }
                        }
                        // Skip moves past the whole OrderByItem element, including any content it
                        // has.
                        reader.Skip();
                    }
                    else
                    {
                        string message = String.Format(CultureInfo.InvariantCulture, @"Unrecognized element '{0}' as child of {1}", reader.LocalName, OrderByCriterion.XmlElementName);
                        // Any child element other than OrderByItem aborts the read with a format
                        // error.
                        throw ThrowingPolicy.Apply(new XmlFormatError(message, reader));
                    }
                    reader.MoveToContent(); // There can be whitespace between elements without this being an error.
                }
                XmlHelper.ReadEndElement(reader, OrderByCriterion.XmlElementName);
            }
        }


        #endregion
    }

    /// <summary>
    /// custom comparer for ordering quer results accordingly
    /// </summary>
    public class OrderByCriterionComparer : System.Collections.Generic.IComparer<IECInstance>
    {
        private OrderByCriterion m_criterion;
        private Object m_schemaContext;
        private ECPropertyValueDisplayStringGetter m_displayStringGetter;
        private NaturalStringComparer m_naturalComparer;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="criterion">OrderByCriterion</param>
        /// <param name="schemaContext">schemacontext</param>
        public OrderByCriterionComparer(OrderByCriterion criterion, Object schemaContext)
        {
            m_criterion = criterion;
            m_schemaContext = schemaContext;
        }
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="criterion">OrderByCriterion</param>
        /// <param name="schemaContext">schemacontext</param>
        /// <param name="isNaturalSorting">true if string values are compared in natural order</param>
        public OrderByCriterionComparer(OrderByCriterion criterion, Object schemaContext, bool isNaturalSorting)
        {
            m_criterion = criterion;
            m_schemaContext = schemaContext;
            // Without this flag, or with the two-argument constructor, m_naturalComparer stays
            // null and strings compare with their own CompareTo.
            m_naturalComparer = isNaturalSorting ? new NaturalStringComparer() : null;
        }

        /// <summary>
        /// compare IECInstances
        /// </summary>
        /// <param name="x">First Object To Be Compared</param>
        /// <param name="y">SecondObject To Be Compared</param>
        public int Compare(IECInstance x, IECInstance y)
        {
            IECInstance lhsInstance = (IECInstance)x;
            IECInstance rhsInstance = (IECInstance)y;
            // The comparer drives the criterion's shared cursor, so the same criterion must not be
            // enumerated elsewhere or compared on two threads at once.
            m_criterion.Reset();
            while (m_criterion.MoveNext())
            {
                IECPropertyValue lhsPropertyValue = ECRelationshipUtility.GetRelatedPropertyValue(lhsInstance, m_criterion.Current.PropertyAccessor, m_schemaContext);
                IECPropertyValue rhsPropertyValue = ECRelationshipUtility.GetRelatedPropertyValue(rhsInstance, m_criterion.Current.PropertyAccessor, m_schemaContext);

                System.IComparable lhsComparable = null;
                System.IComparable rhsComparable = null;

                object lhsValue = null;
                object rhsValue = null;

                if (null != lhsPropertyValue && !lhsPropertyValue.IsNull)
                {
                    if (m_criterion.Current.SortByDisplayString)
                    {
                        lhsValue = DisplayStringGetter.GetDisplayString(lhsPropertyValue);
                    }
                    else
                    {
                        lhsPropertyValue.TryGetNativeValue(out lhsValue);
                    }
                }
                // A null or missing value, or one that is not IComparable, counts as null for
                // ordering.
                lhsComparable = lhsValue as System.IComparable;

                if (null != rhsPropertyValue && !rhsPropertyValue.IsNull)
                {
                    if (m_criterion.Current.SortByDisplayString)
                    {
                        rhsValue = DisplayStringGetter.GetDisplayString(rhsPropertyValue);
                    }
                    else
                    {
                        rhsPropertyValue.TryGetNativeValue(out rhsValue);
                    }
                }
                rhsComparable = rhsValue as System.IComparable;

                // If both sides are null for this item, the next item decides the order.
                if ((null != lhsComparable) || (null != rhsComparable))
                {
                    // Nulls sort first when ascending and last when descending.
                    if (lhsComparable == null)
                        return m_criterion.Current.SortAscending ? -1 : 1;
                    if (rhsComparable == null)
                        return m_criterion.Current.SortAscending ? 1 : -1;

                    // Natural comparison applies only when both properties are strings; otherwise
                    // CompareTo is used, which can throw if the two native types differ.
                    int compareResult = (null != m_naturalComparer
                        && lhsPropertyValue.Type == ECObjects.ECObjects.StringType
                        && rhsPropertyValue.Type == ECObjects.ECObjects.StringType
                        ? m_naturalComparer.Compare(lhsValue.ToString(), rhsValue.ToString())
                        : lhsComparable.CompareTo(rhsComparable));
                    if (0 != compareResult)
                    {
                        return m_criterion.Current.SortAscending ? compareResult : -compareResult;
                    }
                }
            }
            // Equal on every item, or no items at all, means the instances compare as equal.
            return 0;
        }

        /// <summary>
        /// The display-string getter is only created the first time an item sorts by display
        /// string.
        /// </summary>
        ECPropertyValueDisplayStringGetter DisplayStringGetter
        {
            get
            {
                if (null == m_displayStringGetter)
                {
                    m_displayStringGetter = new ECPropertyValueDisplayStringGetter();
                }
                return m_displayStringGetter;
            }
        }
    }
}
