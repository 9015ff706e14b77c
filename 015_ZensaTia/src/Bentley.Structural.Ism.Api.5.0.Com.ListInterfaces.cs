#pragma warning disable 1591

namespace ZensaTia
{
    using System;
    using System.Runtime.InteropServices;
    
    /// <summary>
    ///A Com Interface for System.Collections.Generic.IList`1[[Bentley.Structural.Ism.Api_5_0.IIsmCustomData]]
    ///</summary>
    [Guid("37258F09-53A8-4B11-877C-E6B56AF076B1")]
    public interface IList_IIsmCustomData_
    {
        /// <summary>
        /// The indexer compiles to a property named Item that takes the Index argument, so COM
        /// clients see a parameterized property with separate get and put accessors rather than
        /// bracket syntax.
        /// </summary>
        IIsmCustomData this[int Index] {get; set;}
        
        /// <summary>
        /// No enumerator member is declared, so a COM client walks the items through Count and the
        /// indexer; after reading a Count of 3 it would read Index 0, 1 and 2.
        /// </summary>
        int Count {get;}
        
        /// <summary>
        /// In COM interop a bool is marshaled as VARIANT_BOOL by default, so VB and script clients
        /// receive True or False rather than a C-style integer.
        /// </summary>
        bool IsReadOnly {get;}
        
        /// <summary>
        /// The element type here is written by its short name, which is resolved from the ZensaTia
        /// scope and this file's using directives, while GetInterface spells out the
        /// Bentley.Structural.Ism.Api_5_0 type in full, so the two need not be the same type.
        /// </summary>
        int IndexOf(IIsmCustomData Item);
        
        void Insert(int Index, IIsmCustomData Item);
        
        void RemoveAt(int Index);
        
        void Add(IIsmCustomData Item);
        
        void Clear();
        
        bool Contains(IIsmCustomData Item);
        
        bool Remove(IIsmCustomData Item);
        
        /// <summary>
        /// Generic types cannot cross into COM, so ComVisible(false) keeps this member off the COM
        /// side, and only managed code can call it.
        /// </summary>
        [ComVisible(false)]
        System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCustomData> GetInterface();
    }

    /// <summary>
    ///A Com Interface for System.Collections.Generic.IList`1[[Bentley.Structural.Ism.Api_5_0.IIsmCustomGridLine]]
    ///</summary>
    [Guid("CE7511F1-C63A-47E9-85A0-C513447C3357")]
    public interface IList_IIsmCustomGridLine_
    {
        /// <summary>
        /// Declaration order fixes the vtable slot order that early-bound COM clients compile
        /// against for this Guid, so adding, removing or reordering members here breaks those
        /// clients.
        /// </summary>
        IIsmCustomGridLine this[int Index] {get; set;}
        
        int Count {get;}
        
        bool IsReadOnly {get;}
        
        int IndexOf(IIsmCustomGridLine Item);
        
        void Insert(int Index, IIsmCustomGridLine Item);
        
        void RemoveAt(int Index);
        
        /// <summary>
        /// Add returns nothing, so a caller that needs the new element's position has to look it up
        /// afterwards, for example with IndexOf.
        /// </summary>
        void Add(IIsmCustomGridLine Item);
        
        void Clear();
        
        bool Contains(IIsmCustomGridLine Item);
        
        bool Remove(IIsmCustomGridLine Item);
        
        /// <summary>
        /// Because of ComVisible(false), this generic-returning method is left out of any exported
        /// type library, yet managed code still reaches it through the interface as usual.
        /// </summary>
        [ComVisible(false)]
        System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCustomGridLine> GetInterface();
    }

    /// <summary>
    ///A Com Interface for System.Collections.Generic.IList`1[[Bentley.Structural.Ism.Api_5_0.IIsmCustomGrid]]
    ///</summary>
    [Guid("F15BEE93-1EA8-40FC-9751-D736E4C60698")]
    public interface IList_IIsmCustomGrid_
    {
        /// <summary>
        /// The interface requires a setter whatever IsReadOnly reports, so what a read-only
        /// implementation does on a set is left to that implementation.
        /// </summary>
        IIsmCustomGrid this[int Index] {get; set;}
        
        int Count {get;}
        
        bool IsReadOnly {get;}
        
        /// <summary>
        /// If an implementation follows the IList&lt;T&gt; convention, a missing item gives -1, so
        /// callers should test for a negative result and not for 0, which is a valid first
        /// position.
        /// </summary>
        int IndexOf(IIsmCustomGrid Item);
        
        void Insert(int Index, IIsmCustomGrid Item);
        
        void RemoveAt(int Index);
        
        void Add(IIsmCustomGrid Item);
        
        /// <summary>
        /// Clear takes no arguments and reports nothing, so a caller that needs to know how many
        /// items went away must read Count before calling it.
        /// </summary>
        void Clear();
        
        bool Contains(IIsmCustomGrid Item);
        
        bool Remove(IIsmCustomGrid Item);
        
        [ComVisible(false)]
        System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCustomGrid> GetInterface();
    }

    /// <summary>
    ///A Com Interface for System.Collections.Generic.IList`1[[Bentley.Structural.Ism.Api_5_0.IIsmCustomParallelRebar]]
    ///</summary>
    [Guid("46585D4C-F73C-4893-B028-BAA78E84D62B")]
    public interface IList_IIsmCustomParallelRebar_
    {
        /// <summary>
        /// A dual interface lets late-bound clients call members by name, so renaming any member
        /// here breaks their calls even when the vtable order stays the same.
        /// </summary>
        IIsmCustomParallelRebar this[int Index] {get; set;}
        
        int Count {get;}
        
        bool IsReadOnly {get;}
        
        int IndexOf(IIsmCustomParallelRebar Item);
        
        /// <summary>
        /// Index is an Int32, which a type library shows as a 32-bit long; for VB clients that is a
        /// Long, not an Integer.
        /// </summary>
        void Insert(int Index, IIsmCustomParallelRebar Item);
        
        void RemoveAt(int Index);
        
        void Add(IIsmCustomParallelRebar Item);
        
        void Clear();
        
        bool Contains(IIsmCustomParallelRebar Item);
        
        /// <summary>
        /// Remove works by value and reports its outcome as a bool, while RemoveAt works by
        /// position and returns nothing.
        /// </summary>
        bool Remove(IIsmCustomParallelRebar Item);
        
        [ComVisible(false)]
        System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCustomParallelRebar> GetInterface();
    }

