/*
 * Models a job's bid structure as three COM-visible, serializable classes that convert to and from
 * LINQ to XML trees: a bid group holds bid items, a bid item holds bill-to and ship-to addresses
 * plus change orders, and a change order can point to one bid item. Each XML constructor reads
 * child values through Common.GetValue and builds nested objects from the matching container
 * element. Each GetXML writes the same tag names, so a tree that is read in can be written back
 * out. Empty collections and a null bid item are left out of the output, because adding null to an
 * XElement adds nothing.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Collections;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace welvaLix.Common.RDX {
    /// <summary>
    /// The Guid here and ClassId below hold the same value, as do the nested interface's Guid and
    /// InterfaceId, so a change to one must be made to its partner as well.
    /// </summary>
    [Guid("34C980AC-18BA-4c74-B6C3-8A61932E655A")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComClass(JobBidGroup.ClassId, JobBidGroup.InterfaceId, JobBidGroup.EventsId)]
    [Serializable]
    public class JobBidGroup : JobBidGroup._JobBidGroup
    {
        #region "COM GUIDs"
        public const string ClassId = "34C980AC-18BA-4c74-B6C3-8A61932E655A";
        public const string InterfaceId = "3B923024-52F7-4147-B526-A407AA7B1F9E";
        public const string EventsId = "E8E5720C-5274-4722-AA20-6C2E101A1961";

        #endregion

        #region "Variables"
        private string m_BidGroupID;
        private string m_BidGroupDesc;
        /// <summary>
        /// Both constructors set this to an empty list, but the property setter can replace it with
        /// null, and GetBidItemXML accepts that.
        /// </summary>
        private List<JobBidItem> m_BidItems;
        #endregion

        #region "Properties"
        public string BidGroupID {
            get { return m_BidGroupID; }
            set { m_BidGroupID = value; }
        }
        public string BidGroupDesc {
            get { return m_BidGroupDesc; }
            set { m_BidGroupDesc = value; }
        }
        public List<JobBidItem> BidItems {
            get { return m_BidItems; }
            set { m_BidItems = value; }
        }
        #endregion

        #region "Constructors"
        /// <summary>
        /// Creates the item list first, so callers can Add to BidItems on a new group without a
        /// null check.
        /// </summary>
        public JobBidGroup() : base()
        {
            this.m_BidItems = new List<JobBidItem>();

            object self = this;
            // self is a boxed reference to this instance passed by ref; if Init assigns a
            // different object to it, this instance is not replaced.
            Common.Init(ref self);
        }
        public JobBidGroup(XElement XElem) : base() {
            IEnumerator<XElement> enumChildren = null;
            XElement x;
            this.m_BidItems = new List<JobBidItem>();

            object self = this;
            Common.Init(ref self);

            // These child tag names are the same ones GetXML writes, which keeps the round trip
            // symmetric.
            this.m_BidGroupID = Common.GetValue(XElem, "BidGroupID");
            this.m_BidGroupDesc = Common.GetValue(XElem, "BidGroupDesc");

            this.m_BidItems = new List<JobBidItem>();
            try {
                // Every child of every BID_ITEMS element becomes a JobBidItem, whatever its tag
                // name. For example, one BID_ITEMS with two BID_ITEM children gives a list of two.
                // When BID_ITEMS is missing, the enumerator yields nothing and the list stays
                // empty.
                enumChildren = XElem.Elements(XName.Get("BID_ITEMS", "")).Elements().GetEnumerator();
                while (enumChildren.MoveNext()) {
                    x = enumChildren.Current;
                    this.m_BidItems.Add(new JobBidItem(x));
                }
            } finally {
                // Disposes the enumerator even if a JobBidItem constructor throws partway through;
                // the exception still escapes this constructor.
                if (enumChildren != null) enumChildren.Dispose();
            }
        }
        #endregion

        #region "Functions"
        public XElement GetXML() {
            XElement xBid = new XElement(XName.Get("BID_GROUP",""));
            // A null ID or description still produces an element, just one with no content.
            xBid.Add(new XElement(XName.Get("BidGroupID",""), m_BidGroupID));
            xBid.Add(new XElement(XName.Get("BidGroupDesc", ""), m_BidGroupDesc));
            // GetBidItemXML returns null for an empty list, and adding null adds nothing, so an
            // empty group has no BID_ITEMS element; reading that back gives an empty list again.
            xBid.Add(GetBidItemXML());
            return xBid;
        }
        private XElement GetBidItemXML() {
            if (m_BidItems == null || m_BidItems.Count == 0) return null;
            XElement x = new XElement(XName.Get("BID_ITEMS", ""));
            // The query is enumerated when it is added, so each item's GetXML runs in list order
            // and the BID_ITEM elements keep that order.
            x.Add(from itm in m_BidItems select itm.GetXML());
            return x;
        }

        /// <summary>
        /// The COM dispatch interface; late-bound callers reach members by these DispId values, so
        /// renumbering them changes what existing callers invoke.
        /// </summary>
        [ComVisible(true), Guid("3B923024-52F7-4147-B526-A407AA7B1F9E")]
        public interface _JobBidGroup
        {
            [DispId(1)]
            string BidGroupID { get; set; }
            [DispId(2)]
            string BidGroupDesc { get; set; }
            [DispId(3)]
            List<JobBidItem> BidItems { get; set; }
            [DispId(4)]
            XElement GetXML();
        }
        #endregion
    }

    [Guid("780FC111-5F81-4468-BDFD-56C4D0CBEE61")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComClass(JobBidItem.ClassId, JobBidItem.InterfaceId, JobBidItem.EventsId)]
    [Serializable]
    public class JobBidItem : JobBidItem._JobBidItem
    {
        #region "COM GUIDs"
        public const string ClassId = "780FC111-5F81-4468-BDFD-56C4D0CBEE61";
        public const string InterfaceId = "1B19959D-4BFC-4014-AB39-73A0E25FFFE2";
        public const string EventsId = "A37A635A-CC1D-4b7a-841D-8B2BB9228638";

        #endregion

        #region "Variables"
        private string m_BidItemID;
        private string m_BidItemDesc;
        private string m_BidItemStatID;
        /// <summary>
        /// Every constructor creates both addresses, and GetXML calls their GetXML without a null
        /// check, so setting either property to null makes GetXML throw NullReferenceException.
        /// </summary>
        private Address m_BillToAddr;
        private Address m_ShipToAddr;
        private List<JobCO> m_ChangeOrders;
        #endregion

        #region "Properties"
        public string BidItemID {
            get { return m_BidItemID; }
            set { m_BidItemID = value; }
        }
        public string BidItemDesc {
            get { return m_BidItemDesc; }
            set { m_BidItemDesc = value; }
        }
        public string BidItemStatID {
            get { return m_BidItemStatID; }
            set { m_BidItemStatID = value; }
        }
        public Address BillToAddr {
            get { return m_BillToAddr; }
            set { m_BillToAddr = value; }
        }
        public Address ShipToAddr {
            get { return m_ShipToAddr; }
            set { m_ShipToAddr = value; }
        }
        public List<JobCO> ChangeOrders {
            get { return m_ChangeOrders; }
            set { m_ChangeOrders = value; }
        }
        #endregion

        #region "Constructors"
        public JobBidItem() : base()
        {
            this.m_BillToAddr = new Address();
            this.m_ShipToAddr = new Address();
            this.m_ChangeOrders = new List<JobCO>();
            object self = this;
            Common.Init(ref self);
        }
        /// <summary>
        /// Unlike JobDetails, this has no null check on XElem; with a null argument, the Element
        /// calls below throw NullReferenceException if GetValue has not already failed.
        /// </summary>
        public JobBidItem(XElement XElem) : base() {
            IEnumerator<XElement> enumChildren = null;
            XElement x;
            this.m_BillToAddr = new Address();
            this.m_ShipToAddr = new Address();
            this.m_ChangeOrders = new List<JobCO>();

            object self = this;
            Common.Init(ref self);

            this.m_BidItemID = Common.GetValue(XElem, "BidItemID");
            this.m_BidItemDesc = Common.GetValue(XElem, "BidItemDesc");
            this.m_BidItemStatID = Common.GetValue(XElem, "BidItemStatID");
            // Element returns null when the address tag is missing, and that null is what Address
            // receives; the addresses created above are replaced either way.
            this.m_BillToAddr = new Address(XElem.Element(XName.Get("BILL_TO_ADDRESS", "")));
            this.m_ShipToAddr = new Address(XElem.Element(XName.Get("SHIP_TO_ADDRESS", "")));

            this.m_ChangeOrders = new List<JobCO>();
            try {
                // Same pattern as the bid group: every child of CHANGE_ORDERS becomes a JobCO, and
                // each JobCO built this way has a null BidItem because its constructor does not
                // read one.
                enumChildren = XElem.Elements(XName.Get("CHANGE_ORDERS", "")).Elements().GetEnumerator();
                while (enumChildren.MoveNext()) {
                    x = enumChildren.Current;
                    m_ChangeOrders.Add(new JobCO(x));
                }
            } finally {
                if (enumChildren != null) enumChildren.Dispose();
            }
        }
        #endregion

        #region "Functions"
        public XElement GetXML() {
            XElement xBid = new XElement(XName.Get("BID_ITEM", ""));
            xBid.Add(new XElement(XName.Get("BidItemID", ""), m_BidItemID));
            xBid.Add(new XElement(XName.Get("BidItemDesc", ""), m_BidItemDesc));
            xBid.Add(new XElement(XName.Get("BidItemStatID", ""), m_BidItemStatID));
            // These tag names are the ones the XML constructor looks up, so addresses survive a
            // write and read.
            xBid.Add(m_BillToAddr.GetXML("BILL_TO_ADDRESS"));
            xBid.Add(m_ShipToAddr.GetXML("SHIP_TO_ADDRESS"));
            // Left out when there are no change orders.
            xBid.Add(GetCOXML());
            return xBid;
        }
        private XElement GetCOXML() {
            if (m_ChangeOrders == null || m_ChangeOrders.Count == 0) return null;
            XElement x = new XElement(XName.Get("CHANGE_ORDERS", ""));
            x.Add(from CO in m_ChangeOrders select CO.GetXML());
            return x;
        }

        [ComVisible(true), Guid("1B19959D-4BFC-4014-AB39-73A0E25FFFE2")]
        public interface _JobBidItem
        {
            [DispId(1)]
            string BidItemID { get; set; }
            [DispId(2)]
            string BidItemDesc { get; set; }
            [DispId(3)]
            string BidItemStatID { get; set; }
            [DispId(4)]
            Address BillToAddr { get; set; }
            [DispId(5)]
            Address ShipToAddr { get; set; }
            [DispId(6)]
            List<JobCO> ChangeOrders { get; set; }
            [DispId(7)]
            XElement GetXML();
        }
        #endregion
    }

    [Guid("1E7169FC-1899-4d9f-BF9F-336545BBC5BF")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComClass(JobCO.ClassId, JobCO.InterfaceId, JobCO.EventsId)]
    [Serializable]
    public class JobCO : JobCO._JobCO
    {
        #region "COM GUIDs"
        public const string ClassId = "1E7169FC-1899-4d9f-BF9F-336545BBC5BF";
        public const string InterfaceId = "CCD9E75B-8C50-424c-98BA-752CD9F253F5";
        public const string EventsId = "45B95BF3-ADC7-467c-B9D1-CC04DF03EE0B";

        #endregion
        #region "Variables"
        private string m_COID;
        private DateTime m_CODate;
        private string m_CODesc;
        private string m_CONo;
        private string m_Comment;
        private string m_CustCONo;
        private string m_BillType;
        private DateTime m_BillDate;
        private DateTime m_ApproveDate;
        private string m_ApproveIni;
        /// <summary>
        /// Null after either constructor and set only through the property, so a nested BID_ITEM is
        /// written only when a caller assigns one.
        /// </summary>
        private JobBidItem m_BidItem;
        #endregion

        #region "Properties"
        public string COID {
            get { return m_COID; }
            set { m_COID = value; }
        }
        public DateTime CODate {
            get { return m_CODate; }
            set { m_CODate = value; }
        }
        public string CODesc {
            get { return m_CODesc; }
            set { m_CODesc = value; }
        }
        public string CONo
        {
            get { return m_CONo; }
            set { m_CONo = value; }
        }
        public string Comment
        {
            get { return m_Comment; }
            set { m_Comment = value; }
        }
        public string CustCONo
        {
            get { return m_CustCONo; }
            set { m_CustCONo = value; }
        }
        public string BillType
        {
            get { return m_BillType; }
            set { m_BillType = value; }
        }
        public DateTime BillDate
        {
            get { return m_BillDate; }
            set { m_BillDate = value; }
        }
        public DateTime ApproveDate
        {
            get { return m_ApproveDate; }
            set { m_ApproveDate = value; }
        }
        public string ApproveIni
        {
            get { return m_ApproveIni; }
            set { m_ApproveIni = value; }
        }
        public JobBidItem BidItem {
            get { return m_BidItem; }
            set { m_BidItem = value; }
        }
        #endregion

        #region "Public Methods"
        public JobCO() : base()
        {
            // The three date fields keep DateTime's default value until they are assigned.
            m_BidItem = null;
            object self = this;
            Common.Init(ref self);
        }
        public JobCO(XElement XElem) : base() {
            this.m_BidItem = null;
            object self = this;
            Common.Init(ref self);
            m_COID = Common.GetValue(XElem, "ChangeOrderID");
            // Conversions.ToDate parses the text with Visual Basic date rules and throws
            // InvalidCastException for text it cannot read as a date, which stops the whole
            // construction.
            m_CODate = Conversions.ToDate((object)Common.GetValue(XElem, "CODate"));
            m_CODesc = Common.GetValue(XElem, "CODesc");
            m_CONo = Common.GetValue(XElem, "CONumber");
            m_Comment = Common.GetValue(XElem, "Comment");
            m_CustCONo = Common.GetValue(XElem, "CustomerCONumber");
            m_BillType = Common.GetValue(XElem, "BillType");
            // BillDate and ApproveDate go through the same conversion, so malformed text in any of
            // the three date tags fails the same way.
            m_BillDate = Conversions.ToDate((object)Common.GetValue(XElem, "BillDate"));
            m_ApproveDate = Conversions.ToDate((object)Common.GetValue(XElem, "ApproveDate"));
            m_ApproveIni = Common.GetValue(XElem, "ApproveInitials");
        }
        #endregion
        #region "Private Functions"
        public XElement GetXML() {
            XElement xCO = new XElement(XName.Get("CHANGE_ORDER", ""));
            xCO.Add(new XElement(XName.Get("ChangeOrderID", ""), m_COID));
            // Dates are written through Utilities.FormatDateForXML and read back with
            // Conversions.ToDate, so for a round trip the two must agree on a format that parses.
            xCO.Add(new XElement(XName.Get("CODate", ""), Utilities.FormatDateForXML(m_CODate)));
            xCO.Add(new XElement(XName.Get("CODesc", ""), m_CODesc));
            xCO.Add(new XElement(XName.Get("CONumber", ""), m_CONo));
            xCO.Add(new XElement(XName.Get("Comment", ""), m_Comment));
            xCO.Add(new XElement(XName.Get("CustomerCONumber", ""), m_CustCONo));
            xCO.Add(new XElement(XName.Get("BillType", ""), m_BillType));
            xCO.Add(new XElement(XName.Get("BillDate", ""), Utilities.FormatDateForXML(m_BillDate)));
            xCO.Add(new XElement(XName.Get("ApproveDate", ""), Utilities.FormatDateForXML(m_ApproveDate)));
            xCO.Add(new XElement(XName.Get("ApproveInitials", ""), m_ApproveIni));
            // The linked item's change orders are written too, so the links must not form a cycle
            // back to the same bid item, or this recursion does not end.
            xCO.Add(ExportBidItem());
            return xCO;
        }
        private XElement ExportBidItem() {
            if (m_BidItem == null) return null;
            return m_BidItem.GetXML();
        }

        [ComVisible(true), Guid("CCD9E75B-8C50-424c-98BA-752CD9F253F5")]
        public interface _JobCO
        {
            [DispId(1)]
            string COID { get; set; }
            [DispId(2)]
            DateTime CODate { get; set; }
            [DispId(3)]
            string CODesc { get; set; }
            [DispId(4)]
            string CONo { get; set; }
            [DispId(5)]
            string Comment { get; set; }
            [DispId(6)]
            string CustCONo { get; set; }
            [DispId(7)]
            string BillType { get; set; }
            [DispId(8)]
            DateTime BillDate { get; set; }
            [DispId(9)]
            DateTime ApproveDate { get; set; }
            [DispId(10)]
            string ApproveIni { get; set; }
            [DispId(11)]
            JobBidItem BidItem { get; set; }
            [DispId(12)]
            XElement GetXML();
        }
        #endregion
    }

}
