/*
 * Implements a surface-member material that pairs an optional steel deck reference with an
 * optional concrete reference, both registered by the static constructor as forward references.
 * Standards checking flags each one that is missing. Assigning the deck to a substructure also
 * assigns both referenced materials. CopyShadowId searches the shadow model for a composite deck
 * whose concrete and steel deck have the same Ids as this one's, and adopts that deck's Id. The
 * explicit interface blocks map every API version onto the same members and convert types with the
 * SC casts.
 */
namespace Bentley.Structural.Ism.ApiImp
{
    using System;
    using System.Collections.Generic;
    using Api_3_0 = Bentley.Structural.Ism.Api_3_0;
    using Api_4_0 = Bentley.Structural.Ism.Api_4_0;
    using Api_5_0 = Bentley.Structural.Ism.Api_5_0;
    using Bentley.ECObjects.Schema;
    using Bentley.ECObjects.Instance;
    using Bentley.Structural.PropertyCatalog.Client;

    /// <summary>
    /// Ism Deck composite. Describes the use of steel deck with concrete
    /// </summary>
    public class IsmCompositeDeck : IsmMaterial, Api_5_0.IIsmCompositeDeck, Api_4_0.IIsmCompositeDeck, Api_3_0.IIsmCompositeDeck, IsmSurfaceMemberMaterial, Api_3_0.IIsmSurfaceMemberMaterial, Api_4_0.IIsmSurfaceMemberMaterial, Api_5_0.IIsmSurfaceMemberMaterial
    {
        /// <summary>
        /// Schema shared by every instance. The static constructor fills it once and
        /// PropertyHolderInfo returns it.
        /// </summary>
        protected static IsmPropertyHolderInfo s_propertyHolderInfo;

        static IsmCompositeDeck()
        {
            s_propertyHolderInfo = new IsmPropertyHolderInfo(Api_5_0.IsmObjectType.CompositeDeck, "IsmCompositeDeck");

            InitializePropertyHolderInfo(s_propertyHolderInfo);
        }

        public static void InitializeClass() { }

        /// <summary>
        /// The base material properties are registered first. SteelDeck and Concrete are editable
        /// references valid from V2 to V5 and are marked optional in the schema, so only
        /// StandardsCheck requires them.
        /// </summary>
        protected static void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
        {
            IsmMaterial.InitializePropertyHolderInfo(info);

            info.AddForwardReferenceProperty("SteelDeck", Api.V2, Api.V5, typeof(IsmSteelDeck), PropertyEditability.Editable, ReferenceRequirement.Optional);
            info.AddForwardReferenceProperty("Concrete", Api.V2, Api.V5, typeof(IsmConcrete), PropertyEditability.Editable, ReferenceRequirement.Optional);
        }

        public IsmCompositeDeck(IECInstance ecInstance, IsmModel ismModel)
            : base(ecInstance, ismModel)
        {
        }

        protected override IsmPropertyHolderInfo PropertyHolderInfo()
        {
            return s_propertyHolderInfo;
        }

        #region StandardsCheck Support

        /// <summary>
        /// The two checks run independently, so a deck missing both references gets two results.
        /// </summary>
        public override void StandardsCheck(IsmStandardsCheckResults checkResults)
        {
            base.StandardsCheck(checkResults);

            checkResults.CheckNonNull("SteelDeck.Required", this, this.SteelDeck, "SteelDeck must be set.");
            checkResults.CheckNonNull("Concrete.Required", this, this.Concrete, "Concrete must be set.");
        }
        #endregion StandardsCheck Support

        /// <summary>
        /// The base assignment runs first. Then the concrete and the steel deck, in that order, go
        /// through the two-argument overload.
        /// </summary>
        public override void AssignToSubStructure(IsmSubStructure ismSubStructure)
        {
            base.AssignToSubStructure(ismSubStructure);

            AssignToSubStructure(ismSubStructure, Concrete);
            AssignToSubStructure(ismSubStructure, SteelDeck);
        }

