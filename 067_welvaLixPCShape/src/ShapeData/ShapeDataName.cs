/*
 * Holds one record's header values, its home point and five child collections, and converts
 * between four source forms and two target forms. Each Copy overload sets the scalar values first,
 * then the home point and the Comps and LocBCs collections, then rebuilds Rules, and finally
 * splits Comps into Legs and Wits. The Shape overload copies Rules straight from the source and
 * leaves LocBCs as they were. CopyToHeavyShape and Save write the data back out, to a Shape or as
 * new data-set rows. Dispose releases the child collections.
 */
using Microsoft.VisualBasic;
using System;
using System.Runtime.InteropServices;


namespace welvaLix.PC.Shape.ShapeData
{
	/// <summary>
	/// The three GUIDs here must stay identical to ClassId, InterfaceId and EventsId below and to
	/// the Guid attributes on this class and on _ShapeDataName, so COM clients keep resolving the
	/// same class, interface and events identity.
	/// </summary>
	[ComClass("C6D13199-EC39-4f3c-B08D-308C4F85F713", "E70C0E41-4A7D-40d7-A531-E87AE5F0068F", "FF6F2D09-932A-4964-890A-624341DD39EB")]
	[Guid("C6D13199-EC39-4f3c-B08D-308C4F85F713")]
	[ClassInterface(ClassInterfaceType.None)]
	public class ShapeDataName : ShapeDataName._ShapeDataName, IDisposable
	{
		public const string ClassId = "C6D13199-EC39-4f3c-B08D-308C4F85F713";

		public const string InterfaceId = "E70C0E41-4A7D-40d7-A531-E87AE5F0068F";

		public const string EventsId = "FF6F2D09-932A-4964-890A-624341DD39EB";

		/// <summary>
		/// Written through the ShpNameKey setter, which also pushes the same value into Comps,
		/// LocBCs and Rules.
		/// </summary>
		private int m_ShpNameKey;

		private string m_ShpNameID;

		private int m_BldgCodeKey;

		private string m_CompanyID;

		private int m_JobKey;

		private string m_ShpTypeID;

		private string m_FieldMsg;

		private string m_ShopMsg;

		private string m_ShpDesc;

		private short m_Generic;

		private short m_Vary;

		private string m_HvyOrLgt;

		private int m_GridScale;

		private DateTime m_Created;

		private string m_CreatedBy;

		private DateTime m_Modified;

		private string m_ModifiedBy;

		private short m_PrtAddlTags;

		/// <summary>
		/// Decides in ParseComponentsToLegsAndWitnesses whether non-witness components go to Legs
		/// in plain Comps order or are chained by their Base links; the row-based Copy derives it
		/// from the coordinate count.
		/// </summary>
		private bool m_IsOnTheFly;

		private ShapeDataPoint m_Home;

		private ShapeDataComponentCollection m_Comps;

		private ShapeDataLocBCCollection m_LocBCs;

		/// <summary>
		/// Legs and Wits are rebuilt from Comps by ParseComponentsToLegsAndWitnesses after every
		/// Copy, and Save does not write them.
		/// </summary>
		private ShapeDataComponentCollection m_Legs;

		private ShapeDataComponentCollection m_Wits;

		/// <summary>
		/// Unlike the other collection fields, this one has no lazy creation in its getter, so it
		/// must be non-null whenever ShpNameKey is set, BuildRules runs or Dispose(true) runs; the
		/// constructor creates it.
		/// </summary>
		private ShapeDataEqCollection m_Rules;

		private bool disposedValue;

		/// <summary>
		/// Disposes the five collections through the fields, not the lazy getters, so each field
		/// must be non-null on the first call; later calls skip the work because disposedValue is
		/// already true.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!this.disposedValue)
			{
				if (disposing)
				{
					this.m_Home = null;
					this.m_Comps.Dispose();
					this.m_Comps = null;
					this.m_LocBCs.Dispose();
					this.m_LocBCs = null;
					this.m_Legs.Dispose();
					this.m_Legs = null;
					this.m_Wits.Dispose();
					this.m_Wits = null;
					this.m_Rules.Dispose();
					this.m_Rules = null;
				}
			}
			// The flag is set even when disposing is false, so a later Dispose(true) will no
			// longer release the collections.
			this.disposedValue = true;
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The COM interface and IDisposable both route to the one public Dispose, so whichever
		/// path is called first does the work and the flag makes repeat calls harmless.
		/// </summary>
		void _ShapeDataName.Dispose()
		{
			this.Dispose();
		}

		void IDisposable.Dispose()
		{
			this.Dispose();
		}

