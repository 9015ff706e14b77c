using Bentley.ECObjects.Instance;
using Bentley.Structural.Ism;
using Bentley.Structural.Ism.Api_5_0;
using Bentley.Geometry;

namespace Bentley.Structural.Ism.ApiImp
{
	/// <summary>
	///	IsmReaction
	///	</summary>
	public abstract class IsmReaction : IsmSubObject, Structural.Ism.Api_3_0.IIsmReaction, Structural.Ism.Api_4_0.IIsmReaction, IIsmReaction
	{
		/// <summary>
		/// Initializes the property holder information for this class.
		/// </summary>
		/// <param name="info">The property holder information.</param>
		protected static new void InitializePropertyHolderInfo (IsmPropertyHolderInfo  info)
		{
			// The base sub-object properties are registered first, so this holder info carries the
			// inherited properties as well as the two references added below.
			IsmSubObject.InitializePropertyHolderInfo (info);

			// Forward References (One to One or One to Many)

			info.AddForwardReferenceProperty ("Reaction", "LoadCase"  , Api.V3, Api.V5, typeof (IsmLoadCase), PropertyEditability.Readable, ReferenceRequirement.Required);
			// LoadCase and Member are registered for API versions 3 through 5 as readable only.
			// This is why this class exposes getters for them but no setters.
			info.AddForwardReferenceProperty ("Reaction", "Member"    , Api.V3, Api.V5, typeof (IsmMember), PropertyEditability.Readable, ReferenceRequirement.Required);
		}

		/// <summary>
		/// Constructor for IsmReaction.
		/// </summary>
		/// <param name="ecInstance"></param>
		/// <param name="ismModel"></param>
		public IsmReaction (IECInstance ecInstance, IsmModel ismModel)
			: base (ecInstance, ismModel)
		{
		}
		/// <summary>
		/// Checks the object for standards violations.
		/// </summary>
		/// <param name="checkResults">Where to store any standards violations found.</param>
		public override void StandardsCheck (IsmStandardsCheckResults checkResults)
		{
			base.StandardsCheck (checkResults);
		}
    
			/// <summary>
  		/// True if the object has all its required 'one-to-one' relationships.
  		/// </summary>
  		public override bool HasRequiredRelationships 
			{
				get
				{
					// This is true only when both references resolve. It mirrors the Required flag
					// given to each reference in InitializePropertyHolderInfo.
					return this.LoadCase != null &&
							this.Member != null
						;
				}
			}

			/// <summary>
			/// Assigns the object to a SubStructure.
			/// </summary>
			public override void AssignToSubStructure (IsmSubStructure ismSubStructure)
			{
				base.AssignToSubStructure (ismSubStructure);
				// After the base assignment, the referenced load case is also assigned to the same
				// substructure.
				IsmObject.AssignToSubStructure (ismSubStructure, this.LoadCase);
			}
		/// <summary>
		/// LoadCase.
		/// </summary>
		public IsmLoadCase LoadCase { get { return (IsmLoadCase) GetProperty ("LoadCase"); } }

		/// <summary>
		/// Member.
		/// </summary>
		public IsmMember Member { get { return (IsmMember) GetProperty ("Member"); } }

    #region IIsmReaction members
	/// <summary>
	/// The API 3.0, 4.0 and 5.0 interfaces all return the same LoadCase and Member, so callers on
	/// any version see one shared state.
	/// </summary>
	Structural.Ism.Api_3_0.IIsmLoadCase Structural.Ism.Api_3_0.IIsmReaction.LoadCase { get { return this.LoadCase; } }
	Structural.Ism.Api_3_0.IIsmMember Structural.Ism.Api_3_0.IIsmReaction.Member { get { return this.Member; } }
	Structural.Ism.Api_4_0.IIsmLoadCase Structural.Ism.Api_4_0.IIsmReaction.LoadCase { get { return this.LoadCase; } }
	Structural.Ism.Api_4_0.IIsmMember Structural.Ism.Api_4_0.IIsmReaction.Member { get { return this.Member; } }
	Structural.Ism.Api_5_0.IIsmLoadCase Structural.Ism.Api_5_0.IIsmReaction.LoadCase { get { return this.LoadCase; } }
	Structural.Ism.Api_5_0.IIsmMember Structural.Ism.Api_5_0.IIsmReaction.Member { get { return this.Member; } }
	#endregion
 }
}