    /// <summary>
    ///A Com Interface for System.Collections.Generic.IList`1[[Bentley.Structural.Ism.Api_5_0.IIsmCustomPerpendicularRebar]]
    ///</summary>
    [Guid("45C66F6F-6D55-478E-8FDD-66C8DC83B044")]
    public interface IList_IIsmCustomPerpendicularRebar_
    {
        IIsmCustomPerpendicularRebar this[int Index] {get; set;}
        
        /// <summary>
        /// With a Count of 0, a client loop from 0 to Count minus 1 runs no times, so an empty list
        /// needs no special case on the caller's side.
        /// </summary>
        int Count {get;}
        
        bool IsReadOnly {get;}
        
        int IndexOf(IIsmCustomPerpendicularRebar Item);
        
        /// <summary>
        /// The position comes before the element, which is the reverse of the argument order a
        /// caller might expect from Add followed by a move.
        /// </summary>
        void Insert(int Index, IIsmCustomPerpendicularRebar Item);
        
        void RemoveAt(int Index);
        
        void Add(IIsmCustomPerpendicularRebar Item);
        
        void Clear();
        
        bool Contains(IIsmCustomPerpendicularRebar Item);
        
        bool Remove(IIsmCustomPerpendicularRebar Item);
        
        /// <summary>
        /// Managed code that already holds this COM-facing interface can use this call to get back
        /// to the generic list without a cast.
        /// </summary>
        [ComVisible(false)]
        System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCustomPerpendicularRebar> GetInterface();
    }

    /// <summary>
    ///A Com Interface for System.Collections.Generic.IList`1[[Bentley.Structural.Ism.Api_5_0.IIsmCustomSection]]
    ///</summary>
    [Guid("A7369FAB-9E1D-4BF3-8FF7-C25C14CFEC14")]
    public interface IList_IIsmCustomSection_
    {
        /// <summary>
        /// The interface derives from nothing, not even IEnumerable, so an implementing class must
        /// supply every member itself rather than inheriting list behaviour.
        /// </summary>
        IIsmCustomSection this[int Index] {get; set;}
        
        int Count {get;}
        
        bool IsReadOnly {get;}
        
        int IndexOf(IIsmCustomSection Item);
        
        void Insert(int Index, IIsmCustomSection Item);
        
        void RemoveAt(int Index);
        
        void Add(IIsmCustomSection Item);
        
        void Clear();
        
        /// <summary>
        /// Contains gives only a yes or no answer, whereas IndexOf, which takes the same argument,
        /// also yields the position.
        /// </summary>
        bool Contains(IIsmCustomSection Item);
        
        bool Remove(IIsmCustomSection Item);
        
        /// <summary>
        /// The return type is the fully qualified Bentley generic list, so this member ties the
        /// interface to that assembly even though COM clients never see it.
        /// </summary>
        [ComVisible(false)]
        System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCustomSection> GetInterface();
    }

    /// <summary>
    ///A Com Interface for System.Collections.Generic.IList`1[[Bentley.Structural.Ism.Api_5_0.IIsmCustomSteelDeck]]
    ///</summary>
    [Guid("5168331A-4C97-48AE-8633-8CCE3E8D6B00")]
    public interface IList_IIsmCustomSteelDeck_
    {
        /// <summary>
        /// Because the indexer has both accessors, a type library records two entries under the
        /// same name, one for reading and one for writing.
        /// </summary>
        IIsmCustomSteelDeck this[int Index] {get; set;}
        
        int Count {get;}
        
        bool IsReadOnly {get;}
        
        int IndexOf(IIsmCustomSteelDeck Item);
        
        /// <summary>
        /// Any int can be passed from COM here, including negative values; how positions outside
        /// the list are handled is decided by the implementation.
        /// </summary>
        void Insert(int Index, IIsmCustomSteelDeck Item);
        
        void RemoveAt(int Index);
        
        void Add(IIsmCustomSteelDeck Item);
        
        void Clear();
        
        bool Contains(IIsmCustomSteelDeck Item);
        
        bool Remove(IIsmCustomSteelDeck Item);
        
        /// <summary>
        /// Being hidden from COM, this member adds nothing that a COM client can call, so changing
        /// its return type affects only managed callers.
        /// </summary>
        [ComVisible(false)]
        System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCustomSteelDeck> GetInterface();
    }

    /// <summary>
    ///A Com Interface for System.Collections.Generic.IList`1[[Bentley.Structural.Ism.Api_5_0.IIsmDesignHistoryRevision]]
    ///</summary>
    [Guid("08686E14-D832-4519-870B-708F978E2784")]
    public interface IList_IIsmDesignHistoryRevision_
    {
        /// <summary>
        /// Because the parameter names Index and Item appear in the type library, late-bound
        /// clients that use named arguments depend on them staying as written.
        /// </summary>
        IIsmDesignHistoryRevision this[int Index] {get; set;}
        
        int Count {get;}
        
        bool IsReadOnly {get;}
        
        int IndexOf(IIsmDesignHistoryRevision Item);
        
        void Insert(int Index, IIsmDesignHistoryRevision Item);
        
        void RemoveAt(int Index);
        
        /// <summary>
        /// Both Add and Insert take the element by the short-named type used throughout this
        /// interface, not by the Bentley type that GetInterface exposes.
        /// </summary>
        void Add(IIsmDesignHistoryRevision Item);
        
        void Clear();
        
        bool Contains(IIsmDesignHistoryRevision Item);
        
        /// <summary>
        /// Whether Remove acts on the first match or on all matches is not set by this declaration;
        /// only the bool outcome is part of the contract.
        /// </summary>
        bool Remove(IIsmDesignHistoryRevision Item);
        
        [ComVisible(false)]
        System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmDesignHistoryRevision> GetInterface();
    }

    /// <summary>
    ///A Com Interface for System.Collections.Generic.IList`1[[Bentley.Structural.Ism.Api_5_0.IIsmDiamondTieRebar]]
    ///</summary>
    [Guid("E413BAFF-3F4A-4B94-9B5B-2B189CC6EFCF")]
    public interface IList_IIsmDiamondTieRebar_
    {
        /// <summary>
        /// Changing any member's signature here alters the vtable layout that early-bound COM
        /// clients compiled against this interface's Guid depend on.
        /// </summary>
        IIsmDiamondTieRebar this[int Index] {get; set;}
        
        int Count {get;}
        
        bool IsReadOnly {get;}
        
        int IndexOf(IIsmDiamondTieRebar Item);
        
        void Insert(int Index, IIsmDiamondTieRebar Item);
        
        void RemoveAt(int Index);
        
        /// <summary>
        /// Add has no position argument; only Insert lets a caller choose where an element goes.
        /// </summary>
        void Add(IIsmDiamondTieRebar Item);
        