		public int ShpNameKey
		{
			get
			{
				return this.m_ShpNameKey;
			}
			// Each Copy overload sets this first, so the key reaches Comps, LocBCs and Rules
			// before they are cleared and refilled; Comps and LocBCs are created on demand here,
			// Rules is not.
			set
			{
				this.m_ShpNameKey = value;
				this.Comps.ShpNameKey = value;
				this.LocBCs.ShpNameKey = value;
				this.Rules.ShpNameKey = value;
			}
		}

		public string ShpNameID
		{
			get
			{
				return this.m_ShpNameID;
			}
			set
			{
				this.m_ShpNameID = value;
			}
		}

		public int BldgCodeKey
		{
			get
			{
				return this.m_BldgCodeKey;
			}
			set
			{
				this.m_BldgCodeKey = value;
			}
		}

		public string CompanyID
		{
			get
			{
				return this.m_CompanyID;
			}
			set
			{
				this.m_CompanyID = value;
			}
		}

		public int JobKey
		{
			get
			{
				return this.m_JobKey;
			}
			set
			{
				this.m_JobKey = value;
			}
		}

		public string ShpTypeID
		{
			get
			{
				return this.m_ShpTypeID;
			}
			set
			{
				this.m_ShpTypeID = value;
			}
		}

		public string FieldMsg
		{
			get
			{
				return this.m_FieldMsg;
			}
			set
			{
				this.m_FieldMsg = value;
			}
		}

		public string ShopMsg
		{
			get
			{
				return this.m_ShopMsg;
			}
			set
			{
				this.m_ShopMsg = value;
			}
		}

		public string ShpDesc
		{
			get
			{
				return this.m_ShpDesc;
			}
			set
			{
				this.m_ShpDesc = value;
			}
		}

		public short Generic
		{
			get
			{
				return this.m_Generic;
			}
			set
			{
				this.m_Generic = value;
			}
		}

		public short Vary
		{
			get
			{
				return this.m_Vary;
			}
			set
			{
				this.m_Vary = value;
			}
		}

		public string HvyOrLgt
		{
			get
			{
				return this.m_HvyOrLgt;
			}
			set
			{
				this.m_HvyOrLgt = value;
			}
		}

		public int GridScale
		{
			get
			{
				return this.m_GridScale;
			}
			set
			{
				this.m_GridScale = value;
			}
		}

		public DateTime Created
		{
			get
			{
				return this.m_Created;
			}
			set
			{
				this.m_Created = value;
			}
		}

		public string CreatedBy
		{
			get
			{
				return this.m_CreatedBy;
			}
			set
			{
				this.m_CreatedBy = value;
			}
		}

		public DateTime Modified
		{
			get
			{
				return this.m_Modified;
			}
			set
			{
				this.m_Modified = value;
			}
		}

		public string ModifiedBy
		{
			get
			{
				return this.m_ModifiedBy;
			}
			set
			{
				this.m_ModifiedBy = value;
			}
		}

		public short PrtAddlTags
		{
			get
			{
				return this.m_PrtAddlTags;
			}
			set
			{
				this.m_PrtAddlTags = value;
			}
		}

		public bool IsOnTheFly
		{
			get
			{
				return this.m_IsOnTheFly;
			}
			set
			{
				this.m_IsOnTheFly = value;
			}
		}

		public ShapeDataPoint HomePoint
		{
			// Creates a point on demand, so Copy, CopyToHeavyShape and Save can read or clear it
			// even after null was assigned through the setter.
			get
			{
				if (this.m_Home == null)
				{
					this.m_Home = new ShapeDataPoint();
				}
				return this.m_Home;
			}
			set
			{
				this.m_Home = value;
			}
		}

		public ShapeDataComponentCollection Comps
		{
			// Lazy creation means this getter never returns null; LocBCs, Legs and Wits follow the
			// same pattern.
			get
			{
				if (this.m_Comps == null)
				{
					this.m_Comps = new ShapeDataComponentCollection();
				}
				return this.m_Comps;
			}
			set
			{
				this.m_Comps = value;
			}
		}

		public ShapeDataLocBCCollection LocBCs
		{
			get
			{
				if (this.m_LocBCs == null)
				{
					this.m_LocBCs = new ShapeDataLocBCCollection();
				}
				return this.m_LocBCs;
			}
			set
			{
				this.m_LocBCs = value;
			}
		}

		public ShapeDataComponentCollection Legs
		{
			get
			{
				if (this.m_Legs == null)
				{
					this.m_Legs = new ShapeDataComponentCollection();
				}
				return this.m_Legs;
			}
			set
			{
				this.m_Legs = value;
			}
		}

		public ShapeDataComponentCollection Wits
		{
			get
			{
				if (this.m_Wits == null)
				{
					this.m_Wits = new ShapeDataComponentCollection();
				}
				return this.m_Wits;
			}
			set
			{
				this.m_Wits = value;
			}
		}

