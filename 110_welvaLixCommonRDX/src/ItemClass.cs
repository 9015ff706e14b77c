/*
 * Represents an inventory item class that is read from XML, written back to XML, and offered to
 * COM clients through the _ItemClass interface. The XML constructor loads the unit-of-measure list
 * first. It then resolves each unit role (inventory, billing, sales, takeoff, other, purchase,
 * inventory tag, production tag) by matching IDs against that list, so a role set this way is
 * either a member of Units or null. The *UMID properties turn those references back into strings,
 * and GetXML writes them out together with the scalar fields and any non-standard elements. The
 * conversion properties delegate to the role unit's conversion factor toward the inventory unit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using sa = welvaLix.Common.RDX;

namespace welvaLix.Common.RDX
{
	[Serializable()]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	[System.Runtime.InteropServices.Guid(ClassId)]
	[ComClass(ClassId,InterfaceId,EventsId)]
	public class ItemClass : Validation, ItemClass._ItemClass, Interfaces.iNonStandardData
	{
		#region  C O M   S u p p o r t 

		/// <summary>
		/// These three GUIDs identify the COM class, its dispatch interface and its events;
		/// changing them changes the identity that COM registration and existing clients rely on.
		/// </summary>
		public const string ClassId = "FF0EB83D-3D8B-4cd7-9997-23FA514E8FE4";
		public const string InterfaceId = "9B8EB868-911D-4dd7-BA76-C2EFA254C2D3";
		public const string EventsId = "734C516F-8060-46ce-9467-3D7901F5C01C";
		#endregion

		private string m_ItemClassID;
		private string m_ItemClassName;
		private string m_ItemCatID;
		private string m_PlacingCatID;
		/// <summary>
		/// The numeric fields are nullable so that an unset value serializes as an empty element.
		/// Their public getters read .Value, so they throw InvalidOperationException while still
		/// null, which is the state the parameterless constructor leaves them in.
		/// </summary>
		private short? m_AccumFlag;
		private int? m_BillMethID;
		/// <summary>
		/// Role fields hold references to entries of m_Units. The UnitMeasure setters keep only
		/// members of the list, and every role starts out null.
		/// </summary>
		private UnitMeasure m_IUM;
		private UnitMeasure m_BUM;
		private UnitMeasure m_SlsUM;
		private UnitMeasure m_TUM;
		private UnitMeasure m_OtherUM;
		private UnitMeasure m_PurchUM;
		private UnitMeasure m_InvtTagUM;
		private string m_MatTypeID;
		private UnitMeasure m_ProdTagUM;
		private int? m_UnitsPerInvtTag;
		private int? m_UnitsPerProdTag;
		private string m_CtgID;
		/// <summary>
		/// Pool of units defined for this class. All role lookups by ID search only this list, so
		/// it must be filled before any *UMID setter runs.
		/// </summary>
		private List<UnitMeasure> m_Units;

		/// <summary>
		/// Extra XML elements carried alongside the standard fields and appended at the end of
		/// GetXML's output.
		/// </summary>
		private NonStandardData m_NonStandardData;

		/// <summary>
		/// Creates an empty class: an empty unit list, no selected roles, and null numeric fields
		/// until they are assigned.
		/// </summary>
		public ItemClass()
		{
			m_Units = new List<UnitMeasure>();
			m_NonStandardData = new NonStandardData();
		}

		/// <summary>
		/// Builds the class from one XML element. FileName is added to the inherited FileName
		/// collection and also passed to each UnitMeasure it creates.
		/// </summary>
		public ItemClass(XElement XElem, string FileName)
		{
			this.m_Units = new List<UnitMeasure>();
			this.m_NonStandardData = new NonStandardData();
			this.FileName.Add(FileName);
			// Units are loaded before anything else because the *UMID setters at the end resolve
			// IDs against m_Units; doing them first would leave every role null. Each child of
			// UNITS_OF_MEASURE becomes one UnitMeasure, whatever its element name.
			foreach (XElement nextXElem in XElem.Elements("UNITS_OF_MEASURE").Elements())
				this.m_Units.Add(new UnitMeasure(nextXElem, FileName));

			this.m_ItemClassID = Common.GetValue(XElem, "ItemClassID");
			this.m_ItemClassName = Common.GetValue(XElem, "ItemClassName");
			this.m_ItemCatID = Common.GetValue(XElem, "ItemCategoryID");
			this.m_PlacingCatID = Common.GetValue(XElem, "PlacingCategoryID");
			// The VB Conversions calls parse the element text; text they cannot convert raises an
			// exception, which aborts construction.
			this.m_AccumFlag = Microsoft.VisualBasic.CompilerServices.Conversions.ToShort(Common.GetValue(XElem, "Accumulate"));
			this.m_BillMethID = Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(Common.GetValue(XElem, "BillMethodID"));
			this.m_MatTypeID = Common.GetValue(XElem, "MaterialTypeID");
			this.m_UnitsPerInvtTag = Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(Common.GetValue(XElem, "UnitsPerInventoryTag"));
			this.m_UnitsPerProdTag = Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(Common.GetValue(XElem, "UnitsPerProductionTag"));
			this.m_CtgID = Common.GetValue(XElem, "CoatingID");
			// Each role is assigned through its ID setter, which picks the first loaded unit with
			// a matching ID. An ID with no match leaves that role null instead of raising an
			// error.
			this.IUMID = Common.GetValue(XElem, "InventoryUM");
			this.BUMID = Common.GetValue(XElem, "BillingUM");
			this.SlsUMID = Common.GetValue(XElem, "SalesUM");
			this.TUMID = Common.GetValue(XElem, "TakeoffUM");
			this.OtherUMID = Common.GetValue(XElem, "OtherUM");
			this.PurchUnitMeasID = Common.GetValue(XElem, "PurchaseUM");
			this.InvtTagUMID = Common.GetValue(XElem, "InventoryTagUM");
			this.ProdTagUMID = Common.GetValue(XElem, "ProductionTagUM");
		}

		/// <summary>
		/// Returns the ItemClass member of Common.StringTypeNos as the number the base class uses
		/// for this type.
		/// </summary>
		public override int StringTypeNo { get
		{
			return (int)Common.StringTypeNos.ItemClass;
		} }

		/// <summary>
		/// ID and Desc map the base class's generic identity onto ItemClassID and ItemClassName, so
		/// both pairs of names read and write the same two fields.
		/// </summary>
		public override string ID { get
		{
			return ItemClassID;
		}

		set
		{
			ItemClassID = value;
		} }

		public override string Desc { get
		{
			return ItemClassName;
		}

		set
		{
			ItemClassName = value;
		} }

		public string ItemClassID
		{
			get
			{
				return m_ItemClassID;
			}
			set
			{
				m_ItemClassID = value;
			}
		}

		public string ItemClassName
		{
			get
			{
				return m_ItemClassName;
			}
			set
			{
				m_ItemClassName = value;
			}
		}

		public string ItemCatID
		{
			get
			{
				return m_ItemCatID;
			}
			set
			{
				m_ItemCatID = value;
			}
		}

		public string PlacingCatID
		{
			get
			{
				return m_PlacingCatID;
			}
			set
			{
				m_PlacingCatID = value;
			}
		}

		/// <summary>
		/// Reading throws InvalidOperationException when no value has been loaded or assigned; the
		/// setter always stores a value.
		/// </summary>
		public short AccumFlag
		{
			get
			{
				short value = m_AccumFlag.Value;
				return value;
			}
			set
			{
				m_AccumFlag = value;
			}
		}

		/// <summary>
		/// Same rule as AccumFlag: reading throws until a value is loaded or assigned.
		/// </summary>
		public int BillMethID
		{
			get
			{
				int value = m_BillMethID.Value;
				return value;
			}
			set
			{
				m_BillMethID = value;
			}
		}

		/// <summary>
		/// A value is kept only if m_Units.Contains finds it in Units; any other value clears the
		/// role to null rather than failing.
		/// </summary>
		public UnitMeasure IUM
		{
			get
			{
				return m_IUM;
			}
			set
			{
				if (m_Units.Contains(value))
					m_IUM = value;
				else
					m_IUM = null;
			}
		}

		/// <summary>
		/// Returns null when no inventory unit is selected. The NullReferenceException from m_IUM
		/// is caught, and the ProjectData calls set and then clear the VB Err state around it.
		/// </summary>
		public string IUMID
		{
			get
			{
				string value;
				try
				{
					value = m_IUM.UnitMeasID;
				}
				catch (Exception ex)
				{
					Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
					value = null;
					Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
				}
				return value;
			}
			set
			{
				// Operators.CompareString with false is a binary, case-sensitive VB comparison
				// that treats null and empty strings as equal. With units "EA" and "BX", setting
				// "bx" finds nothing and clears the role. If IDs are duplicated, FirstOrDefault
				// picks the first in list order.
				var iUM = from um in m_Units
					where Operators.CompareString(um.UnitMeasID, value, false) == 0
					select um;
				m_IUM = iUM.FirstOrDefault();
			}
		}

		/// <summary>
		/// Same membership rule as IUM: only a unit already in Units is kept, otherwise null.
		/// </summary>
		public UnitMeasure BUM
		{
			get
			{
				return m_BUM;
			}
			set
			{
				if (m_Units.Contains(value))
					m_BUM = value;
				else
					m_BUM = null;
			}
		}

		/// <summary>
		/// Like IUMID, this yields null instead of throwing when no billing unit is selected.
		/// </summary>
		public string BUMID
		{
			get
			{
				string value;
				try
				{
					value = m_BUM.UnitMeasID;
				}
				catch (Exception ex)
				{
					Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
					value = null;
					Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
				}
				return value;
			}
			set
			{
				// Same case-sensitive first-match lookup as IUMID; no match sets the billing unit
				// to null.
				var bUM = from um in m_Units
					where Operators.CompareString(um.UnitMeasID, value, false) == 0
					select um;
				m_BUM = bUM.FirstOrDefault();
			}
		}

		/// <summary>
		/// Reads or writes the billing unit's conversion factor toward the current inventory unit.
		/// Both accessors throw NullReferenceException when no billing unit is selected, so BUM or
		/// BUMID must be set first.
		/// </summary>
		public double CnvrtBUMToIUM
		{
			get
			{
				return m_BUM.get_ConversionFactor(m_IUM);
			}
			set
			{
				m_BUM.set_ConversionFactor(m_IUM, value);
			}
		}

		/// <summary>
		/// Same membership rule as IUM, applied to the sales unit.
		/// </summary>
		public UnitMeasure SlsUM
		{
			get
			{
				return m_SlsUM;
			}
			set
			{
				if (m_Units.Contains(value))
					m_SlsUM = value;
				else
					m_SlsUM = null;
			}
		}

		public string SlsUMID
		{
			get
			{
				string value;
				try
				{
					value = m_SlsUM.UnitMeasID;
				}
				catch (Exception ex)
				{
					Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
					value = null;
					Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
				}
				return value;
			}
			set
			{
				// Same lookup as IUMID; an unmatched or null ID clears the sales unit.
				var sLSUM = from um in m_Units
					where Operators.CompareString(um.UnitMeasID, value, false) == 0
					select um;
				m_SlsUM = sLSUM.FirstOrDefault();
			}
		}

		/// <summary>
		/// Same as CnvrtBUMToIUM, using the sales unit; it throws while SlsUM is null.
		/// </summary>
		public double CnvrtSlsUMToIUM
		{
			get
			{
				return m_SlsUM.get_ConversionFactor(m_IUM);
			}
			set
			{
				m_SlsUM.set_ConversionFactor(m_IUM, value);
			}
		}

		/// <summary>
		/// Same membership rule as IUM, applied to the takeoff unit.
		/// </summary>
		public UnitMeasure TUM
		{
			get
			{
				return m_TUM;
			}
			set
			{
				if (m_Units.Contains(value))
					m_TUM = value;
				else
					m_TUM = null;
			}
		}

		public string TUMID
		{
			get
			{
				string value;
				try
				{
					value = m_TUM.UnitMeasID;
				}
				catch (Exception ex)
				{
					Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
					value = null;
					Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
				}
				return value;
			}
			set
			{
				var tUM = from um in m_Units
					where Operators.CompareString(um.UnitMeasID, value, false) == 0
					select um;
				m_TUM = tUM.FirstOrDefault();
			}
		}

		/// <summary>
		/// Same as CnvrtBUMToIUM, using the takeoff unit; it throws while TUM is null.
		/// </summary>
		public double CnvrtTUMToIUM
		{
			get
			{
				return m_TUM.get_ConversionFactor(m_IUM);
			}
			set
			{
				m_TUM.set_ConversionFactor(m_IUM, value);
			}
		}

		/// <summary>
		/// Same membership rule as IUM, applied to the other unit.
		/// </summary>
		public UnitMeasure OtherUM
		{
			get
			{
				return m_OtherUM;
			}
			set
			{
				if (m_Units.Contains(value))
					m_OtherUM = value;
				else
					m_OtherUM = null;
			}
		}

		public string OtherUMID
		{
			get
			{
				string value;
				try
				{
					value = m_OtherUM.UnitMeasID;
				}
				catch (Exception ex)
				{
					Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
					value = null;
					Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
				}
				return value;
			}
			set
			{
				var otherUM = from um in m_Units
					where Operators.CompareString(um.UnitMeasID, value, false) == 0
					select um;
				m_OtherUM = otherUM.FirstOrDefault();
			}
		}

		/// <summary>
		/// Same as CnvrtBUMToIUM, using the other unit; it throws while OtherUM is null.
		/// </summary>
		public double CnvrtOtherUMToIUM
		{
			get
			{
				return m_OtherUM.get_ConversionFactor(m_IUM);
			}
			set
			{
				m_OtherUM.set_ConversionFactor(m_IUM, value);
			}
		}

		/// <summary>
		/// The purchase, inventory-tag and production-tag roles follow the same membership and
		/// lookup rules but have no conversion property here.
		/// </summary>
		public UnitMeasure PurchUnitMeas
		{
			get
			{
				return m_PurchUM;
			}
			set
			{
				if (m_Units.Contains(value))
					m_PurchUM = value;
				else
					m_PurchUM = null;
			}
		}

		public string PurchUnitMeasID
		{
			get
			{
				string value;
				try
				{
					value = m_PurchUM.UnitMeasID;
				}
				catch (Exception ex)
				{
					Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
					value = null;
					Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
				}
				return value;
			}
			set
			{
				var purchUnitMeas = from um in m_Units
					where Operators.CompareString(um.UnitMeasID, value, false) == 0
					select um;
				m_PurchUM = purchUnitMeas.FirstOrDefault();
			}
		}

		/// <summary>
		/// Same membership rule as IUM, applied to the inventory-tag unit.
		/// </summary>
		public UnitMeasure InvtTagUM
		{
			get
			{
				return m_InvtTagUM;
			}
			set
			{
				if (m_Units.Contains(value))
					m_InvtTagUM = value;
				else
					m_InvtTagUM = null;
			}
		}

		public string InvtTagUMID
		{
			get
			{
				string value;
				try
				{
					value = m_InvtTagUM.UnitMeasID;
				}
				catch (Exception ex)
				{
					Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
					value = null;
					Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
				}
				return value;
			}
			set
			{
				var invtTagUM = from um in m_Units
					where Operators.CompareString(um.UnitMeasID, value, false) == 0
					select um;
				m_InvtTagUM = invtTagUM.FirstOrDefault();
			}
		}

		public string MatTypeID
		{
			get
			{
				return m_MatTypeID;
			}
			set
			{
				m_MatTypeID = value;
			}
		}

		/// <summary>
		/// Same membership rule as IUM, applied to the production-tag unit.
		/// </summary>
		public UnitMeasure ProdTagUM
		{
			get
			{
				return m_ProdTagUM;
			}
			set
			{
				if (m_Units.Contains(value))
					m_ProdTagUM = value;
				else
					m_ProdTagUM = null;
			}
		}

		public string ProdTagUMID
		{
			get
			{
				string value;
				try
				{
					value = m_ProdTagUM.UnitMeasID;
				}
				catch (Exception ex)
				{
					Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
					value = null;
					Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
				}
				return value;
			}
			set
			{
				var prodTagUM = from um in m_Units
					where Operators.CompareString(um.UnitMeasID, value, false) == 0
					select um;
				m_ProdTagUM = prodTagUM.FirstOrDefault();
			}
		}

		/// <summary>
		/// Same nullable rule as AccumFlag: reading throws until a value is loaded or assigned.
		/// </summary>
		public int UnitsPerInvtTag
		{
			get
			{
				int value = m_UnitsPerInvtTag.Value;
				return value;
			}
			set
			{
				m_UnitsPerInvtTag = value;
			}
		}

		/// <summary>
		/// Same nullable rule as AccumFlag: reading throws until a value is loaded or assigned.
		/// </summary>
		public int UnitsPerProdTag
		{
			get
			{
				int value = m_UnitsPerProdTag.Value;
				return value;
			}
			set
			{
				m_UnitsPerProdTag = value;
			}
		}

		public string CtgID
		{
			get
			{
				return m_CtgID;
			}
			set
			{
				m_CtgID = value;
			}
		}

		/// <summary>
		/// Replacing the list does not re-check roles already chosen, so they can keep pointing at
		/// units that are no longer in Units. A null list is accepted here: GetUnitXML then omits
		/// the units block, but the role setters throw.
		/// </summary>
		public List<UnitMeasure> Units
		{
			get
			{
				return m_Units;
			}
			set
			{
				m_Units = value;
			}
		}

		/// <summary>
		/// Returns the field's own NonStandardData instance, so elements added through it appear in
		/// GetXML.
		/// </summary>
		public NonStandardData get_NonStandardElements()
		{
			return m_NonStandardData;
		}

		/// <summary>
		/// GetXML calls GetXML on this value, so storing null here makes serialization throw.
		/// </summary>
		public void set_NonStandardElements(NonStandardData value)
		{
			m_NonStandardData = value;
		}

		/// <summary>
		/// Builds INVENTORY_ITEM_CLASS with the units block first, then one child per field, then
		/// the non-standard elements. XElement.Add ignores null content, so an unset field or role
		/// becomes an empty element such as &lt;ItemCategoryID /&gt;, and a missing unit list adds
		/// nothing.
		/// </summary>
		public XElement GetXML()
		{
			XElement rtnUnivElem = new XElement("INVENTORY_ITEM_CLASS");
			rtnUnivElem.Add(this.GetUnitXML());
			XElement selem = new XElement("ItemClassID");
			selem.Add(m_ItemClassID);
			rtnUnivElem.Add(selem);
			selem = new XElement("ItemClassName");
			selem.Add(m_ItemClassName);
			rtnUnivElem.Add(selem);
			selem = new XElement("ItemCategoryID");
			selem.Add(m_ItemCatID);
			rtnUnivElem.Add(selem);
			selem = new XElement("PlacingCategoryID");
			selem.Add(m_PlacingCatID);
			rtnUnivElem.Add(selem);
			selem = new XElement("Accumulate");
			// A null nullable boxes to null and gives an empty element; a set value is written as
			// its XML text form.
			selem.Add(m_AccumFlag);
			rtnUnivElem.Add(selem);
			selem = new XElement("BillMethodID");
			selem.Add(m_BillMethID);
			rtnUnivElem.Add(selem);
			// Roles are written by ID through the *UMID getters, which return null rather than
			// throwing when a role is empty.
			selem = new XElement("InventoryUM");
			selem.Add(this.IUMID);
			rtnUnivElem.Add(selem);
			selem = new XElement("BillingUM");
			selem.Add(this.BUMID);
			rtnUnivElem.Add(selem);
			selem = new XElement("SalesUM");
			selem.Add(this.SlsUMID);
			rtnUnivElem.Add(selem);
			selem = new XElement("TakeoffUM");
			selem.Add(this.TUMID);
			rtnUnivElem.Add(selem);
			selem = new XElement("OtherUM");
			selem.Add(this.OtherUMID);
			rtnUnivElem.Add(selem);
			selem = new XElement("PurchaseUM");
			selem.Add(this.PurchUnitMeasID);
			rtnUnivElem.Add(selem);
			selem = new XElement("InventoryTagUM");
			selem.Add(this.InvtTagUMID);
			rtnUnivElem.Add(selem);
			// Element order here differs from the field order: MaterialTypeID is written between
			// InventoryTagUM and ProductionTagUM.
			selem = new XElement("MaterialTypeID");
			selem.Add(m_MatTypeID);
			rtnUnivElem.Add(selem);
			selem = new XElement("ProductionTagUM");
			selem.Add(this.ProdTagUMID);
			rtnUnivElem.Add(selem);
			selem = new XElement("UnitsPerInventoryTag");
			selem.Add(m_UnitsPerInvtTag);
			rtnUnivElem.Add(selem);
			selem = new XElement("UnitsPerProductionTag");
			selem.Add(m_UnitsPerProdTag);
			rtnUnivElem.Add(selem);
			selem = new XElement("CoatingID");
			selem.Add(m_CtgID);
			rtnUnivElem.Add(selem);
			// Non-standard elements are appended after all standard fields.
			rtnUnivElem.Add(m_NonStandardData.GetXML());

			return rtnUnivElem;
		}

		/// <summary>
		/// Adds to the shared NonStandardData instance. Both explicit interface members below
		/// forward here, so COM and iNonStandardData callers reach the same store.
		/// </summary>
		public void AddNonStandardElement(string ElementName, string Value)
		{
			m_NonStandardData.AddElement(ElementName, Value);
		}

		void _ItemClass.AddNonStandardElement(string ElementName, string Value)
		{
			AddNonStandardElement(ElementName, Value);
		}

		void sa.Interfaces.iNonStandardData.AddNonStandardElement(string ElementName, string Value)
		{
			AddNonStandardElement(ElementName, Value);
		}

		/// <summary>
		/// Returns null for a null or empty list, which GetXML's Add skips, so no empty
		/// UNITS_OF_MEASURE element is produced. Otherwise Add enumerates the query and creates one
		/// child per unit through UnitMeasure.GetXML, in list order.
		/// </summary>
		private XElement GetUnitXML()
		{
			XElement rtnUnit;

			if (m_Units != null && m_Units.Count > 0)
				rtnUnit = new XElement("UNITS_OF_MEASURE");
			else
				return null;

			rtnUnit.Add(from Unit in m_Units
				select Unit.GetXML());
			return rtnUnit;
		}

		/// <summary>
		/// Dispatch interface for COM clients. Each member's DispId is its late-bound identity, so
		/// renumbering or reusing one changes what existing callers reach. ID, Desc and
		/// StringTypeNo are not exposed here.
		/// </summary>
		[System.Runtime.InteropServices.Guid(ItemClass.InterfaceId)]
		[System.Runtime.InteropServices.ComVisible(true)]
		public interface _ItemClass
		{
			/// <summary>
			/// Accessors repeat their property's DispId so that get and set form one dispatch
			/// member.
			/// </summary>
			[System.Runtime.InteropServices.DispId(4)]
			string ItemClassID
			{
				[System.Runtime.InteropServices.DispId(4)]
				get;
				[System.Runtime.InteropServices.DispId(4)]
				set;
			}
			[System.Runtime.InteropServices.DispId(5)]
			string ItemClassName
			{
				[System.Runtime.InteropServices.DispId(5)]
				get;
				[System.Runtime.InteropServices.DispId(5)]
				set;
			}
			[System.Runtime.InteropServices.DispId(6)]
			string ItemCatID
			{
				[System.Runtime.InteropServices.DispId(6)]
				get;
				[System.Runtime.InteropServices.DispId(6)]
				set;
			}
			[System.Runtime.InteropServices.DispId(7)]
			string PlacingCatID
			{
				[System.Runtime.InteropServices.DispId(7)]
				get;
				[System.Runtime.InteropServices.DispId(7)]
				set;
			}
			[System.Runtime.InteropServices.DispId(8)]
			short AccumFlag
			{
				[System.Runtime.InteropServices.DispId(8)]
				get;
				[System.Runtime.InteropServices.DispId(8)]
				set;
			}
			[System.Runtime.InteropServices.DispId(9)]
			int BillMethID
			{
				[System.Runtime.InteropServices.DispId(9)]
				get;
				[System.Runtime.InteropServices.DispId(9)]
				set;
			}
			[System.Runtime.InteropServices.DispId(10)]
			UnitMeasure IUM
			{
				[System.Runtime.InteropServices.DispId(10)]
				get;
				[System.Runtime.InteropServices.DispId(10)]
				set;
			}
			[System.Runtime.InteropServices.DispId(11)]
			string IUMID
			{
				[System.Runtime.InteropServices.DispId(11)]
				get;
				[System.Runtime.InteropServices.DispId(11)]
				set;
			}
			[System.Runtime.InteropServices.DispId(12)]
			UnitMeasure BUM
			{
				[System.Runtime.InteropServices.DispId(12)]
				get;
				[System.Runtime.InteropServices.DispId(12)]
				set;
			}
			[System.Runtime.InteropServices.DispId(13)]
			string BUMID
			{
				[System.Runtime.InteropServices.DispId(13)]
				get;
				[System.Runtime.InteropServices.DispId(13)]
				set;
			}
			[System.Runtime.InteropServices.DispId(14)]
			double CnvrtBUMToIUM
			{
				[System.Runtime.InteropServices.DispId(14)]
				get;
				[System.Runtime.InteropServices.DispId(14)]
				set;
			}
			[System.Runtime.InteropServices.DispId(15)]
			UnitMeasure SlsUM
			{
				[System.Runtime.InteropServices.DispId(15)]
				get;
				[System.Runtime.InteropServices.DispId(15)]
				set;
			}
			[System.Runtime.InteropServices.DispId(16)]
			string SlsUMID
			{
				[System.Runtime.InteropServices.DispId(16)]
				get;
				[System.Runtime.InteropServices.DispId(16)]
				set;
			}
			[System.Runtime.InteropServices.DispId(17)]
			double CnvrtSlsUMToIUM
			{
				[System.Runtime.InteropServices.DispId(17)]
				get;
				[System.Runtime.InteropServices.DispId(17)]
				set;
			}
			[System.Runtime.InteropServices.DispId(18)]
			UnitMeasure TUM
			{
				[System.Runtime.InteropServices.DispId(18)]
				get;
				[System.Runtime.InteropServices.DispId(18)]
				set;
			}
			[System.Runtime.InteropServices.DispId(19)]
			string TUMID
			{
				[System.Runtime.InteropServices.DispId(19)]
				get;
				[System.Runtime.InteropServices.DispId(19)]
				set;
			}
			[System.Runtime.InteropServices.DispId(20)]
			double CnvrtTUMToIUM
			{
				[System.Runtime.InteropServices.DispId(20)]
				get;
				[System.Runtime.InteropServices.DispId(20)]
				set;
			}
			[System.Runtime.InteropServices.DispId(21)]
			UnitMeasure OtherUM
			{
				[System.Runtime.InteropServices.DispId(21)]
				get;
				[System.Runtime.InteropServices.DispId(21)]
				set;
			}
			[System.Runtime.InteropServices.DispId(22)]
			string OtherUMID
			{
				[System.Runtime.InteropServices.DispId(22)]
				get;
				[System.Runtime.InteropServices.DispId(22)]
				set;
			}
			[System.Runtime.InteropServices.DispId(23)]
			double CnvrtOtherUMToIUM
			{
				[System.Runtime.InteropServices.DispId(23)]
				get;
				[System.Runtime.InteropServices.DispId(23)]
				set;
			}
			[System.Runtime.InteropServices.DispId(24)]
			UnitMeasure PurchUnitMeas
			{
				[System.Runtime.InteropServices.DispId(24)]
				get;
				[System.Runtime.InteropServices.DispId(24)]
				set;
			}
			[System.Runtime.InteropServices.DispId(25)]
			string PurchUnitMeasID
			{
				[System.Runtime.InteropServices.DispId(25)]
				get;
				[System.Runtime.InteropServices.DispId(25)]
				set;
			}
			[System.Runtime.InteropServices.DispId(26)]
			UnitMeasure InvtTagUM
			{
				[System.Runtime.InteropServices.DispId(26)]
				get;
				[System.Runtime.InteropServices.DispId(26)]
				set;
			}
			[System.Runtime.InteropServices.DispId(27)]
			string InvtTagUMID
			{
				[System.Runtime.InteropServices.DispId(27)]
				get;
				[System.Runtime.InteropServices.DispId(27)]
				set;
			}
			[System.Runtime.InteropServices.DispId(28)]
			string MatTypeID
			{
				[System.Runtime.InteropServices.DispId(28)]
				get;
				[System.Runtime.InteropServices.DispId(28)]
				set;
			}
			[System.Runtime.InteropServices.DispId(29)]
			UnitMeasure ProdTagUM
			{
				[System.Runtime.InteropServices.DispId(29)]
				get;
				[System.Runtime.InteropServices.DispId(29)]
				set;
			}
			[System.Runtime.InteropServices.DispId(30)]
			string ProdTagUMID
			{
				[System.Runtime.InteropServices.DispId(30)]
				get;
				[System.Runtime.InteropServices.DispId(30)]
				set;
			}
			[System.Runtime.InteropServices.DispId(31)]
			int UnitsPerInvtTag
			{
				[System.Runtime.InteropServices.DispId(31)]
				get;
				[System.Runtime.InteropServices.DispId(31)]
				set;
			}
			[System.Runtime.InteropServices.DispId(32)]
			int UnitsPerProdTag
			{
				[System.Runtime.InteropServices.DispId(32)]
				get;
				[System.Runtime.InteropServices.DispId(32)]
				set;
			}
			[System.Runtime.InteropServices.DispId(33)]
			string CtgID
			{
				[System.Runtime.InteropServices.DispId(33)]
				get;
				[System.Runtime.InteropServices.DispId(33)]
				set;
			}
			[System.Runtime.InteropServices.DispId(34)]
			List<UnitMeasure> Units
			{
				[System.Runtime.InteropServices.DispId(34)]
				get;
				[System.Runtime.InteropServices.DispId(34)]
				set;
			}
			/// <summary>
			/// The methods use DispIds 36 and 37, after the property range of 4 to 34.
			/// </summary>
			[System.Runtime.InteropServices.DispId(36)]
			XElement GetXML();

			[System.Runtime.InteropServices.DispId(37)]
			void AddNonStandardElement(string ElementName, string Value);
		}
	}
}