        void Clear();
        
        bool Contains(IIsmDiamondTieRebar Item);
        
        bool Remove(IIsmDiamondTieRebar Item);
        
        /// <summary>
        /// GetInterface is the only member here that takes or returns a generic type, which is why
        /// it is the only member marked ComVisible(false).
        /// </summary>
        [ComVisible(false)]
        System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmDiamondTieRebar> GetInterface();
    }

    /// <summary>
    ///A Com Interface for System.Collections.Generic.IList`1[[Bentley.Structural.Ism.Api_5_0.IIsmFeatureAddition]]
    ///</summary>
    [Guid("A2DE7B89-6F11-455B-8E5E-D71571420914")]
    public interface IList_IIsmFeatureAddition_
    {
        /// <summary>
        /// The getter is the read path for COM clients because no enumerator member exists; every
        /// read of an item goes through this indexer.
        /// </summary>
        IIsmFeatureAddition this[int Index] {get; set;}
        
        int Count {get;}
        
        bool IsReadOnly {get;}
        
        int IndexOf(IIsmFeatureAddition Item);
        
        void Insert(int Index, IIsmFeatureAddition Item);
        
        void RemoveAt(int Index);
        
        void Add(IIsmFeatureAddition Item);
        
        /// <summary>
        /// Clear has no bool or count result, so COM callers cannot tell from the call itself
        /// whether anything was removed.
        /// </summary>
        void Clear();
        
        bool Contains(IIsmFeatureAddition Item);
        
        bool Remove(IIsmFeatureAddition Item);
        
        /// <summary>
        /// Managed callers should prefer this member when they need LINQ or other generic list
        /// APIs, which the COM-facing members cannot offer.
        /// </summary>
        [ComVisible(false)]
        System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmFeatureAddition> GetInterface();
    }

    /// <summary>
    ///A Com Interface for System.Collections.Generic.IList`1[[Bentley.Structural.Ism.Api_5_0.IIsmFeatureSubtraction]]
    ///</summary>
    [Guid("3A1FA714-CCE2-450A-A153-6C82F4126E52")]
    public interface IList_IIsmFeatureSubtraction_
    {
        /// <summary>
        /// The set accessor replaces the element at a position; Insert is the member that adds one
        /// at a position.
        /// </summary>
        IIsmFeatureSubtraction this[int Index] {get; set;}
        
        int Count {get;}
        
        bool IsReadOnly {get;}
        
        /// <summary>
        /// IndexOf and Contains take the same argument, and Contains returns a VARIANT_BOOL to COM
        /// clients.
        /// </summary>
        int IndexOf(IIsmFeatureSubtraction Item);
        
        void Insert(int Index, IIsmFeatureSubtraction Item);
        
        void RemoveAt(int Index);
        
        void Add(IIsmFeatureSubtraction Item);
        
        void Clear();
        
        bool Contains(IIsmFeatureSubtraction Item);
        
        /// <summary>
        /// Remove returns a bool and RemoveAt returns nothing, so only the value-based removal
        /// tells a COM caller whether it had an effect.
        /// </summary>
        bool Remove(IIsmFeatureSubtraction Item);
        
        [ComVisible(false)]
        System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmFeatureSubtraction> GetInterface();
    }

    /// <summary>
    ///A Com Interface for System.Collections.Generic.IList`1[[Bentley.Structural.Ism.Api_5_0.IIsmFeature]]
    ///</summary>
    [Guid("3BE65E78-EE27-4412-A0C4-4C4F54F410A2")]
    public interface IList_IIsmFeature_
    {
        /// <summary>
        /// The indexer is the default member of the interface, since C# marks indexers with
        /// DefaultMemberAttribute under the name Item.
        /// </summary>
        IIsmFeature this[int Index] {get; set;}
        
        int Count {get;}
        
        bool IsReadOnly {get;}
        
        int IndexOf(IIsmFeature Item);
        
        void Insert(int Index, IIsmFeature Item);
        
        void RemoveAt(int Index);
        
        /// <summary>
        /// Add sits after RemoveAt and before Clear in declaration order; moving it would shift the
        /// vtable slots of the members that follow.
        /// </summary>
        void Add(IIsmFeature Item);
        
        void Clear();
        
        bool Contains(IIsmFeature Item);
        
        bool Remove(IIsmFeature Item);
        
        /// <summary>
        /// ComVisible(false) applies to this one method only; the rest of the interface stays
        /// visible to COM under its Guid.
        /// </summary>
        [ComVisible(false)]
        System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmFeature> GetInterface();
    }

    /// <summary>
    ///A Com Interface for System.Collections.Generic.IList`1[[Bentley.Structural.Ism.Api_5_0.IIsmGeometric3D]]
    ///</summary>
    [Guid("3448CDFE-38F5-4236-A0FD-803A64AACD68")]
    public interface IList_IIsmGeometric3D_
    {
        /// <summary>
        /// No Count-checking member is declared next to the indexer, so a client that needs bounds
        /// must read Count itself before indexing.
        /// </summary>
        IIsmGeometric3D this[int Index] {get; set;}
        
        int Count {get;}
        
        bool IsReadOnly {get;}
        
        int IndexOf(IIsmGeometric3D Item);
        
        void Insert(int Index, IIsmGeometric3D Item);
        
        void RemoveAt(int Index);
        
        /// <summary>
        /// Add takes one element; there is no range form, so a COM client adding many items makes
        /// one cross-boundary call per item.
        /// </summary>
        void Add(IIsmGeometric3D Item);
        
        void Clear();
        
        bool Contains(IIsmGeometric3D Item);
        
        bool Remove(IIsmGeometric3D Item);
        
        /// <summary>
        /// The Bentley element type in this return type is written in full because the file has no
        /// using directive for its namespace.
        /// </summary>
        [ComVisible(false)]
        System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmGeometric3D> GetInterface();
    }

    /// <summary>
    ///A Com Interface for System.Collections.Generic.IList`1[[Bentley.Structural.Ism.Api_5_0.IIsmGridLine]]
    ///</summary>
    [Guid("5D7F627E-0FD5-4F39-A996-A795F99EFA54")]
    public interface IList_IIsmGridLine_
    {
        /// <summary>
        /// Adding a new member anywhere other than the end would move the vtable slots of every
        /// member after it and break existing early-bound clients.
        /// </summary>
        IIsmGridLine this[int Index] {get; set;}
        
        int Count {get;}
        
        bool IsReadOnly {get;}
        
        int IndexOf(IIsmGridLine Item);
        
        /// <summary>
        /// Insert returns nothing, so a COM caller gets no confirmation of the final position.
        /// </summary>
        void Insert(int Index, IIsmGridLine Item);
        