        #region IIsmMaterial Members
        /// <summary>
        /// Of the three material kind flags, only IsSurfaceMemberMaterial is true, which matches
        /// the surface-member material interfaces this class implements.
        /// </summary>
        public override Boolean IsCurveMemberMaterial
        {
            get { return false; }
        }

        public override Boolean IsFeatureMaterial
        {
            get { return false; }
        }

        public override Boolean IsSurfaceMemberMaterial
        {
            get { return true; }
        }

        public Boolean IsSolidMaterial
        {
            get { return false; }
        }

        /// <inheritdoc />
        public new IsmMaterial RealMaterial
        {
            // This member hides the base RealMaterial with new and returns this deck itself.
            get { return this; }
        }
        #endregion IIsmMaterial Members

        #region IIsmSurfaceMemberMaterial Members

        /// <summary>
        /// Always false, and every versioned IncludesThickness below returns this value.
        /// </summary>
        public Boolean IncludesThickness
        {
            get { return false; }
        }
        #endregion IIsmSurfaceMemberMaterial Members
        #region IIsmCompositeDeck Members
        /// <summary>
        /// Gets or sets the concrete of this composite deck. Null if not set.
        /// </summary>
        public IsmConcrete Concrete
        {
            // The cast throws if the stored reference is not an IsmConcrete; null passes through.
            get { return (IsmConcrete)GetProperty("Concrete"); }
            set { SetProperty("Concrete", value); }

        }