		public ShapeDataEqCollection Rules
		{
			get
			{
				return this.m_Rules;
			}
			set
			{
				this.m_Rules = value;
			}
		}

		/// <summary>
		/// Flattens each component's Rules into this.Rules in component order, then rule order:
		/// components A with rules r1 and r2 and B with r3 give r1, r2, r3. Comps must already be
		/// filled, so every Copy calls it after refilling Comps.
		/// </summary>
		private void BuildRules()
		{
			this.Rules.Clear();
			foreach (ShapeDataComponent comp in this.Comps)
			{
				foreach (ShapeDataEq rule in comp.Rules)
				{
					this.Rules.Add(rule);
				}
			}
		}

		/// <summary>
		/// Witness-type components go to Wits in Comps order. Other components go straight to Legs
		/// when IsOnTheFly is set; otherwise they are chained by Base links. The chain starts at
		/// the first component whose Base is "Z" in any case. A component is prepended when its
		/// Base equals the first leg's LegName plus "s", and appended when it equals the last leg's
		/// LegName plus "e". If a full pass places nothing while components remain, both Legs and
		/// Wits end up empty.
		/// </summary>
		private void ParseComponentsToLegsAndWitnesses()
		{
			// Holds the non-witness components still waiting to be chained; it is disposed on both
			// exit paths.
			ShapeDataComponentCollection shapeDataComponentCollection = new ShapeDataComponentCollection();
			if (this.Legs != null)
			{
				this.Legs.Clear();
			}
			if (this.Wits != null)
			{
				this.Wits.Clear();
			}
			foreach (ShapeDataComponent comp in this.Comps)
			{
				if (ShapeModes.IsWitnessType(comp.ElemType))
				{
					if (this.Wits != null)
					{
						this.Wits.Add(comp);
					}
				}
				else if (this.Legs != null)
				{
					if (this.IsOnTheFly)
					{
						this.Legs.Add(comp);
					}
					else
					{
						shapeDataComponentCollection.Add(comp);
					}
				}
			}
			// With IsOnTheFly set the legs are already in place, and with no non-witness
			// components there is nothing to chain, so the method returns here.
			if (this.IsOnTheFly || this.Legs == null || shapeDataComponentCollection.Count == 0)
			{
				shapeDataComponentCollection.Dispose();
				shapeDataComponentCollection = null;
				return;
			}
			// Only the first component whose Base is "Z" starts the chain; the break also ends the
			// enumeration right after Remove. If none has Base "Z", Legs stays empty, the inner
			// loop below never runs, and the pass counts as no progress.
			foreach (ShapeDataComponent comp in shapeDataComponentCollection)
			{
				if (string.CompareOrdinal(comp.Base.ToUpper(), "Z") == 0)
				{
					this.Legs.Add(comp);
					shapeDataComponentCollection.Remove(comp);
					break;
				}
			}
			bool flag;
			while (shapeDataComponentCollection.Count > 0)
			{
				flag = false;
				// Walks backwards so that removing the item at i leaves lower indices unchanged.
				// One pass can place several components. Example: A has Base "Z", B has "Ae" and C
				// has "Be". The first pass skips C and appends B after A. The second pass appends
				// C, giving A, B, C.
				for (int i = shapeDataComponentCollection.Count - 1; i >= 0 && this.Legs.Count > 0; i += -1)
				{
					ShapeDataComponent comp = shapeDataComponentCollection[i];
					// The prepend test runs first, so a component that matches both tests is
					// inserted at the front.
					if (string.CompareOrdinal(comp.Base, this.Legs[0].LegName + "s") == 0)
					{
						this.Legs.Insert(0, comp);
						shapeDataComponentCollection.Remove(comp);
						flag = true;
					}
					else if (string.CompareOrdinal(comp.Base, this.Legs[this.Legs.Count - 1].LegName + "e") == 0)
					{
						this.Legs.Add(comp);
						shapeDataComponentCollection.Remove(comp);
						flag = true;
					}
				}
				// A pass that places nothing means the remaining components cannot join the chain,
				// so Legs and Wits are both cleared and the loop stops instead of repeating
				// forever.
				if (!flag)
				{
					if (this.Legs != null)
					{
						this.Legs.Clear();
					}
					if (this.Wits == null)
					{
						break;
					}
					this.Wits.Clear();
					break;
				}
			}
			shapeDataComponentCollection.Dispose();
			shapeDataComponentCollection = null;
		}