        void RemoveAt(int Index);
        
        void Add(IIsmGridLine Item);
        
        void Clear();
        
        bool Contains(IIsmGridLine Item);
        
        bool Remove(IIsmGridLine Item);
        
        /// <summary>
        /// Managed callers wanting the Bentley element type rather than this file's short-named
        /// type use this method, which COM callers cannot reach.
        /// </summary>
        [ComVisible(false)]
        System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmGridLine> GetInterface();
    }

    /// <summary>
    ///A Com Interface for System.Collections.Generic.IList`1[[Bentley.Structural.Ism.Api_5_0.IIsmGridParallelRebar]]
    ///</summary>
    [Guid("730A1A8C-D558-403F-905F-91EFFA419CE7")]
    public interface IList_IIsmGridParallelRebar_
    {
        /// <summary>
        /// A late-bound caller reaches this indexer through IDispatch as the Item property, so
        /// script code can pass the index without brackets.
        /// </summary>
        IIsmGridParallelRebar this[int Index] {get; set;}
        
        int Count {get;}
        
        bool IsReadOnly {get;}
        
        int IndexOf(IIsmGridParallelRebar Item);
        
        void Insert(int Index, IIsmGridParallelRebar Item);
        
        void RemoveAt(int Index);
        
        /// <summary>
        /// Add and Insert are separate members here, so moving from one to the other changes which
        /// vtable slot an early-bound caller uses.
        /// </summary>
        void Add(IIsmGridParallelRebar Item);
        
        void Clear();
        
        bool Contains(IIsmGridParallelRebar Item);
        
        bool Remove(IIsmGridParallelRebar Item);
        
        /// <summary>
        /// Because the method is not visible to COM, a COM client that needs the generic list has
        /// no way to obtain it through this interface.
        /// </summary>
        [ComVisible(false)]
        System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmGridParallelRebar> GetInterface();
    }

    /// <summary>
    ///A Com Interface for System.Collections.Generic.IList`1[[Bentley.Structural.Ism.Api_5_0.IIsmGrid]]
    ///</summary>
    [Guid("0A5A840A-FAED-4CF0-BEB9-C7F95CEC5EA3")]
    public interface IList_IIsmGrid_
    {
        /// <summary>
        /// Count is read-only here, so a client cannot shrink or grow the list by writing to it;
        /// size changes only through the mutating methods.
        /// </summary>
        IIsmGrid this[int Index] {get; set;}
        
        int Count {get;}
        
        bool IsReadOnly {get;}
        
        /// <summary>
        /// IndexOf gives an int position that can be fed straight back into the indexer, Insert or
        /// RemoveAt.
        /// </summary>
        int IndexOf(IIsmGrid Item);
        
        void Insert(int Index, IIsmGrid Item);
        
        void RemoveAt(int Index);
        
        void Add(IIsmGrid Item);
        
        /// <summary>
        /// Because Clear takes no arguments, its dispatch call from script needs no parameters at
        /// all.
        /// </summary>
        void Clear();
        
        bool Contains(IIsmGrid Item);
        
        bool Remove(IIsmGrid Item);
        
        [ComVisible(false)]
        System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmGrid> GetInterface();
    }

    /// <summary>
    ///A Com Interface for System.Collections.Generic.IList`1[[Bentley.Structural.Ism.Api_5_0.IIsmLappedTopRectangleTieRebar]]
    ///</summary>
    [Guid("6F77DE8B-8E51-4804-BF24-D037E378F9A3")]
    public interface IList_IIsmLappedTopRectangleTieRebar_
    {
        /// <summary>
        /// Get and set share the single Index argument, an Int32 that COM sees as a 32-bit long.
        /// </summary>
        IIsmLappedTopRectangleTieRebar this[int Index] {get; set;}
        
        int Count {get;}
        
        bool IsReadOnly {get;}
        
        int IndexOf(IIsmLappedTopRectangleTieRebar Item);
        
        void Insert(int Index, IIsmLappedTopRectangleTieRebar Item);
        
        /// <summary>
        /// RemoveAt takes only a position, so a COM caller holding an item must first get its
        /// position from IndexOf or call Remove instead.
        /// </summary>
        void RemoveAt(int Index);
        
        void Add(IIsmLappedTopRectangleTieRebar Item);
        
        void Clear();
        
        bool Contains(IIsmLappedTopRectangleTieRebar Item);
        
        bool Remove(IIsmLappedTopRectangleTieRebar Item);
        
        /// <summary>
        /// This is the only member whose signature names a generic collection type; all others use
        /// scalars and the short-named element type.
        /// </summary>
        [ComVisible(false)]
        System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmLappedTopRectangleTieRebar> GetInterface();
    }

    /// <summary>
    ///A Com Interface for System.Collections.Generic.IList`1[[Bentley.Structural.Ism.Api_5_0.IIsmLayerParallelRebar]]
    ///</summary>
    [Guid("C3BB1966-B65F-4158-9177-0BB086F98F8C")]
    public interface IList_IIsmLayerParallelRebar_
    {
        /// <summary>
        /// Because the interface is dual, a VB client can bind it early through the type library or
        /// late by name, and both paths reach these same members.
        /// </summary>
        IIsmLayerParallelRebar this[int Index] {get; set;}
        
        int Count {get;}
        
        bool IsReadOnly {get;}
        
        /// <summary>
        /// A return of 0 from IndexOf means the first position, so a caller that treats 0 as false
        /// misreads a found item.
        /// </summary>
        int IndexOf(IIsmLayerParallelRebar Item);
        
        void Insert(int Index, IIsmLayerParallelRebar Item);
        
        void RemoveAt(int Index);
        
        void Add(IIsmLayerParallelRebar Item);
        
        void Clear();
        
        bool Contains(IIsmLayerParallelRebar Item);
        
        bool Remove(IIsmLayerParallelRebar Item);
        
        /// <summary>
        /// ComVisible(false) stops COM registration from trying to expose a generic return type,
        /// which COM has no way to describe.
        /// </summary>
        [ComVisible(false)]
        System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmLayerParallelRebar> GetInterface();
    }

    /// <summary>
    ///A Com Interface for System.Collections.Generic.IList`1[[Bentley.Structural.Ism.Api_5_0.IIsmLineSegment2D]]
    ///</summary>
    [Guid("EBE3B9B0-5B97-410B-A5D9-F0E8F3051E86")]
    public interface IList_IIsmLineSegment2D_
    {
        /// <summary>
        /// The indexer's item type matches the parameter types of IndexOf, Insert, Add, Contains
        /// and Remove, so all of them exchange the same element type.
        /// </summary>
        IIsmLineSegment2D this[int Index] {get; set;}
        