        /// <summary>
        /// Copies this object's Shadow ID.
        /// </summary>
        /// <returns>true, if successful.</returns>
        public bool CopyShadowId()
        {
            // A match needs both references to be set here and on the shadow deck, with Ids equal
            // by ordinal string comparison. It returns false if there is no shadow model, if
            // either reference is null, if no deck matches, or if the matching Id is already taken
            // in this model.
            IsmModel shadowModel = this.ShadowModel();
            if (shadowModel != null)
            {
                IsmConcrete concrete = this.Concrete;
                if (concrete != null)
                {
                    string concreteId = concrete.Id;
                    IsmSteelDeck steelDeck = this.SteelDeck;
                    if (steelDeck != null)
                    {
                        string steelDeckId = steelDeck.Id;
                        List<IsmCompositeDeck> compositeDecks = shadowModel.GetCompositeDecks();
                        // The first shadow deck that matches both Ids decides the result. Later
                        // decks are never examined, even when that first match is refused because
                        // its Id is taken.
                        foreach (IsmCompositeDeck compositeDeck in compositeDecks)
                        {
                            IsmConcrete shadowConcrete = compositeDeck.Concrete;
                            if (shadowConcrete != null && shadowConcrete.Id == concreteId)
                            {
                                IsmSteelDeck shadowSteelDeck = compositeDeck.SteelDeck;
                                if (shadowSteelDeck != null && shadowSteelDeck.Id == steelDeckId)
                                {
                                    string shadowCompositeDeckId = compositeDeck.Id;
                                    // An Id that some object in this model already holds is
                                    // refused, so two objects never end up with the same Id.
                                    if (this.Model.FindObject(shadowCompositeDeckId) != null) return false;
                                    this.Model.ChangeObjectIds(this, this.Id, shadowCompositeDeckId);
                                    return true;
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// A steel deck used in the composite deck
        /// </summary>
        public IsmSteelDeck SteelDeck
        {
            get { return (IsmSteelDeck)GetProperty("SteelDeck"); }
            set { SetProperty("SteelDeck", value); }
        }

        #endregion

        #region IIsmCompositeDeck Members

        /// <summary>
        /// Setters convert the versioned interface to the implementation type with SC.Cast before
        /// storing it. Getters return the implementation directly.
        /// </summary>
        Api_3_0.IIsmConcrete Api_3_0.IIsmCompositeDeck.Concrete
        {
            get { return this.Concrete; }
            set { this.Concrete = SC.Cast(value); }
        }

        bool Api_3_0.IIsmCompositeDeck.CopyShadowId()
        {
            return this.CopyShadowId();
        }

        Api_3_0.IIsmSteelDeck Api_3_0.IIsmCompositeDeck.SteelDeck
        {
            get { return this.SteelDeck; }
            set { this.SteelDeck = SC.Cast(value); }
        }
        #endregion

        #region IIsmSurfaceMemberMaterial Members

        /// <summary>
        /// These lists are the inherited UsedBy collections converted with SC.Cast3. The 4.0 and
        /// 5.0 blocks do the same with Cast4 and Cast5.
        /// </summary>
        System.Collections.Generic.IList<Api_3_0.IIsmSurfaceMemberModifier> Api_3_0.IIsmSurfaceMemberMaterial.UsedBySurfaceMemberModifiers
        {
            get { return SC.Cast3(UsedBySurfaceMemberModifiers); }
        }

        System.Collections.Generic.IList<Api_3_0.IIsmSurfaceMember> Api_3_0.IIsmSurfaceMemberMaterial.UsedBySurfaceMembers
        {
            get { return SC.Cast3(UsedBySurfaceMembers); }
        }

        bool Api_3_0.IIsmSurfaceMemberMaterial.IncludesThickness
        {
            get { return this.IncludesThickness; }
        }

        #endregion

        #region IIsmCompositeDeck Members

        /// <summary>
        /// Forwards to the same Concrete, CopyShadowId and SteelDeck members as the 3.0 block.
        /// </summary>
        Api_4_0.IIsmConcrete Api_4_0.IIsmCompositeDeck.Concrete
        {
            get { return this.Concrete; }
            set { this.Concrete = SC.Cast(value); }
        }

        bool Api_4_0.IIsmCompositeDeck.CopyShadowId()
        {
            return this.CopyShadowId();
        }

        Api_4_0.IIsmSteelDeck Api_4_0.IIsmCompositeDeck.SteelDeck
        {
            get { return this.SteelDeck; }
            set { this.SteelDeck = SC.Cast(value); }
        }
        #endregion

        #region IIsmSurfaceMemberMaterial Members

        System.Collections.Generic.IList<Api_4_0.IIsmSurfaceMemberModifier> Api_4_0.IIsmSurfaceMemberMaterial.UsedBySurfaceMemberModifiers
        {
            get { return SC.Cast4(UsedBySurfaceMemberModifiers); }
        }

        System.Collections.Generic.IList<Api_4_0.IIsmSurfaceMember> Api_4_0.IIsmSurfaceMemberMaterial.UsedBySurfaceMembers
        {
            get { return SC.Cast4(UsedBySurfaceMembers); }
        }

        bool Api_4_0.IIsmSurfaceMemberMaterial.IncludesThickness
        {
            get { return this.IncludesThickness; }
        }

        #endregion

        #region IIsmCompositeDeck Members

        /// <summary>
        /// Forwards to the same Concrete, CopyShadowId and SteelDeck members as the 3.0 and 4.0
        /// blocks.
        /// </summary>
        Api_5_0.IIsmConcrete Api_5_0.IIsmCompositeDeck.Concrete
        {
            get { return this.Concrete; }
            set { this.Concrete = SC.Cast(value); }
        }

        bool Api_5_0.IIsmCompositeDeck.CopyShadowId()
        {
            return this.CopyShadowId();
        }

        Api_5_0.IIsmSteelDeck Api_5_0.IIsmCompositeDeck.SteelDeck
        {
            get { return this.SteelDeck; }
            set { this.SteelDeck = SC.Cast(value); }
        }

        #endregion

        #region IIsmSurfaceMemberMaterial Members

        System.Collections.Generic.IList<Api_5_0.IIsmSurfaceMemberModifier> Api_5_0.IIsmSurfaceMemberMaterial.UsedBySurfaceMemberModifiers
        {
            get { return SC.Cast5(UsedBySurfaceMemberModifiers); }
        }

        System.Collections.Generic.IList<Api_5_0.IIsmSurfaceMember> Api_5_0.IIsmSurfaceMemberMaterial.UsedBySurfaceMembers
        {
            get { return SC.Cast5(UsedBySurfaceMembers); }
        }

        bool Api_5_0.IIsmSurfaceMemberMaterial.IncludesThickness
        {
            get { return this.IncludesThickness; }
        }

        #endregion
    }
}