		/// <summary>
		/// IsOnTheFly is copied before ParseComponentsToLegsAndWitnesses runs, and Comps before
		/// BuildRules, because both depend on those values.
		/// </summary>
		public void Copy(ShapeDataName Other)
		{
			ShapeDataName shapeDataName = Other;
			this.ShpNameKey = shapeDataName.ShpNameKey;
			this.ShpNameID = shapeDataName.ShpNameID;
			this.BldgCodeKey = shapeDataName.BldgCodeKey;
			this.CompanyID = shapeDataName.CompanyID;
			this.JobKey = shapeDataName.JobKey;
			this.ShpTypeID = shapeDataName.ShpTypeID;
			this.FieldMsg = shapeDataName.FieldMsg;
			this.ShopMsg = shapeDataName.ShopMsg;
			this.ShpDesc = shapeDataName.ShpDesc;
			this.Generic = shapeDataName.Generic;
			this.Vary = shapeDataName.Vary;
			this.HvyOrLgt = shapeDataName.HvyOrLgt;
			this.GridScale = shapeDataName.GridScale;
			this.Created = shapeDataName.Created;
			this.CreatedBy = shapeDataName.CreatedBy;
			this.Modified = shapeDataName.Modified;
			this.ModifiedBy = shapeDataName.ModifiedBy;
			this.PrtAddlTags = shapeDataName.PrtAddlTags;
			this.IsOnTheFly = shapeDataName.IsOnTheFly;
			this.HomePoint.Clear();
			this.HomePoint.Copy(shapeDataName.HomePoint);
			this.Comps.Clear();
			this.Comps.Copy(shapeDataName.Comps);
			this.LocBCs.Clear();
			this.LocBCs.Copy(shapeDataName.LocBCs);
			this.BuildRules();
			this.ParseComponentsToLegsAndWitnesses();
		}

		/// <summary>
		/// Follows the same order as the ShapeDataName overload: scalar values, home point, Comps,
		/// LocBCs, then rebuilt Rules and the leg and witness split.
		/// </summary>
		public void Copy(welvaLix.PC.Shape.ShapeCompare.ShapeDataNameWorker Other)
		{
			welvaLix.PC.Shape.ShapeCompare.ShapeDataNameWorker shapeDataNameWorker = Other;
			this.ShpNameKey = shapeDataNameWorker.ShpNameKey;
			this.ShpNameID = shapeDataNameWorker.ShpNameID;
			this.BldgCodeKey = shapeDataNameWorker.BldgCodeKey;
			this.CompanyID = shapeDataNameWorker.CompanyID;
			this.JobKey = shapeDataNameWorker.JobKey;
			this.ShpTypeID = shapeDataNameWorker.ShpTypeID;
			this.FieldMsg = shapeDataNameWorker.FieldMsg;
			this.ShopMsg = shapeDataNameWorker.ShopMsg;
			this.ShpDesc = shapeDataNameWorker.ShpDesc;
			this.Generic = shapeDataNameWorker.Generic;
			this.Vary = shapeDataNameWorker.Vary;
			this.HvyOrLgt = shapeDataNameWorker.HvyOrLgt;
			this.GridScale = shapeDataNameWorker.GridScale;
			this.Created = shapeDataNameWorker.Created;
			this.CreatedBy = shapeDataNameWorker.CreatedBy;
			this.Modified = shapeDataNameWorker.Modified;
			this.ModifiedBy = shapeDataNameWorker.ModifiedBy;
			this.PrtAddlTags = shapeDataNameWorker.PrtAddlTags;
			this.IsOnTheFly = shapeDataNameWorker.IsOnTheFly;
			this.HomePoint.Clear();
			this.HomePoint.Copy(shapeDataNameWorker.HomePoint);
			this.Comps.Clear();
			this.Comps.Copy(shapeDataNameWorker.Comps);
			this.LocBCs.Clear();
			this.LocBCs.Copy(shapeDataNameWorker.LocBCs);
			this.BuildRules();
			this.ParseComponentsToLegsAndWitnesses();
		}

		/// <summary>
		/// Rules are copied from shape.Rules rather than rebuilt from the components, and LocBCs
		/// are not touched, so any existing location entries stay as they were.
		/// </summary>
		public void Copy(Shape Other)
		{
			Shape shape = Other;
			this.ShpNameKey = shape.ShpNameKey;
			this.ShpNameID = shape.ShpNameID;
			this.BldgCodeKey = shape.BldgCodeKey;
			this.CompanyID = shape.CompanyID;
			this.JobKey = shape.JobKey;
			this.ShpTypeID = shape.ShpTypeID;
			this.FieldMsg = shape.FieldMsg;
			this.ShopMsg = shape.ShopMsg;
			this.ShpDesc = shape.ShpDesc;
			this.Generic = shape.Generic;
			this.Vary = shape.Vary;
			this.HvyOrLgt = shape.HvyOrLgt;
			this.GridScale = shape.GridScale;
			this.Created = shape.Created;
			this.CreatedBy = shape.CreatedBy;
			this.Modified = shape.Modified;
			this.ModifiedBy = shape.ModifiedBy;
			this.PrtAddlTags = shape.PrintAdditionalTags;
			this.IsOnTheFly = shape.IsOnTheFly;
			this.HomePoint.Clear();
			this.HomePoint.Copy(shape.HomePoint);
			this.Comps.Clear();
			this.Comps.Copy(shape.Components);
			this.Rules.Clear();
			this.Rules.Copy(shape.Rules);
			this.ParseComponentsToLegsAndWitnesses();
		}