        int Count {get;}
        
        bool IsReadOnly {get;}
        
        int IndexOf(IIsmLineSegment2D Item);
        
        void Insert(int Index, IIsmLineSegment2D Item);
        
        void RemoveAt(int Index);
        
        /// <summary>
        /// Add takes the element by value of its declared type, so passing any other COM object
        /// fails the interop type check before the implementation runs.
        /// </summary>
        void Add(IIsmLineSegment2D Item);
        
        void Clear();
        
        bool Contains(IIsmLineSegment2D Item);
        
        bool Remove(IIsmLineSegment2D Item);
        
        /// <summary>
        /// Managed code can use the returned generic list directly instead of going through this
        /// interface's own members.
        /// </summary>
        [ComVisible(false)]
        System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmLineSegment2D> GetInterface();
    }

    /// <summary>
    ///A Com Interface for System.Collections.Generic.IList`1[[Bentley.Structural.Ism.Api_5_0.IIsmLoadCase]]
    ///</summary>
    [Guid("FD40A9E5-3761-4428-814E-BDE7FE97F766")]
    public interface IList_IIsmLoadCase_
    {
        /// <summary>
        /// As with the other interfaces in this file, only the Count and indexer pair allows
        /// iteration, because no GetEnumerator member is declared.
        /// </summary>
        IIsmLoadCase this[int Index] {get; set;}
        
        int Count {get;}
        
        bool IsReadOnly {get;}
        
        int IndexOf(IIsmLoadCase Item);
        
        void Insert(int Index, IIsmLoadCase Item);
        
        void RemoveAt(int Index);
        
        /// <summary>
        /// Add appears once with a single parameter; overloads cannot be exposed cleanly to COM,
        /// which is why every mutating member here has just one form.
        /// </summary>
        void Add(IIsmLoadCase Item);
        
        void Clear();
        
        bool Contains(IIsmLoadCase Item);
        
        bool Remove(IIsmLoadCase Item);
        
        /// <summary>
        /// The ComVisible(false) attribute sits on the method itself and does not hide the
        /// interface, which stays visible along with its other members.
        /// </summary>
        [ComVisible(false)]
        System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmLoadCase> GetInterface();
    }

    /// <summary>
    ///A Com Interface for System.Collections.Generic.IList`1[[Bentley.Structural.Ism.Api_5_0.IIsmLoad]]
    ///</summary>
    [Guid("8D2B26B0-2809-44F1-9091-8E8B6A99BFB7")]
    public interface IList_IIsmLoad_
    {
        /// <summary>
        /// The set accessor gives COM clients a put call with Index and the new value, so script
        /// can assign through the Item property.
        /// </summary>
        IIsmLoad this[int Index] {get; set;}
        
        int Count {get;}
        
        bool IsReadOnly {get;}
        
        int IndexOf(IIsmLoad Item);
        
        /// <summary>
        /// Insert's Index is the first argument, so a late-bound call that passes arguments by
        /// position must keep that order.
        /// </summary>
        void Insert(int Index, IIsmLoad Item);
        
        void RemoveAt(int Index);
        
        void Add(IIsmLoad Item);
        
        void Clear();
        
        bool Contains(IIsmLoad Item);
        
        /// <summary>
        /// Remove's bool result marshals as VARIANT_BOOL, in which True is -1; a C++ client should
        /// compare with VARIANT_TRUE, not with 1.
        /// </summary>
        bool Remove(IIsmLoad Item);
        
        [ComVisible(false)]
        System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmLoad> GetInterface();
    }

    /// <summary>
    ///A Com Interface for System.Collections.Generic.IList`1[[Bentley.Structural.Ism.Api_5_0.IIsmMasonry]]
    ///</summary>
    [Guid("35ED87FE-FC40-49B3-AF41-111B8D583AA4")]
    public interface IList_IIsmMasonry_
    {
        /// <summary>
        /// The member order here matches that of the other interfaces in this file, so a client can
        /// switch element types without relearning the slot layout.
        /// </summary>
        IIsmMasonry this[int Index] {get; set;}
        
        int Count {get;}
        
        bool IsReadOnly {get;}
        
        /// <summary>
        /// IndexOf takes the element type written by its short name; a Bentley-typed object must
        /// first be converted to that type before it can be passed here.
        /// </summary>
        int IndexOf(IIsmMasonry Item);
        
        void Insert(int Index, IIsmMasonry Item);
        
        void RemoveAt(int Index);
        
        void Add(IIsmMasonry Item);
        
        void Clear();
        
        bool Contains(IIsmMasonry Item);
        
        bool Remove(IIsmMasonry Item);
        
        /// <summary>
        /// Return-type changes here touch managed callers only, because COM callers never see this
        /// method.
        /// </summary>
        [ComVisible(false)]
        System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmMasonry> GetInterface();
    }

    /// <summary>
    ///A Com Interface for System.Collections.Generic.IList`1[[Bentley.Structural.Ism.Api_5_0.IIsmMemberLoad]]
    ///</summary>
    [Guid("567E4EF6-8EAE-4BE9-9200-01AE6A8A8B36")]
    public interface IList_IIsmMemberLoad_
    {
        /// <summary>
        /// The indexer is declared first, so it holds the first vtable slots after those inherited
        /// from IDispatch in this dual interface.
        /// </summary>
        IIsmMemberLoad this[int Index] {get; set;}
        
        int Count {get;}
        
        bool IsReadOnly {get;}
        
        int IndexOf(IIsmMemberLoad Item);
        
        void Insert(int Index, IIsmMemberLoad Item);
        
        void RemoveAt(int Index);
        
        /// <summary>
        /// Add has no return value, so a COM caller gets no count or index back from it.
        /// </summary>
        void Add(IIsmMemberLoad Item);
        
        void Clear();
        
        bool Contains(IIsmMemberLoad Item);
        
        bool Remove(IIsmMemberLoad Item);
        
        /// <summary>
        /// This method lets managed code get the generic list of the fully named Bentley member
        /// load type, which the COM-facing members do not use.
        /// </summary>
        [ComVisible(false)]
        System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmMemberLoad> GetInterface();
    }

    /// <summary>
    ///A Com Interface for System.Collections.Generic.IList`1[[Bentley.Structural.Ism.Api_5_0.IIsmMember]]
    ///</summary>
    [Guid("569C11CE-1571-4FA3-BFCB-571D82785563")]
    public interface IList_IIsmMember_
    {
        /// <summary>
        /// A getter and a setter sit under one Index parameter, matching IList&lt;T&gt;'s indexer,
        /// so code written against either shape uses the same position logic.
        /// </summary>
        IIsmMember this[int Index] {get; set;}
        
