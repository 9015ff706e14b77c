/*
 * Bundles a job's segment list with one bid group, one bid item and one change order, and converts
 * the bundle to and from a JOB_DETAILS XML tree. Each part is handled by its own class's XML
 * constructor and GetXML. Both constructors start with empty parts, so a default instance, or one
 * built from a null element, still writes BID_GROUP, BID_ITEM and CHANGE_ORDER elements; only the
 * segments are left out when the list is empty.
 */
using System;
using Microsoft.VisualBasic;
using System.Collections;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace welvaLix.Common.RDX {

    [Guid("EE20BA9F-2F6A-46e8-B592-CABD7BE21EA3")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComClass(JobDetails.ClassId, JobDetails.InterfaceId, JobDetails.EventsId)]
    [Serializable]
    public class JobDetails : JobDetails._JobDetails
    {
        #region "COM GUIDs"
        public const string ClassId = "EE20BA9F-2F6A-46e8-B592-CABD7BE21EA3";
        public const string InterfaceId = "10F53897-3124-4417-8529-73DFAF678E37";
        public const string EventsId = "EC9B0C16-7ED2-417c-BEE7-62527131CFD5";
        #endregion
        #region "Properties"

        public List<JobSegment> Segments {
            get { return m_Segments; }
            set { m_Segments = value; }
        }
        public JobBidGroup BidGroup {
            get { return m_BidGroup; }
            set { m_BidGroup = value; }
        }
        public JobBidItem BidItem {
            get { return m_BidItem; }
            set { m_BidItem = value; }
        }
        public JobCO ChangeOrder {
            get { return m_ChangeOrder; }
            set { m_ChangeOrder = value; }
        }
        #endregion

        #region Variables
        private List<JobSegment> m_Segments;
        private JobBidGroup m_BidGroup;
        private JobBidItem m_BidItem;
        private JobCO m_ChangeOrder;
        #endregion

        #region "Constructors"
        /// <summary>
        /// Every part is non-null after construction, so callers can use the properties without
        /// checks unless they assign null themselves.
        /// </summary>
        public JobDetails() : base()
        {
            m_Segments = new List<JobSegment>();
            m_BidGroup = new JobBidGroup();
            m_BidItem = new JobBidItem();
            m_ChangeOrder = new JobCO();
            object self = this;
            Common.Init(ref self);
        }
        public JobDetails(XElement XElem) : base() {
            IEnumerator<XElement> enumChildren = null;
            XElement x;
            m_Segments = new List<JobSegment>();
            m_BidGroup = new JobBidGroup();
            m_BidItem = new JobBidItem();
            m_ChangeOrder = new JobCO();

            object self = this;
            Common.Init(ref self);

            // A null element keeps the empty defaults built above instead of throwing on the reads
            // below.
            if (XElem == null) return;
            m_Segments = new List<JobSegment>();
            try {
                // Each child of JOB_SEGMENTS becomes a JobSegment in document order; a missing
                // JOB_SEGMENTS leaves the list empty.
                enumChildren = XElem.Elements(XName.Get("JOB_SEGMENTS", "")).Elements().GetEnumerator();
                while (enumChildren.MoveNext()) {
                    x = enumChildren.Current;
                    m_Segments.Add(new JobSegment(x));
                }
            } finally {
                if (enumChildren != null) enumChildren.Dispose();
            }

            // If a tag appears more than once, Element takes only the first; if it is absent, the
            // empty default built above is kept.
            if (XElem.Elements(XName.Get("BID_GROUP", "")).Count() > 0)
                m_BidGroup = new JobBidGroup(XElem.Element(XName.Get("BID_GROUP", "")));
            if (XElem.Elements(XName.Get("BID_ITEM", "")).Count() > 0)
                m_BidItem = new JobBidItem(XElem.Element(XName.Get("BID_ITEM", "")));
            if (XElem.Elements(XName.Get("CHANGE_ORDER", "")).Count() > 0)
                m_ChangeOrder = new JobCO(XElem.Element(XName.Get("CHANGE_ORDER", "")));
        }
        #endregion
        #region "Functions"
        public XElement GetXML() {
            XElement xDtl = new XElement(XName.Get("JOB_DETAILS", ""));
            // Null results from the helpers add nothing, so the output order is JOB_SEGMENTS,
            // BID_GROUP, BID_ITEM, CHANGE_ORDER, with any null part simply missing; a default
            // instance writes only the last three.
            xDtl.Add(GetSegXML());
            xDtl.Add(GetBidGroupXML());
            xDtl.Add(GetBidItemXML());
            xDtl.Add(GetCOXML());
            return xDtl;
        }
        private XElement GetSegXML() {
            if (m_Segments == null || m_Segments.Count == 0) return null;
            XElement x = new XElement(XName.Get("JOB_SEGMENTS", ""));
            x.Add(from Seg in m_Segments select Seg.GetXML());
            return x;
        }
        private XElement GetBidGroupXML() {
            // Null is possible here only after a caller sets BidGroup to null, since the
            // constructors never leave it null; the same holds for the two helpers below.
            if (m_BidGroup == null) return null;
            return m_BidGroup.GetXML();
        }
        private XElement GetBidItemXML() {
            if (m_BidItem == null) return null;
            return m_BidItem.GetXML();
        }
        private XElement GetCOXML() {
            if (m_ChangeOrder == null) return null;
            return m_ChangeOrder.GetXML();
        }

        [ComVisible(true), Guid("10F53897-3124-4417-8529-73DFAF678E37")]
        public interface _JobDetails
        {
            [DispId(1)]
            List<JobSegment> Segments { get; set; }
            [DispId(2)]
            JobBidGroup BidGroup { get; set; }
            [DispId(3)]
            JobBidItem BidItem { get; set; }
            [DispId(4)]
            JobCO ChangeOrder { get; set; }
            [DispId(5)]
            XElement GetXML();
        }
        #endregion
    }
}
