/*
 * Declares COM-visible, non-generic interfaces that let COM clients handle typed lists and
 * optional values from the Bentley.Structural.Ism.Api_5_0 library. Each IList_..._ interface
 * repeats the members of IList<T> for one element type. Its GetInterface method is hidden from COM
 * and returns a generic IList<T> of the matching library type for .NET callers. Each INullable...
 * interface carries one optional library value as a Value property, a HasValue flag and a Clear
 * method, because COM cannot see Nullable<T>. The interfaces share no state, and each Guid fixes
 * the identity that COM clients bind to.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;

//interface
namespace ZensaTia
{
	/// <summary>
	/// The Guid is the interface ID that COM clients compile against, and COM lays out the members
	/// in declaration order. Changing the Guid, or reordering, adding or removing members, breaks
	/// clients already built against it. IIsmRadialGrid is written without a namespace, and no
	/// using directive imports the Bentley namespace. So the element type here is a different type
	/// from the Bentley IIsmRadialGrid that GetInterface returns.
	/// </summary>
	[Guid("DC896544-D1C0-4462-B3F6-24B808179804")]
	public interface IList_IIsmRadialGrid_
	{
		/// <summary>
		/// The indexer reaches COM as a property named Item that takes an index. Under the
		/// IList&lt;T&gt; contract it mirrors, the index is zero-based, so valid positions run from
		/// 0 to Count - 1.
		/// </summary>
		IIsmRadialGrid this[Int32 Index] { get; set; }
		Int32 Count { get; }
		Boolean IsReadOnly { get; }

		/// <summary>
		/// Under the IList&lt;T&gt; contract, IndexOf reports a missing item as -1 rather than
		/// throwing. Contains gives the same answer as a yes or no.
		/// </summary>
		Int32 IndexOf(IIsmRadialGrid Item);
		void Insert(Int32 Index, IIsmRadialGrid Item);
		void RemoveAt(Int32 Index);
		void Add(IIsmRadialGrid Item);
		void Clear();
		Boolean Contains(IIsmRadialGrid Item);
		Boolean Remove(IIsmRadialGrid Item);
		/// <summary>
		/// ComVisible(false) keeps GetInterface out of COM's view because its return type is
		/// generic, and COM cannot marshal generic types. .NET code calls it to get a list typed
		/// with the Bentley interface instead of the COM-facing element type.
		/// </summary>
		[ComVisible(false)]
		IList<Bentley.Structural.Ism.Api_5_0.IIsmRadialGrid> GetInterface();
	}
}


//interface
namespace ZensaTia
{
	/// <summary>
	/// Same member set and order as the radial grid list, differing only in element type and Guid.
	/// COM tells interfaces apart only by their Guid, so every Guid in this file must stay unique.
	/// </summary>
	[Guid("76C64C30-7B6B-4551-B182-BE44C120DA8E")]
	public interface IList_IIsmReaction_
	{
		IIsmReaction this[Int32 Index] { get; set; }
		Int32 Count { get; }
		Boolean IsReadOnly { get; }

		Int32 IndexOf(IIsmReaction Item);
		/// <summary>
		/// Insert takes a position and an item, while Add takes only the item. Under the
		/// IList&lt;T&gt; contract, Insert at Count appends, just as Add does.
		/// </summary>
		void Insert(Int32 Index, IIsmReaction Item);
		void RemoveAt(Int32 Index);
		void Add(IIsmReaction Item);
		void Clear();
		Boolean Contains(IIsmReaction Item);
		/// <summary>
		/// Remove returns whether a matching item was found and removed, so a false result is the
		/// normal answer for an absent item, not a failure.
		/// </summary>
		Boolean Remove(IIsmReaction Item);
		[ComVisible(false)]
		IList<Bentley.Structural.Ism.Api_5_0.IIsmReaction> GetInterface();
	}
}


//interface
namespace ZensaTia
{
	/// <summary>
	/// List interface for IIsmRebarCage elements. The unqualified element type resolves outside the
	/// Bentley namespace, like the other non-enum lists here.
	/// </summary>
	[Guid("E2FE24FC-C477-4B52-830E-F69FDF10896C")]
	public interface IList_IIsmRebarCage_
	{
		IIsmRebarCage this[Int32 Index] { get; set; }
		Int32 Count { get; }
		Boolean IsReadOnly { get; }

		Int32 IndexOf(IIsmRebarCage Item);
		void Insert(Int32 Index, IIsmRebarCage Item);
		void RemoveAt(Int32 Index);
		void Add(IIsmRebarCage Item);
		void Clear();
		Boolean Contains(IIsmRebarCage Item);
		Boolean Remove(IIsmRebarCage Item);
		[ComVisible(false)]
		IList<Bentley.Structural.Ism.Api_5_0.IIsmRebarCage> GetInterface();
	}
}


//interface
namespace ZensaTia
{
	/// <summary>
	/// Same shape as the other lists. The two element types it links, the unqualified one and the
	/// Bentley one in GetInterface, both keep the IIsmRebarMaterial name.
	/// </summary>
	[Guid("5FDE1BD0-A886-4C0E-8C16-B6F777CA0E0F")]
	public interface IList_IIsmRebarMaterial_
	{
		IIsmRebarMaterial this[Int32 Index] { get; set; }
		Int32 Count { get; }
		Boolean IsReadOnly { get; }

		Int32 IndexOf(IIsmRebarMaterial Item);
		void Insert(Int32 Index, IIsmRebarMaterial Item);
		void RemoveAt(Int32 Index);
		void Add(IIsmRebarMaterial Item);
		void Clear();
		Boolean Contains(IIsmRebarMaterial Item);
		Boolean Remove(IIsmRebarMaterial Item);
		[ComVisible(false)]
		IList<Bentley.Structural.Ism.Api_5_0.IIsmRebarMaterial> GetInterface();
	}
}


//interface
namespace ZensaTia
{
	/// <summary>
	/// List interface for IIsmRebar. It is separate from the lists for the more specific rebar
	/// names below, and nothing here relates their element types to one another.
	/// </summary>
	[Guid("E11430AB-DDBA-4AA1-B401-969835A792AA")]
	public interface IList_IIsmRebar_
	{
		IIsmRebar this[Int32 Index] { get; set; }
		Int32 Count { get; }
		Boolean IsReadOnly { get; }

		Int32 IndexOf(IIsmRebar Item);
		void Insert(Int32 Index, IIsmRebar Item);
		void RemoveAt(Int32 Index);
		void Add(IIsmRebar Item);
		void Clear();
		Boolean Contains(IIsmRebar Item);
		Boolean Remove(IIsmRebar Item);
		[ComVisible(false)]
		IList<Bentley.Structural.Ism.Api_5_0.IIsmRebar> GetInterface();
	}
}

//interface
namespace ZensaTia
{
	/// <summary>
	/// List interface for IIsmRectangleParallelRebar. Its member order must match its siblings only
	/// by convention; each interface has its own COM layout.
	/// </summary>
	[Guid("B3E52387-B976-4A32-8B39-8DB4ADAA1ADF")]
	public interface IList_IIsmRectangleParallelRebar_
	{
		IIsmRectangleParallelRebar this[Int32 Index] { get; set; }
		Int32 Count { get; }
		Boolean IsReadOnly { get; }

		Int32 IndexOf(IIsmRectangleParallelRebar Item);
		void Insert(Int32 Index, IIsmRectangleParallelRebar Item);
		void RemoveAt(Int32 Index);
		void Add(IIsmRectangleParallelRebar Item);
		void Clear();
		Boolean Contains(IIsmRectangleParallelRebar Item);
		Boolean Remove(IIsmRectangleParallelRebar Item);
		[ComVisible(false)]
		IList<Bentley.Structural.Ism.Api_5_0.IIsmRectangleParallelRebar> GetInterface();
	}
}


//interface
namespace ZensaTia
{
	/// <summary>
	/// List interface for IIsmRectangleTieRebar with its own Guid. Renaming the interface keeps the
	/// Guid, but COM clients that bind by name in a type library would notice the change.
	/// </summary>
	[Guid("49B24FD4-4DA4-4BA9-B28E-AE48EFD80226")]
	public interface IList_IIsmRectangleTieRebar_
	{
		IIsmRectangleTieRebar this[Int32 Index] { get; set; }
		Int32 Count { get; }
		Boolean IsReadOnly { get; }

		Int32 IndexOf(IIsmRectangleTieRebar Item);
		void Insert(Int32 Index, IIsmRectangleTieRebar Item);
		void RemoveAt(Int32 Index);
		void Add(IIsmRectangleTieRebar Item);
		void Clear();
		Boolean Contains(IIsmRectangleTieRebar Item);
		Boolean Remove(IIsmRectangleTieRebar Item);
		[ComVisible(false)]
		IList<Bentley.Structural.Ism.Api_5_0.IIsmRectangleTieRebar> GetInterface();
	}
}

//interface
namespace ZensaTia
{
	/// <summary>
	/// List interface for IIsmShearStudZone. IsReadOnly lets a caller check, before calling Add,
	/// Insert, Remove or Clear, whether the list accepts changes.
	/// </summary>
	[Guid("ECB544D6-54D5-4601-A753-8D2DE50CD128")]
	public interface IList_IIsmShearStudZone_
	{
		IIsmShearStudZone this[Int32 Index] { get; set; }
		Int32 Count { get; }
		Boolean IsReadOnly { get; }

		Int32 IndexOf(IIsmShearStudZone Item);
		void Insert(Int32 Index, IIsmShearStudZone Item);
		void RemoveAt(Int32 Index);
		void Add(IIsmShearStudZone Item);
		void Clear();
		Boolean Contains(IIsmShearStudZone Item);
		Boolean Remove(IIsmShearStudZone Item);
		[ComVisible(false)]
		IList<Bentley.Structural.Ism.Api_5_0.IIsmShearStudZone> GetInterface();
	}
}

//interface
namespace ZensaTia
{
	/// <summary>
	/// List interface for IIsmSineWaveSteelDeck, following the same eleven-member layout as the
	/// rest.
	/// </summary>
	[Guid("1236D2F2-3A6B-44A6-8068-3629FA0A9918")]
	public interface IList_IIsmSineWaveSteelDeck_
	{
		IIsmSineWaveSteelDeck this[Int32 Index] { get; set; }
		Int32 Count { get; }
		Boolean IsReadOnly { get; }

		Int32 IndexOf(IIsmSineWaveSteelDeck Item);
		void Insert(Int32 Index, IIsmSineWaveSteelDeck Item);
		void RemoveAt(Int32 Index);
		void Add(IIsmSineWaveSteelDeck Item);
		void Clear();
		Boolean Contains(IIsmSineWaveSteelDeck Item);
		Boolean Remove(IIsmSineWaveSteelDeck Item);
		[ComVisible(false)]
		IList<Bentley.Structural.Ism.Api_5_0.IIsmSineWaveSteelDeck> GetInterface();
	}
}


//interface
namespace ZensaTia
{
	/// <summary>
	/// List interface for IIsmSingleRebar. The setter on the indexer replaces the item at a
	/// position without changing Count, unlike Insert.
	/// </summary>
	[Guid("54489496-F512-4982-B102-47DAFE4D35CF")]
	public interface IList_IIsmSingleRebar_
	{
		IIsmSingleRebar this[Int32 Index] { get; set; }
		Int32 Count { get; }
		Boolean IsReadOnly { get; }

		Int32 IndexOf(IIsmSingleRebar Item);
		void Insert(Int32 Index, IIsmSingleRebar Item);
		void RemoveAt(Int32 Index);
		void Add(IIsmSingleRebar Item);
		void Clear();
		Boolean Contains(IIsmSingleRebar Item);
		Boolean Remove(IIsmSingleRebar Item);
		[ComVisible(false)]
		IList<Bentley.Structural.Ism.Api_5_0.IIsmSingleRebar> GetInterface();
	}
}

//interface
namespace ZensaTia
{
	/// <summary>
	/// List interface for IIsmSjiParallelChordJoistGirder. The name is used as it stands.
	/// </summary>
	[Guid("95CD73B1-CAEF-4CBF-838B-7D320311DEB6")]
	public interface IList_IIsmSjiParallelChordJoistGirder_
	{
		IIsmSjiParallelChordJoistGirder this[Int32 Index] { get; set; }
		Int32 Count { get; }
		Boolean IsReadOnly { get; }

		Int32 IndexOf(IIsmSjiParallelChordJoistGirder Item);
		void Insert(Int32 Index, IIsmSjiParallelChordJoistGirder Item);
		void RemoveAt(Int32 Index);
		void Add(IIsmSjiParallelChordJoistGirder Item);
		void Clear();
		Boolean Contains(IIsmSjiParallelChordJoistGirder Item);
		Boolean Remove(IIsmSjiParallelChordJoistGirder Item);
		[ComVisible(false)]
		IList<Bentley.Structural.Ism.Api_5_0.IIsmSjiParallelChordJoistGirder> GetInterface();
	}
}


//interface
namespace ZensaTia
{
	/// <summary>
	/// List interface for IIsmSpanningMember, with the same GetInterface bridge to the generic
	/// Bentley list.
	/// </summary>
	[Guid("D040638C-0FEF-4F04-AA50-0277C3C85F8D")]
	public interface IList_IIsmSpanningMember_
	{
		IIsmSpanningMember this[Int32 Index] { get; set; }
		Int32 Count { get; }
		Boolean IsReadOnly { get; }

		Int32 IndexOf(IIsmSpanningMember Item);
		void Insert(Int32 Index, IIsmSpanningMember Item);
		void RemoveAt(Int32 Index);
		void Add(IIsmSpanningMember Item);
		void Clear();
		Boolean Contains(IIsmSpanningMember Item);
		Boolean Remove(IIsmSpanningMember Item);
		[ComVisible(false)]
		IList<Bentley.Structural.Ism.Api_5_0.IIsmSpanningMember> GetInterface();
	}
}

//interface
namespace ZensaTia
{
	/// <summary>
	/// List interface for IIsmSpiralTieRebar. Clear takes no arguments and returns nothing, so a
	/// caller learns the result only by reading Count afterwards.
	/// </summary>
	[Guid("27C4AC12-35F2-4CB0-9EB6-0657B97DA91F")]
	public interface IList_IIsmSpiralTieRebar_
	{
		IIsmSpiralTieRebar this[Int32 Index] { get; set; }
		Int32 Count { get; }
		Boolean IsReadOnly { get; }

		Int32 IndexOf(IIsmSpiralTieRebar Item);
		void Insert(Int32 Index, IIsmSpiralTieRebar Item);
		void RemoveAt(Int32 Index);
		void Add(IIsmSpiralTieRebar Item);
		void Clear();
		Boolean Contains(IIsmSpiralTieRebar Item);
		Boolean Remove(IIsmSpiralTieRebar Item);
		[ComVisible(false)]
		IList<Bentley.Structural.Ism.Api_5_0.IIsmSpiralTieRebar> GetInterface();
	}
}

//interface
namespace ZensaTia
{
	/// <summary>
	/// List interface for IIsmStandardSteelDeck.
	/// </summary>
	[Guid("136A228E-E6DC-42CE-AC80-155445024CAB")]
	public interface IList_IIsmStandardSteelDeck_
	{
		IIsmStandardSteelDeck this[Int32 Index] { get; set; }
		Int32 Count { get; }
		Boolean IsReadOnly { get; }

		Int32 IndexOf(IIsmStandardSteelDeck Item);
		void Insert(Int32 Index, IIsmStandardSteelDeck Item);
		void RemoveAt(Int32 Index);
		void Add(IIsmStandardSteelDeck Item);
		void Clear();
		Boolean Contains(IIsmStandardSteelDeck Item);
		Boolean Remove(IIsmStandardSteelDeck Item);
		[ComVisible(false)]
		IList<Bentley.Structural.Ism.Api_5_0.IIsmStandardSteelDeck> GetInterface();
	}
}


//interface
namespace ZensaTia
{
	/// <summary>
	/// List interface for IIsmStandardsError, built on the same pattern as the structural element
	/// lists.
	/// </summary>
	[Guid("6379F42B-A5AE-4276-A73C-6F32BF106335")]
	public interface IList_IIsmStandardsError_
	{
		IIsmStandardsError this[Int32 Index] { get; set; }
		Int32 Count { get; }
		Boolean IsReadOnly { get; }

		Int32 IndexOf(IIsmStandardsError Item);
		void Insert(Int32 Index, IIsmStandardsError Item);
		void RemoveAt(Int32 Index);
		void Add(IIsmStandardsError Item);
		void Clear();
		Boolean Contains(IIsmStandardsError Item);
		Boolean Remove(IIsmStandardsError Item);
		[ComVisible(false)]
		IList<Bentley.Structural.Ism.Api_5_0.IIsmStandardsError> GetInterface();
	}
}


//interface
namespace ZensaTia
{
	/// <summary>
	/// List interface for IIsmSteel.
	/// </summary>
	[Guid("45C2E88A-1076-4308-BEC0-0638D91F887A")]
	public interface IList_IIsmSteel_
	{
		IIsmSteel this[Int32 Index] { get; set; }
		Int32 Count { get; }
		Boolean IsReadOnly { get; }

		Int32 IndexOf(IIsmSteel Item);
		void Insert(Int32 Index, IIsmSteel Item);
		void RemoveAt(Int32 Index);
		void Add(IIsmSteel Item);
		void Clear();
		Boolean Contains(IIsmSteel Item);
		Boolean Remove(IIsmSteel Item);
		[ComVisible(false)]
		IList<Bentley.Structural.Ism.Api_5_0.IIsmSteel> GetInterface();
	}
}


//interface
namespace ZensaTia
{
	/// <summary>
	/// List interface for IIsmStory. RemoveAt takes a position, while Remove takes an item, so
	/// callers holding only an index do not need to fetch the item first.
	/// </summary>
	[Guid("1649B06F-10EC-4270-A137-B1AAEE0CE604")]
	public interface IList_IIsmStory_
	{
		IIsmStory this[Int32 Index] { get; set; }
		Int32 Count { get; }
		Boolean IsReadOnly { get; }

		Int32 IndexOf(IIsmStory Item);
		void Insert(Int32 Index, IIsmStory Item);
		void RemoveAt(Int32 Index);
		void Add(IIsmStory Item);
		void Clear();
		Boolean Contains(IIsmStory Item);
		Boolean Remove(IIsmStory Item);
		[ComVisible(false)]
		IList<Bentley.Structural.Ism.Api_5_0.IIsmStory> GetInterface();
	}
}

//interface
namespace ZensaTia
{
	/// <summary>
	/// List interface for IIsmStraightPerpendicularRebar.
	/// </summary>
	[Guid("BF6B537D-F7E5-4BD0-8B46-C861AEB22D67")]
	public interface IList_IIsmStraightPerpendicularRebar_
	{
		IIsmStraightPerpendicularRebar this[Int32 Index] { get; set; }
		Int32 Count { get; }
		Boolean IsReadOnly { get; }

		Int32 IndexOf(IIsmStraightPerpendicularRebar Item);
		void Insert(Int32 Index, IIsmStraightPerpendicularRebar Item);
		void RemoveAt(Int32 Index);
		void Add(IIsmStraightPerpendicularRebar Item);
		void Clear();
		Boolean Contains(IIsmStraightPerpendicularRebar Item);
		Boolean Remove(IIsmStraightPerpendicularRebar Item);
		[ComVisible(false)]
		IList<Bentley.Structural.Ism.Api_5_0.IIsmStraightPerpendicularRebar> GetInterface();
	}
}


//interface
namespace ZensaTia
{
	/// <summary>
	/// List interface for IIsmSubStructure.
	/// </summary>
	[Guid("D6FDCFDB-5C0A-46FC-BF42-3D167379A041")]
	public interface IList_IIsmSubStructure_
	{
		IIsmSubStructure this[Int32 Index] { get; set; }
		Int32 Count { get; }
		Boolean IsReadOnly { get; }

		Int32 IndexOf(IIsmSubStructure Item);
		void Insert(Int32 Index, IIsmSubStructure Item);
		void RemoveAt(Int32 Index);
		void Add(IIsmSubStructure Item);
		void Clear();
		Boolean Contains(IIsmSubStructure Item);
		Boolean Remove(IIsmSubStructure Item);
		[ComVisible(false)]
		IList<Bentley.Structural.Ism.Api_5_0.IIsmSubStructure> GetInterface();
	}
}

//interface
namespace ZensaTia
{
	/// <summary>
	/// List interface for IIsmSupportMember.
	/// </summary>
	[Guid("AF6AAC8D-344A-45B8-9C1E-8EEE609DA11B")]
	public interface IList_IIsmSupportMember_
	{
		IIsmSupportMember this[Int32 Index] { get; set; }
		Int32 Count { get; }
		Boolean IsReadOnly { get; }

		Int32 IndexOf(IIsmSupportMember Item);
		void Insert(Int32 Index, IIsmSupportMember Item);
		void RemoveAt(Int32 Index);
		void Add(IIsmSupportMember Item);
		void Clear();
		Boolean Contains(IIsmSupportMember Item);
		Boolean Remove(IIsmSupportMember Item);
		[ComVisible(false)]
		IList<Bentley.Structural.Ism.Api_5_0.IIsmSupportMember> GetInterface();
	}
}


//interface
namespace ZensaTia
{
	/// <summary>
	/// List interface for IIsmSurfaceForceMemberLoad.
	/// </summary>
	[Guid("AA2D0C69-5CD9-428D-AF0C-98D1B483001E")]
	public interface IList_IIsmSurfaceForceMemberLoad_
	{
		IIsmSurfaceForceMemberLoad this[Int32 Index] { get; set; }
		Int32 Count { get; }
		Boolean IsReadOnly { get; }

		Int32 IndexOf(IIsmSurfaceForceMemberLoad Item);
		void Insert(Int32 Index, IIsmSurfaceForceMemberLoad Item);
		void RemoveAt(Int32 Index);
		void Add(IIsmSurfaceForceMemberLoad Item);
		void Clear();
		Boolean Contains(IIsmSurfaceForceMemberLoad Item);
		Boolean Remove(IIsmSurfaceForceMemberLoad Item);
		[ComVisible(false)]
		IList<Bentley.Structural.Ism.Api_5_0.IIsmSurfaceForceMemberLoad> GetInterface();
	}
}


//interface
namespace ZensaTia
{
	/// <summary>
	/// List interface for IIsmSurfaceMemberModifier.
	/// </summary>
	[Guid("728B9F35-557C-43CB-8DBC-489E0A531B6A")]
	public interface IList_IIsmSurfaceMemberModifier_
	{
		IIsmSurfaceMemberModifier this[Int32 Index] { get; set; }
		Int32 Count { get; }
		Boolean IsReadOnly { get; }

		Int32 IndexOf(IIsmSurfaceMemberModifier Item);
		void Insert(Int32 Index, IIsmSurfaceMemberModifier Item);
		void RemoveAt(Int32 Index);
		void Add(IIsmSurfaceMemberModifier Item);
		void Clear();
		Boolean Contains(IIsmSurfaceMemberModifier Item);
		Boolean Remove(IIsmSurfaceMemberModifier Item);
		[ComVisible(false)]
		IList<Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberModifier> GetInterface();
	}
}


//interface
namespace ZensaTia
{
	/// <summary>
	/// List interface for IIsmSurfaceMemberOpening.
	/// </summary>
	[Guid("14DE4493-3BA0-4A53-B286-6557EC8D2234")]
	public interface IList_IIsmSurfaceMemberOpening_
	{
		IIsmSurfaceMemberOpening this[Int32 Index] { get; set; }
		Int32 Count { get; }
		Boolean IsReadOnly { get; }

		Int32 IndexOf(IIsmSurfaceMemberOpening Item);
		void Insert(Int32 Index, IIsmSurfaceMemberOpening Item);
		void RemoveAt(Int32 Index);
		void Add(IIsmSurfaceMemberOpening Item);
		void Clear();
		Boolean Contains(IIsmSurfaceMemberOpening Item);
		Boolean Remove(IIsmSurfaceMemberOpening Item);
		[ComVisible(false)]
		IList<Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberOpening> GetInterface();
	}
}


//interface
namespace ZensaTia
{
	/// <summary>
	/// List interface for IIsmSurfaceMemberRegion.
	/// </summary>
	[Guid("7C514CF0-B70B-4DE5-BDB9-9E0C80061ACC")]
	public interface IList_IIsmSurfaceMemberRegion_
	{
		IIsmSurfaceMemberRegion this[Int32 Index] { get; set; }
		Int32 Count { get; }
		Boolean IsReadOnly { get; }

		Int32 IndexOf(IIsmSurfaceMemberRegion Item);
		void Insert(Int32 Index, IIsmSurfaceMemberRegion Item);
		void RemoveAt(Int32 Index);
		void Add(IIsmSurfaceMemberRegion Item);
		void Clear();
		Boolean Contains(IIsmSurfaceMemberRegion Item);
		Boolean Remove(IIsmSurfaceMemberRegion Item);
		[ComVisible(false)]
		IList<Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion> GetInterface();
	}
}


//interface
namespace ZensaTia
{
	/// <summary>
	/// List interface for IIsmSurfaceMember. It is distinct from the opening, region and modifier
	/// lists above; each has its own Guid and element type.
	/// </summary>
	[Guid("31D0AB35-350A-4FAA-9308-BF3C75C71295")]
	public interface IList_IIsmSurfaceMember_
	{
		IIsmSurfaceMember this[Int32 Index] { get; set; }
		Int32 Count { get; }
		Boolean IsReadOnly { get; }

		Int32 IndexOf(IIsmSurfaceMember Item);
		void Insert(Int32 Index, IIsmSurfaceMember Item);
		void RemoveAt(Int32 Index);
		void Add(IIsmSurfaceMember Item);
		void Clear();
		Boolean Contains(IIsmSurfaceMember Item);
		Boolean Remove(IIsmSurfaceMember Item);
		[ComVisible(false)]
		IList<Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMember> GetInterface();
	}
}


//interface
namespace ZensaTia
{
	/// <summary>
	/// List interface for IIsmTableSection.
	/// </summary>
	[Guid("646AC4A9-8E72-48D6-BD89-860439EC1171")]
	public interface IList_IIsmTableSection_
	{
		IIsmTableSection this[Int32 Index] { get; set; }
		Int32 Count { get; }
		Boolean IsReadOnly { get; }

		Int32 IndexOf(IIsmTableSection Item);
		void Insert(Int32 Index, IIsmTableSection Item);
		void RemoveAt(Int32 Index);
		void Add(IIsmTableSection Item);
		void Clear();
		Boolean Contains(IIsmTableSection Item);
		Boolean Remove(IIsmTableSection Item);
		[ComVisible(false)]
		IList<Bentley.Structural.Ism.Api_5_0.IIsmTableSection> GetInterface();
	}
}

//interface
namespace ZensaTia
{
	/// <summary>
	/// List interface for IIsmTableSteelDeck.
	/// </summary>
	[Guid("A1ADABEA-90C1-4236-BEE3-F3EA14AD0FD9")]
	public interface IList_IIsmTableSteelDeck_
	{
		IIsmTableSteelDeck this[Int32 Index] { get; set; }
		Int32 Count { get; }
		Boolean IsReadOnly { get; }

		Int32 IndexOf(IIsmTableSteelDeck Item);
		void Insert(Int32 Index, IIsmTableSteelDeck Item);
		void RemoveAt(Int32 Index);
		void Add(IIsmTableSteelDeck Item);
		void Clear();
		Boolean Contains(IIsmTableSteelDeck Item);
		Boolean Remove(IIsmTableSteelDeck Item);
		[ComVisible(false)]
		IList<Bentley.Structural.Ism.Api_5_0.IIsmTableSteelDeck> GetInterface();
	}
}

//interface
namespace ZensaTia
{
	/// <summary>
	/// List interface for IIsmTableSteelJoist.
	/// </summary>
	[Guid("8E6DBC55-1D2D-4F87-B2CF-F808FA6D26E8")]
	public interface IList_IIsmTableSteelJoist_
	{
		IIsmTableSteelJoist this[Int32 Index] { get; set; }
		Int32 Count { get; }
		Boolean IsReadOnly { get; }

		Int32 IndexOf(IIsmTableSteelJoist Item);
		void Insert(Int32 Index, IIsmTableSteelJoist Item);
		void RemoveAt(Int32 Index);
		void Add(IIsmTableSteelJoist Item);
		void Clear();
		Boolean Contains(IIsmTableSteelJoist Item);
		Boolean Remove(IIsmTableSteelJoist Item);
		[ComVisible(false)]
		IList<Bentley.Structural.Ism.Api_5_0.IIsmTableSteelJoist> GetInterface();
	}
}


//interface
namespace ZensaTia
{
	/// <summary>
	/// List interface for IIsmTestResult.
	/// </summary>
	[Guid("838D5A49-F21A-40A7-A2C7-EC0D140D7BD6")]
	public interface IList_IIsmTestResult_
	{
		IIsmTestResult this[Int32 Index] { get; set; }
		Int32 Count { get; }
		Boolean IsReadOnly { get; }

		Int32 IndexOf(IIsmTestResult Item);
		void Insert(Int32 Index, IIsmTestResult Item);
		void RemoveAt(Int32 Index);
		void Add(IIsmTestResult Item);
		void Clear();
		Boolean Contains(IIsmTestResult Item);
		Boolean Remove(IIsmTestResult Item);
		[ComVisible(false)]
		IList<Bentley.Structural.Ism.Api_5_0.IIsmTestResult> GetInterface();
	}
}

//interface
namespace ZensaTia
{
	/// <summary>
	/// List interface for IIsmTimber.
	/// </summary>
	[Guid("5A3FB951-F3D7-448F-8DE4-DF0893F5A622")]
	public interface IList_IIsmTimber_
	{
		IIsmTimber this[Int32 Index] { get; set; }
		Int32 Count { get; }
		Boolean IsReadOnly { get; }

		Int32 IndexOf(IIsmTimber Item);
		void Insert(Int32 Index, IIsmTimber Item);
		void RemoveAt(Int32 Index);
		void Add(IIsmTimber Item);
		void Clear();
		Boolean Contains(IIsmTimber Item);
		Boolean Remove(IIsmTimber Item);
		[ComVisible(false)]
		IList<Bentley.Structural.Ism.Api_5_0.IIsmTimber> GetInterface();
	}
}


//interface
namespace ZensaTia
{
	/// <summary>
	/// List interface for IIsmVaryingSectionSegment. It is a separate list type from the
	/// IIsmVaryingSection list that follows.
	/// </summary>
	[Guid("DD6F4F74-3679-4CB0-A785-FC0D739A0726")]
	public interface IList_IIsmVaryingSectionSegment_
	{
		IIsmVaryingSectionSegment this[Int32 Index] { get; set; }
		Int32 Count { get; }
		Boolean IsReadOnly { get; }

		Int32 IndexOf(IIsmVaryingSectionSegment Item);
		void Insert(Int32 Index, IIsmVaryingSectionSegment Item);
		void RemoveAt(Int32 Index);
		void Add(IIsmVaryingSectionSegment Item);
		void Clear();
		Boolean Contains(IIsmVaryingSectionSegment Item);
		Boolean Remove(IIsmVaryingSectionSegment Item);
		[ComVisible(false)]
		IList<Bentley.Structural.Ism.Api_5_0.IIsmVaryingSectionSegment> GetInterface();
	}
}

//interface
namespace ZensaTia
{
	/// <summary>
	/// List interface for IIsmVaryingSection.
	/// </summary>
	[Guid("40273417-E11E-49A6-AB64-11E9CA1B54E9")]
	public interface IList_IIsmVaryingSection_
	{
		IIsmVaryingSection this[Int32 Index] { get; set; }
		Int32 Count { get; }
		Boolean IsReadOnly { get; }

		Int32 IndexOf(IIsmVaryingSection Item);
		void Insert(Int32 Index, IIsmVaryingSection Item);
		void RemoveAt(Int32 Index);
		void Add(IIsmVaryingSection Item);
		void Clear();
		Boolean Contains(IIsmVaryingSection Item);
		Boolean Remove(IIsmVaryingSection Item);
		[ComVisible(false)]
		IList<Bentley.Structural.Ism.Api_5_0.IIsmVaryingSection> GetInterface();
	}
}


//interface
namespace ZensaTia
{
	/// <summary>
	/// Unlike the other lists, this one writes its element type fully qualified. The indexer,
	/// IndexOf, Insert, Add, Contains and Remove therefore use the same Bentley IsmObjectType that
	/// GetInterface returns, and no separate COM-facing element type sits between them.
	/// </summary>
	[Guid("F907B93C-1BD8-435C-80DB-E7950B702DD3")]
	public interface IList_IsmObjectType_
	{
		/// <summary>
		/// The indexer exposes the Bentley IsmObjectType to COM directly rather than through a type
		/// declared in this namespace.
		/// </summary>
		Bentley.Structural.Ism.Api_5_0.IsmObjectType this[Int32 Index] { get; set; }
		Int32 Count { get; }
		Boolean IsReadOnly { get; }

		Int32 IndexOf(Bentley.Structural.Ism.Api_5_0.IsmObjectType Item);
		void Insert(Int32 Index, Bentley.Structural.Ism.Api_5_0.IsmObjectType Item);
		void RemoveAt(Int32 Index);
		void Add(Bentley.Structural.Ism.Api_5_0.IsmObjectType Item);
		void Clear();
		Boolean Contains(Bentley.Structural.Ism.Api_5_0.IsmObjectType Item);
		Boolean Remove(Bentley.Structural.Ism.Api_5_0.IsmObjectType Item);
		[ComVisible(false)]
		IList<Bentley.Structural.Ism.Api_5_0.IsmObjectType> GetInterface();
	}
}
//interface
namespace ZensaTia
{
	/// <summary>
	/// This begins the optional-value interfaces. Because COM cannot see Nullable&lt;T&gt;, the
	/// value, its presence flag and a reset are split into three members. The interface leaves open
	/// what Value yields while HasValue is false; that rests with each implementation.
	/// </summary>
	[Guid("12D336B7-B780-40D2-9963-8AA4EB037A97")]
	public interface INullableIsmAnalysisKind
	{
		/// <summary>
		/// HasValue has no setter, so presence can change only through Value's setter or Clear, as
		/// each implementation decides.
		/// </summary>
		Bentley.Structural.Ism.Api_5_0.IsmAnalysisKind Value { get; set; }
		Boolean HasValue { get; }
		void Clear();
	}
}


//interface
namespace ZensaTia
{
	/// <summary>
	/// Optional IsmConcreteCompressiveStrengthTest value with the same Value, HasValue and Clear
	/// layout. Its Guid must differ from every other interface here.
	/// </summary>
	[Guid("F515C49A-EFA5-4E92-B069-A8CB2CCBBDC8")]
	public interface INullableIsmConcreteCompressiveStrengthTest
	{
		Bentley.Structural.Ism.Api_5_0.IsmConcreteCompressiveStrengthTest Value { get; set; }
		Boolean HasValue { get; }
		void Clear();
	}
}


//interface
namespace ZensaTia
{
	/// <summary>
	/// Optional IsmConcretePropertyCalc value. COM clients should read HasValue before trusting
	/// Value, since the contract here does not say what an unset Value returns.
	/// </summary>
	[Guid("4B7CB117-BE1D-4D2F-BE16-89B134B57170")]
	public interface INullableIsmConcretePropertyCalc
	{
		Bentley.Structural.Ism.Api_5_0.IsmConcretePropertyCalc Value { get; set; }
		Boolean HasValue { get; }
		void Clear();
	}
}


//interface
namespace ZensaTia
{
	/// <summary>
	/// Optional IsmCurveMemberAxialBehavior value, built to the same three-member layout.
	/// </summary>
	[Guid("D882555C-C94F-485D-B060-FC53C25C27BB")]
	public interface INullableIsmCurveMemberAxialBehavior
	{
		Bentley.Structural.Ism.Api_5_0.IsmCurveMemberAxialBehavior Value { get; set; }
		Boolean HasValue { get; }
		void Clear();
	}
}


//interface
namespace ZensaTia
{
	/// <summary>
	/// Optional IsmCurveMemberSystemKind value.
	/// </summary>
	[Guid("096D7DF9-07B5-4D1A-86ED-E330CB4E014B")]
	public interface INullableIsmCurveMemberSystemKind
	{
		Bentley.Structural.Ism.Api_5_0.IsmCurveMemberSystemKind Value { get; set; }
		Boolean HasValue { get; }
		void Clear();
	}
}

//interface
namespace ZensaTia
{
	/// <summary>
	/// Optional IsmCurveMemberUse value.
	/// </summary>
	[Guid("A14764EF-8C8D-49F4-9290-716655F973AA")]
	public interface INullableIsmCurveMemberUse
	{
		Bentley.Structural.Ism.Api_5_0.IsmCurveMemberUse Value { get; set; }
		Boolean HasValue { get; }
		void Clear();
	}
}

//interface
namespace ZensaTia
{
	/// <summary>
	/// Optional IsmFeatureAdditionUse value. It is a separate interface from the subtraction one
	/// below, even though the two members have the same shape.
	/// </summary>
	[Guid("907F4096-6515-48FB-818E-FEE2335A648B")]
	public interface INullableIsmFeatureAdditionUse
	{
		Bentley.Structural.Ism.Api_5_0.IsmFeatureAdditionUse Value { get; set; }
		Boolean HasValue { get; }
		void Clear();
	}
}


//interface
namespace ZensaTia
{
	/// <summary>
	/// Optional IsmFeatureSubtractionUse value.
	/// </summary>
	[Guid("FBBADF5C-6B05-4494-9C3A-11C00A5756B6")]
	public interface INullableIsmFeatureSubtractionUse
	{
		Bentley.Structural.Ism.Api_5_0.IsmFeatureSubtractionUse Value { get; set; }
		Boolean HasValue { get; }
		void Clear();
	}
}


//interface
namespace ZensaTia
{
	/// <summary>
	/// Optional IsmFixityDirection value.
	/// </summary>
	[Guid("F20A7332-2CB1-4948-8280-D214DDDB4283")]
	public interface INullableIsmFixityDirection
	{
		Bentley.Structural.Ism.Api_5_0.IsmFixityDirection Value { get; set; }
		Boolean HasValue { get; }
		void Clear();
	}
}

//interface
namespace ZensaTia
{
	/// <summary>
	/// Optional IsmLimitState value.
	/// </summary>
	[Guid("535580C2-21B8-4FD4-8577-05A73D23ADC6")]
	public interface INullableIsmLimitState
	{
		Bentley.Structural.Ism.Api_5_0.IsmLimitState Value { get; set; }
		Boolean HasValue { get; }
		void Clear();
	}
}


//interface
namespace ZensaTia
{
	/// <summary>
	/// Optional IsmLoadCause value.
	/// </summary>
	[Guid("EE8C1A8F-F069-4325-A27B-A9CBC8EC694F")]
	public interface INullableIsmLoadCause
	{
		Bentley.Structural.Ism.Api_5_0.IsmLoadCause Value { get; set; }
		Boolean HasValue { get; }
		void Clear();
	}
}


//interface
namespace ZensaTia
{
	/// <summary>
	/// Optional IsmLoadResistance value.
	/// </summary>
	[Guid("7AFF2E24-51A9-4B0B-B68C-068DB9B53BDD")]
	public interface INullableIsmLoadResistance
	{
		Bentley.Structural.Ism.Api_5_0.IsmLoadResistance Value { get; set; }
		Boolean HasValue { get; }
		void Clear();
	}
}

//interface
namespace ZensaTia
{
	/// <summary>
	/// Optional IsmObjectType value. Its Value uses the same Bentley type as the elements of
	/// IList_IsmObjectType_ above, so one value can move between the two without conversion.
	/// </summary>
	[Guid("71C126E1-104B-424A-B9D6-7419FA3F6AA3")]
	public interface INullableIsmObjectType
	{
		Bentley.Structural.Ism.Api_5_0.IsmObjectType Value { get; set; }
		Boolean HasValue { get; }
		void Clear();
	}
}

//interface
namespace ZensaTia
{
	/// <summary>
	/// Optional IsmParametricShapeKind value. Like every interface in this file, its member order
	/// and Guid form its COM contract and must stay as they are for existing clients.
	/// </summary>
	[Guid("28DC8975-7CA5-422A-89C9-E5D0BA70183A")]
	public interface INullableIsmParametricShapeKind
	{
		Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind Value { get; set; }
		Boolean HasValue { get; }
		void Clear();
	}
}
