using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using Microsoft.VisualBasic;
using PlacingNote = welvaLix.Common.RDX.ReceiptNote;

namespace welvaLix.Common.RDX
{
    /// <summary>
    /// Contains all collections of non-bar takeoff items for the takeoff and any Bar takeoff items.
    /// </summary>
    [Serializable, Guid("268C38C7-3816-49d9-96DC-539D8A08BDFB"), ComClass("268C38C7-3816-49d9-96DC-539D8A08BDFB", "79730F93-48C1-4bed-B98B-1099AD7A45D9", "09DB3FD8-5529-437b-9253-380B6D524DB5"), ClassInterface(ClassInterfaceType.None)]
    public class BarTkfDtls: BarTkfDtls._BarTkfDtls
    {
        // Guids
        public const string ClassId = "268C38C7-3816-49d9-96DC-539D8A08BDFB";
        /// <summary>
        /// The constant values must match the ComClass and Guid attributes above. COM clients find
        /// the class and its interfaces by these identifiers, so changing one breaks existing
        /// registrations.
        /// </summary>
        public const string InterfaceId = "79730F93-48C1-4bed-B98B-1099AD7A45D9";
        public const string EventsId = "09DB3FD8-5529-437b-9253-380B6D524DB5";

        // Member Variables
        private List<BarTagText> _MsgGroups = new List<BarTagText>();
        private List<PlacingNote> _PlacingNotes = new List<PlacingNote>();
        private List<BarTkf> _BarItems = new List<BarTkf>();
        private List<MiscItemTkf> _MiscItems = new List<MiscItemTkf>();
        private List<MeshTkf> _FabMeshItems = new List<MeshTkf>();

        // Methods
        /// <summary>
        /// Adds a Fabricated Mesh reference item. Will only add it if it's not already there. Returns a boolean indicating success.
        /// </summary>
        /// <param name="fm">Fabricated Mesh item to be added.</param>
        public bool AddFabMeshItem(MeshTkf fm)
        {
            // If this object is new/blank just add it to the list and return true.
            if (_FabMeshItems.Count == 0)
            {
                // Items are kept in insertion order, and that order is the order GetXML writes
                // them.
                _FabMeshItems.Add(fm);
                return true;
            }

            // Check to see if something's already there.
            int intResult = (from fabMesh in _FabMeshItems
                             where Utilities.IsEqual(fabMesh, fm)
                             select fabMesh).Count();

            // If it is then return false, if not then continue on.
            if (intResult == 0)
            {
                _FabMeshItems.Add(fm);
                return true;
            }

            // A duplicate is reported only through this false; no exception is thrown.
            return false;
        }
        /// <summary>
        /// Adds a Miscellaneous takeoff item if it's not already there. Returns a boolean indicating success.
        /// </summary>
        /// <param name="mi">Miscellaneous takeoff item to be added.</param>
        public bool AddMiscItem(MiscItemTkf mi)
        {
            // If this object is new/blank just add it to the list and return true.
            if (_MiscItems.Count == 0)
            {
                _MiscItems.Add(mi);
                return true;
            }

            // Check to see if something's already there.
            int intResult = (from miscItem in _MiscItems
                             where Utilities.IsEqual(miscItem, mi)
                             select miscItem).Count();
            
            // If it is then return false, if not then continue on.
            if (intResult == 0)
            {
                _MiscItems.Add(mi);
                return true;
            }

            return false;
        }
        /// <summary>
        /// Adds a Bar takeoff item if it's not already there. Returns a boolean indicating success.
        /// </summary>
        /// <param name="bi">Bar takeoff item to be added.</param>
        public bool AddBarItem(BarTkf bi)
        {
            // If this object is new/blank just add it to the list and return true.
            if (_BarItems.Count == 0)
            {
                _BarItems.Add(bi);
                return true;
            }

            // Check to see if something's already there.
            int intResult = (from barItem in _BarItems
                             where Utilities.IsEqual(barItem, bi)
                             select barItem).Count();

            // If it is then return false, if not then continue on.
            if (intResult == 0)
            {
                _BarItems.Add(bi);
                return true;
            }

            return false;
        }
        /// <summary>
        /// Adds a placing note for the takeoff if it's not already there. Returns a boolean indicating success.
        /// </summary>
        /// <param name="pn">Placing note to be added.</param>
        public bool AddPlacingNote(PlacingNote pn)
        {
            // If this object is new/blank just add it to the list and return true.
            if (_PlacingNotes.Count == 0)
            {
                _PlacingNotes.Add(pn);
                return true;
            }

            // Check to see if something's already there.
            int intResult = (from placingNote in _PlacingNotes
                             where Utilities.IsEqual(placingNote, pn)
                             select placingNote).Count();

            // If it is then return false, if not then continue on.
            if (intResult == 0)
            {
                _PlacingNotes.Add(pn);
                return true;
            }

            return false;
        }
        /// <summary>
        /// Adds a message group for rebar itmes if one doesn't already exist. Returns a boolean indicating success.
        /// </summary>
        /// <param name="mg">BarTagText to be added.</param>
        public bool AddMsgGroup(BarTagText mg)
        {
            // If this object is new/blank just add it to the list and return true.
            if (_MsgGroups.Count == 0)
            {
                _MsgGroups.Add(mg);
                return true;
            }

            // Check to see if something's already there.
            int intResult = (from msgGroup in _MsgGroups
                             where Utilities.IsEqual(msgGroup, mg)
                             select msgGroup).Count();

            // If it is then return false, if not then continue on.
            if (intResult == 0)
            {
                _MsgGroups.Add(mg);
                return true;
            }

            return false;
        }