        int Count {get;}
        
        bool IsReadOnly {get;}
        
        int IndexOf(IIsmMember Item);
        
        void Insert(int Index, IIsmMember Item);
        
        /// <summary>
        /// RemoveAt has no return value, so any report of a bad position can only come back to the
        /// COM caller as an error, not as a result.
        /// </summary>
        void RemoveAt(int Index);
        
        void Add(IIsmMember Item);
        
        void Clear();
        
        bool Contains(IIsmMember Item);
        
        bool Remove(IIsmMember Item);
        
        /// <summary>
        /// ComVisible(false) is the only attribute on any member of this interface; the others take
        /// COM's default visibility.
        /// </summary>
        [ComVisible(false)]
        System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmMember> GetInterface();
    }

    /// <summary>
    ///A Com Interface for System.Collections.Generic.IList`1[[Bentley.Structural.Ism.Api_5_0.IIsmNode]]
    ///</summary>
    [Guid("5D23D81E-D5F7-4FEA-983B-ACD0EF5A372A")]
    public interface IList_IIsmNode_
    {
        /// <summary>
        /// COM clients cannot use foreach on this interface, because it declares no enumerator;
        /// they must loop from 0 to Count minus 1.
        /// </summary>
        IIsmNode this[int Index] {get; set;}
        
        int Count {get;}
        
        bool IsReadOnly {get;}
        
        int IndexOf(IIsmNode Item);
        
        /// <summary>
        /// Insert places its element at the given position, while Add takes no position at all;
        /// only Insert lets the caller choose the slot.
        /// </summary>
        void Insert(int Index, IIsmNode Item);
        
        void RemoveAt(int Index);
        
        void Add(IIsmNode Item);
        
        void Clear();
        
        bool Contains(IIsmNode Item);
        
        bool Remove(IIsmNode Item);
        
        /// <summary>
        /// Managed code can convert back to the generic Bentley node list through this method,
        /// which a COM client cannot do.
        /// </summary>
        [ComVisible(false)]
        System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmNode> GetInterface();
    }

    /// <summary>
    ///A Com Interface for System.Collections.Generic.IList`1[[Bentley.Structural.Ism.Api_5_0.IIsmObject]]
    ///</summary>
    [Guid("5445825F-DAAC-4ADB-BBFC-E56356AD0A15")]
    public interface IList_IIsmObject_
    {
        /// <summary>
        /// Changing this indexer's parameter type would change its slot in the vtable and break
        /// clients bound to this interface's Guid.
        /// </summary>
        IIsmObject this[int Index] {get; set;}
        
        int Count {get;}
        
        bool IsReadOnly {get;}
        
        int IndexOf(IIsmObject Item);
        
        void Insert(int Index, IIsmObject Item);
        
        void RemoveAt(int Index);
        
        void Add(IIsmObject Item);
        
        void Clear();
        
        /// <summary>
        /// Contains reports a VARIANT_BOOL and carries no position, so a caller that needs both the
        /// position and the presence test should call IndexOf once instead.
        /// </summary>
        bool Contains(IIsmObject Item);
        
        bool Remove(IIsmObject Item);
        
        /// <summary>
        /// Because this member is hidden from COM, a COM client cannot get at the generic object
        /// list from here.
        /// </summary>
        [ComVisible(false)]
        System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmObject> GetInterface();
    }

    /// <summary>
    ///A Com Interface for System.Collections.Generic.IList`1[[Bentley.Structural.Ism.Api_5_0.IIsmOpenUTieRebar]]
    ///</summary>
    [Guid("AE2DC8C1-A189-47F6-BDE0-CA01A78A3205")]
    public interface IList_IIsmOpenUTieRebar_
    {
        /// <summary>
        /// The Item property formed by this indexer is also the name a late-bound client uses, so
        /// renaming the indexer through IndexerNameAttribute would break such callers.
        /// </summary>
        IIsmOpenUTieRebar this[int Index] {get; set;}
        
        int Count {get;}
        
        bool IsReadOnly {get;}
        
        /// <summary>
        /// The int that IndexOf returns can be fed back into the indexer or into RemoveAt.
        /// </summary>
        int IndexOf(IIsmOpenUTieRebar Item);
        
        void Insert(int Index, IIsmOpenUTieRebar Item);
        
        void RemoveAt(int Index);
        
        void Add(IIsmOpenUTieRebar Item);
        
        void Clear();
        
        bool Contains(IIsmOpenUTieRebar Item);
        
        bool Remove(IIsmOpenUTieRebar Item);
        
        /// <summary>
        /// Managed callers use this method to get the Bentley-typed list; COM callers stay with the
        /// short-named element type.
        /// </summary>
        [ComVisible(false)]
        System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmOpenUTieRebar> GetInterface();
    }

    /// <summary>
    ///A Com Interface for System.Collections.Generic.IList`1[[Bentley.Structural.Ism.Api_5_0.IIsmOtherMaterial]]
    ///</summary>
    [Guid("4E234A8D-F8E5-4DBF-B247-4D1F04BB19D2")]
    public interface IList_IIsmOtherMaterial_
    {
        /// <summary>
        /// IsReadOnly follows the indexer and Count in slot order, so adding a member between them
        /// would shift its vtable position.
        /// </summary>
        IIsmOtherMaterial this[int Index] {get; set;}
        
        int Count {get;}
        
        bool IsReadOnly {get;}
        
        int IndexOf(IIsmOtherMaterial Item);
        
        void Insert(int Index, IIsmOtherMaterial Item);
        
        void RemoveAt(int Index);
        
        /// <summary>
        /// Add declares nothing about null input, so whether an empty COM reference is accepted
        /// depends on the implementation.
        /// </summary>
        void Add(IIsmOtherMaterial Item);
        
        void Clear();
        
        bool Contains(IIsmOtherMaterial Item);
        
        bool Remove(IIsmOtherMaterial Item);
        
        /// <summary>
        /// ComVisible(false) keeps this generic signature out of the exported type library, so
        /// registration tools raise no error about it.
        /// </summary>
        [ComVisible(false)]
        System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmOtherMaterial> GetInterface();
    }

    /// <summary>
    ///A Com Interface for System.Collections.Generic.IList`1[[Bentley.Structural.Ism.Api_5_0.IIsmParallelChordSteelJoist]]
    ///</summary>
    [Guid("D4CCD06C-26F7-4041-9EEC-49F7069D8012")]
    public interface IList_IIsmParallelChordSteelJoist_
    {
        /// <summary>
        /// The indexer's Index argument is a signed Int32, so a COM client can pass a negative
        /// value; what the implementation does with it is its own choice.
        /// </summary>
        IIsmParallelChordSteelJoist this[int Index] {get; set;}
        