		/// <summary>
		/// Comps come from the child component rows, LocBCs from the location rows, and the home
		/// point from the first home row only.
		/// </summary>
		public void Copy(welvaLix.PC.Shape.DAL.ShapeDS.tasShapeNameRow Other)
		{
			int num = 0;
			welvaLix.PC.Shape.DAL.ShapeDS.tasShapeNameRow tasShapeNameRow = Other;
			this.ShpNameKey = tasShapeNameRow.ShpNameKey;
			this.ShpNameID = tasShapeNameRow.ShpNameID;
			this.BldgCodeKey = tasShapeNameRow.BldgCodeKey;
			this.CompanyID = tasShapeNameRow.CompanyID;
			this.JobKey = tasShapeNameRow.JobKey;
			this.ShpTypeID = tasShapeNameRow.ShpTypeID;
			this.FieldMsg = tasShapeNameRow.FieldMsg;
			this.ShopMsg = tasShapeNameRow.ShopMsg;
			this.ShpDesc = tasShapeNameRow.ShpDesc;
			this.Generic = tasShapeNameRow.Generic;
			this.Vary = tasShapeNameRow.Vary;
			this.HvyOrLgt = tasShapeNameRow.HvyOrLgt;
			this.GridScale = tasShapeNameRow.GridScale;
			this.Created = tasShapeNameRow.Created;
			this.CreatedBy = tasShapeNameRow.CreatedBy;
			this.Modified = tasShapeNameRow.Modified;
			this.ModifiedBy = tasShapeNameRow.ModifiedBy;
			this.PrtAddlTags = tasShapeNameRow.PrtAddlTags;
			this.Comps.Clear();
			this.Comps.Copy(tasShapeNameRow.GettasShapeCompRows());
			// IsOnTheFly becomes true when there are no component rows or when all components
			// together hold no coordinates. For example, components with 0 and 3 coordinates give
			// num 3 and false, while two with 0 each give true.
			this.IsOnTheFly = (this.Comps.Count <= 0);
			if (!this.IsOnTheFly)
			{
				foreach (ShapeDataComponent shapeDataComponent in this.Comps)
				{
					num += shapeDataComponent.Coords.Count;
				}
				this.IsOnTheFly = (num <= 0);
			}
			this.LocBCs.Clear();
			this.LocBCs.Copy(tasShapeNameRow.GettasShapeLocBCRows());
			this.HomePoint.Clear();
			// With no home row, the point stays cleared from the previous line.
			if (tasShapeNameRow.GettasShapeHomeRows().Length > 0)
			{
				this.HomePoint.Copy(tasShapeNameRow.GettasShapeHomeRows()[0]);
			}
			this.BuildRules();
			this.ParseComponentsToLegsAndWitnesses();
		}

		/// <summary>
		/// Every collection is created here, including Rules, whose getter has no lazy fallback.
		/// </summary>
		public ShapeDataName()
		{
			this.m_Home = new ShapeDataPoint();
			this.m_Comps = new ShapeDataComponentCollection();
			this.m_LocBCs = new ShapeDataLocBCCollection();
			this.m_Legs = new ShapeDataComponentCollection();
			this.m_Wits = new ShapeDataComponentCollection();
			this.m_Rules = new ShapeDataEqCollection();
			this.disposedValue = false;
		}

		/// <summary>
		/// Each copy constructor chains to the parameterless one so all collections exist before
		/// Copy clears and fills them.
		/// </summary>
		public ShapeDataName(ShapeDataName Other) : this()
		{
			this.Copy(Other);
		}

		public ShapeDataName(welvaLix.PC.Shape.ShapeCompare.ShapeDataNameWorker Other) : this()
		{
			this.Copy(Other);
		}

		public ShapeDataName(Shape Other) : this()
		{
			this.Copy(Other);
		}

		public ShapeDataName(welvaLix.PC.Shape.DAL.ShapeDS.tasShapeNameRow Other) : this()
		{
			this.Copy(Other);
		}