        // Accessors
        /// <summary>
        /// Gets a count of every individual item in this class.
        /// </summary>
        public int Count
        {
            // The sum is checked, so if the five counts together exceed int.MaxValue, reading this
            // throws OverflowException rather than wrapping to a negative number. For example, 3
            // groups, 2 notes, 10 bars, 4 misc items and 1 mesh give 20.
            get { return checked(_MsgGroups.Count + _PlacingNotes.Count + BarItems.Count + _MiscItems.Count + FabMeshItems.Count); }
        }
        /// <summary>
        /// Gets/Sets a list of Bar Tag Messages for rebar items.
        /// </summary>
        public List<BarTagText> MsgGroups
        {
            // Returns the live list, so a caller's changes go straight into this object and skip
            // the duplicate check in AddMsgGroup.
            get { return _MsgGroups; }
            set { _MsgGroups = value; }
        }
        /// <summary>
        /// Gets/Sets a list of Notes for rebar items.
        /// </summary>
        public List<PlacingNote> PlacingNotes
        {
            // Returns the live list; adding through it skips the duplicate check in
            // AddPlacingNote.
            get { return _PlacingNotes; }
            set { _PlacingNotes = value; }
        }
        /// <summary>
        /// Gets/Sets a list of Bar takeoff items.
        /// </summary>
        public List<BarTkf> BarItems
        {
            // Returns the live list; adding through it skips the duplicate check in AddBarItem.
            get { return _BarItems; }
            set { _BarItems = value; }
        }
        /// <summary>
        /// Gets/Sets a list of Miscellaneous items.
        /// </summary>
        public List<MiscItemTkf> MiscItems
        {
            // Returns the live list; adding through it skips the duplicate check in AddMiscItem.
            get { return _MiscItems; }
            set { _MiscItems = value; }
        }
        /// <summary>
        /// Gets/Sets a list of Fabricated Mesh items.
        /// </summary>
        public List<MeshTkf> FabMeshItems
        {
            // Returns the live list; adding through it skips the duplicate check in
            // AddFabMeshItem.
            get { return _FabMeshItems; }
            set { _FabMeshItems = value; }
        }