        int Count {get;}
        
        bool IsReadOnly {get;}
        
        int IndexOf(IIsmParallelChordSteelJoist Item);
        
        void Insert(int Index, IIsmParallelChordSteelJoist Item);
        
        void RemoveAt(int Index);
        
        /// <summary>
        /// Add and Insert both return nothing, so neither tells a COM client where its element
        /// ended up.
        /// </summary>
        void Add(IIsmParallelChordSteelJoist Item);
        
        void Clear();
        
        bool Contains(IIsmParallelChordSteelJoist Item);
        
        bool Remove(IIsmParallelChordSteelJoist Item);
        
        /// <summary>
        /// The generic return type names the Bentley steel joist interface in full, which is why
        /// this member cannot be exposed to COM.
        /// </summary>
        [ComVisible(false)]
        System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmParallelChordSteelJoist> GetInterface();
    }

    /// <summary>
    ///A Com Interface for System.Collections.Generic.IList`1[[Bentley.Structural.Ism.Api_5_0.IIsmParametricSection]]
    ///</summary>
    [Guid("542426E8-3BCA-4CC8-BED6-3A5EAFB5609D")]
    public interface IList_IIsmParametricSection_
    {
        /// <summary>
        /// Set and get share one Index parameter here, so a COM client uses the same numbering for
        /// reading and for replacing an item.
        /// </summary>
        IIsmParametricSection this[int Index] {get; set;}
        
        int Count {get;}
        
        bool IsReadOnly {get;}
        
        int IndexOf(IIsmParametricSection Item);
        
        void Insert(int Index, IIsmParametricSection Item);
        
        void RemoveAt(int Index);
        
        /// <summary>
        /// Add takes a single element of this interface's short-named type, so passing a
        /// Bentley-typed object requires a conversion first.
        /// </summary>
        void Add(IIsmParametricSection Item);
        
        void Clear();
        
        bool Contains(IIsmParametricSection Item);
        
        bool Remove(IIsmParametricSection Item);
        
        /// <summary>
        /// Because it is hidden from COM, this method plays no part in registration or in any
        /// exported type library for this interface.
        /// </summary>
        [ComVisible(false)]
        System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmParametricSection> GetInterface();
    }

    /// <summary>
    ///A Com Interface for System.Collections.Generic.IList`1[[Bentley.Structural.Ism.Api_5_0.IIsmPoint2D]]
    ///</summary>
    [Guid("2761F944-FEE1-49C2-97D6-51F42BF54A7D")]
    public interface IList_IIsmPoint2D_
    {
        /// <summary>
        /// A COM client that holds no enumerator walks the points with the Count and indexer pair,
        /// from 0 up to Count minus 1.
        /// </summary>
        IIsmPoint2D this[int Index] {get; set;}
        
        int Count {get;}
        
        bool IsReadOnly {get;}
        
        int IndexOf(IIsmPoint2D Item);
        
        void Insert(int Index, IIsmPoint2D Item);
        
        void RemoveAt(int Index);
        
        /// <summary>
        /// Add's parameter is named Item, and late-bound callers that pass named arguments must use
        /// that exact name.
        /// </summary>
        void Add(IIsmPoint2D Item);
        
        void Clear();
        
        bool Contains(IIsmPoint2D Item);
        
        bool Remove(IIsmPoint2D Item);
        
        /// <summary>
        /// Managed code that holds this interface can reach the generic point list through this
        /// method, which COM clients cannot call.
        /// </summary>
        [ComVisible(false)]
        System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmPoint2D> GetInterface();
    }

    /// <summary>
    ///A Com Interface for System.Collections.Generic.IList`1[[Bentley.Structural.Ism.Api_5_0.IIsmPoint3D]]
    ///</summary>
    [Guid("D5608B78-1197-4C81-84FC-B199CF3EC500")]
    public interface IList_IIsmPoint3D_
    {
        /// <summary>
        /// The slot order of indexer, Count and IsReadOnly is the same as in every other interface
        /// here, which keeps the layout uniform across element types.
        /// </summary>
        IIsmPoint3D this[int Index] {get; set;}
        
        int Count {get;}
        
        bool IsReadOnly {get;}
        
        int IndexOf(IIsmPoint3D Item);
        
        void Insert(int Index, IIsmPoint3D Item);
        
        void RemoveAt(int Index);
        
        void Add(IIsmPoint3D Item);
        
        /// <summary>
        /// Clear returns nothing and takes nothing, so in the type library it is the simplest entry
        /// of this interface.
        /// </summary>
        void Clear();
        
        bool Contains(IIsmPoint3D Item);
        
        bool Remove(IIsmPoint3D Item);
        
        /// <summary>
        /// ComVisible(false) hides only this method; the other members of this point interface stay
        /// visible to COM.
        /// </summary>
        [ComVisible(false)]
        System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmPoint3D> GetInterface();
    }

    /// <summary>
    ///A Com Interface for System.Collections.Generic.IList`1[[Bentley.Structural.Ism.Api_5_0.IIsmPointForceMemberLoad]]
    ///</summary>
    [Guid("EE5C5311-93BA-4D01-9E92-E4C5F51612FE")]
    public interface IList_IIsmPointForceMemberLoad_
    {
        /// <summary>
        /// The indexer allows reading and replacing by position but not adding; adding goes through
        /// Insert or Add.
        /// </summary>
        IIsmPointForceMemberLoad this[int Index] {get; set;}
        
        int Count {get;}
        
        bool IsReadOnly {get;}
        
        int IndexOf(IIsmPointForceMemberLoad Item);
        
        void Insert(int Index, IIsmPointForceMemberLoad Item);
        
        void RemoveAt(int Index);
        
        void Add(IIsmPointForceMemberLoad Item);
        
        void Clear();
        
        /// <summary>
        /// Contains returns a VARIANT_BOOL, so in script it reads as True or False and in C++ as
        /// VARIANT_TRUE or VARIANT_FALSE.
        /// </summary>
        bool Contains(IIsmPointForceMemberLoad Item);
        
        bool Remove(IIsmPointForceMemberLoad Item);
        
        /// <summary>
        /// This is the only way in this interface to get a generic list of the Bentley point force
        /// member load type.
        /// </summary>
        [ComVisible(false)]
        System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmPointForceMemberLoad> GetInterface();
    }