		/// <summary>
		/// Fills HeavyShape from this object. Components and LocBC are cleared first, but LocBC is
		/// not refilled here. HeavyShape.Rules is not cleared, so the rules taken from each
		/// component's Rules are added after any rules it already holds. IsOnTheFly, Legs and Wits
		/// are not transferred.
		/// </summary>
		public void CopyToHeavyShape(Shape HeavyShape)
		{
			HeavyShape.ShpNameKey = this.ShpNameKey;
			HeavyShape.ShpNameID = this.ShpNameID;
			HeavyShape.ShpDesc = this.ShpDesc;
			HeavyShape.ShpTypeID = this.ShpTypeID;
			HeavyShape.BldgCodeKey = this.BldgCodeKey;
			HeavyShape.CompanyID = this.CompanyID;
			HeavyShape.Created = this.Created;
			HeavyShape.CreatedBy = this.CreatedBy;
			HeavyShape.Modified = this.Modified;
			HeavyShape.ModifiedBy = this.ModifiedBy;
			HeavyShape.ShopMsg = this.ShopMsg;
			HeavyShape.FieldMsg = this.FieldMsg;
			HeavyShape.Generic = this.Generic;
			HeavyShape.GridScale = this.GridScale;
			HeavyShape.HvyOrLgt = this.HvyOrLgt;
			HeavyShape.JobKey = this.JobKey;
			HeavyShape.PrintAdditionalTags = this.PrtAddlTags;
			HeavyShape.Vary = this.Vary;
			HeavyShape.HomePoint.X = this.HomePoint.X;
			HeavyShape.HomePoint.Y = this.HomePoint.Y;
			HeavyShape.HomePoint.Z = this.HomePoint.Z;
			ShapeComponent shapeComponent = null;
			ShapeCoordinate shapeCoordinate = null;
			ShapeFlag shapeFlag = null;
			ShapeRule shapeRule = null;
			HeavyShape.Components.Clear();
			HeavyShape.LocBC.Clear();
			foreach (ShapeDataComponent shapeDataComponent in this.Comps)
			{
				shapeComponent = new ShapeComponent();
				shapeComponent.ShpNameKey = shapeDataComponent.ShpNameKey;
				shapeComponent.LegName = shapeDataComponent.LegName;
				shapeComponent.Length = shapeDataComponent.Length;
				shapeComponent.ElemType = shapeDataComponent.ElemType;
				shapeComponent.Arrows = shapeDataComponent.Arrows;
				shapeComponent.Base = shapeDataComponent.Base;
				shapeComponent.DimJustifyHorz = shapeDataComponent.DimJustifyHorz;
				shapeComponent.DimJustifyVert = shapeDataComponent.DimJustifyVert;
				shapeComponent.DwgArcAngle = shapeDataComponent.DwgArcAngle;
				shapeComponent.DwgArcRadius = shapeDataComponent.DwgArcRadius;
				shapeComponent.WitnessPlane = shapeDataComponent.WitnessPlane;
				// The arc direction is stored under the heavy component's Direction property.
				shapeComponent.Direction = shapeDataComponent.ArcDirection;
				foreach (ShapeDataFlag shapeDataFlag in shapeDataComponent.Flags)
				{
					shapeFlag = new ShapeFlag();
					shapeFlag.ShpNameKey = shapeDataFlag.ShpNameKey;
					shapeFlag.LegName = shapeDataFlag.LegName;
					shapeFlag.FlagType = shapeDataFlag.FlagType;
					shapeFlag.FlagValue = shapeDataFlag.FlagValue;
					shapeComponent.Flags.Add(shapeFlag);
				}
				foreach (ShapeDataCoord shapeDataCoord in shapeDataComponent.Coords)
				{
					shapeCoordinate = new ShapeCoordinate();
					shapeCoordinate.ShpNameKey = shapeDataCoord.ShpNameKey;
					shapeCoordinate.LegName = shapeDataCoord.LegName;
					shapeCoordinate.CoordType = shapeDataCoord.CoordType;
					shapeCoordinate.Point.X = shapeDataCoord.Point.X;
					shapeCoordinate.Point.Y = shapeDataCoord.Point.Y;
					shapeCoordinate.Point.Z = shapeDataCoord.Point.Z;
					shapeComponent.Coords.Add(shapeCoordinate);
					// Each coordinate is added to Coords, and a second ShapeCoordinate built from
					// it is added to OrigCoords.
					shapeComponent.OrigCoords.Add(new ShapeCoordinate(shapeCoordinate));
				}
				foreach (ShapeDataEq shapeDataEq in shapeDataComponent.Rules)
				{
					shapeRule = new ShapeRule();
					shapeRule.ShpNameKey = shapeDataEq.ShpNameKey;
					shapeRule.LegName = shapeDataEq.LegName;
					shapeRule.RuleNum = shapeDataEq.RuleNum;
					shapeRule.ErrorLevel = shapeDataEq.ErrorLevel;
					shapeRule.Equation = shapeDataEq.Equation;
					HeavyShape.Rules.Add(shapeRule);
				}
				HeavyShape.Components.Add(shapeComponent);
			}
		}