        // Constructors
        /// <summary>
        /// Default constructor for this object - SHOULD NEVER BE USED EXCEPT FOR COM!
        /// </summary>
        public BarTkfDtls()
        {
            object obj = this;
            Common.Init(ref obj);
        }
        /// <summary>
        /// Takes an XElement and parses everything within its children to create this object.
        /// </summary>
        /// <param name="XElem">XElement from which to create this object.</param>
        /// <param name="LgthUOM">C = Centimetres, F = Feet, IM = InchesMilimetres, I = Inches</param>
        public BarTkfDtls(XElement XElem, string LgthUOM)
        {
            // Initialize
            object obj = this;
            // Common.Init runs first. The lists are then created fresh, so whatever Init does,
            // parsing always starts from five empty collections, and a null XElem yields an object
            // with every collection empty.
            Common.Init(ref obj);
            // Let's avoid null refernce exceptions
            _MsgGroups = new List<BarTagText>();
            _PlacingNotes = new List<PlacingNote>();
            _BarItems = new List<BarTkf>();
            _MiscItems = new List<MiscItemTkf>();
            _FabMeshItems = new List<MeshTkf>();

            // Do the work...
            if (XElem != null)
            {
                // Message Groups
                if ((from el in XElem.Elements("BAR_TAG_TEXT_MESSAGES").Elements() select el) != null)
                {
                    // Every child of the container is parsed whatever its own element name, in
                    // document order. A missing container gives no children, so the collection
                    // simply stays empty. Parsed items are added directly, without the duplicate
                    // check the Add methods apply.
                    foreach (XElement el in (from child in XElem.Elements("BAR_TAG_TEXT_MESSAGES").Elements() select child))
                    {
                        _MsgGroups.Add(new BarTagText(el)); 
                    }
                }
                // Placing Notes
                if ((from el in XElem.Elements("PLACING_NOTES").Elements() select el) != null)
                {
                    foreach (XElement el in (from child in XElem.Elements("PLACING_NOTES").Elements() select child))
                    {
                        _PlacingNotes.Add(new PlacingNote(el));
                    }
                }
                // Bar items
                if ((from el in XElem.Elements("BAR_ITEMS").Elements() select el) != null)
                {
                    foreach (XElement el in (from child in XElem.Elements("BAR_ITEMS").Elements() select child))
                    {
                        // Bar items carry lengths, so the unit code is passed on for conversion;
                        // message groups, notes and misc items take none.
                        _BarItems.Add(new BarTkf(el, LgthUOM));
                    }
                }
                
                // Misc Items
                if ((from el in XElem.Elements("MISC_ITEMS").Elements() select el) != null)
                {
                    foreach (XElement el in (from child in XElem.Elements("MISC_ITEMS").Elements() select child))
                    {
                        _MiscItems.Add(new MiscItemTkf(el));
                    }
                }
                // Fabricated Mesh items
                if ((from el in XElem.Elements("FABRICATED_MESH_ITEMS").Elements() select el) != null)
                {
                    foreach (XElement el in (from child in XElem.Elements("FABRICATED_MESH_ITEMS").Elements() select child))
                    {
                        // Mesh items are the other collection whose lengths depend on LgthUOM.
                        _FabMeshItems.Add(new MeshTkf(el, LgthUOM));
                    }
                }
            }
        }

