using System;
using System.Linq;
using System.Xml.Serialization;

namespace Bentley.Transformation.Denormalization
{
    /// <summary>
    /// Represents a single column entry in its "pivoted" form.  A column entry has both the pivot
    /// label name, and the column header id for which generated values will be placed when
    /// executing a transform.
    /// </summary>
    public class PivotColumnEntry
    {
        /// <summary> Object representing the ID of this column in the pivot table. </summary>
        [XmlElement("Value")]
        public object Key;

        /// <summary> Label of this column in the pivot table. </summary>
        [XmlElement("Label")]
        public string Value;

        /// <summary> True if this column will be generated as a result of the pivot operation. </summary>
        [XmlElement("Selected")]
        public bool Selected;

        /// <summary> Used to flag the "NOT FOUND" header entry. </summary>
        [XmlIgnore]
        public bool NotFound = false;

        /// <summary>
        /// Instantiates an invalid column mapping.
        /// </summary>
        public PivotColumnEntry() : this(null, "null", false) { }

        /// <summary>
        /// Instantiates a pivoted column entry mapping.
        /// </summary>
        /// <param name="k">Object header Id / Pivot value identifier.</param>
        /// <param name="v">Label for this column in the generated pivot table.</param>
        public PivotColumnEntry(object k, string v) : this(k, v, false) { }

        /// <summary>
        /// Instantiates a pivoted column entry mapping.
        /// </summary>
        /// <param name="k">Object header Id / Pivot value identifier.</param>
        /// <param name="v">Label for this column in the generated pivot table.</param>
        /// <param name="select">If true, column for this row of the pivot is enabled in the transform.</param>
        public PivotColumnEntry(object k, string v, bool select)
        {
            // Keys that are not int, long, string, double, bool, DateTime or null are stored as
            // their ToString text, which keeps them to a form XmlSerializer can write. A null key
            // stays null.
            if(!IsNativeType(k))
                k = k.ToString();
            Key = k;
            Value = v;
            Selected = select;
        }

        /// <summary>
        /// Instantiates a pivoted column entry mapping.
        /// </summary>
        /// <param name="k">Object header Id / Pivot value identifier.</param>
        /// <remarks>
        /// Automatically generated pivot column header is created from the key:
        /// "ps_[k]" with spaces replaced by underscores.
        /// </remarks>
        public PivotColumnEntry(object k) : this(k, ("ps_" + k).Replace(' ', '_')) { }

        /// <summary>
        /// Instantiates a copy of an existing PivotColumnEntry.
        /// </summary>
        /// <param name="copy">Existing entry to copy.</param>
        public PivotColumnEntry(PivotColumnEntry copy) : this(copy.Key, copy.Value, copy.Selected) { }

        /// <summary> Checks object equality between two PivotColumnEntry objects. </summary>
        /// <param name="obj">Object to test.</param>
        /// <returns>True if given object is equal to this instance.</returns>
        public override bool Equals(object obj)
        {
            // Keys match either by Equals or by the same text, so the int 5 and the string "5"
            // count as equal. A null Key equals only another null Key.
            return obj is PivotColumnEntry && (object.Equals(Key, ((PivotColumnEntry)obj).Key) || (Key != null && ((PivotColumnEntry)obj).Key != null && Key.ToString().Equals(((PivotColumnEntry)obj).Key.ToString())));
        }

        /// <summary> Gets the hash code of this object. </summary>
        /// <returns>Hash code to identify this object.</returns>
        public override int GetHashCode()
        {
            // The hash comes from the key alone, while Equals also matches by text, so 5 and "5"
            // compare equal but can hash differently; hashed collections may then fail to treat
            // them as one entry.
            return Key == null ? 0 : Key.GetHashCode();
        }

        /// <summary> Returns a string representation of this object.</summary>
        /// <returns>The <see cref="Key"/> or '[NOT FOUND] &lt;Key&gt;' if <see cref="NotFound"/> is true.</returns>
        public override string ToString()
        {
            // NotFound is not serialized and is not copied by the copy constructor, so it is lost
            // on round trip and on copy.
            if(NotFound)
                return "[NOT FOUND] " + (Key == null ? string.Empty : Key.ToString());
            return Key == null ? string.Empty : Key.ToString();
        }

        private static bool IsNativeType(object obj)
        {
            if (obj == null || obj is int || obj is long || obj is string || obj is double || obj is bool || obj is DateTime)
                return true;
            return false;
        }
    }
}
