/*
 * Represents report output as rows of sortable entries and wraps the native report results behind
 * enumeration and disposal. Each ReportResultsEntry keeps display text and source details apart
 * from a raw value, and only that value drives ordering, equality and hashing. ReportResultsRow is
 * a plain list of entries, and ReportResults holds a native pointer that its property and the
 * enumerator it creates work through. Dispose releases the native side. ECReportNodeEvent just
 * carries a report node's id, parent id, name, type, file and change kind.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using System.Diagnostics.CodeAnalysis;

namespace Bentley.DgnPlatformNET.XDataTree
{
    /// <summary>
    /// A single entry of a <see cref="ReportResultsRow"/>.
    /// </summary>
    public class ReportResultsEntry : IComparable
        {
        #region class fields
        /// <summary>
        /// The display string is returned by Content and ToString, while m_value alone decides
        /// CompareTo, Equals and GetHashCode, so two entries showing different text can still
        /// compare equal.
        /// </summary>
        String m_displayString;
        String m_sourceInstanceId;
        String m_sourceFileName;
        String m_sourceAccessString;
        Object m_value;
        #endregion


        #region public internal object ValueForCompare
        /// <summary>
        /// Normalizes the value for ordering so that a null value and an empty string are treated
        /// the same; for example, entries holding null and "" compare as 0.
        /// </summary>
        internal object ValueForCompare
            {
            get
            {
                Object value = m_value;
                if (value == null)
                    return null;

                String valueStr = value as String;
                // The cast only yields a non-null string here, so IsNullOrEmpty in effect catches
                // just "", which then counts as a missing value.
                if (valueStr != null && String.IsNullOrEmpty(valueStr))
                    return null;

            return m_value;
            }
            }

        #endregion public internal object ValueForCompare


        #region public String Content
        public String Content
            {
            get { return m_displayString; }
            set { m_displayString = value; }
            }

        #endregion public String Content


        #region public String SourceInstanceId
        public String SourceInstanceId
            {
            get { return m_sourceInstanceId; }
            set { m_sourceInstanceId = value; }
            }

        #endregion public String SourceInstanceId


        #region public String SourceFileName
        public String SourceFileName
            {
            get { return m_sourceFileName; }
            set { m_sourceFileName = value; }
            }

        #endregion public String SourceFileName


        #region public String SourceAccessString
        public String SourceAccessString
            {
            get { return m_sourceAccessString; }
            set { m_sourceAccessString = value; }
            }

        #endregion public String SourceAccessString


        #region public Object Value
        public Object Value
            {
            get { return m_value; }
            set { m_value = value; }
            }
        #endregion public Object Value


        #region public int CompareTo(Object other)
        /// <summary>
        /// Orders entries by their normalized values: missing values come first, then values that
        /// are not IComparable, then the rest by their own CompareTo. A null argument or an object
        /// that is not a ReportResultsEntry is treated as a missing value. For example, an entry
        /// holding 5 compared with an entry holding "" returns 1.
        /// </summary>
        public virtual int CompareTo(Object other)
            {
            object valueForCompareOther;

            ReportResultsEntry otherEntry = (other as ReportResultsEntry);
            if (otherEntry != null)
                valueForCompareOther = otherEntry.ValueForCompare;
            else
                valueForCompareOther = null;

            Object valueForCompare = ValueForCompare;

            // When both values are missing the result is 0. When only this one is missing it
            // returns -1, which sorts it ahead of the other.
            if (valueForCompare == null)
                return (valueForCompareOther != null ? -1 : 0);

            if (valueForCompareOther == null)
                return 1;

            IComparable valueAsComparable = valueForCompare as IComparable;
            IComparable otherAsComparable = valueForCompareOther as IComparable;

            // Values that are not comparable rank below comparable ones and count as equal to each
            // other.
            if (valueAsComparable == null)
                return (otherAsComparable != null ? -1 : 0);

            if (otherAsComparable == null)
                return 1;

            // The other value is passed unchanged to this value's CompareTo. With built-in types
            // such as Int32, a value of a different type makes CompareTo throw ArgumentException,
            // so a column should hold values of one type.
            return valueAsComparable.CompareTo(otherAsComparable);
            }

        #endregion public int CompareTo(Object other)


        #region public override Boolean Equals(Object other)
        [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public override Boolean Equals(Object other)
            {
            // Equality rests entirely on CompareTo, so null and "" values are equal, and display
            // strings and source details are ignored.
            return (0 == CompareTo(other));
            }

        #endregion public override Boolean Equals(Object other)


        #region public override int GetHashCode()
        /// <summary>
        /// The hash comes from the raw value rather than ValueForCompare, and a null value hashes
        /// to 0.
        /// </summary>
        public override int GetHashCode()
            {
            Object value = m_value;
            return ((null == value) ? (int)0 : value.GetHashCode());
            }

        #endregion public override int GetHashCode()


        #region public override String ToString()
        /// <summary>
        /// Returns the display text, so what a list shows can differ from the order CompareTo
        /// gives, which is based on the value.
        /// </summary>
        public override String ToString()
            { 
            return m_displayString;
            }

        #endregion public override String ToString()
        }

    /// <summary>
    /// Defines the interface to a result row in a report, accessed as though it was a collection of
    /// <see cref="ReportResultsEntry"/>s.
    /// </summary>
    [DefaultMember("Item")]
    public class ReportResultsRow : List<ReportResultsEntry>
        {
        }


    /// <summary>
    /// Encapsulates ReportResults as a collection of ReportResultRow.
    /// </summary>
    public partial class ReportResults : IEnumerable<ReportResultsRow>, IDisposable
    {
        /// <summary>
        /// Every native call in this class goes through this pointer. The constructor is private,
        /// so instances can only be made from inside the class.
        /// </summary>
        private unsafe Bentley.DgnPlatform.ReportResults* native;

        #region private unsafe ReportResults(Bentley.DgnPlatform.ReportResults* native)
        private unsafe ReportResults(Bentley.DgnPlatform.ReportResults* native)
            {
            this.native = native;
            }
        #endregion private unsafe ReportResults(Bentley.DgnPlatform.ReportResults* native)


        #region internal unsafe Bentley.DgnPlatform.ReportResults* GetNative()
        internal unsafe Bentley.DgnPlatform.ReportResults* GetNative()
            {
            return this.native;
            }
        #endregion internal unsafe Bentley.DgnPlatform.ReportResults* GetNative()


        #region private void ReleaseOnDispose() / ReleaseOnFinalize()
        /// <summary>
        /// The two helpers differ only in the flag passed to DisposeNativeResources: false for
        /// explicit disposal and true for the finalizer path.
        /// </summary>
        private void ReleaseOnDispose()
            {
            DisposeNativeResources(false);
            }

        private void ReleaseOnFinalize()
            {
            DisposeNativeResources(true);
            }
        #endregion private void ReleaseOnDispose() / ReleaseOnFinalize()


        #region protected virtual void Dispose(bool disposing)
        /// <summary>
        /// With disposing true the native resources are released with false. Otherwise the call
        /// goes through ReleaseOnFinalize, which passes true.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
            {
            if (disposing)
                {
                DisposeNativeResources(false);
                }
            else
                {
                ReleaseOnFinalize();
                }
            }
        #endregion protected virtual void Dispose(bool disposing)


        #region public void Dispose()
        public void Dispose()
            {
            Dispose(true);
            // Suppressing finalization after an explicit release keeps the finalizer path from
            // releasing the same native resources a second time.
            GC.SuppressFinalize(this);
            }
        #endregion public void Dispose()


        #region public virtual IEnumerator RawGetEnumerator()
        /// <summary>
        /// The non-generic enumerator routes through this virtual method to the generic
        /// GetEnumerator, so a subclass overriding GetEnumerator changes both ways of enumerating.
        /// </summary>
        public virtual IEnumerator RawGetEnumerator()
            {
            return this.GetEnumerator();
            }
        #endregion public virtual IEnumerator RawGetEnumerator()


        #region IEnumerator IEnumerable.GetEnumerator()
        IEnumerator IEnumerable.GetEnumerator()
            {
            return this.RawGetEnumerator();
            }
        #endregion IEnumerator IEnumerable.GetEnumerator()


        #region public virtual IEnumerator<ReportResultsRow> GetEnumerator()
        public virtual IEnumerator<ReportResultsRow> GetEnumerator()
            {
            // Each call creates a fresh iterator bound to this results object, so several
            // enumerations can run independently.
            return new ReportResultsIter(this);
            }
        #endregion public virtual IEnumerator<ReportResultsRow> GetEnumerator()


        #region public unsafe bool AllowHideRepeatedValues { get; set; }
        /// <summary>
        /// No managed copy of this setting is kept. Reads and writes go straight to the native
        /// results, so the value always reflects the native state.
        /// </summary>
        public unsafe Boolean AllowHideRepeatedValues
            {
            [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
                {
                return NativeMethods.GetAllowHideRepeatedValues(this.native);
                }
            [param: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            set
                {
                NativeMethods.SetAllowHideRepeatedValues(this.native, value);
                }
            }
        #endregion public unsafe bool AllowHideRepeatedValues { get; set; }
        }

    /// <summary>
    /// A custom event arg class that holds EC Report Node change information
    /// </summary>
    public class ECReportNodeEvent 
        {
        /// <summary>
        /// Every field is set by the constructor and can be replaced through the public setters.
        /// Nothing here validates the values, so a null file or name is stored as given.
        /// </summary>
        private UInt64 m_nodeId;
        private ECReportNodeEventType m_eventType;
        private DgnFile m_file;
        private ReportNodeType m_nodeType;
        private UInt64 m_parentId;
        private string m_nodeName;

        /// <summary>
        ///Gets the FQN for the item
        /// </summary>
        public UInt64 NodeId
            {
            get { return m_nodeId; }
            set { m_nodeId = value; }
            }

        /// <summary>
        ///Gets change type for the item
        /// </summary>
        public ECReportNodeEventType EventType
            {
            get { return m_eventType; }
            set { m_eventType = value; }
            }
        /// <summary>
        ///Gets the  DGN file containing the report node
        /// </summary>
        public DgnFile File
            {
            get { return m_file; }
            set { m_file = value; }
            }

        /// <summary>
        /// Gets the Report Node Type
        /// </summary>
        public ReportNodeType NodeType
            {
            get { return m_nodeType; }
            set { m_nodeType = value; }
            }

        /// <summary>
        ///Gets the Node Parent ID
        /// </summary>
        public UInt64 ParentId
            {
            get { return m_parentId; }
            set { m_parentId = value; }
            }

        /// <summary>
        /// Gets or sets the Node Name
        /// </summary>
        public string NodeName
            {
            get { return m_nodeName; }
            set { m_nodeName = value; }
            }

        /// <summary>
        /// ECReportNodeEvent Constructor
        /// </summary>
        public ECReportNodeEvent(UInt64 nodeId, ECReportNodeEventType eventType, DgnFile file, ReportNodeType nodeType, UInt64 parentId, string name)
            {
            // The constructor arguments map one to one onto the fields, with name stored as the
            // node name.
            m_nodeId = nodeId;
            m_eventType = eventType;
            m_file = file;
            m_nodeType = nodeType;
            m_parentId = parentId;
            m_nodeName = name;
            }
        
        }
}