    /// <summary>
    ///A Com Interface for System.Collections.Generic.IList`1[[Bentley.Structural.Ism.Api_5_0.IIsmPointReaction]]
    ///</summary>
    [Guid("9F1A1B6E-B3D3-471F-8A08-11ECFE7AFDF7")]
    public interface IList_IIsmPointReaction_
    {
        /// <summary>
        /// Each indexer access from COM crosses the interop boundary, so reading many items costs
        /// one call per item.
        /// </summary>
        IIsmPointReaction this[int Index] {get; set;}
        
        int Count {get;}
        
        bool IsReadOnly {get;}
        
        int IndexOf(IIsmPointReaction Item);
        
        /// <summary>
        /// Insert's two parameters keep the IList&lt;T&gt; order of position first and item second,
        /// so callers moving between the two shapes need not swap arguments.
        /// </summary>
        void Insert(int Index, IIsmPointReaction Item);
        
        void RemoveAt(int Index);
        
        void Add(IIsmPointReaction Item);
        
        void Clear();
        
        bool Contains(IIsmPointReaction Item);
        
        bool Remove(IIsmPointReaction Item);
        
        /// <summary>
        /// The method's ComVisible(false) keeps it off the COM side without affecting how managed
        /// code calls it through this interface.
        /// </summary>
        [ComVisible(false)]
        System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmPointReaction> GetInterface();
    }

    /// <summary>
    ///A Com Interface for System.Collections.Generic.IList`1[[Bentley.Structural.Ism.Api_5_0.IIsmPointSupport]]
    ///</summary>
    [Guid("E3574793-CECE-42A9-8B0B-4AB1C5330898")]
    public interface IList_IIsmPointSupport_
    {
        /// <summary>
        /// Every member of this interface except GetInterface is visible to COM, so the indexer
        /// belongs to the public COM contract under this interface's Guid.
        /// </summary>
        IIsmPointSupport this[int Index] {get; set;}
        
        int Count {get;}
        
        bool IsReadOnly {get;}
        
        int IndexOf(IIsmPointSupport Item);
        
        void Insert(int Index, IIsmPointSupport Item);
        
        void RemoveAt(int Index);
        
        /// <summary>
        /// Add takes one element per call; building a long list from COM therefore costs one
        /// interop call per element.
        /// </summary>
        void Add(IIsmPointSupport Item);
        
        void Clear();
        
        bool Contains(IIsmPointSupport Item);
        
        bool Remove(IIsmPointSupport Item);
        
        /// <summary>
        /// The fully qualified generic return type makes this method usable only from managed code.
        /// </summary>
        [ComVisible(false)]
        System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmPointSupport> GetInterface();
    }

    /// <summary>
    ///A Com Interface for System.Collections.Generic.IList`1[[Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo]]
    ///</summary>
    [Guid("D780193C-03D5-4D58-8929-4E0A6BC13C10")]
    public interface IList_IIsmPropertyInfo_
    {
        /// <summary>
        /// Property info items are read and replaced by position through this indexer, with Index
        /// running from 0 to Count minus 1 for the positions a client walks.
        /// </summary>
        IIsmPropertyInfo this[int Index] {get; set;}
        
        int Count {get;}
        
        bool IsReadOnly {get;}
        
        int IndexOf(IIsmPropertyInfo Item);
        
        void Insert(int Index, IIsmPropertyInfo Item);
        
        void RemoveAt(int Index);
        
        /// <summary>
        /// Add appears after RemoveAt in declaration order, and that order fixes its vtable slot
        /// for early-bound clients.
        /// </summary>
        void Add(IIsmPropertyInfo Item);
        
        void Clear();
        
        bool Contains(IIsmPropertyInfo Item);
        
        bool Remove(IIsmPropertyInfo Item);
        
        /// <summary>
        /// Hidden from COM, this method returns a generic list that only managed code can use.
        /// </summary>
        [ComVisible(false)]
        System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo> GetInterface();
    }

    /// <summary>
    ///A Com Interface for System.Collections.Generic.IList`1[[Bentley.Structural.Ism.Api_5_0.IIsmProxy]]
    ///</summary>
    [Guid("78A9BB7B-5E59-4F52-B6AF-C3A415797AC3")]
    public interface IList_IIsmProxy_
    {
        /// <summary>
        /// The indexer's getter and setter use the same Int32 Index, so the same position can be
        /// read and then replaced.
        /// </summary>
        IIsmProxy this[int Index] {get; set;}
        
        int Count {get;}
        
        bool IsReadOnly {get;}
        
        int IndexOf(IIsmProxy Item);
        
        /// <summary>
        /// Insert puts the position first, as the other interfaces in this file do, so generic
        /// calling code can stay the same across element types.
        /// </summary>
        void Insert(int Index, IIsmProxy Item);
        
        void RemoveAt(int Index);
        
        void Add(IIsmProxy Item);
        
        void Clear();
        
        bool Contains(IIsmProxy Item);
        
        bool Remove(IIsmProxy Item);
        
        /// <summary>
        /// GetInterface returns the generic Bentley proxy list for managed callers and is left out
        /// of the COM contract by ComVisible(false).
        /// </summary>
        [ComVisible(false)]
        System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmProxy> GetInterface();
    }

    /// <summary>
    ///A Com Interface for System.Collections.Generic.IList`1[[Bentley.Structural.Ism.Api_5_0.IIsmRadialGridLine]]
    ///</summary>
    [Guid("17F90AE5-8CA1-4627-9EF8-D3D80573E8B2")]
    public interface IList_IIsmRadialGridLine_
    {
        /// <summary>
        /// This is the last interface in the file, and its member order matches the rest, so the
        /// same COM client loop over Count and the indexer works here too.
        /// </summary>
        IIsmRadialGridLine this[int Index] {get; set;}
        
        int Count {get;}
        
        bool IsReadOnly {get;}
        
        int IndexOf(IIsmRadialGridLine Item);
        
        void Insert(int Index, IIsmRadialGridLine Item);
        
        void RemoveAt(int Index);
        
        /// <summary>
        /// Add has no return value here either; a caller that needs the new grid line's position
        /// must look it up afterwards with IndexOf.
        /// </summary>
        void Add(IIsmRadialGridLine Item);
        
        void Clear();
        
        bool Contains(IIsmRadialGridLine Item);
        
        bool Remove(IIsmRadialGridLine Item);
        
        /// <summary>
        /// Like every GetInterface in this file, this one is hidden from COM, and managed code
        /// calls it to get the generic Bentley radial grid line list.
        /// </summary>
        [ComVisible(false)]
        System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmRadialGridLine> GetInterface();
    }
}
#pragma warning restore 1591
