/*
 * Holds one job segment (its ID, costing value, property ID, an optional key and a list of
 * sub-segments) and converts it to and from XML. The XElement constructor reads the SegmentID,
 * SegmentCosting and SegmentPropertyID children, and turns each child under JOB_SUBSEGMENTS into a
 * JobSubSegment. GetXML writes the same names back inside JOB_SEGMENT and hands each sub-segment
 * to that sub-segment's own GetXML. AddSubSegment grows the list but rejects items that
 * Utilities.IsEqual matches.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Runtime.InteropServices;
using System.Linq;
using System.Xml.Linq;
using System.Collections.Generic;

namespace welvaLix.Common.RDX
{
    /// <summary>
    /// COM callers reach this class only through _JobSegment, because ClassInterfaceType.None
    /// suppresses an automatic class interface.
    /// </summary>
    [Serializable]
    [Guid("8896E37F-069F-4588-9F76-3771E4908000")]
    [ComClass("8896E37F-069F-4588-9F76-3771E4908000", "DFAF989D-6FEB-4289-BC51-CB20E4F450A1", 
        "55473BFF-0FENLERIO-4ebc-B830-A5E80C6A6212")]
    [ClassInterface(ClassInterfaceType.None)]
    public class JobSegment : JobSegment._JobSegment
    {
        public const string ClassId = "8896E37F-069F-4588-9F76-3771E4908000";
        public const string InterfaceId = "DFAF989D-6FEB-4289-BC51-CB20E4F450A1";
        public const string EventsId = "55473BFF-0FENLERIO-4ebc-B830-A5E80C6A6212";

        private int? _SegKey;
        string m_SegID;
        short? m_SegCosting;
        string m_SegPropID;
        List<JobSubSegment> m_SubSegments;

        [ComVisible(true)]
        [Guid("DFAF989D-6FEB-4289-BC51-CB20E4F450A1")]
        public interface _JobSegment
        {
            /// <summary>
            /// Each DispId fixes the dispatch number that late-bound COM callers use, so
            /// renumbering breaks existing clients.
            /// </summary>
            [DispId(1)]
            int SegKey { [DispId(1)] get; [DispId(1)] set; }

            [DispId(2)]
            string SegID { [DispId(2)] get; [DispId(2)] set; }

            [DispId(3)]
            short SegCosting { [DispId(3)] get; [DispId(3)] set; }

            [DispId(4)]
            string SegPropID { [DispId(4)] get; [DispId(4)] set; }

            [DispId(5)]
            List<JobSubSegment> SubSegments { [DispId(5)] get; [DispId(5)] set; }

            [DispId(6)]
            XElement GetXML();

            [DispId(7)]
            bool AddSubSegment(JobSubSegment Obj);
        }

        public JobSegment()
        {
            m_SubSegments = new List<JobSubSegment>();
            object Obj = this;
            Common.Init(ref Obj);
        }

        /// <summary>
        /// No key is read from the XML, so SegKey stays unset after this constructor.
        /// </summary>
        public JobSegment(XElement XElem)
        {
            m_SubSegments = new List<JobSubSegment>();
            object Obj = this;
            Common.Init(ref Obj);

            m_SegID = Common.GetValue(XElem, "SegmentID");
            // Conversions.ToShort parses the text, so a value that is not numeric or does not fit
            // a short makes the whole construction fail.
            m_SegCosting = Conversions.ToShort(Common.GetValue(XElem, "SegmentCosting"));
            m_SegPropID = Common.GetValue(XElem, "SegmentPropertyID");

            m_SubSegments = new List<JobSubSegment>();
            foreach (var loopVar in XElem.Elements("JOB_SUBSEGMENTS").Elements())
            {
                var Elem = loopVar;
                m_SubSegments.Add(new JobSubSegment(Elem));
            }
        }

        /// <summary>
        /// Casting the nullable backing field throws InvalidOperationException until a value has
        /// been assigned.
        /// </summary>
        public int SegKey
        {
            get { return (int)_SegKey; }
            set { _SegKey = value; }
        }

        public string SegID
        {
            get { return m_SegID; }
            set { m_SegID = value; }
        }

        /// <summary>
        /// Same rule as SegKey: the default constructor leaves the costing null, so reading it
        /// before a set throws.
        /// </summary>
        public short SegCosting
        {
            get { return (short)m_SegCosting; }
            set { m_SegCosting = value; }
        }

        public string SegPropID
        {
            get { return m_SegPropID; }
            set { m_SegPropID = value; }
        }

        public List<JobSubSegment> SubSegments
        {
            get { return m_SubSegments; }
            set { m_SubSegments = value; }
        }

        public XElement GetXML()
        {
            var XSegment = new XElement("JOB_SEGMENT");

            XSegment.Add(new XElement("SegmentID", m_SegID));
            // A null costing yields an empty SegmentCosting element, since XElement ignores null
            // content.
            XSegment.Add(new XElement("SegmentCosting", m_SegCosting));
            XSegment.Add(new XElement("SegmentPropertyID", m_SegPropID));

            // With no sub-segments the helper returns null, which Add ignores, so no
            // JOB_SUBSEGMENTS element is written.
            XSegment.Add(GetSubSegXML());

            return XSegment;
        }

        public bool AddSubSegment(JobSubSegment Obj)
        {
            // An empty list takes the first item straight away and reports it as added.
            if (m_SubSegments.Count == 0)
            {
                m_SubSegments.Add(Obj);
                return true;
            }
            // Any IsEqual hit blocks the add and returns false, leaving the list unchanged.
            var Curr = m_SubSegments.Where(new Func<JobSubSegment, bool>(o => Utilities.IsEqual(o, Obj))).FirstOrDefault();
            if (Curr == null)
            {
                m_SubSegments.Add(Obj);
                return true;
            }
            return false;
        }

        private XElement GetSubSegXML()
        {
            // The null check covers a list replaced with null through the SubSegments setter.
            if (m_SubSegments == null || m_SubSegments.Count == 0)
                return null;

            var XSubSegs = new XElement("JOB_SUBSEGMENTS");
            // Add enumerates the projection at once, so the sub-segments are serialized in list
            // order.
            XSubSegs.Add(SubSegments.Select(SubSeg => SubSeg.GetXML()));
            return XSubSegs;
        }
    }
}