		/// <summary>
		/// Builds a new Shape and fills it through CopyToHeavyShape, so both paths produce the same
		/// content.
		/// </summary>
		public Shape ToHeavyShape()
		{
			Shape shape = new Shape();
			this.CopyToHeavyShape(shape);
			return shape;
		}

		/// <summary>
		/// A blank or whitespace-only name is ignored. A name that IndexOfLegName does not place
		/// within Comps changes nothing. Only Comps is updated.
		/// </summary>
		public void SetLegLength(string LegName, int Length)
		{
			int index = 0;
			if (string.CompareOrdinal(LegName.Trim(), string.Empty) == 0)
			{
				return;
			}

			index = this.Comps.IndexOfLegName(LegName);
			if (index >= 0 && index <= this.Comps.Count - 1)
			{
				this.Comps[index].Length = Length;
			}
		}

		/// <summary>
		/// Returns 0 both for a blank name and for a name that is not found, so a 0 result does not
		/// tell those cases from a leg whose length is 0.
		/// </summary>
		public int GetLegLength(string LegName)
		{
			int index = 0;
			if (string.CompareOrdinal(LegName.Trim(), string.Empty) == 0)
			{
				return 0;
			}

			index = this.Comps.IndexOfLegName(LegName);
			if (index >= 0 && index <= this.Comps.Count - 1)
			{
				return this.Comps[index].Length;
			}
			return 0;
		}

		/// <summary>
		/// Always appends new rows and never looks up existing ones. The name row is added first,
		/// then the component rows, the location rows, and last the home row, each carrying
		/// ShpNameKey. Legs, Wits, Rules and IsOnTheFly are not written here.
		/// </summary>
		public void Save(welvaLix.PC.Shape.DAL.ShapeDS ShapeDataSet)
		{
			welvaLix.PC.Shape.DAL.ShapeDS.tasShapeHomeRow tasShapeHomeRow;
			welvaLix.PC.Shape.DAL.ShapeDS.tasShapeNameRow tasShapeNameRow = null;
			tasShapeHomeRow = null;
			tasShapeNameRow = ShapeDataSet.tasShapeName.NewtasShapeNameRow();
			welvaLix.PC.Shape.DAL.ShapeDS.tasShapeNameRow tasShapeNameRow2 = tasShapeNameRow;
			tasShapeNameRow2.ShpNameKey = this.ShpNameKey;
			tasShapeNameRow2.ShpNameID = this.ShpNameID;
			tasShapeNameRow2.BldgCodeKey = this.BldgCodeKey;
			tasShapeNameRow2.CompanyID = this.CompanyID;
			tasShapeNameRow2.JobKey = this.JobKey;
			tasShapeNameRow2.ShpTypeID = this.ShpTypeID;
			tasShapeNameRow2.FieldMsg = this.FieldMsg;
			tasShapeNameRow2.ShopMsg = this.ShopMsg;
			tasShapeNameRow2.ShpDesc = this.ShpDesc;
			tasShapeNameRow2.Generic = this.Generic;
			tasShapeNameRow2.Vary = this.Vary;
			tasShapeNameRow2.HvyOrLgt = this.HvyOrLgt;
			tasShapeNameRow2.GridScale = this.GridScale;
			tasShapeNameRow2.Created = this.Created;
			tasShapeNameRow2.CreatedBy = this.CreatedBy;
			tasShapeNameRow2.Modified = this.Modified;
			tasShapeNameRow2.ModifiedBy = this.ModifiedBy;
			tasShapeNameRow2.PrtAddlTags = this.PrtAddlTags;
			tasShapeNameRow2 = null;
			ShapeDataSet.tasShapeName.AddtasShapeNameRow(tasShapeNameRow);
			this.Comps.Save(ShapeDataSet);
			this.LocBCs.Save(ShapeDataSet);
			tasShapeHomeRow = ShapeDataSet.tasShapeHome.NewtasShapeHomeRow();
			welvaLix.PC.Shape.DAL.ShapeDS.tasShapeHomeRow tasShapeHomeRow2 = tasShapeHomeRow;
			tasShapeHomeRow2.ShpNameKey = this.ShpNameKey;
			tasShapeHomeRow2.X = this.HomePoint.X;
			tasShapeHomeRow2.Y = this.HomePoint.Y;
			tasShapeHomeRow2.Z = this.HomePoint.Z;
			tasShapeHomeRow2 = null;
			ShapeDataSet.tasShapeHome.AddtasShapeHomeRow(tasShapeHomeRow);
		}

