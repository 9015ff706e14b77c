/*
 * Represents one sub-segment of a job, holding an ID and a costing value, and maps it to and from
 * a JOB_SUBSEGMENT XML element using the SubSegmentID and SubSegmentCosting child names.
 * JobSegment builds these objects from the children of its JOB_SUBSEGMENTS element and calls
 * GetXML when serialising, so renaming an element here breaks that round trip. The nested
 * interface fixes the COM dispatch IDs of the three exposed members.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace welvaLix.Common.RDX
{
    [Serializable]
    [Guid("FE0F7B2B-312A-4140-880A-3C3F0B8EB6FF")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComClass("FE0F7B2B-312A-4140-880A-3C3F0B8EB6FF", "ED3021A9-7D47-48fa-8B67-1CF983FC87F2",
        "C3C5025E-E24F-4304-B980-BAB952DD62BB")]
    public class JobSubSegment : JobSubSegment._JobSubSegment
    {
        public const string ClassId = "FE0F7B2B-312A-4140-880A-3C3F0B8EB6FF";
        public const string InterfaceId = "ED3021A9-7D47-48fa-8B67-1CF983FC87F2";
        public const string EventsId = "C3C5025E-E24F-4304-B980-BAB952DD62BB";

        string m_SubSegID;
        /// <summary>
        /// Left null by the parameterless constructor; the getter below throws
        /// InvalidOperationException until a value is set.
        /// </summary>
        short? m_SubSegCosting;

        [ComVisible(true)]
        [Guid("ED3021A9-7D47-48fa-8B67-1CF983FC87F2")]
        public interface _JobSubSegment
        {
            [DispId(1)]
            string SubSegID { [DispId(1)] get; [DispId(1)] set; }

            [DispId(2)]
            short SubSegCosting { [DispId(2)] get; [DispId(2)] set; }

            [DispId(3)]
            XElement GetXML();
        }

        public JobSubSegment()
        {
            object Obj = this;
            Common.Init(ref Obj);
        }

        public JobSubSegment(XElement XElem)
        {
            object Obj = this;
            Common.Init(ref Obj);

            m_SubSegID = Common.GetValue(XElem, "SubSegmentID");
            m_SubSegCosting = Conversions.ToShort(Common.GetValue(XElem, "SubSegmentCosting"));
        }

        public string SubSegID
        {
            get { return m_SubSegID; }
            set { m_SubSegID = value; }
        }

        public short SubSegCosting
        {
            get { return (short)m_SubSegCosting; }
            set { m_SubSegCosting = value; }
        }

        public XElement GetXML()
        {
            var XSubSeg = new XElement("JOB_SUBSEGMENT");

            XSubSeg.Add(new XElement("SubSegmentID", m_SubSegID));
            // A null costing is written as an empty SubSegmentCosting element rather than being
            // left out.
            XSubSeg.Add(new XElement("SubSegmentCosting", m_SubSegCosting));

            return XSubSeg;
        }
    }
}