        // Methods
        /// <summary>
        /// Clears all validation for all objects that support validation checks.
        /// </summary>
        public void ClearValidation()
        {
            // Only bar, misc and mesh items are treated as import objects here. Message groups and
            // placing notes are not touched.
            foreach (Interfaces.iaSaImportObj Tkf in _BarItems)
                Tkf.ClearValidation();
            foreach (Interfaces.iaSaImportObj Tkf in _MiscItems)
                Tkf.ClearValidation();
            foreach (Interfaces.iaSaImportObj Tkf in _FabMeshItems)
                Tkf.ClearValidation();
        }
        /// <summary>
        /// Returns an XElement of all collection children - only returns these children if they have members.
        /// </summary>
        public XElement GetXML(string LgthUOM)
        {
            // Create topmost node
            XElement retElem = new XElement("BAR_TAKEOFF_DETAILS");
            // The XML.Linq Add ignores a null argument. Each helper returns null for an empty
            // collection, so that container element is left out entirely rather than written
            // empty. The child order here fixes the order in the output.
            retElem.Add(GetTagTextXML());
            retElem.Add(GetPlacingNoteXML());
            // Pass the same unit code used when reading, or lengths will be written in a different
            // unit than the source.
            retElem.Add(GetBarItemXML(LgthUOM));
            retElem.Add(GetMiscItemXML());
            retElem.Add(GetMeshTkfXML(LgthUOM));

            // Done / Return
            return retElem;
        }
        private XElement GetTagTextXML()
        {
            // Validate
            if ((_MsgGroups == null) || (_MsgGroups.Count == 0))
                return null;

            // Do the work
            XElement ret = new XElement("BAR_TAG_TEXT_MESSAGES");
            // Items are written in list order, one child element per item.
            ret.Add(from MsgGrp in _MsgGroups
                    select MsgGrp.GetXML());
            return ret;
        }
        private XElement GetPlacingNoteXML()
        {
            // Validate
            if ((_PlacingNotes == null) || (_PlacingNotes.Count == 0))
                return null;

            // Do the work
            XElement ret = new XElement("PLACING_NOTES");
            ret.Add(from Note in _PlacingNotes
                    select Note.GetXML());
            return ret;
        }
        private XElement GetBarItemXML(string LgthUOM)
        {
            // Validate
            if ((_BarItems == null) || (_BarItems.Count == 0))
                return null;

            // Do the work
            XElement retElem = new XElement("BAR_ITEMS");
            // Each bar item converts its own lengths to LgthUOM as it writes.
            retElem.Add(from Tkf in _BarItems
                        select Tkf.GetXML(LgthUOM));

            // Done / Return
            return retElem;
        }
        private XElement GetMiscItemXML()
        {
            // Validate
            if ((_MiscItems == null) || (_MiscItems.Count == 0))
                return null;

            // Do the work
            XElement ret = new XElement("MISC_ITEMS");
            ret.Add(from MiscItm in _MiscItems
                    select MiscItm.GetXML());
            return ret;
        }
        private XElement GetMeshTkfXML(string LgthUOM)
        {
            // Validate
            if ((_FabMeshItems == null) || (_FabMeshItems.Count == 0))
                return null;

            // Do the work
            XElement retElem = new XElement("FABRICATED_MESH_ITEMS");
            // Each mesh item converts its own lengths to LgthUOM as it writes.
            retElem.Add(from MeshTkf in _FabMeshItems
                        select MeshTkf.GetXML(LgthUOM));

            // Done / Return
            return retElem;
        }

        // COM Interface
        [ComVisible(true), Guid("79730F93-48C1-4bed-B98B-1099AD7A45D9")]
        public interface _BarTkfDtls
        {
            /// <summary>
            /// Late-bound COM clients call members by these DispId numbers. Renumbering or reusing
            /// one breaks existing callers, so new members need new numbers.
            /// </summary>
            [DispId(1)]
            bool AddFabMeshItem(MeshTkf fm);
            [DispId(2)]
            bool AddMiscItem(MiscItemTkf mi);
            [DispId(3)]
            bool AddBarItem(BarTkf bi);
            [DispId(4)]
            bool AddPlacingNote(PlacingNote pn);
            [DispId(5)]
            bool AddMsgGroup(BarTagText mg);
            [DispId(6)]
            int Count
            {
                // The accessor repeats the property's DispId so the get and set resolve to the
                // same dispatch member.
                [DispId(6)]
                get;
            }
            [DispId(7)]
            List<BarTagText> MsgGroups
            {
                [DispId(7)]
                get;
                [DispId(7)]
                set;
            }
            [DispId(8)]
            List<PlacingNote> PlacingNotes
            {
                [DispId(8)]
                get;
                [DispId(8)]
                set;
            }
            [DispId(9)]
            List<BarTkf> BarItems
            {
                [DispId(9)]
                get;
                [DispId(9)]
                set;
            }
            [DispId(10)]
            List<MiscItemTkf> MiscItems
            {
                [DispId(10)]
                get;
                [DispId(10)]
                set;
            }
            [DispId(11)]
            List<MeshTkf> FabMeshItems
            {
                [DispId(11)]
                get;
                [DispId(11)]
                set;
            }
            [DispId(12)]
            void ClearValidation();
            [DispId(13)]
            XElement GetXML(string LgthUOM);
        }
    }
}
