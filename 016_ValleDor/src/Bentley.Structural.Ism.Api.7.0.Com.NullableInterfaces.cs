/*
 * Declares COM-visible, non-generic interfaces that let COM clients work with typed lists of ISM
 * API objects and with optional ISM values, because COM cannot express .NET generic types. Each
 * IList_X_ interface repeats the members of IList<X> with the element type fixed, and adds
 * GetInterface, which is hidden from COM, so .NET code can reach the IList<X> form of the same
 * collection. Each INullableX interface offers a Value property, a read-only HasValue flag and
 * Clear, which is the shape of Nullable<X> without the generic type. Every interface carries a
 * fixed Guid that COM clients bind to. Changing that Guid, or the order of members, breaks clients
 * compiled against the old layout.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Bentley.Structural.Ism.Api_7_0;
namespace ValleDor
{
////////////////////////////////////////////////////////////////////////////////////////////////////
[Guid("EF067850-23FA-4009-9812-98E081C8B5C6")]
public interface IList_IIsmProxy_
    {
    /// <summary>
    /// ComVisible(false) hides this member from COM, because a generic IList&lt;T&gt; has no COM
    /// type description. .NET callers use it to get the generic list, typed to the same element as
    /// the indexer below.
    /// </summary>
    [ComVisible (false)]
    IList<Bentley.Structural.Ism.Api_7_0.IIsmProxy> GetInterface ();
    /// <summary>
    /// COM sees this indexer as the parameterized Item property. Under the IList&lt;T&gt; contract
    /// that these members follow, valid Index values run from 0 to Count - 1, so with Count 3 the
    /// last element is at 2.
    /// </summary>
    IIsmProxy this[int Index]
        {
        get;
        // The setter replaces the element at Index and leaves Count unchanged. Insert instead
        // shifts the element at Index and every later one up by one place.
        set;
        }
    /// <summary>
    /// Count is an int, so it cannot report more than int.MaxValue elements. An empty list reports
    /// 0, and then no Index is valid for the indexer or RemoveAt.
    /// </summary>
    int Count
        {
        get;
        }
    /// <summary>
    /// When this is true, the IList&lt;T&gt; contract lets Add, Insert, RemoveAt, Clear, Remove and
    /// the indexer setter throw NotSupportedException. Check it before changing the list.
    /// </summary>
    bool IsReadOnly
        {
        get;
        }
    /// <summary>
    /// Returns the zero-based position of the first matching element, or -1 when Item is absent.
    /// One call answers both whether the item is present and where it is.
    /// </summary>
    int IndexOf (IIsmProxy Item);
    /// <summary>
    /// Index may equal Count, which appends. With Count 2, Insert(2, x) puts x last and Count
    /// becomes 3, while Insert(3, x) is out of range.
    /// </summary>
    void Insert (int Index, IIsmProxy Item);
    /// <summary>
    /// Each later element moves down one place, so a forward loop that removes as it goes skips the
    /// element after each removal. Looping from Count - 1 down to 0 avoids that.
    /// </summary>
    void RemoveAt (int Index);
    void Add (IIsmProxy Item);
    void Clear ();
    bool Contains (IIsmProxy Item);
    /// <summary>
    /// Only the first match is removed, and false means nothing changed. A list holding the same
    /// item twice still holds it once after one successful call.
    /// </summary>
    bool Remove (IIsmProxy Item);
    }
////////////////////////////////////////////////////////////////////////////////////////////////////
[Guid("FAAFACFD-11DD-4AE6-931E-A1834E8469F8")]
public interface IList_IIsmRadialGridLine_
    {
    /// <summary>
    /// GetInterface is the only member that COM clients do not see. Every other member of this
    /// interface is part of its COM surface.
    /// </summary>
    [ComVisible (false)]
    IList<Bentley.Structural.Ism.Api_7_0.IIsmRadialGridLine> GetInterface ();
    /// <summary>
    /// The Index range rule of the other list interfaces applies here too: 0 through Count - 1 for
    /// the indexer and RemoveAt, and 0 through Count for Insert.
    /// </summary>
    IIsmRadialGridLine this[int Index]
        {
        get;
        set;
        }
    int Count
        {
        get;
        }
    bool IsReadOnly
        {
        get;
        }
    int IndexOf (IIsmRadialGridLine Item);
    void Insert (int Index, IIsmRadialGridLine Item);
    void RemoveAt (int Index);
    /// <summary>
    /// Add places the item at the old Count, so in a list of 4 the new item is found at index 4 and
    /// Count becomes 5.
    /// </summary>
    void Add (IIsmRadialGridLine Item);
    void Clear ();
    bool Contains (IIsmRadialGridLine Item);
    bool Remove (IIsmRadialGridLine Item);
    }
////////////////////////////////////////////////////////////////////////////////////////////////////
[Guid("A1315C4A-02A7-4253-90EB-2F14307576B6")]
public interface IList_IIsmRadialGrid_
    {
    /// <summary>
    /// .NET code that holds this interface can call GetInterface and then use foreach or LINQ on
    /// the generic list instead of looping over Count and the indexer.
    /// </summary>
    [ComVisible (false)]
    IList<Bentley.Structural.Ism.Api_7_0.IIsmRadialGrid> GetInterface ();
    IIsmRadialGrid this[int Index]
        {
        get;
        set;
        }
    int Count
        {
        get;
        }
    bool IsReadOnly
        {
        get;
        }
    int IndexOf (IIsmRadialGrid Item);
    void Insert (int Index, IIsmRadialGrid Item);
    void RemoveAt (int Index);
    /// <summary>
    /// Add grows the list by one at the end. To put the new grid somewhere else, use Insert with
    /// the wanted position.
    /// </summary>
    void Add (IIsmRadialGrid Item);
    void Clear ();
    bool Contains (IIsmRadialGrid Item);
    /// <summary>
    /// Because Remove reports its outcome as a bool, callers can skip a separate Contains check
    /// before removing.
    /// </summary>
    bool Remove (IIsmRadialGrid Item);
    }
////////////////////////////////////////////////////////////////////////////////////////////////////
[Guid("EFE8058B-DCFA-4BF0-8C19-AA6189B3122E")]
public interface IList_IIsmRebarCage_
    {
    [ComVisible (false)]
    IList<Bentley.Structural.Ism.Api_7_0.IIsmRebarCage> GetInterface ();
    IIsmRebarCage this[int Index]
        {
        get;
        set;
        }
    int Count
        {
        get;
        }
    bool IsReadOnly
        {
        get;
        }
    /// <summary>
    /// The IList&lt;T&gt; contract matches items by the element type's default equality. Unless the
    /// objects define their own Equals, that is reference identity, so an equal-looking but
    /// distinct cage is not found.
    /// </summary>
    int IndexOf (IIsmRebarCage Item);
    void Insert (int Index, IIsmRebarCage Item);
    void RemoveAt (int Index);
    void Add (IIsmRebarCage Item);
    void Clear ();
    /// <summary>
    /// Gives the same answer as IndexOf(Item) &gt;= 0. When the position is also needed, a single
    /// IndexOf call does both jobs.
    /// </summary>
    bool Contains (IIsmRebarCage Item);
    bool Remove (IIsmRebarCage Item);
    }
////////////////////////////////////////////////////////////////////////////////////////////////////
[Guid("3F217CE7-6CFD-473C-A087-F32FBBBB17A5")]
public interface IList_IIsmRebarMaterial_
    {
    [ComVisible (false)]
    IList<Bentley.Structural.Ism.Api_7_0.IIsmRebarMaterial> GetInterface ();
    IIsmRebarMaterial this[int Index]
        {
        get;
        // Assigning at Index equal to Count is out of range. To grow the list, use Add or Insert
        // rather than the indexer.
        set;
        }
    int Count
        {
        get;
        }
    bool IsReadOnly
        {
        get;
        }
    int IndexOf (IIsmRebarMaterial Item);
    void Insert (int Index, IIsmRebarMaterial Item);
    void RemoveAt (int Index);
    void Add (IIsmRebarMaterial Item);
    void Clear ();
    bool Contains (IIsmRebarMaterial Item);
    /// <summary>
    /// Count drops by one only when this returns true.
    /// </summary>
    bool Remove (IIsmRebarMaterial Item);
    }
////////////////////////////////////////////////////////////////////////////////////////////////////
[Guid("0FD7DF30-4953-4711-8332-3CDFDF74F067")]
public interface IList_IIsmRebar_
    {
    /// <summary>
    /// Kept out of COM, so COM clients walk this list by looping Index from 0 to Count - 1 rather
    /// than through a generic enumerator.
    /// </summary>
    [ComVisible (false)]
    IList<Bentley.Structural.Ism.Api_7_0.IIsmRebar> GetInterface ();
    IIsmRebar this[int Index]
        {
        get;
        set;
        }
    int Count
        {
        get;
        }
    bool IsReadOnly
        {
        get;
        }
    int IndexOf (IIsmRebar Item);
    void Insert (int Index, IIsmRebar Item);
    void RemoveAt (int Index);
    void Add (IIsmRebar Item);
    /// <summary>
    /// After Clear, Count is 0 but the list can still be used, so Add may follow at once.
    /// </summary>
    void Clear ();
    bool Contains (IIsmRebar Item);
    /// <summary>
    /// With duplicates, call Remove repeatedly until it returns false to take out every copy.
    /// </summary>
    bool Remove (IIsmRebar Item);
    }
////////////////////////////////////////////////////////////////////////////////////////////////////
[Guid("860DF7C6-8A9C-4082-BD3F-FC3002824648")]
public interface IList_IIsmRectangleParallelRebar_
    {
    [ComVisible (false)]
    IList<Bentley.Structural.Ism.Api_7_0.IIsmRectangleParallelRebar> GetInterface ();
    /// <summary>
    /// The getter returns the stored element itself. Changing that element's own properties does
    /// not need a set through the indexer.
    /// </summary>
    IIsmRectangleParallelRebar this[int Index]
        {
        get;
        set;
        }
    int Count
        {
        get;
        }
    bool IsReadOnly
        {
        // This property has only a getter. Whether the list can change is fixed by the object
        // behind the interface and cannot be switched through it.
        get;
        }
    int IndexOf (IIsmRectangleParallelRebar Item);
    void Insert (int Index, IIsmRectangleParallelRebar Item);
    void RemoveAt (int Index);
    void Add (IIsmRectangleParallelRebar Item);
    void Clear ();
    bool Contains (IIsmRectangleParallelRebar Item);
    bool Remove (IIsmRectangleParallelRebar Item);
    }
////////////////////////////////////////////////////////////////////////////////////////////////////
[Guid("6A2FBB7C-81B0-4873-B381-03B798FB00AD")]
public interface IList_IIsmRectangleTieRebar_
    {
    [ComVisible (false)]
    IList<Bentley.Structural.Ism.Api_7_0.IIsmRectangleTieRebar> GetInterface ();
    IIsmRectangleTieRebar this[int Index]
        {
        get;
        set;
        }
    int Count
        {
        get;
        }
    bool IsReadOnly
        {
        get;
        }
    int IndexOf (IIsmRectangleTieRebar Item);
    /// <summary>
    /// Inserting at 0 moves every existing element up one place, so positions read before the call
    /// no longer point at the same elements afterward.
    /// </summary>
    void Insert (int Index, IIsmRectangleTieRebar Item);
    void RemoveAt (int Index);
    void Add (IIsmRectangleTieRebar Item);
    void Clear ();
    bool Contains (IIsmRectangleTieRebar Item);
    /// <summary>
    /// A false result leaves both the order and Count untouched.
    /// </summary>
    bool Remove (IIsmRectangleTieRebar Item);
    }
////////////////////////////////////////////////////////////////////////////////////////////////////
[Guid("830DA24B-4125-4794-AEF2-295F374AC600")]
public interface IList_IIsmShearStudZone_
    {
    [ComVisible (false)]
    IList<Bentley.Structural.Ism.Api_7_0.IIsmShearStudZone> GetInterface ();
    /// <summary>
    /// This indexer follows the same get and set pair as the other list interfaces, and COM sees it
    /// as the default Item property.
    /// </summary>
    IIsmShearStudZone this[int Index]
        {
        get;
        set;
        }
    int Count
        {
        get;
        }
    bool IsReadOnly
        {
        get;
        }
    /// <summary>
    /// The search runs from the front and stops at the first match. With duplicates at 1 and 4,
    /// IndexOf returns 1.
    /// </summary>
    int IndexOf (IIsmShearStudZone Item);
    void Insert (int Index, IIsmShearStudZone Item);
    void RemoveAt (int Index);
    void Add (IIsmShearStudZone Item);
    void Clear ();
    bool Contains (IIsmShearStudZone Item);
    bool Remove (IIsmShearStudZone Item);
    }
////////////////////////////////////////////////////////////////////////////////////////////////////
[Guid("898E4145-E5BE-464E-A1DB-46E501D06FDF")]
public interface IList_IIsmSineWaveSteelDeck_
    {
    [ComVisible (false)]
    IList<Bentley.Structural.Ism.Api_7_0.IIsmSineWaveSteelDeck> GetInterface ();
    /// <summary>
    /// For an empty deck list, any Index is out of range, because 0 through Count - 1 is an empty
    /// range when Count is 0.
    /// </summary>
    IIsmSineWaveSteelDeck this[int Index]
        {
        get;
        set;
        }
    int Count
        {
        get;
        }
    bool IsReadOnly
        {
        get;
        }
    int IndexOf (IIsmSineWaveSteelDeck Item);
    void Insert (int Index, IIsmSineWaveSteelDeck Item);
    /// <summary>
    /// RemoveAt(Count - 1) removes the last element without shifting any others, so it is the
    /// cheapest removal position under the usual list layout.
    /// </summary>
    void RemoveAt (int Index);
    void Add (IIsmSineWaveSteelDeck Item);
    void Clear ();
    bool Contains (IIsmSineWaveSteelDeck Item);
    bool Remove (IIsmSineWaveSteelDeck Item);
    }
////////////////////////////////////////////////////////////////////////////////////////////////////
[Guid("C71F2BFB-B986-42AF-ADCB-C43DC914F6C6")]
public interface IList_IIsmSingleRebar_
    {
    /// <summary>
    /// GetInterface returns IList&lt;IIsmSingleRebar&gt;, so .NET callers get compile-time typing
    /// that matches the indexer and Add signatures here.
    /// </summary>
    [ComVisible (false)]
    IList<Bentley.Structural.Ism.Api_7_0.IIsmSingleRebar> GetInterface ();
    IIsmSingleRebar this[int Index]
        {
        get;
        set;
        }
    int Count
        {
        get;
        }
    bool IsReadOnly
        {
        get;
        }
    int IndexOf (IIsmSingleRebar Item);
    void Insert (int Index, IIsmSingleRebar Item);
    void RemoveAt (int Index);
    /// <summary>
    /// Add does nothing to prevent duplicates. Calling Add twice with one rebar leaves it in the
    /// list twice, with Count up by two.
    /// </summary>
    void Add (IIsmSingleRebar Item);
    void Clear ();
    bool Contains (IIsmSingleRebar Item);
    bool Remove (IIsmSingleRebar Item);
    }
////////////////////////////////////////////////////////////////////////////////////////////////////
[Guid("D32592DA-8181-480A-B663-093B5A091F1C")]
public interface IList_IIsmSjiParallelChordJoistGirder_
    {
    /// <summary>
    /// ComVisible(false) applies only to this member. The interface itself, its Guid and all other
    /// members stay visible to COM.
    /// </summary>
    [ComVisible (false)]
    IList<Bentley.Structural.Ism.Api_7_0.IIsmSjiParallelChordJoistGirder> GetInterface ();
    IIsmSjiParallelChordJoistGirder this[int Index]
        {
        get;
        set;
        }
    int Count
        {
        get;
        }
    bool IsReadOnly
        {
        get;
        }
    /// <summary>
    /// A result of -1 is the only not-found signal. Using it as an index for the indexer or
    /// RemoveAt is out of range.
    /// </summary>
    int IndexOf (IIsmSjiParallelChordJoistGirder Item);
    void Insert (int Index, IIsmSjiParallelChordJoistGirder Item);
    void RemoveAt (int Index);
    void Add (IIsmSjiParallelChordJoistGirder Item);
    void Clear ();
    bool Contains (IIsmSjiParallelChordJoistGirder Item);
    bool Remove (IIsmSjiParallelChordJoistGirder Item);
    }
////////////////////////////////////////////////////////////////////////////////////////////////////
[Guid("9AAF1656-564D-462D-8C81-10FBB73A9A91")]
public interface IList_IIsmSpanningMember_
    {
    [ComVisible (false)]
    IList<Bentley.Structural.Ism.Api_7_0.IIsmSpanningMember> GetInterface ();
    /// <summary>
    /// Reading and writing at the same Index is stable between calls only while no Insert,
    /// RemoveAt, Remove or Clear happens in between.
    /// </summary>
    IIsmSpanningMember this[int Index]
        {
        get;
        set;
        }
    int Count
        {
        get;
        }
    bool IsReadOnly
        {
        get;
        }
    int IndexOf (IIsmSpanningMember Item);
    void Insert (int Index, IIsmSpanningMember Item);
    void RemoveAt (int Index);
    void Add (IIsmSpanningMember Item);
    /// <summary>
    /// Clear removes every member in one call, which is the same as calling RemoveAt(0) Count times
    /// but without the repeated shifting.
    /// </summary>
    void Clear ();
    bool Contains (IIsmSpanningMember Item);
    bool Remove (IIsmSpanningMember Item);
    }
////////////////////////////////////////////////////////////////////////////////////////////////////
[Guid("1DA9085E-3066-49CF-862F-96BEA016F69B")]
public interface IList_IIsmSpiralTieRebar_
    {
    /// <summary>
    /// Both the generic list and this interface describe the same collection, so a change made
    /// through one form shows up when read through the other.
    /// </summary>
    [ComVisible (false)]
    IList<Bentley.Structural.Ism.Api_7_0.IIsmSpiralTieRebar> GetInterface ();
    IIsmSpiralTieRebar this[int Index]
        {
        get;
        set;
        }
    int Count
        {
        get;
        }
    bool IsReadOnly
        {
        get;
        }
    int IndexOf (IIsmSpiralTieRebar Item);
    void Insert (int Index, IIsmSpiralTieRebar Item);
    /// <summary>
    /// RemoveAt accepts the same 0 through Count - 1 range as the indexer. RemoveAt(Count) is out
    /// of range even though Insert(Count, x) is allowed.
    /// </summary>
    void RemoveAt (int Index);
    void Add (IIsmSpiralTieRebar Item);
    void Clear ();
    bool Contains (IIsmSpiralTieRebar Item);
    bool Remove (IIsmSpiralTieRebar Item);
    }
////////////////////////////////////////////////////////////////////////////////////////////////////
[Guid("9153031D-062A-4C93-BCFA-4DAEEFD15F07")]
public interface IList_IIsmStandardSteelDeck_
    {
    [ComVisible (false)]
    IList<Bentley.Structural.Ism.Api_7_0.IIsmStandardSteelDeck> GetInterface ();
    /// <summary>
    /// Like every list interface here, the element type is fixed in the signature, so COM clients
    /// get typed access without casting from a plain object.
    /// </summary>
    IIsmStandardSteelDeck this[int Index]
        {
        get;
        set;
        }
    int Count
        {
        get;
        }
    bool IsReadOnly
        {
        get;
        }
    int IndexOf (IIsmStandardSteelDeck Item);
    void Insert (int Index, IIsmStandardSteelDeck Item);
    void RemoveAt (int Index);
    void Add (IIsmStandardSteelDeck Item);
    void Clear ();
    bool Contains (IIsmStandardSteelDeck Item);
    /// <summary>
    /// If Remove is called while IsReadOnly is true, the IList&lt;T&gt; contract allows
    /// NotSupportedException instead of a false result.
    /// </summary>
    bool Remove (IIsmStandardSteelDeck Item);
    }
////////////////////////////////////////////////////////////////////////////////////////////////////
[Guid("AEBC2B2C-33DB-4BB1-ABBA-DFF6B36ADCE4")]
public interface IList_IIsmStandardsError_
    {
    [ComVisible (false)]
    IList<Bentley.Structural.Ism.Api_7_0.IIsmStandardsError> GetInterface ();
    /// <summary>
    /// The setter lets a caller overwrite an error entry in place, and the entry keeps its position
    /// in the list.
    /// </summary>
    IIsmStandardsError this[int Index]
        {
        get;
        set;
        }
    int Count
        {
        get;
        }
    bool IsReadOnly
        {
        get;
        }
    int IndexOf (IIsmStandardsError Item);
    void Insert (int Index, IIsmStandardsError Item);
    void RemoveAt (int Index);
    /// <summary>
    /// Appending increases Count by one. With Count 0, the first added error sits at index 0.
    /// </summary>
    void Add (IIsmStandardsError Item);
    void Clear ();
    bool Contains (IIsmStandardsError Item);
    bool Remove (IIsmStandardsError Item);
    }
////////////////////////////////////////////////////////////////////////////////////////////////////
[Guid("7B4EE1BB-86FD-4138-835E-3B3B8769E590")]
public interface IList_IIsmSteel_
    {
    [ComVisible (false)]
    IList<Bentley.Structural.Ism.Api_7_0.IIsmSteel> GetInterface ();
    /// <summary>
    /// Under the IList&lt;T&gt; contract, the indexer getter throws for an out-of-range Index
    /// rather than returning null. Callers should bound-check against Count.
    /// </summary>
    IIsmSteel this[int Index]
        {
        get;
        set;
        }
    int Count
        {
        get;
        }
    bool IsReadOnly
        {
        get;
        }
    int IndexOf (IIsmSteel Item);
    void Insert (int Index, IIsmSteel Item);
    void RemoveAt (int Index);
    void Add (IIsmSteel Item);
    void Clear ();
    bool Contains (IIsmSteel Item);
    bool Remove (IIsmSteel Item);
    }
////////////////////////////////////////////////////////////////////////////////////////////////////
[Guid("87C50955-E545-4BA5-B87D-34AFCC5AD219")]
public interface IList_IIsmStory_
    {
    /// <summary>
    /// .NET code that needs to sort or filter stories can do that work on the list returned by
    /// GetInterface. This interface offers no ordering member of its own.
    /// </summary>
    [ComVisible (false)]
    IList<Bentley.Structural.Ism.Api_7_0.IIsmStory> GetInterface ();
    IIsmStory this[int Index]
        {
        get;
        set;
        }
    int Count
        {
        get;
        }
    bool IsReadOnly
        {
        get;
        }
    int IndexOf (IIsmStory Item);
    /// <summary>
    /// Insert keeps the relative order of all existing stories and opens a gap only at Index.
    /// </summary>
    void Insert (int Index, IIsmStory Item);
    void RemoveAt (int Index);
    void Add (IIsmStory Item);
    void Clear ();
    bool Contains (IIsmStory Item);
    bool Remove (IIsmStory Item);
    }
////////////////////////////////////////////////////////////////////////////////////////////////////
[Guid("A9667BC4-3845-498B-8D97-795E9B95E82E")]
public interface IList_IIsmStraightPerpendicularRebar_
    {
    [ComVisible (false)]
    IList<Bentley.Structural.Ism.Api_7_0.IIsmStraightPerpendicularRebar> GetInterface ();
    /// <summary>
    /// The setter is the only member that changes an element without changing Count, so it suits
    /// replacing one rebar in a fixed-size layout.
    /// </summary>
    IIsmStraightPerpendicularRebar this[int Index]
        {
        get;
        set;
        }
    int Count
        {
        get;
        }
    bool IsReadOnly
        {
        get;
        }
    int IndexOf (IIsmStraightPerpendicularRebar Item);
    void Insert (int Index, IIsmStraightPerpendicularRebar Item);
    void RemoveAt (int Index);
    void Add (IIsmStraightPerpendicularRebar Item);
    void Clear ();
    bool Contains (IIsmStraightPerpendicularRebar Item);
    bool Remove (IIsmStraightPerpendicularRebar Item);
    }
////////////////////////////////////////////////////////////////////////////////////////////////////
[Guid("9E847871-6A93-4050-9D50-0890FDEE8403")]
public interface IList_IIsmSubStructure_
    {
    [ComVisible (false)]
    IList<Bentley.Structural.Ism.Api_7_0.IIsmSubStructure> GetInterface ();
    /// <summary>
    /// A COM client cannot call GetInterface, so every read and change it makes goes through this
    /// indexer, Count and the methods below.
    /// </summary>
    IIsmSubStructure this[int Index]
        {
        get;
        set;
        }
    int Count
        {
        get;
        }
    bool IsReadOnly
        {
        get;
        }
    int IndexOf (IIsmSubStructure Item);
    void Insert (int Index, IIsmSubStructure Item);
    void RemoveAt (int Index);
    void Add (IIsmSubStructure Item);
    void Clear ();
    bool Contains (IIsmSubStructure Item);
    /// <summary>
    /// Removing the only element drops Count to 0. After that, IndexOf returns -1 and Contains
    /// returns false for every item.
    /// </summary>
    bool Remove (IIsmSubStructure Item);
    }
////////////////////////////////////////////////////////////////////////////////////////////////////
[Guid("E18960BA-0E4B-43A2-ABD6-C11230998024")]
public interface IList_IIsmSupportMember_
    {
    [ComVisible (false)]
    IList<Bentley.Structural.Ism.Api_7_0.IIsmSupportMember> GetInterface ();
    /// <summary>
    /// The index is zero-based on the COM side as well, so a COM client that counts from 1 must
    /// subtract one before calling.
    /// </summary>
    IIsmSupportMember this[int Index]
        {
        get;
        set;
        }
    int Count
        {
        get;
        }
    bool IsReadOnly
        {
        get;
        }
    int IndexOf (IIsmSupportMember Item);
    void Insert (int Index, IIsmSupportMember Item);
    void RemoveAt (int Index);
    /// <summary>
    /// Add may be called repeatedly on one list. Each call extends it by one, and only Clear or the
    /// removal members shrink it.
    /// </summary>
    void Add (IIsmSupportMember Item);
    void Clear ();
    bool Contains (IIsmSupportMember Item);
    bool Remove (IIsmSupportMember Item);
    }
////////////////////////////////////////////////////////////////////////////////////////////////////
[Guid("3CDF45BB-137C-46DE-8C6E-DD6C139D3725")]
public interface IList_IIsmSurfaceForceMemberLoad_
    {
    [ComVisible (false)]
    IList<Bentley.Structural.Ism.Api_7_0.IIsmSurfaceForceMemberLoad> GetInterface ();
    /// <summary>
    /// As in the other list interfaces, the getter and setter share one Index range, from 0 to
    /// Count - 1.
    /// </summary>
    IIsmSurfaceForceMemberLoad this[int Index]
        {
        get;
        set;
        }
    int Count
        {
        get;
        }
    bool IsReadOnly
        {
        get;
        }
    int IndexOf (IIsmSurfaceForceMemberLoad Item);
    void Insert (int Index, IIsmSurfaceForceMemberLoad Item);
    void RemoveAt (int Index);
    void Add (IIsmSurfaceForceMemberLoad Item);
    void Clear ();
    /// <summary>
    /// Contains only reports presence. It does not say how many times Item occurs, which takes a
    /// loop over the indexer.
    /// </summary>
    bool Contains (IIsmSurfaceForceMemberLoad Item);
    bool Remove (IIsmSurfaceForceMemberLoad Item);
    }
////////////////////////////////////////////////////////////////////////////////////////////////////
[Guid("0BF85854-00F5-45EF-BD63-59093B271555")]
public interface IList_IIsmSurfaceMemberModifier_
    {
    /// <summary>
    /// GetInterface yields IList&lt;IIsmSurfaceMemberModifier&gt;, which .NET code can pass to any
    /// API that expects that generic list.
    /// </summary>
    [ComVisible (false)]
    IList<Bentley.Structural.Ism.Api_7_0.IIsmSurfaceMemberModifier> GetInterface ();
    IIsmSurfaceMemberModifier this[int Index]
        {
        get;
        set;
        }
    int Count
        {
        get;
        }
    bool IsReadOnly
        {
        get;
        }
    int IndexOf (IIsmSurfaceMemberModifier Item);
    /// <summary>
    /// Inserting at Count appends, so with Count 0, Insert(0, x) and Add(x) leave the same result.
    /// </summary>
    void Insert (int Index, IIsmSurfaceMemberModifier Item);
    void RemoveAt (int Index);
    void Add (IIsmSurfaceMemberModifier Item);
    void Clear ();
    bool Contains (IIsmSurfaceMemberModifier Item);
    bool Remove (IIsmSurfaceMemberModifier Item);
    }
////////////////////////////////////////////////////////////////////////////////////////////////////
[Guid("2A6EA425-A700-422A-854B-22EBFEF9C8B6")]
public interface IList_IIsmSurfaceMemberOpening_
    {
    [ComVisible (false)]
    IList<Bentley.Structural.Ism.Api_7_0.IIsmSurfaceMemberOpening> GetInterface ();
    /// <summary>
    /// A set at an Index that holds an opening replaces only that element. Others keep their
    /// positions.
    /// </summary>
    IIsmSurfaceMemberOpening this[int Index]
        {
        get;
        set;
        }
    int Count
        {
        get;
        }
    bool IsReadOnly
        {
        get;
        }
    int IndexOf (IIsmSurfaceMemberOpening Item);
    void Insert (int Index, IIsmSurfaceMemberOpening Item);
    void RemoveAt (int Index);
    /// <summary>
    /// The list does not check for duplicates on Add, so the caller decides whether the same
    /// opening may appear twice.
    /// </summary>
    void Add (IIsmSurfaceMemberOpening Item);
    void Clear ();
    bool Contains (IIsmSurfaceMemberOpening Item);
    bool Remove (IIsmSurfaceMemberOpening Item);
    }
////////////////////////////////////////////////////////////////////////////////////////////////////
[Guid("BFA5871E-09AF-45D5-9804-1D7EA9D47B2E")]
public interface IList_IIsmSurfaceMemberRegion_
    {
    [ComVisible (false)]
    IList<Bentley.Structural.Ism.Api_7_0.IIsmSurfaceMemberRegion> GetInterface ();
    /// <summary>
    /// COM exposes this indexer with Index as its parameter. The position rules match the other
    /// list interfaces.
    /// </summary>
    IIsmSurfaceMemberRegion this[int Index]
        {
        get;
        set;
        }
    int Count
        {
        get;
        }
    bool IsReadOnly
        {
        get;
        }
    int IndexOf (IIsmSurfaceMemberRegion Item);
    void Insert (int Index, IIsmSurfaceMemberRegion Item);
    /// <summary>
    /// After RemoveAt(i), the element that was at i + 1 is now at i, and Count is one lower.
    /// </summary>
    void RemoveAt (int Index);
    void Add (IIsmSurfaceMemberRegion Item);
    void Clear ();
    bool Contains (IIsmSurfaceMemberRegion Item);
    bool Remove (IIsmSurfaceMemberRegion Item);
    }
////////////////////////////////////////////////////////////////////////////////////////////////////
[Guid("F1981D8B-C36B-4CB1-9CC4-2434149D169F")]
public interface IList_IIsmSurfaceMember_
    {
    [ComVisible (false)]
    IList<Bentley.Structural.Ism.Api_7_0.IIsmSurfaceMember> GetInterface ();
    /// <summary>
    /// Reading through the indexer does not change the list, so repeated reads at one Index return
    /// the same element until a mutator runs.
    /// </summary>
    IIsmSurfaceMember this[int Index]
        {
        get;
        set;
        }
    int Count
        {
        get;
        }
    bool IsReadOnly
        {
        get;
        }
    int IndexOf (IIsmSurfaceMember Item);
    void Insert (int Index, IIsmSurfaceMember Item);
    void RemoveAt (int Index);
    /// <summary>
    /// Add is the usual way to build the list from empty, giving elements indexes 0, 1, 2 and so on
    /// in the order they are added.
    /// </summary>
    void Add (IIsmSurfaceMember Item);
    void Clear ();
    bool Contains (IIsmSurfaceMember Item);
    bool Remove (IIsmSurfaceMember Item);
    }
////////////////////////////////////////////////////////////////////////////////////////////////////
[Guid("7A0D7AA5-EE67-421E-A0B5-CFDD72AA05AD")]
public interface IList_IIsmTableSection_
    {
    [ComVisible (false)]
    IList<Bentley.Structural.Ism.Api_7_0.IIsmTableSection> GetInterface ();
    /// <summary>
    /// The setter accepts any IIsmTableSection, and the position and Count stay as before.
    /// </summary>
    IIsmTableSection this[int Index]
        {
        get;
        set;
        }
    int Count
        {
        get;
        }
    bool IsReadOnly
        {
        get;
        }
    int IndexOf (IIsmTableSection Item);
    void Insert (int Index, IIsmTableSection Item);
    void RemoveAt (int Index);
    void Add (IIsmTableSection Item);
    /// <summary>
    /// Clear empties the list. Any index saved before the call is out of range afterward.
    /// </summary>
    void Clear ();
    bool Contains (IIsmTableSection Item);
    bool Remove (IIsmTableSection Item);
    }
////////////////////////////////////////////////////////////////////////////////////////////////////
[Guid("8AA0B0D8-594C-4A5F-BC90-1BB139E8C25B")]
public interface IList_IIsmTableSteelDeck_
    {
    [ComVisible (false)]
    IList<Bentley.Structural.Ism.Api_7_0.IIsmTableSteelDeck> GetInterface ();
    /// <summary>
    /// The indexer is typed to IIsmTableSteelDeck, so both get and set use that element type for
    /// COM clients and .NET callers alike.
    /// </summary>
    IIsmTableSteelDeck this[int Index]
        {
        get;
        set;
        }
    int Count
        {
        get;
        }
    bool IsReadOnly
        {
        get;
        }
    int IndexOf (IIsmTableSteelDeck Item);
    void Insert (int Index, IIsmTableSteelDeck Item);
    void RemoveAt (int Index);
    void Add (IIsmTableSteelDeck Item);
    void Clear ();
    bool Contains (IIsmTableSteelDeck Item);
    /// <summary>
    /// A true result means exactly one element was taken out and later elements moved down one
    /// place.
    /// </summary>
    bool Remove (IIsmTableSteelDeck Item);
    }
////////////////////////////////////////////////////////////////////////////////////////////////////
[Guid("F8C8A209-5645-43C7-8815-6845B72C2106")]
public interface IList_IIsmTableSteelJoist_
    {
    /// <summary>
    /// Only .NET code can reach the generic list. This member does not appear in the COM type
    /// information for the interface.
    /// </summary>
    [ComVisible (false)]
    IList<Bentley.Structural.Ism.Api_7_0.IIsmTableSteelJoist> GetInterface ();
    IIsmTableSteelJoist this[int Index]
        {
        get;
        set;
        }
    int Count
        {
        get;
        }
    bool IsReadOnly
        {
        get;
        }
    int IndexOf (IIsmTableSteelJoist Item);
    void Insert (int Index, IIsmTableSteelJoist Item);
    /// <summary>
    /// RemoveAt does not return the removed element. Read it through the indexer first if it is
    /// still needed.
    /// </summary>
    void RemoveAt (int Index);
    void Add (IIsmTableSteelJoist Item);
    void Clear ();
    bool Contains (IIsmTableSteelJoist Item);
    bool Remove (IIsmTableSteelJoist Item);
    }
////////////////////////////////////////////////////////////////////////////////////////////////////
[Guid("E8303CEF-99D7-4FCF-9176-CA99729F80F1")]
public interface IList_IIsmTestResult_
    {
    [ComVisible (false)]
    IList<Bentley.Structural.Ism.Api_7_0.IIsmTestResult> GetInterface ();
    /// <summary>
    /// The setter and the getter share one Index, so swapping two results takes two reads and two
    /// writes.
    /// </summary>
    IIsmTestResult this[int Index]
        {
        get;
        set;
        }
    int Count
        {
        get;
        }
    bool IsReadOnly
        {
        get;
        }
    int IndexOf (IIsmTestResult Item);
    void Insert (int Index, IIsmTestResult Item);
    void RemoveAt (int Index);
    /// <summary>
    /// Add appends each result after those already present, which keeps the list in the order the
    /// results were added.
    /// </summary>
    void Add (IIsmTestResult Item);
    void Clear ();
    bool Contains (IIsmTestResult Item);
    bool Remove (IIsmTestResult Item);
    }
////////////////////////////////////////////////////////////////////////////////////////////////////
[Guid("3831F323-CA65-4336-B845-9398913EF256")]
public interface IList_IIsmTimber_
    {
    [ComVisible (false)]
    IList<Bentley.Structural.Ism.Api_7_0.IIsmTimber> GetInterface ();
    /// <summary>
    /// An empty timber list has Count 0, and every indexer access is then out of range.
    /// </summary>
    IIsmTimber this[int Index]
        {
        get;
        set;
        }
    int Count
        {
        get;
        }
    bool IsReadOnly
        {
        get;
        }
    int IndexOf (IIsmTimber Item);
    void Insert (int Index, IIsmTimber Item);
    void RemoveAt (int Index);
    void Add (IIsmTimber Item);
    void Clear ();
    /// <summary>
    /// Contains uses the same matching rule as IndexOf and Remove, so all three agree on whether an
    /// item is in the list.
    /// </summary>
    bool Contains (IIsmTimber Item);
    bool Remove (IIsmTimber Item);
    }
////////////////////////////////////////////////////////////////////////////////////////////////////
[Guid("D2FBE343-96CE-4BC7-B8DF-D00126160BA6")]
public interface IList_IIsmVaryingSectionSegment_
    {
    [ComVisible (false)]
    IList<Bentley.Structural.Ism.Api_7_0.IIsmVaryingSectionSegment> GetInterface ();
    /// <summary>
    /// Segment order in the list is set only by Add, Insert and the removal members. The indexer
    /// setter replaces an element without reordering.
    /// </summary>
    IIsmVaryingSectionSegment this[int Index]
        {
        get;
        set;
        }
    int Count
        {
        get;
        }
    bool IsReadOnly
        {
        get;
        }
    int IndexOf (IIsmVaryingSectionSegment Item);
    void Insert (int Index, IIsmVaryingSectionSegment Item);
    /// <summary>
    /// To drop a segment from the middle while keeping the others in order, remove it by position.
    /// The following segments each move down by one.
    /// </summary>
    void RemoveAt (int Index);
    void Add (IIsmVaryingSectionSegment Item);
    void Clear ();
    bool Contains (IIsmVaryingSectionSegment Item);
    bool Remove (IIsmVaryingSectionSegment Item);
    }
////////////////////////////////////////////////////////////////////////////////////////////////////
[Guid("73559E67-14FC-4F62-86C0-7660F00824B6")]
public interface IList_IIsmVaryingSection_
    {
    /// <summary>
    /// GetInterface returns the generic view of this section list. Its element type is the same
    /// IIsmVaryingSection used by every member below.
    /// </summary>
    [ComVisible (false)]
    IList<Bentley.Structural.Ism.Api_7_0.IIsmVaryingSection> GetInterface ();
    IIsmVaryingSection this[int Index]
        {
        get;
        set;
        }
    int Count
        {
        get;
        }
    bool IsReadOnly
        {
        get;
        }
    int IndexOf (IIsmVaryingSection Item);
    void Insert (int Index, IIsmVaryingSection Item);
    void RemoveAt (int Index);
    void Add (IIsmVaryingSection Item);
    void Clear ();
    /// <summary>
    /// Removing a section that occurs once makes Contains return false for it afterward.
    /// </summary>
    bool Contains (IIsmVaryingSection Item);
    bool Remove (IIsmVaryingSection Item);
    }
////////////////////////////////////////////////////////////////////////////////////////////////////
[Guid("31A361BF-EBC7-46F7-9E04-E495FA90C9E3")]
public interface IList_IsmObjectType_
    {
    [ComVisible (false)]
    IList<Bentley.Structural.Ism.Api_7_0.IsmObjectType> GetInterface ();
    /// <summary>
    /// Element type IsmObjectType follows the same list contract as the interface-typed lists, with
    /// get and set by zero-based Index.
    /// </summary>
    IsmObjectType this[int Index]
        {
        get;
        set;
        }
    int Count
        {
        get;
        }
    bool IsReadOnly
        {
        get;
        }
    int IndexOf (IsmObjectType Item);
    void Insert (int Index, IsmObjectType Item);
    void RemoveAt (int Index);
    void Add (IsmObjectType Item);
    void Clear ();
    /// <summary>
    /// Matching uses the element type's default equality, so two entries with the same value count
    /// as the same item for Contains, IndexOf and Remove.
    /// </summary>
    bool Contains (IsmObjectType Item);
    bool Remove (IsmObjectType Item);
    }
////////////////////////////////////////////////////////////////////////////////////////////////////
[Guid("CD1B92C4-4D1A-4460-9C74-7C375DAE16A2")]
public interface INullableIsmAnalysisKind
    {
    /// <summary>
    /// Value and HasValue together take the place of Nullable&lt;IsmAnalysisKind&gt;, which as a
    /// generic type has no COM form. Test HasValue before relying on Value.
    /// </summary>
    IsmAnalysisKind Value
        {
        get;
        set;
        }
    /// <summary>
    /// HasValue has only a getter. Through this interface, only setting Value or calling Clear can
    /// change it.
    /// </summary>
    bool HasValue
        {
        get;
        }
    /// <summary>
    /// Clear is the only member here that can take away a stored value, since Value cannot be set
    /// to a missing state by assignment.
    /// </summary>
    void Clear ();
    }
////////////////////////////////////////////////////////////////////////////////////////////////////
[Guid("B4B7772C-0345-43FC-B7CB-A2FDF3C18469")]
public interface INullableIsmConcreteCompressiveStrengthTest
    {
    /// <summary>
    /// COM sees Value as a property with get and put accessors, typed to
    /// IsmConcreteCompressiveStrengthTest.
    /// </summary>
    IsmConcreteCompressiveStrengthTest Value
        {
        get;
        set;
        }
    /// <summary>
    /// Read HasValue before Value whenever the value may be absent, because Value alone cannot
    /// signal absence.
    /// </summary>
    bool HasValue
        {
        get;
        }
    void Clear ();
    }
////////////////////////////////////////////////////////////////////////////////////////////////////
[Guid("7998AAD5-5796-43F1-8825-B59EEA8198C9")]
public interface INullableIsmConcretePropertyCalc
    {
    /// <summary>
    /// Setting Value is the only way to give this optional IsmConcretePropertyCalc a value through
    /// this interface.
    /// </summary>
    IsmConcretePropertyCalc Value
        {
        get;
        set;
        }
    bool HasValue
        {
        get;
        }
    /// <summary>
    /// Clear takes no arguments and returns nothing. Read HasValue afterward to learn the state.
    /// </summary>
    void Clear ();
    }
////////////////////////////////////////////////////////////////////////////////////////////////////
[Guid("519643C8-E890-4105-BC1F-79A25328F39E")]
public interface INullableIsmCurveMemberAxialBehavior
    {
    /// <summary>
    /// The value type here is IsmCurveMemberAxialBehavior. The get and set pair follows the same
    /// pattern as the other INullable interfaces.
    /// </summary>
    IsmCurveMemberAxialBehavior Value
        {
        get;
        set;
        }
    bool HasValue
        {
        get;
        }
    /// <summary>
    /// After Clear, whatever Value returns should not be taken as a stored setting. Check HasValue
    /// first.
    /// </summary>
    void Clear ();
    }
////////////////////////////////////////////////////////////////////////////////////////////////////
[Guid("0254C38A-AFAB-4C61-A9BE-6CB20D61E296")]
public interface INullableIsmCurveMemberSystemKind
    {
    /// <summary>
    /// Writing Value with the same IsmCurveMemberSystemKind twice leaves one stored value. There is
    /// no list or history here.
    /// </summary>
    IsmCurveMemberSystemKind Value
        {
        get;
        set;
        }
    /// <summary>
    /// A read-only flag. Callers cannot set it directly, only through Value or Clear.
    /// </summary>
    bool HasValue
        {
        get;
        }
    void Clear ();
    }
////////////////////////////////////////////////////////////////////////////////////////////////////
[Guid("E20CF4E5-3D5E-40B4-AD48-3220D025A603")]
public interface INullableIsmCurveMemberUse
    {
    /// <summary>
    /// This interface has one Value property typed to IsmCurveMemberUse, with both get and set.
    /// </summary>
    IsmCurveMemberUse Value
        {
        get;
        set;
        }
    bool HasValue
        {
        get;
        }
    /// <summary>
    /// Clear is the way to return this optional use to its absent state.
    /// </summary>
    void Clear ();
    }
////////////////////////////////////////////////////////////////////////////////////////////////////
[Guid("D9601FEC-E2EF-49B1-AB78-6252CAF593AC")]
public interface INullableIsmFeatureAdditionUse
    {
    /// <summary>
    /// Value holds a single IsmFeatureAdditionUse. Its setter replaces any earlier value.
    /// </summary>
    IsmFeatureAdditionUse Value
        {
        get;
        set;
        }
    bool HasValue
        {
        // HasValue separates a stored value from none at all, which Value alone cannot express for
        // a non-nullable type.
        get;
        }
    void Clear ();
    }
////////////////////////////////////////////////////////////////////////////////////////////////////
[Guid("BE6E34A2-CEE2-49AE-9510-847B478630B3")]
public interface INullableIsmFeatureSubtractionUse
    {
    /// <summary>
    /// This holds a single optional IsmFeatureSubtractionUse in the same Value, HasValue and Clear
    /// shape.
    /// </summary>
    IsmFeatureSubtractionUse Value
        {
        get;
        set;
        }
    bool HasValue
        {
        get;
        }
    void Clear ();
    }
////////////////////////////////////////////////////////////////////////////////////////////////////
[Guid("799682F4-B2EF-42AE-9B4D-2839DAB786BF")]
public interface INullableIsmFixityDirection
    {
    /// <summary>
    /// COM clients set the optional IsmFixityDirection through this property and test it through
    /// HasValue.
    /// </summary>
    IsmFixityDirection Value
        {
        get;
        set;
        }
    bool HasValue
        {
        get;
        }
    /// <summary>
    /// Clear here mirrors Clear on the other INullable interfaces, acting only on this interface's
    /// IsmFixityDirection value.
    /// </summary>
    void Clear ();
    }
////////////////////////////////////////////////////////////////////////////////////////////////////
[Guid("09300472-63B1-4935-A027-D5C8CC5E3713")]
public interface INullableIsmLimitState
    {
    /// <summary>
    /// Value is typed IsmLimitState. Reading it while HasValue is false gives no stored setting to
    /// rely on.
    /// </summary>
    IsmLimitState Value
        {
        get;
        set;
        }
    bool HasValue
        {
        get;
        }
    void Clear ();
    }
////////////////////////////////////////////////////////////////////////////////////////////////////
[Guid("1B7FD035-44FE-4898-BC8C-618D52680A9B")]
public interface INullableIsmLoadCause
    {
    /// <summary>
    /// This is the last optional-value interface here, holding an IsmLoadCause with the same get
    /// and set Value.
    /// </summary>
    IsmLoadCause Value
        {
        get;
        set;
        }
    bool HasValue
        {
        get;
        }
    /// <summary>
    /// Clear removes the stored IsmLoadCause. Setting Value again afterward stores a new one.
    /// </summary>
    void Clear ();
    }
} //namespace
