/*
 * Holds one numbered tag-text message that is exposed to COM through _TagTextMsg. It is read from
 * an XElement's SeqNo and Message values and written back as a TAG_TEXT_MESSAGE element with the
 * same names.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using Microsoft.VisualBasic;
using welvaLix.Common.RDX;

namespace welvaLix.Common.RDX
{
    [ClassInterface(ClassInterfaceType.None), ComClass(TagTextMsg.ClassId, TagTextMsg.InterfaceId, TagTextMsg.EventsId), Guid("EEB01A95-C0EF-47e8-AA43-529A92AAC297")]
    [Serializable()]
    public class TagTextMsg : TagTextMsg._TagTextMsg
    {
        public const string ClassId = "EEB01A95-C0EF-47e8-AA43-529A92AAC297";
        public const string InterfaceId = "676214A7-17AA-4a0c-BAE6-0906D6D356FC";
        public const string EventsId = "681E8F8A-CFE2-4df9-A677-56065DF43BD5";

        private Int32? m_SeqNo;
        private String m_Msg;
        /// <summary>
        /// Both constructors pass the instance to Common.Init first, so whatever setup it performs
        /// happens before any field is read.
        /// </summary>
        public TagTextMsg()
        {
            object argXrdxObject = this;
            Common.Init(ref argXrdxObject);
        }
        public TagTextMsg(XElement XElem)
        {
            object argXrdxObject = this;
            Common.Init(ref argXrdxObject);
            m_SeqNo = Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(Common.GetValue(XElem, "SeqNo"));
            m_Msg = Common.GetValue(XElem, "Message");
        }
        /// <summary>
        /// Reading SeqNo throws while m_SeqNo is null, as it is after the parameterless
        /// constructor. In that state GetXML writes an empty SeqNo element instead of throwing.
        /// </summary>
        public Int32 SeqNo
        {
            get { return (Int32)m_SeqNo; }
            set { this.m_SeqNo = value; }
        }
        public String Msg
        {
            get { return m_Msg; }
            set { this.m_Msg = value; }
        }

        public XElement GetXML()
        {
            XElement Value = new XElement("TAG_TEXT_MESSAGE",
                new XElement("SeqNo", m_SeqNo),
                new XElement("Message", m_Msg)
                    );
            return Value;
        }

        [Guid(TagTextMsg.InterfaceId), ComVisible(true)]
        public interface _TagTextMsg
        {
            [DispId(1)]
            Int32 SeqNo { get; set; }
            [DispId(2)]
            String Msg { get; set; }
            [DispId(3)]
            XElement GetXML();
        }
    }
}
