/*
 * Describes how query results are sorted and sorts IECInstance objects that way. OrderByItem is
 * one sort key: a property accessor, a direction, and whether to compare display strings instead
 * of native values. OrderByCriterion keeps items in order together with its own cursor (Reset,
 * MoveNext, Current), and can render the items as text, as ECSql or as XML.
 * OrderByCriterionComparer steps that cursor through the items and returns the first key that
 * differs. Because the comparer moves the criterion's own cursor, any other walk of the same
 * criterion is disturbed while a comparison runs.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml;
using Bentley.Serialization;
using System.Xml.Serialization;
using Bentley.ECObjects.Instance;
using Bentley.Collections;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using System.Globalization;
using Bentley.Exceptions;
using System.Runtime.Serialization;
using Bentley.GeometryNET;
using Bentley.EC.Persistence.Operations;
using Bentley.General;

namespace Bentley.EC.Persistence.Query
    {
    /// <summary>
    /// One sort key. The constructors leave SortByDisplayString false, so native values are
    /// compared unless it is set afterwards.
    /// </summary>
    [DataContract]
    public class OrderByItem
        {
        public OrderByItem( string propertyAccessor )
            {
            PropertyAccessor = propertyAccessor;
            // Ascending is the default when no direction is given.
            SortAscending = true;
            }

        public OrderByItem( string propertyAccessor, bool ascending )
            {
            PropertyAccessor = propertyAccessor;
            SortAscending = ascending;
            }

        [DataMember]
        public string PropertyAccessor;

        [DataMember]
        public bool SortAscending;

        /// <summary>
        /// Serialized as a data member through this property; ToString and ToECSqlString ignore it.
        /// </summary>
        [DataMember]
        public bool SortByDisplayString
            {
            get { return m_sortByDisplayString; }
            set { m_sortByDisplayString = value; }
            }

        /// <summary>
        /// For example, accessor Name sorted descending gives "Name DESC".
        /// </summary>
        public override string ToString()
            {
            return string.Format( CultureInfo.InvariantCulture, "{0} {1}", PropertyAccessor, SortAscending ? "ASC" : "DESC" );
            }

        /// <summary>
        /// Puts the accessor in square brackets, so Name ascending gives "[Name] ASC".
        /// </summary>
        public string ToECSqlString()
            {
            return string.Format( CultureInfo.InvariantCulture, "[{0}] {1}", PropertyAccessor, SortAscending ? "ASC" : "DESC" );
            }

        /// <summary>
        /// These names are shared by OrderByCriterion.WriteXml and ReadXml, so changing one changes
        /// the XML format in both directions.
        /// </summary>
        internal static string XmlElementName = "OrderByItem";
        internal static string XmlAttributeAccessor = "Property";
        internal static string XmlAttributeDirection = "SortAscending";
        internal static string XmlAttributeSortByDisplayString = "SortByDisplayString";


        bool m_sortByDisplayString = false;
        }

    /// <summary>
    /// An ordered list of OrderByItem entries with an embedded cursor. m_position is -1 when the
    /// cursor is before the first item.
    /// </summary>
    [DataContract]
    public class OrderByCriterion : IXmlSerializableWithContext, ICloneable
        {
        public OrderByCriterion()
            {
            m_items = new ArrayList();
            }

        public OrderByCriterion( OrderByItem[] items )
            {
            // Copies the array's elements into a new list, so later changes to the array are not
            // seen here.
            m_items = new ArrayList( items );
            }

        public OrderByCriterion( string propertyAccessor, bool ascending )
            {
            m_items = new ArrayList();
            m_items.Add( new OrderByItem( propertyAccessor, ascending ) );
            }

        public int Count
            {
            get { return m_items.Count; }
            }

        public void Add( string propertyAccessor, bool ascending )
            {
            m_items.Add( new OrderByItem( propertyAccessor, ascending ) );
            }

        public void Add( OrderByItem item )
            {
            m_items.Add( item );
            }

        /// <summary>
        /// Finds the item by list equality and does nothing if it is absent.
        /// </summary>
        public void Remove( OrderByItem item )
            {
            int index = IndexOf( item );
            if ( index < 0 )
                return;
            m_items.RemoveAt( index );
            // Keeps the cursor consistent: with items [A, B, C] and B current (position 1),
            // removing A moves the position to 0 so B stays current, and removing B moves it to 0
            // so the next MoveNext returns C.
            if ( m_position >= index )
                m_position--;
            }

        public void Insert( int index, string propertyAccessor, bool ascending )
            {
            Insert( index, new OrderByItem( propertyAccessor, ascending ) );
            }

        /// <summary>
        /// Unlike Remove, this leaves the cursor index unchanged, so inserting at or before it
        /// shifts which item Current returns.
        /// </summary>
        public void Insert( int index, OrderByItem item )
            {
            m_items.Insert( index, item );
            }

        public void Reset()
            {
            m_position = -1;
            }

        /// <summary>
        /// Advances only while a later item exists. On an empty list -1 &lt; -1 is false, so it
        /// returns false at once.
        /// </summary>
        public bool MoveNext()
            {
            if ( m_position < m_items.Count - 1 )
                {
                ++m_position;
                return true;
                }

            return false;
            }

        public OrderByItem Current
            {
            get
                {
                // Throws before the first MoveNext and after Reset or Clear.
                if ( m_position < 0 )
                    throw new InvalidOperationException();
                return GetAt( m_position );
                }
            }

        public OrderByItem GetAt( int index )
            {
            // Returns null if the stored element is not an OrderByItem; an index out of range
            // throws from the ArrayList.
            return m_items[index] as OrderByItem;
            }

        public OrderByItem Get( string propertyAccessor )
            {
            // Linear search returning the first item whose accessor matches by ordinal,
            // case-sensitive string equality, or null if none matches.
            for ( int i = 0; i < m_items.Count; ++i )
                {
                OrderByItem item = m_items[i] as OrderByItem;
                if ( item.PropertyAccessor == propertyAccessor )
                    {
                    return item;
                    }
                }
            return null;
            }

        public bool Contains( string propertyAccessor )
            {
            return Get( propertyAccessor ) != null;
            }

        public int IndexOf( OrderByItem obj )
            {
            return m_items.IndexOf( obj );
            }

        public void Clear()
            {
            m_items.Clear();
            Reset();
            }

        /// <summary>
        /// For example, items Name ascending and Age descending give "( Name ASC, Age DESC)", and
        /// an empty list gives "".
        /// </summary>
        public override string ToString()
            {
            if ( m_items.Count == 0 )
                return "";

            string str = "( ";
            for ( int i = 0; i < m_items.Count; i++ )
                {
                if ( i > 0 )
                    {
                    str += ", ";
                    }
                str += m_items[i].ToString();
                }
            str += ")";
            return str;
            }

        /// <summary>
        /// Joins the bracketed form of each item without surrounding parentheses, such as "[Name]
        /// ASC, [Age] DESC".
        /// </summary>
        public string ToECSqlString()
            {
            if ( m_items.Count == 0 )
                return "";

            string str = "";
            for ( int i = 0; i < m_items.Count; i++ )
                {
                if ( i > 0 )
                    {
                    str += ", ";
                    }
                str += ( ( OrderByItem ) m_items[i] ).ToECSqlString();
                }
            return str;
            }

        #region ICloneable Members

        /// <summary>
        /// The list copy is shallow, so the clone shares the same OrderByItem objects; the cursor
        /// position is copied too.
        /// </summary>
        public object Clone()
            {
            return new OrderByCriterion()
                       {
                       m_items = (ArrayList) m_items.Clone(),
                       m_position = m_position
                       };
            }

        #endregion
        #region IXmlSerializableWithContext Members

        /// <summary>
        /// Writes one child element per item with all three attributes, and writes booleans as
        /// "true" or "false" through XmlConvert. The cursor position is not written.
        /// </summary>
        public void WriteXml( XmlWriter writer, IExtendedParameters parameters )
            {
            if ( writer == null )
                {
                throw ThrowingPolicy.Apply( new ArgumentNullException( "writer" ) );
                }
            // The element is in the ECQuery 1.0 namespace and carries a type attribute, so the
            // dynamic serializer can restore the right class.
            writer.WriteStartElement( XmlElementName, ECQuery.XmlNamespace_1_0 );
            DynamicXmlSerializer.WriteTypeAttribute( writer, this );
            for ( int i = 0; i < m_items.Count; i++ )
                {
                OrderByItem item = m_items[i] as OrderByItem;

                writer.WriteStartElement( OrderByItem.XmlElementName, ECQuery.XmlNamespace_1_0 );
                writer.WriteAttributeString( OrderByItem.XmlAttributeAccessor, item.PropertyAccessor );
                writer.WriteAttributeString( OrderByItem.XmlAttributeDirection, XmlConvert.ToString( item.SortAscending ) );
                writer.WriteAttributeString( OrderByItem.XmlAttributeSortByDisplayString, XmlConvert.ToString( item.SortByDisplayString ) );
                writer.WriteEndElement();
                }

            writer.WriteEndElement();
            }

        /// <summary>
        /// Adds the parsed items to any already in the list instead of replacing them.
        /// </summary>
        public void ReadXml( XmlReader reader, IExtendedParameters parameters )
            {
            // Move to the start element if necessary
            XmlHelper.MoveToExpectedElement( reader, XmlElementName );

            // if this is an empty element, we can just return now
            if ( reader.IsEmptyElement )
                {
                // An empty element holds no items, so it is consumed and the list is left as it
                // was.
                reader.Skip();
                return;
                }

            // Advance to next element
            if ( XmlHelper.ReadStartElementAndCheckForEnd( reader, XmlElementName ) )
                return;

            while ( !XmlHelper.IsEndOfElement( reader, XmlElementName ) )
                {
                // Text, comments and other non-element nodes between items are skipped.
                if ( !reader.IsStartElement() )
                    {
                    reader.Skip();
                    reader.MoveToContent();
                    continue;
                    }

                if ( reader.LocalName == OrderByItem.XmlElementName )
                    {
                    XmlHelper.MoveToExpectedElement( reader, OrderByItem.XmlElementName );
                    string attribute = reader.GetAttribute( OrderByItem.XmlAttributeAccessor );
                    // An item missing either the Property or the SortAscending attribute is
                    // skipped without error. SortByDisplayString is optional and stays false when
                    // absent.
                    if ( attribute != null )
                        {
                        string attribute2 = reader.GetAttribute( OrderByItem.XmlAttributeDirection );
                        if ( attribute2 != null )
                            {
                            OrderByItem item = new OrderByItem( attribute, XmlConvert.ToBoolean( attribute2 ) );
                            string attribute3 = reader.GetAttribute( OrderByItem.XmlAttributeSortByDisplayString );
                            if ( attribute3 != null )
                                {
                                item.SortByDisplayString = XmlConvert.ToBoolean( attribute3 );
                                }
                            m_items.Add( item );
                            }
                        }
                    reader.Skip();
                    }
                else
                    {
                    // Any child element other than OrderByItem stops the read with an
                    // XmlFormatError.
                    string message = string.Format( CultureInfo.InvariantCulture, "Unrecognized element '{0}' as child of {1}", reader.LocalName, XmlElementName );
                    throw ThrowingPolicy.Apply( new XmlFormatError( message, reader ) );
                    }
                reader.MoveToContent();
                }
            // Move beyond the end element
            XmlHelper.ReadEndElement( reader, XmlElementName );
            }

        #endregion

        internal static string XmlElementName = "OrderByCriterion";

        /// <summary>
        /// Serialized for data contracts along with the cursor position, unlike the XML form, which
        /// stores items only.
        /// </summary>
        [DataMember( Name = "Items" )]
        ArrayList m_items;

        [DataMember( Name = "Position" )]
        int m_position = -1;
        }

    /// <summary>
    /// Orders IECInstance objects by the keys of an OrderByCriterion. It can optionally compare
    /// strings naturally and cache the values it looks up.
    /// </summary>
    public class OrderByCriterionComparer : IComparer<IECInstance>
        {
        public OrderByCriterionComparer( OrderByCriterion criterion, object schemaContext )
            {
            m_criterion = criterion;
            m_schemaContext = schemaContext;
            }

        /// <summary>
        /// Natural comparison and caching are each off unless turned on here.
        /// </summary>
        public OrderByCriterionComparer( OrderByCriterion criterion, object schemaContext, bool isNaturalSorting, bool cachePropertyValue )
            : this( criterion, schemaContext )
            {
            m_naturalComparer = isNaturalSorting ? new NaturalStringComparer() : null;
            m_cachePropertyValue = cachePropertyValue;
            if ( cachePropertyValue )
                {
                // The cache maps an (instance, accessor) pair to the looked-up property value and
                // its comparable value. A null entry records that the instance has no value, which
                // saves a second lookup.
                m_propertyValues = new Dictionary<KeyValuePair<IECInstance, string>, KeyValuePair<IECPropertyValue, object>?>();
                }
            }

        /// <summary>
        /// Checks the keys in order and returns the first nonzero result. If every key ties, it
        /// returns 0.
        /// </summary>
        public int Compare( IECInstance x, IECInstance y )
            {
            IECInstance instanceA = x;
            IECInstance instanceB = y;

            // Restarts the shared cursor so every call begins with the first key.
            m_criterion.Reset();
            while ( m_criterion.MoveNext() )
                {
                IECPropertyValue aValue = null, bValue = null;
                object aValueObj = null, bValueObj = null;

                GetInstancePropertyValues( instanceA, out aValue, out aValueObj );
                GetInstancePropertyValues( instanceB, out bValue, out bValueObj );
                IComparable aValueComparable = aValueObj as IComparable;
                IComparable bValueComparable = bValueObj as IComparable;

                // When neither value is IComparable, including when both are missing, the key
                // counts as a tie and the next key decides.
                if ( aValueComparable != null || bValueComparable != null )
                    {
                    // A missing value sorts before a present one when ascending and after it when
                    // descending.
                    if ( aValueComparable == null )
                        {
                        return m_criterion.Current.SortAscending ? -1 : 1;
                        }
                    if ( bValueComparable == null )
                        {
                        return m_criterion.Current.SortAscending ? 1 : -1;
                        }

                    // The natural comparer is used only when both property values are of the EC
                    // string type; otherwise the values' own CompareTo decides.
                    int returnValue = m_naturalComparer != null && aValue.Type == ECObjects.ECObjects.StringType && bValue.Type == ECObjects.ECObjects.StringType ?
                                      m_naturalComparer.Compare( aValueObj.ToString(), bValueObj.ToString() ) :
                                      aValueComparable.CompareTo( bValueComparable );

                    if ( returnValue != 0 )
                        {
                        // A descending key negates the result. For example, a=3 and b=5 give a
                        // negative CompareTo, which is returned as is when ascending and made
                        // positive when descending.
                        return m_criterion.Current.SortAscending ? returnValue : -returnValue;
                        }
                    }
                }
            return 0;
            }

        /// <summary>
        /// Looks up the value for the current key's accessor on one instance. Both outputs are null
        /// when the value is missing or null.
        /// </summary>
        void GetInstancePropertyValues( IECInstance instance, out IECPropertyValue propertyValue, out object value )
            {
            propertyValue = null; value = null;
            if ( instance == null )
                {
                throw new ECObjectsException.ArgumentError( "CantBeNullExceptionMessage", "instance" );
                }
            KeyValuePair<IECPropertyValue, object>? cachedPropertyValue;
            // The key pairs the instance with the accessor, so each key of each instance is cached
            // on its own.
            KeyValuePair<IECInstance, string> cacheKey = new KeyValuePair<IECInstance, string>( instance, m_criterion.Current.PropertyAccessor );
            // The short-circuit means the dictionary, which exists only when caching is on, is
            // never touched otherwise. Cached entries are never cleared, so a reused comparer
            // keeps values looked up earlier.
            if ( m_cachePropertyValue && m_propertyValues.TryGetValue( cacheKey, out cachedPropertyValue ) )
                {
                if ( cachedPropertyValue.HasValue )
                    {
                    propertyValue = cachedPropertyValue.Value.Key;
                    value = cachedPropertyValue.Value.Value;
                    }
                // else the value is known to not exist in the instance.
                return;
                }
            // The accessor may reach through relationships to a related instance's property,
            // resolved in the schema context given to the constructor.
            propertyValue = ECRelationshipUtility.GetRelatedPropertyValue( instance, m_criterion.Current.PropertyAccessor, m_schemaContext );

            if ( propertyValue != null && !propertyValue.IsNull )
                {
                // In display-string mode the comparison uses the formatted text instead of the
                // native value.
                if ( m_criterion.Current.SortByDisplayString )
                    {
                    value = DisplayStringGetter.GetDisplayString( propertyValue );
                    }
                else
                    {
                    propertyValue.TryGetNativeValue( out value );
                    }
                if ( m_cachePropertyValue )
                    {
                    // Cache the value for future calls.
                    m_propertyValues[cacheKey] = new KeyValuePair<IECPropertyValue, object>( propertyValue, value );
                    }
                }
            else
                {
                // Also caches instances with no value or a null value, so later comparisons skip
                // the lookup.
                if ( m_cachePropertyValue )
                    {
                    // Cache the fact that the value doesn't exist.
                    m_propertyValues[cacheKey] = null;
                    }
                }
            }

        OrderByCriterion m_criterion;
        object m_schemaContext;
        Bentley.General.NaturalStringComparer m_naturalComparer;
        Bentley.ECObjects.UI.ECPropertyValueDisplayStringGetter m_displayStringGetter;
        bool m_cachePropertyValue;
        IDictionary<KeyValuePair<IECInstance, string>, KeyValuePair<IECPropertyValue, object>?> m_propertyValues;

        /// <summary>
        /// The display-string getter is created on first use, so it is made only if some key sorts
        /// by display string.
        /// </summary>
        Bentley.ECObjects.UI.ECPropertyValueDisplayStringGetter DisplayStringGetter
            {
            get { return m_displayStringGetter ?? ( m_displayStringGetter = new Bentley.ECObjects.UI.ECPropertyValueDisplayStringGetter() ); }
            }
        }
    }
