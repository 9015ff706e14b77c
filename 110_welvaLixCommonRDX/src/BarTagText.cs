/*
 * Holds one bar-tag text record (drawing description, ID, reference, internal control code, three
 * short flags, a line number and a list of TagTextMsg) and exposes it to COM through the
 * _BarTagText dispatch interface. It can be built empty or read from a BAR_TAG_TEXT-style
 * XElement, and GetXML writes the same child element names back. The XML constructor and GetXML
 * must stay in step, because each element name maps to one field in both directions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace welvaLix.Common.RDX
{
    [Guid("6AA1F9B0-D7E2-4fa2-A981-FF3BA4018928")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComClass(BarTagText.ClassId, BarTagText.InterfaceId, BarTagText.EventsId)]
    [Serializable()]
    public class BarTagText : BarTagText._BarTagText
    {
        /// <summary>
        /// Must match the Guid attribute on the class, as InterfaceId must match the Guid on
        /// _BarTagText, so COM registration stays consistent.
        /// </summary>
        public const string ClassId = "6AA1F9B0-D7E2-4fa2-A981-FF3BA4018928";
        public const string InterfaceId = "3918FC72-4BBF-4abe-BB3B-0DCE81587603";
        public const string EventsId = "2B1CB507-126E-41cb-B3A0-DD45F9CB9061";

        private string m_DwgDesc;
        private string m_DwgID;
        private string m_DwgRef;
        private string m_InternalCtrlCode;
        /// <summary>
        /// Nullable backing fields stay null after the parameterless constructor until a setter or
        /// the XML constructor assigns them.
        /// </summary>
        private short? m_SepItemTags;
        private short? m_SepMBTags;
        private short? m_AutoMsg;
        private int? m_LineNum;
        private List<TagTextMsg> m_TagTextMsgs;

        [ComVisibleAttribute(true)]
        [Guid("3918FC72-4BBF-4abe-BB3B-0DCE81587603")]
        public interface _BarTagText
        {
            /// <summary>
            /// DispIds identify members for late-bound COM callers, so renumbering them breaks
            /// existing clients.
            /// </summary>
            [DispId(1)]
            string DwgDesc { [DispId(1)] get; [DispId(1)] set; }
            [DispId(2)]
            string DwgID { [DispId(2)] get; [DispId(2)] set; }
            [DispId(3)]
            string DwgRef { [DispId(3)] get; [DispId(3)] set; }
            [DispId(4)]
            string InternalCtrlCode { [DispId(4)] get; [DispId(4)] set; }
            [DispId(5)]
            short SepItemTags { [DispId(5)] get; [DispId(5)] set; }
            [DispId(6)]
            short SepMBTags { [DispId(6)] get; [DispId(6)] set; }
            [DispId(7)]
            short AutoMsg { [DispId(7)] get; [DispId(7)] set; }
            [DispId(8)]
            int LineNum { [DispId(8)] get; [DispId(8)] set; }
            [DispId(9)]
            List<TagTextMsg> TagTextMsgs { [DispId(9)] get; [DispId(9)] set; }
            [DispId(10)]
            XElement GetXML();
        }

        public BarTagText()
        {
            m_TagTextMsgs = new List<TagTextMsg>();
            // A ref parameter of type object needs an object variable, so this is passed through a
            // local rather than as this directly.
            object Self = this;
            Common.Init(ref Self);
        }

        public BarTagText(XElement XElem)
        {
            m_TagTextMsgs = new List<TagTextMsg>();

            object Self = this;
            Common.Init(ref Self);

            // Values are converted with Visual Basic conversion rules, so text that cannot be
            // converted throws here and the object is never built.
            m_LineNum = Conversions.ToInteger(Common.GetValue(XElem, "LineNum"));
            m_DwgDesc = Common.GetValue(XElem, "Description");
            // Element names differ from the property names: Drawing feeds DwgID and Reference
            // feeds DwgRef, mirroring GetXML.
            m_DwgID = Common.GetValue(XElem, "Drawing");
            m_DwgRef = Common.GetValue(XElem, "Reference");
            m_InternalCtrlCode = Common.GetValue(XElem, "InternalControlCode");
            m_SepItemTags = Conversions.ToShort(Common.GetValue(XElem, "SeparateItemBundles"));
            m_SepMBTags = Conversions.ToShort(Common.GetValue(XElem, "SeparateMasterBundles"));
            m_AutoMsg = Conversions.ToShort(Common.GetValue(XElem, "AutomaticBarListMessage"));

            m_TagTextMsgs = new List<TagTextMsg>();
            // Elements() on the sequence yields the children of every TAG_TEXT_MESSAGES element in
            // document order, and each child becomes one TagTextMsg; with no such element the list
            // stays empty.
            foreach (var Elem in XElem.Elements(XName.Get("TAG_TEXT_MESSAGES", "")).Elements())
                m_TagTextMsgs.Add(new TagTextMsg(Elem));
        }

        public string DwgDesc
        {
            get { return m_DwgDesc; }
            set { m_DwgDesc = value; }
        }

        public string DwgID
        {
            get { return m_DwgID; }
            set { m_DwgID = value; }
        }

        public string DwgRef
        {
            get { return m_DwgRef; }
            set { m_DwgRef = value; }
        }

        public string InternalCtrlCode
        {
            get { return m_InternalCtrlCode; }
            set { m_InternalCtrlCode = value; }
        }

        public short SepItemTags
        {
            // The cast throws InvalidOperationException if the field is still null, for example on
            // an instance made with the parameterless constructor and never assigned.
            get { return (short)m_SepItemTags; }
            set { m_SepItemTags = value; }
        }

        public short SepMBTags
        {
            get { return (short)m_SepMBTags; }
            set { m_SepMBTags = value; }
        }

        public short AutoMsg
        {
            get { return (short)m_AutoMsg; }
            set { m_AutoMsg = value; }
        }

        public int LineNum
        {
            get { return (int)m_LineNum; }
            set { m_LineNum = value; }
        }

        public List<TagTextMsg> TagTextMsgs
        {
            get { return m_TagTextMsgs; }
            set { m_TagTextMsgs = value; }
        }

        public XElement GetXML()
        {
            var Elem = new XElement(XName.Get("BAR_TAG_TEXT", ""));

            // A null nullable field becomes null content, which XElement ignores, so it is written
            // as an empty element such as LineNum with no text.
            Elem.Add(new XElement(XName.Get("LineNum", ""), m_LineNum));
            Elem.Add(new XElement(XName.Get("Description", ""), m_DwgDesc));
            Elem.Add(new XElement(XName.Get("Drawing", ""), m_DwgID));
            Elem.Add(new XElement(XName.Get("Reference", ""), m_DwgRef));
            Elem.Add(new XElement(XName.Get("InternalControlCode", ""), m_InternalCtrlCode));
            Elem.Add(new XElement(XName.Get("SeparateItemBundles", ""), m_SepItemTags));
            Elem.Add(new XElement(XName.Get("SeparateMasterBundles", ""), m_SepMBTags));
            Elem.Add(new XElement(XName.Get("AutomaticBarListMessage", ""), m_AutoMsg));
            // Adding null is ignored by XElement, so an empty or null message list produces no
            // TAG_TEXT_MESSAGES element at all.
            Elem.Add(GetTagTextXML());

            return Elem;
        }

        private XElement GetTagTextXML()
        {
            if (m_TagTextMsgs == null || m_TagTextMsgs.Count == 0) return null;

            var Elem = new XElement(XName.Get("TAG_TEXT_MESSAGES", ""));
            // Add enumerates the Select at once, so each message's GetXML runs here and its
            // element is appended in list order.
            Elem.Add(m_TagTextMsgs.Select(Message => Message.GetXML()));
            return Elem;
        }
    }
}