		/// <summary>
		/// Late-bound COM clients call members by these DispIds, so existing numbers must stay
		/// fixed; a new member takes the next free number.
		/// </summary>
		[Guid("E70C0E41-4A7D-40d7-A531-E87AE5F0068F")]
		[ComVisible(true)]
		public interface _ShapeDataName
		{
			[DispId(1)]
			void Dispose();

			[DispId(2)]
			int ShpNameKey
			{
				[DispId(2)]
				get;
				[DispId(2)]
				set;
			}

			[DispId(3)]
			string ShpNameID
			{
				[DispId(3)]
				get;
				[DispId(3)]
				set;
			}

			[DispId(4)]
			int BldgCodeKey
			{
				[DispId(4)]
				get;
				[DispId(4)]
				set;
			}

			[DispId(5)]
			string CompanyID
			{
				[DispId(5)]
				get;
				[DispId(5)]
				set;
			}

			[DispId(6)]
			int JobKey
			{
				[DispId(6)]
				get;
				[DispId(6)]
				set;
			}

			[DispId(7)]
			string ShpTypeID
			{
				[DispId(7)]
				get;
				[DispId(7)]
				set;
			}

			[DispId(8)]
			string FieldMsg
			{
				[DispId(8)]
				get;
				[DispId(8)]
				set;
			}

			[DispId(9)]
			string ShopMsg
			{
				[DispId(9)]
				get;
				[DispId(9)]
				set;
			}

			[DispId(10)]
			string ShpDesc
			{
				[DispId(10)]
				get;
				[DispId(10)]
				set;
			}

			[DispId(11)]
			short Generic
			{
				[DispId(11)]
				get;
				[DispId(11)]
				set;
			}

			[DispId(12)]
			short Vary
			{
				[DispId(12)]
				get;
				[DispId(12)]
				set;
			}

			[DispId(13)]
			string HvyOrLgt
			{
				[DispId(13)]
				get;
				[DispId(13)]
				set;
			}

			[DispId(14)]
			int GridScale
			{
				[DispId(14)]
				get;
				[DispId(14)]
				set;
			}

			[DispId(15)]
			DateTime Created
			{
				[DispId(15)]
				get;
				[DispId(15)]
				set;
			}

			[DispId(16)]
			string CreatedBy
			{
				[DispId(16)]
				get;
				[DispId(16)]
				set;
			}

			[DispId(17)]
			DateTime Modified
			{
				[DispId(17)]
				get;
				[DispId(17)]
				set;
			}

			[DispId(18)]
			string ModifiedBy
			{
				[DispId(18)]
				get;
				[DispId(18)]
				set;
			}

			[DispId(19)]
			short PrtAddlTags
			{
				[DispId(19)]
				get;
				[DispId(19)]
				set;
			}

			[DispId(20)]
			bool IsOnTheFly
			{
				[DispId(20)]
				get;
				[DispId(20)]
				set;
			}

			[DispId(21)]
			ShapeDataPoint HomePoint
			{
				[DispId(21)]
				get;
				[DispId(21)]
				set;
			}

			[DispId(22)]
			ShapeDataComponentCollection Comps
			{
				[DispId(22)]
				get;
				[DispId(22)]
				set;
			}

			[DispId(23)]
			ShapeDataLocBCCollection LocBCs
			{
				[DispId(23)]
				get;
				[DispId(23)]
				set;
			}

			[DispId(24)]
			ShapeDataComponentCollection Legs
			{
				[DispId(24)]
				get;
				[DispId(24)]
				set;
			}

			[DispId(25)]
			ShapeDataComponentCollection Wits
			{
				[DispId(25)]
				get;
				[DispId(25)]
				set;
			}

			[DispId(26)]
			ShapeDataEqCollection Rules
			{
				[DispId(26)]
				get;
				[DispId(26)]
				set;
			}

			/// <summary>
			/// Each of the four Copy overloads has its own DispId, which is how COM callers tell
			/// them apart.
			/// </summary>
			[DispId(27)]
			void Copy(ShapeDataName Other);

			[DispId(28)]
			void Copy(welvaLix.PC.Shape.ShapeCompare.ShapeDataNameWorker Other);

			[DispId(29)]
			void Copy(Shape Other);

			[DispId(30)]
			void Copy(welvaLix.PC.Shape.DAL.ShapeDS.tasShapeNameRow Other);

			[DispId(31)]
			void CopyToHeavyShape(Shape HeavyShape);

			[DispId(32)]
			Shape ToHeavyShape();

			[DispId(33)]
			void SetLegLength(string LegName, int Length);

			[DispId(34)]
			int GetLegLength(string LegName);

			[DispId(35)]
			void Save(welvaLix.PC.Shape.DAL.ShapeDS ShapeDataSet);
		}
	}
}
