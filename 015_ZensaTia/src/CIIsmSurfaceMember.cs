using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace ZensaTia
{
	/// <summary>
	/// Hidden from COM as a class; COM clients reach it only through the interfaces it implements.
	/// Every member forwards to the one wrapped model member, so this wrapper holds no model state
	/// of its own.
	/// </summary>
	[ComVisible(false)]
	public class CIIsmSurfaceMember : ITypeCast, IIsmSurfaceMember, IIsmSpanningMember, IIsmMember, IIsmObject, IIsmSurfaceMemberRegion, IIsmPropertyHolder
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="CIIsmSurfaceMember"/> class.
		/// </summary>
		/// <param name="IIsmSurfaceMember">The i ism surface member.</param>
		public CIIsmSurfaceMember(Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMember IIsmSurfaceMember)
		{
			// The argument is stored without a null check. A null member is only noticed later,
			// when a forwarding call dereferences it.
			mIIsmSurfaceMember = IIsmSurfaceMember;
			// The nullable-valued properties are wrapped once here and the same wrapper instance
			// is returned on every read. Each wrapper receives the underlying member, not a
			// snapshot of its values.
			mUse = new CIIsmSurfaceMember_Use(IIsmSurfaceMember);
			mSystemKind = new CIIsmSurfaceMember_SystemKind(IIsmSurfaceMember);
			mAutoArea = new CIIsmSurfaceMember_AutoArea(IIsmSurfaceMember);
			mAutoVolume = new CIIsmSurfaceMember_AutoVolume(IIsmSurfaceMember);
			mAutoWeight = new CIIsmSurfaceMember_AutoWeight(IIsmSurfaceMember);
			mLoadResistance = new CIIsmSurfaceMember_LoadResistance(IIsmSurfaceMember);
			mPlacementSurface = new CIIsmSurfaceMember_PlacementSurface(IIsmSurfaceMember);
			mBendingBehavior = new CIIsmSurfaceMember_BendingBehavior(IIsmSurfaceMember);
			mThickness = new CIIsmSurfaceMember_Thickness(IIsmSurfaceMember);
			mOffset = new CIIsmSurfaceMember_Offset(IIsmSurfaceMember);
		}

		#endregion

		#region Interface Methods

		/// <summary>
		/// Gets the Use.
		/// </summary>
		public INullableIsmSurfaceMemberUse Use
		{
			// Returns the wrapper built in the constructor, so repeated reads give the identical
			// object. Unlike the list properties, this is never null.
			get { return mUse; }
		}

		/// <summary>
		/// Gets the SystemKind.
		/// </summary>
		public INullableIsmSurfaceMemberSystemKind SystemKind
		{
			get { return mSystemKind; }
		}

		/// <summary>
		/// Adds the modifier.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <returns></returns>
		IIsmSurfaceMemberModifier IIsmSurfaceMember.AddModifier(string id)
		{
			// The underlying Add call decides the id and any duplicate handling. This wrapper only
			// converts the result.
			Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberModifier TempResult = mIIsmSurfaceMember.AddModifier(id);
			// A null result from the model passes to the COM client as null rather than as a
			// wrapper around null.
			if (TempResult == null)
			{
				return null;
			}
			return new CIIsmSurfaceMemberModifier(TempResult);
		}

		/// <summary>
		/// Gets the modifiers.
		/// </summary>
		IList_IIsmSurfaceMemberModifier_ IIsmSurfaceMember.Modifiers
		{
			get
			{
				// The underlying property is read twice: once for the null test and once to wrap
				// it. A null list stays null, and a non-null one gets a new wrapper on every read.
				if (mIIsmSurfaceMember.Modifiers != null)
				{
					return new CIList_IIsmSurfaceMemberModifier_(mIIsmSurfaceMember.Modifiers);
				}
				return null;
			}
		}

		/// <summary>
		/// Adds the opening.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <returns></returns>
		IIsmSurfaceMemberOpening IIsmSurfaceMember.AddOpening(string id)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberOpening TempResult = mIIsmSurfaceMember.AddOpening(id);
			if (TempResult == null)
			{
				return null;
			}
			return new CIIsmSurfaceMemberOpening(TempResult);
		}

		/// <summary>
		/// Gets the openings.
		/// </summary>
		IList_IIsmSurfaceMemberOpening_ IIsmSurfaceMember.Openings
		{
			get
			{
				if (mIIsmSurfaceMember.Openings != null)
				{
					return new CIList_IIsmSurfaceMemberOpening_(mIIsmSurfaceMember.Openings);
				}
				return null;
			}
		}

		/// <summary>
		/// Gets all regions.
		/// </summary>
		IList_IIsmSurfaceMemberRegion_ IIsmSurfaceMember.AllRegions
		{
			get
			{
				if (mIIsmSurfaceMember.AllRegions != null)
				{
					return new CIList_IIsmSurfaceMemberRegion_(mIIsmSurfaceMember.AllRegions);
				}
				return null;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this IIsmSurfaceMember has uniform material.
		/// </summary>
		public bool HasUniformMaterial
		{
			get { return mIIsmSurfaceMember.HasUniformMaterial; }
		}

		/// <summary>
		/// Gets the AutoArea.
		/// </summary>
		public WellaNor.INullableDouble AutoArea
		{
			get { return mAutoArea; }
		}

		/// <summary>
		/// Gets the AutoVolume.
		/// </summary>
		public WellaNor.INullableDouble AutoVolume
		{
			get { return mAutoVolume; }
		}

		/// <summary>
		/// Gets the AutoWeight.
		/// </summary>
		public WellaNor.INullableDouble AutoWeight
		{
			get { return mAutoWeight; }
		}

		/// <summary>
		/// Sets the uniform material.
		/// </summary>
		/// <param name="material">The material.</param>
		void IIsmSurfaceMember.SetUniformMaterial(IIsmSurfaceMemberMaterial material)
		{
			// The material must not be null, because GetInterface is called on it before the model
			// sees it.
			mIIsmSurfaceMember.SetUniformMaterial(material.GetInterface());
		}

		/// <summary>
		/// Sets the use based on boundary.
		/// </summary>
		/// <returns></returns>
		bool IIsmSurfaceMember.SetUseBasedOnBoundary()
		{
			return mIIsmSurfaceMember.SetUseBasedOnBoundary();
		}

		/// <summary>
		/// Determines whether [is corner node] [the specified node].
		/// </summary>
		/// <param name="node">The node.</param>
		/// <param name="tolerance">The tolerance.</param>
		/// <returns>
		/// 	<c>true</c> if [is corner node] [the specified node]; otherwise, <c>false</c>.
		/// </returns>
		WellaNor.INullableBool IIsmSurfaceMember.IsCornerNode(IIsmNode node, double tolerance)
		{
			// The node must not be null, because its GetInterface is called here. An undetermined
			// answer (no value) becomes null for the caller, not a wrapped empty nullable.
			System.Nullable<bool> TempResult = mIIsmSurfaceMember.IsCornerNode(node.GetInterface(), tolerance);
			if (!TempResult.HasValue)
			{
				return null;
			}
			return new WellaNor.CINullableBool(TempResult);
		}

		/// <summary>
		/// Determines whether [is edge node] [the specified node].
		/// </summary>
		/// <param name="node">The node.</param>
		/// <param name="cornerTolerance">The corner tolerance.</param>
		/// <param name="edgeTolerance">The edge tolerance.</param>
		/// <returns>
		/// 	<c>true</c> if [is edge node] [the specified node]; otherwise, <c>false</c>.
		/// </returns>
		WellaNor.INullableBool IIsmSurfaceMember.IsEdgeNode(IIsmNode node, double cornerTolerance, double edgeTolerance)
		{
			// Same conversion as the corner check: no value becomes null. The two tolerances pass
			// through unchanged.
			System.Nullable<bool> TempResult = mIIsmSurfaceMember.IsEdgeNode(node.GetInterface(), cornerTolerance, edgeTolerance);
			if (!TempResult.HasValue)
			{
				return null;
			}
			return new WellaNor.CINullableBool(TempResult);
		}

		/// <summary>
		/// Determines whether [is interior node] [the specified node].
		/// </summary>
		/// <param name="node">The node.</param>
		/// <param name="cornerTolerance">The corner tolerance.</param>
		/// <param name="edgeTolerance">The edge tolerance.</param>
		/// <returns>
		/// 	<c>true</c> if [is interior node] [the specified node]; otherwise, <c>false</c>.
		/// </returns>
		WellaNor.INullableBool IIsmSurfaceMember.IsInteriorNode(IIsmNode node, double cornerTolerance, double edgeTolerance)
		{
			// Same conversion as the corner and edge checks: no value becomes null.
			System.Nullable<bool> TempResult = mIIsmSurfaceMember.IsInteriorNode(node.GetInterface(), cornerTolerance, edgeTolerance);
			if (!TempResult.HasValue)
			{
				return null;
			}
			return new WellaNor.CINullableBool(TempResult);
		}

		/// <summary>
		/// Finds corner nodes based on the boundary.
		/// </summary>
		/// <param name="tolerance">The tolerance.</param>
		/// <returns>The 'corner' node(s).</returns>
		IList_IIsmNode_ IIsmSurfaceMember.CornerNodes(double tolerance)
		{
			// There is no null test here, unlike the list properties. Whatever CornerNodes
			// returns, including null, is placed in a new list wrapper.
			return new CIList_IIsmNode_(mIIsmSurfaceMember.CornerNodes(tolerance));
		}

		/// <summary>
		/// Reorders the member boundary points (and, if present, opening boundary points) to osculate nodes of the same index (within a tolerance).
		/// </summary>
		/// <returns></returns>
		bool IIsmSurfaceMember.AlignNodes()
		{
			return mIIsmSurfaceMember.AlignNodes();
		}

		/// <summary>
		/// Calculates the area.
		/// </summary>
		/// <returns></returns>
		WellaNor.INullableDouble IIsmSurfaceMember.CalculateArea()
		{
			// No value from the model becomes null for COM. A computed value, zero included, is
			// wrapped.
			System.Nullable<double> TempResult = mIIsmSurfaceMember.CalculateArea();
			if (!TempResult.HasValue)
			{
				return null;
			}
			return new WellaNor.CINullableDouble(TempResult);
		}

		/// <summary>
		/// Calculates the volume.
		/// </summary>
		/// <returns></returns>
		WellaNor.INullableDouble IIsmSurfaceMember.CalculateVolume()
		{
			// No value from the model becomes null for COM. A computed value, zero included, is
			// wrapped.
			System.Nullable<double> TempResult = mIIsmSurfaceMember.CalculateVolume();
			if (!TempResult.HasValue)
			{
				return null;
			}
			return new WellaNor.CINullableDouble(TempResult);
		}

		/// <summary>
		/// Calculates the weight.
		/// </summary>
		/// <returns></returns>
		WellaNor.INullableDouble IIsmSurfaceMember.CalculateWeight()
		{
			// No value from the model becomes null for COM. A computed value, zero included, is
			// wrapped.
			System.Nullable<double> TempResult = mIIsmSurfaceMember.CalculateWeight();
			if (!TempResult.HasValue)
			{
				return null;
			}
			return new WellaNor.CINullableDouble(TempResult);
		}

		/// <summary>
		/// Copies SystemKind from shadow, if shadow is compatible
		/// </summary>
		/// <returns></returns>
		bool IIsmSurfaceMember.CopyCompatibleShadowSystemKind()
		{
			return mIIsmSurfaceMember.CopyCompatibleShadowSystemKind();
		}

		/// <summary>
		/// Sets the placement surface and adjust all.
		/// </summary>
		/// <param name="placementSurface">The placement surface.</param>
		/// <returns></returns>
		bool IIsmSurfaceMember.SetPlacementSurfaceAndAdjustAll(IsmPlacementSurface placementSurface)
		{
			// The placement surface enum passes straight through. The model's boolean result is
			// returned unchanged.
			return mIIsmSurfaceMember.SetPlacementSurfaceAndAdjustAll(placementSurface);
		}

		/// <summary>
		/// Copies the shadow placement surface and adjust all.
		/// </summary>
		/// <returns></returns>
		bool IIsmSurfaceMember.CopyShadowPlacementSurfaceAndAdjustAll()
		{
			return mIIsmSurfaceMember.CopyShadowPlacementSurfaceAndAdjustAll();
		}

		/// <summary>
		/// Copies the shadow boundary orientation and adjust all.
		/// </summary>
		/// <returns></returns>
		bool IIsmSurfaceMember.CopyShadowBoundaryOrientationAndAdjustAll()
		{
			return mIIsmSurfaceMember.CopyShadowBoundaryOrientationAndAdjustAll();
		}

		/// <summary>
		/// Provides an object with the same Id as the shadow member, based on a boundary match.
		/// </summary>
		/// <param name="tolerance">The tolerance.</param>
		/// <returns></returns>
		bool IIsmSurfaceMember.CopyShadowId(double tolerance)
		{
			return mIIsmSurfaceMember.CopyShadowId(tolerance);
		}

		/// <summary>
		/// Reverses the orientation.
		/// </summary>
		void IIsmSurfaceMember.ReverseOrientation()
		{
			mIIsmSurfaceMember.ReverseOrientation();
		}

		/// <summary>
		/// Puts in standard form.
		/// </summary>
		void IIsmSurfaceMember.PutInStandardForm()
		{
			mIIsmSurfaceMember.PutInStandardForm();
		}

		/// <summary>
		/// Gets the is base surface planar.
		/// </summary>
		/// <returns></returns>
		bool IIsmSurfaceMember.IsBaseSurfacePlanar()
		{
			return mIIsmSurfaceMember.IsBaseSurfacePlanar();
		}

		/// <summary>
		/// Gets the LoadResistance.
		/// </summary>
		public INullableIsmLoadResistance LoadResistance
		{
			get { return mLoadResistance; }
		}

		/// <summary>
		/// Adds an IIsmAreaSurfaceRebar.
		/// </summary>
		/// <param name="id">If not specified, the id will be set automatically to Id_[hexID]</param>
		/// <returns></returns>
		IIsmAreaSurfaceRebar IIsmSpanningMember.AddAreaSurfaceRebar(string id)
		{
			// The spanning-member operations exist on the base interface, so the wrapped member is
			// cast to it. The cast relies on every surface member also implementing
			// IIsmSpanningMember.
			Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar TempResult = ((Bentley.Structural.Ism.Api_5_0.IIsmSpanningMember)mIIsmSurfaceMember).AddAreaSurfaceRebar(id);
			// A null rebar from the model is returned as null. Any other result is wrapped in the
			// matching COM rebar type.
			if (TempResult == null)
			{
				return null;
			}
			return new CIIsmAreaSurfaceRebar(TempResult);
		}

		/// <summary>
		/// Adds an IIsmConcentratedSurfaceRebar.
		/// </summary>
		/// <param name="id">If not specified, the id will be set automatically to Id_[hexID]</param>
		/// <returns></returns>
		IIsmConcentratedSurfaceRebar IIsmSpanningMember.AddConcentratedSurfaceRebar(string id)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar TempResult = ((Bentley.Structural.Ism.Api_5_0.IIsmSpanningMember)mIIsmSurfaceMember).AddConcentratedSurfaceRebar(id);
			if (TempResult == null)
			{
				return null;
			}
			return new CIIsmConcentratedSurfaceRebar(TempResult);
		}

		/// <summary>
		/// Adds an IIsmSpiralTieRebar.
		/// </summary>
		/// <param name="id">If not specified, the id will be set automatically to Id_[hexID]</param>
		/// <returns></returns>
		IIsmSpiralTieRebar IIsmSpanningMember.AddSpiralTieRebar(string id)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmSpiralTieRebar TempResult = ((Bentley.Structural.Ism.Api_5_0.IIsmSpanningMember)mIIsmSurfaceMember).AddSpiralTieRebar(id);
			if (TempResult == null)
			{
				return null;
			}
			return new CIIsmSpiralTieRebar(TempResult);
		}

		/// <summary>
		/// Adds an IIsmCircleTieRebar.
		/// </summary>
		/// <param name="id">If not specified, the id will be set automatically to Id_[hexID]</param>
		/// <returns></returns>
		IIsmCircleTieRebar IIsmSpanningMember.AddCircleTieRebar(string id)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar TempResult = ((Bentley.Structural.Ism.Api_5_0.IIsmSpanningMember)mIIsmSurfaceMember).AddCircleTieRebar(id);
			if (TempResult == null)
			{
				return null;
			}
			return new CIIsmCircleTieRebar(TempResult);
		}

		/// <summary>
		/// Adds an IIsmRectangleTieRebar.
		/// </summary>
		/// <param name="id">If not specified, the id will be set automatically to Id_[hexID]</param>
		/// <returns></returns>
		IIsmRectangleTieRebar IIsmSpanningMember.AddRectangleTieRebar(string id)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmRectangleTieRebar TempResult = ((Bentley.Structural.Ism.Api_5_0.IIsmSpanningMember)mIIsmSurfaceMember).AddRectangleTieRebar(id);
			if (TempResult == null)
			{
				return null;
			}
			return new CIIsmRectangleTieRebar(TempResult);
		}

		/// <summary>
		/// Adds an IIsmLappedTopRectangleTieRebar.
		/// </summary>
		/// <param name="id">If not specified, the id will be set automatically to Id_[hexID]</param>
		/// <returns></returns>
		IIsmLappedTopRectangleTieRebar IIsmSpanningMember.AddLappedTopRectangleTieRebar(string id)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmLappedTopRectangleTieRebar TempResult = ((Bentley.Structural.Ism.Api_5_0.IIsmSpanningMember)mIIsmSurfaceMember).AddLappedTopRectangleTieRebar(id);
			if (TempResult == null)
			{
				return null;
			}
			return new CIIsmLappedTopRectangleTieRebar(TempResult);
		}

		/// <summary>
		/// Adds an IIsmDiamondTieRebar.
		/// </summary>
		/// <param name="id">If not specified, the id will be set automatically to Id_[hexID]</param>
		/// <returns></returns>
		IIsmDiamondTieRebar IIsmSpanningMember.AddDiamondTieRebar(string id)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmDiamondTieRebar TempResult = ((Bentley.Structural.Ism.Api_5_0.IIsmSpanningMember)mIIsmSurfaceMember).AddDiamondTieRebar(id);
			if (TempResult == null)
			{
				return null;
			}
			return new CIIsmDiamondTieRebar(TempResult);
		}

		/// <summary>
		/// Adds an IIsmOpenUTieRebar.
		/// </summary>
		/// <param name="id">If not specified, the id will be set automatically to Id_[hexID]</param>
		/// <returns></returns>
		IIsmOpenUTieRebar IIsmSpanningMember.AddOpenUTieRebar(string id)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmOpenUTieRebar TempResult = ((Bentley.Structural.Ism.Api_5_0.IIsmSpanningMember)mIIsmSurfaceMember).AddOpenUTieRebar(id);
			if (TempResult == null)
			{
				return null;
			}
			return new CIIsmOpenUTieRebar(TempResult);
		}

		/// <summary>
		/// Adds an IIsmStraightPerpendicularRebar.
		/// </summary>
		/// <param name="id">If not specified, the id will be set automatically to Id_[hexID]</param>
		/// <returns></returns>
		IIsmStraightPerpendicularRebar IIsmSpanningMember.AddStraightPerpendicularRebar(string id)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmStraightPerpendicularRebar TempResult = ((Bentley.Structural.Ism.Api_5_0.IIsmSpanningMember)mIIsmSurfaceMember).AddStraightPerpendicularRebar(id);
			if (TempResult == null)
			{
				return null;
			}
			return new CIIsmStraightPerpendicularRebar(TempResult);
		}

		/// <summary>
		/// Adds an IIsmCustomPerpendicularRebar.
		/// </summary>
		/// <param name="id">If not specified, the id will be set automatically to Id_[hexID]</param>
		/// <returns></returns>
		IIsmCustomPerpendicularRebar IIsmSpanningMember.AddCustomPerpendicularRebar(string id)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmCustomPerpendicularRebar TempResult = ((Bentley.Structural.Ism.Api_5_0.IIsmSpanningMember)mIIsmSurfaceMember).AddCustomPerpendicularRebar(id);
			if (TempResult == null)
			{
				return null;
			}
			return new CIIsmCustomPerpendicularRebar(TempResult);
		}

		/// <summary>
		/// Adds an IIsmCircleParallelRebar.
		/// </summary>
		/// <param name="id">If not specified, the id will be set automatically to Id_[hexID]</param>
		/// <returns></returns>
		IIsmCircleParallelRebar IIsmSpanningMember.AddCircleParallelRebar(string id)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmCircleParallelRebar TempResult = ((Bentley.Structural.Ism.Api_5_0.IIsmSpanningMember)mIIsmSurfaceMember).AddCircleParallelRebar(id);
			if (TempResult == null)
			{
				return null;
			}
			return new CIIsmCircleParallelRebar(TempResult);
		}

		/// <summary>
		/// Adds an IIsmGridParallelRebar.
		/// </summary>
		/// <param name="id">If not specified, the id will be set automatically to Id_[hexID]</param>
		/// <returns></returns>
		IIsmGridParallelRebar IIsmSpanningMember.AddGridParallelRebar(string id)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmGridParallelRebar TempResult = ((Bentley.Structural.Ism.Api_5_0.IIsmSpanningMember)mIIsmSurfaceMember).AddGridParallelRebar(id);
			if (TempResult == null)
			{
				return null;
			}
			return new CIIsmGridParallelRebar(TempResult);
		}

		/// <summary>
		/// Adds an IIsmLayerParallelRebar.
		/// </summary>
		/// <param name="id">If not specified, the id will be set automatically to Id_[hexID]</param>
		/// <returns></returns>
		IIsmLayerParallelRebar IIsmSpanningMember.AddLayerParallelRebar(string id)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmLayerParallelRebar TempResult = ((Bentley.Structural.Ism.Api_5_0.IIsmSpanningMember)mIIsmSurfaceMember).AddLayerParallelRebar(id);
			if (TempResult == null)
			{
				return null;
			}
			return new CIIsmLayerParallelRebar(TempResult);
		}

		/// <summary>
		/// Adds an IIsmRectangleParallelRebar.
		/// </summary>
		/// <param name="id">If not specified, the id will be set automatically to Id_[hexID]</param>
		/// <returns></returns>
		IIsmRectangleParallelRebar IIsmSpanningMember.AddRectangleParallelRebar(string id)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmRectangleParallelRebar TempResult = ((Bentley.Structural.Ism.Api_5_0.IIsmSpanningMember)mIIsmSurfaceMember).AddRectangleParallelRebar(id);
			if (TempResult == null)
			{
				return null;
			}
			return new CIIsmRectangleParallelRebar(TempResult);
		}

		/// <summary>
		/// Adds an IIsmCustomParallelRebar.
		/// </summary>
		/// <param name="id">If not specified, the id will be set automatically to Id_[hexID]</param>
		/// <returns></returns>
		IIsmCustomParallelRebar IIsmSpanningMember.AddCustomParallelRebar(string id)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmCustomParallelRebar TempResult = ((Bentley.Structural.Ism.Api_5_0.IIsmSpanningMember)mIIsmSurfaceMember).AddCustomParallelRebar(id);
			if (TempResult == null)
			{
				return null;
			}
			return new CIIsmCustomParallelRebar(TempResult);
		}

		/// <summary>
		/// Adds an IIsmSingleRebar.
		/// </summary>
		/// <param name="id">If not specified, the id will be set automatically to Id_[hexID]</param>
		/// <returns></returns>
		IIsmSingleRebar IIsmSpanningMember.AddSingleRebar(string id)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmSingleRebar TempResult = ((Bentley.Structural.Ism.Api_5_0.IIsmSpanningMember)mIIsmSurfaceMember).AddSingleRebar(id);
			if (TempResult == null)
			{
				return null;
			}
			return new CIIsmSingleRebar(TempResult);
		}

		/// <summary>
		/// Adds an IIsmFeatureAddition.
		/// </summary>
		/// <param name="id">If not specified, the id will be set automatically to Id_[hexID]</param>
		IIsmFeatureAddition IIsmSpanningMember.AddFeatureAddition(string id)
		{
			// A null result from the model is returned as null.
			Bentley.Structural.Ism.Api_5_0.IIsmFeatureAddition TempResult = ((Bentley.Structural.Ism.Api_5_0.IIsmSpanningMember)mIIsmSurfaceMember).AddFeatureAddition(id);
			if (TempResult == null)
			{
				return null;
			}
			return new CIIsmFeatureAddition(TempResult);
		}

		/// <summary>
		/// Adds an IIsmFeatureSubtraction.
		/// </summary>
		/// <param name="id">If not specified, the id will be set automatically to Id_[hexID]</param>
		IIsmFeatureSubtraction IIsmSpanningMember.AddFeatureSubtraction(string id)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmFeatureSubtraction TempResult = ((Bentley.Structural.Ism.Api_5_0.IIsmSpanningMember)mIIsmSurfaceMember).AddFeatureSubtraction(id);
			if (TempResult == null)
			{
				return null;
			}
			return new CIIsmFeatureSubtraction(TempResult);
		}

		/// <summary>
		/// Gets the RepresentedBySupports.
		/// </summary>
		IList_IIsmSupportMember_ IIsmSpanningMember.RepresentedBySupports
		{
			get
			{
				// The cast and property read happen twice, as in the other list getters. A null
				// list yields null.
				if (((Bentley.Structural.Ism.Api_5_0.IIsmSpanningMember)mIIsmSurfaceMember).RepresentedBySupports != null)
				{
					return new CIList_IIsmSupportMember_(((Bentley.Structural.Ism.Api_5_0.IIsmSpanningMember)mIIsmSurfaceMember).RepresentedBySupports);
				}
				return null;
			}
		}

		/// <summary>
		/// Gets the Loads.
		/// </summary>
		IList_IIsmMemberLoad_ IIsmSpanningMember.Loads
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_5_0.IIsmSpanningMember)mIIsmSurfaceMember).Loads != null)
				{
					return new CIList_IIsmMemberLoad_(((Bentley.Structural.Ism.Api_5_0.IIsmSpanningMember)mIIsmSurfaceMember).Loads);
				}
				return null;
			}
		}

		/// <summary>
		/// Gets the Rebars.
		/// </summary>
		IList_IIsmRebar_ IIsmSpanningMember.Rebars
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_5_0.IIsmSpanningMember)mIIsmSurfaceMember).Rebars != null)
				{
					return new CIList_IIsmRebar_(((Bentley.Structural.Ism.Api_5_0.IIsmSpanningMember)mIIsmSurfaceMember).Rebars);
				}
				return null;
			}
		}

		/// <summary>
		/// Gets the Features.
		/// </summary>
		IList_IIsmFeature_ IIsmSpanningMember.Features
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_5_0.IIsmSpanningMember)mIIsmSurfaceMember).Features != null)
				{
					return new CIList_IIsmFeature_(((Bentley.Structural.Ism.Api_5_0.IIsmSpanningMember)mIIsmSurfaceMember).Features);
				}
				return null;
			}
		}

		/// <summary>
		/// Gets the Nodes.
		/// </summary>
		IList_IIsmNode_ IIsmMember.Nodes
		{
			get
			{
				// Member-level lists come through the IIsmMember view of the same object.
				if (((Bentley.Structural.Ism.Api_5_0.IIsmMember)mIIsmSurfaceMember).Nodes != null)
				{
					return new CIList_IIsmNode_(((Bentley.Structural.Ism.Api_5_0.IIsmMember)mIIsmSurfaceMember).Nodes);
				}
				return null;
			}
		}

		/// <summary>
		/// Gets the NodeConnectedMembers.
		/// </summary>
		IList_IIsmMember_ IIsmMember.NodeConnectedMembers
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_5_0.IIsmMember)mIIsmSurfaceMember).NodeConnectedMembers != null)
				{
					return new CIList_IIsmMember_(((Bentley.Structural.Ism.Api_5_0.IIsmMember)mIIsmSurfaceMember).NodeConnectedMembers);
				}
				return null;
			}
		}

		/// <summary>
		/// Gets the Reactions.
		/// </summary>
		IList_IIsmReaction_ IIsmMember.Reactions
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_5_0.IIsmMember)mIIsmSurfaceMember).Reactions != null)
				{
					return new CIList_IIsmReaction_(((Bentley.Structural.Ism.Api_5_0.IIsmMember)mIIsmSurfaceMember).Reactions);
				}
				return null;
			}
		}

		/// <summary>
		/// Gets the 'special' case PointReactions.
		/// </summary>
		IList_IIsmPointReaction_ IIsmMember.PointReactions
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_5_0.IIsmMember)mIIsmSurfaceMember).PointReactions != null)
				{
					return new CIList_IIsmPointReaction_(((Bentley.Structural.Ism.Api_5_0.IIsmMember)mIIsmSurfaceMember).PointReactions);
				}
				return null;
			}
		}

		/// <summary>
		/// Determines whether [is node connected to] [the specified member].
		/// </summary>
		/// <param name="member">The member.</param>
		/// <returns>
		/// 	<c>true</c> if [is node connected to] [the specified member]; otherwise, <c>false</c>.
		/// </returns>
		bool IIsmMember.IsNodeConnectedTo(IIsmMember member)
		{
			// The member argument must not be null, because GetInterface is called on it.
			return ((Bentley.Structural.Ism.Api_5_0.IIsmMember)mIIsmSurfaceMember).IsNodeConnectedTo(member.GetInterface());
		}

		/// <summary>
		/// Determines whether [is story touched] [the specified story].
		/// </summary>
		/// <param name="story">The story.</param>
		/// <returns>
		/// 	<c>true</c> if [is story touched] [the specified story]; otherwise, <c>false</c>.
		/// </returns>
		bool IIsmMember.TouchesStory(IIsmStory story)
		{
			// The story argument must not be null, because GetInterface is called on it.
			return ((Bentley.Structural.Ism.Api_5_0.IIsmMember)mIIsmSurfaceMember).TouchesStory(story.GetInterface());
		}

		/// <summary>
		/// Determines whether [is story touched or on] [the specified story].
		/// </summary>
		/// <param name="story">The story.</param>
		/// <returns>
		/// 	<c>true</c> if [is story touched or on] [the specified story]; otherwise, <c>false</c>.
		/// </returns>
		bool IIsmMember.TouchesOrOnStory(IIsmStory story)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmMember)mIIsmSurfaceMember).TouchesOrOnStory(story.GetInterface());
		}

		/// <summary>
		/// Gets the stories touched.
		/// </summary>
		/// <returns></returns>
		IList_IIsmStory_ IIsmMember.StoriesTouched()
		{
			// No null test here, unlike the list properties. The returned collection is always
			// wrapped.
			return new CIList_IIsmStory_(((Bentley.Structural.Ism.Api_5_0.IIsmMember)mIIsmSurfaceMember).StoriesTouched());
		}

		/// <summary>
		/// Gets the stories touched or on.
		/// </summary>
		/// <returns></returns>
		IList_IIsmStory_ IIsmMember.StoriesTouchedOrOn()
		{
			return new CIList_IIsmStory_(((Bentley.Structural.Ism.Api_5_0.IIsmMember)mIIsmSurfaceMember).StoriesTouchedOrOn());
		}

		/// <summary>
		/// Determines whether [is spanning member].
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if [is spanning member]; otherwise, <c>false</c>.
		/// </returns>
		bool IIsmMember.IsSpanningMember()
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmMember)mIIsmSurfaceMember).IsSpanningMember();
		}

		/// <summary>
		/// Determines whether [is support member].
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if [is support member]; otherwise, <c>false</c>.
		/// </returns>
		bool IIsmMember.IsSupportMember()
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmMember)mIIsmSurfaceMember).IsSupportMember();
		}

		/// <summary>
		/// Gets the Story.
		/// </summary>
		IIsmStory IIsmMember.Story
		{
			get
			{
				// A missing story is returned as null. Otherwise a new story wrapper is created on
				// each read.
				if (((Bentley.Structural.Ism.Api_5_0.IIsmMember)mIIsmSurfaceMember).Story == null)
				{
					return null;
				}
				return new CIIsmStory(((Bentley.Structural.Ism.Api_5_0.IIsmMember)mIIsmSurfaceMember).Story);
			}

			// Assigning null throws here, because GetInterface is called on the value before it
			// reaches the model.
			set { ((Bentley.Structural.Ism.Api_5_0.IIsmMember)mIIsmSurfaceMember).Story = value.GetInterface(); }
		}

		/// <summary>
		/// Gets the id.
		/// </summary>
		public string Id
		{
			get { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMember).Id; }
		}

		/// <summary>
		/// Gets the short Id for this object
		/// </summary>
		public string ShortId
		{
			get { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMember).ShortId; }
		}

		/// <summary>
		/// If this IIsmObject is in an IIsmModel, this value returns True; otherwise this value is False.
		/// </summary>
		public bool IsValid
		{
			// This returns the model's own flag. Per the summary above, it is false once the
			// object is no longer in a model.
			get { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMember).IsValid; }
		}

		/// <summary>
		/// Gets the model.
		/// </summary>
		IIsmModel IIsmObject.Model
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMember).Model == null)
				{
					return null;
				}
				// A new model wrapper is created on each read, so two reads do not give the same
				// COM object.
				return new CIIsmModel(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMember).Model);
			}
		}

		/// <summary>
		/// Gets the type of the ism.
		/// </summary>
		IsmObjectType IIsmObject.IsmType
		{
			get { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMember).IsmType; }
		}

		/// <summary>
		/// Gets the name.
		/// </summary>
		public string Name
		{
			get { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMember).Name; }

			set { ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMember).Name = value; }
		}

		/// <summary>
		/// Returns True if this is the sub-object of another object, and there is a Shadow object in another model.
		/// </summary>
		public bool IsSubObject
		{
			get { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMember).IsSubObject; }
		}

		/// <summary>
		/// Refers to the equivalent object in another model.
		/// </summary>
		IIsmObject IIsmObject.ShadowObject
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMember).ShadowObject == null)
				{
					return null;
				}
				// The shadow is wrapped as a generic CIIsmObject, not as a surface-member wrapper.
				// Callers reach only the object-level interface through it.
				return new CIIsmObject(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMember).ShadowObject);
			}
		}

		/// <summary>
		/// Gets the AssignedToSubStructures.
		/// </summary>
		IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMember).AssignedToSubStructures != null)
				{
					return new CIList_IIsmSubStructure_(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMember).AssignedToSubStructures);
				}
				return null;
			}
		}

		/// <summary>
		/// This method returns a collection of the standard defined properties that are defined for the object.
		/// </summary>
		/// <returns></returns>
		WellaNor.IList_string_ IIsmPropertyHolder.DefinedProperties()
		{
			// No null test here; the result of DefinedProperties is always wrapped.
			return new WellaNor.CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmSurfaceMember).DefinedProperties());
		}

		/// <summary>
		/// This method returns a collection of the standard properties that can make up an object.
		/// </summary>
		/// <returns></returns>
		WellaNor.IList_string_ IIsmPropertyHolder.SupportedProperties()
		{
			return new WellaNor.CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmSurfaceMember).SupportedProperties());
		}

		/// <summary>
		/// Gets the Location.
		/// </summary>
		IIsmTrimmedSurface3D IIsmSurfaceMemberRegion.Location
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion)mIIsmSurfaceMember).Location == null)
				{
					return null;
				}
				return new CIIsmTrimmedSurface3D(((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion)mIIsmSurfaceMember).Location);
			}

			// Assigning null throws here, because GetInterface is called on the value.
			set { ((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion)mIIsmSurfaceMember).Location = value.GetInterface(); }
		}

		/// <summary>
		/// Gets the PlacementSurface.
		/// </summary>
		public INullableIsmPlacementSurface PlacementSurface
		{
			get { return mPlacementSurface; }
		}

		/// <summary>
		/// Sets the planar boundary.
		/// </summary>
		/// <param name="planarBoundary">The planar boundary.</param>
		void IIsmSurfaceMemberRegion.SetPlanarBoundary(IIsmCurve3D planarBoundary)
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion)mIIsmSurfaceMember).SetPlanarBoundary(planarBoundary.GetInterface());
		}

		/// <summary>
		/// Copies the shadow boundary point order and adjust all.
		/// </summary>
		/// <returns></returns>
		bool IIsmSurfaceMemberRegion.CopyShadowBoundaryPointOrderAndAdjustAll()
		{
			// Region operations use the IIsmSurfaceMemberRegion view of the same member. The
			// surface member is itself treated as a region.
			return ((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion)mIIsmSurfaceMember).CopyShadowBoundaryPointOrderAndAdjustAll();
		}

		/// <summary>
		/// Copies the BendingBehavior from the Shadow model if compatible...
		/// </summary>
		/// <returns></returns>
		bool IIsmSurfaceMemberRegion.CopyCompatibleShadowBendingBehavior()
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion)mIIsmSurfaceMember).CopyCompatibleShadowBendingBehavior();
		}

		/// <summary>
		/// Gets the RAxisOrientation.
		/// </summary>
		IIsmPoint3D IIsmSurfaceMemberRegion.RAxisOrientation
		{
			get
			{
				// A null orientation is returned as null. Otherwise a new point wrapper is created
				// on each read.
				if (((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion)mIIsmSurfaceMember).RAxisOrientation == null)
				{
					return null;
				}
				return new CIIsmPoint3D(((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion)mIIsmSurfaceMember).RAxisOrientation);
			}

			// Assigning null throws here, because GetInterface is called on the value.
			set { ((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion)mIIsmSurfaceMember).RAxisOrientation = value.GetInterface(); }
		}

		/// <summary>
		/// Gets the Material.
		/// </summary>
		IIsmSurfaceMemberMaterial IIsmSurfaceMemberRegion.Material
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion)mIIsmSurfaceMember).Material == null)
				{
					return null;
				}
				// A new material wrapper is created each time a material is present.
				return new CIIsmSurfaceMemberMaterial(((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion)mIIsmSurfaceMember).Material);
			}

			// Assigning null throws here, because GetInterface is called on the value.
			set { ((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion)mIIsmSurfaceMember).Material = value.GetInterface(); }
		}

		/// <summary>
		/// Gets the BendingBehavior.
		/// </summary>
		public INullableIsmSurfaceMemberBendingBehavior BendingBehavior
		{
			get { return mBendingBehavior; }
		}

		/// <summary>
		/// Gets the Thickness.
		/// </summary>
		public WellaNor.INullableDouble Thickness
		{
			get { return mThickness; }
		}

		/// <summary>
		/// Gets the Offset.
		/// </summary>
		public WellaNor.INullableDouble Offset
		{
			get { return mOffset; }
		}

		/// <summary>
		/// Gets a value indicating whether this IIsmSurfaceMemberRegion is planar.
		/// </summary>
		public bool IsPlanar
		{
			get { return ((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion)mIIsmSurfaceMember).IsPlanar; }
		}

		/// <summary>
		/// Gets a value indicating whether this IIsmSurfaceMemberRegion has solid material.
		/// </summary>
		public bool HasSolidMaterial
		{
			get { return ((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion)mIIsmSurfaceMember).HasSolidMaterial; }
		}

		/// <summary>
		/// Removes from model.
		/// </summary>
		void IIsmObject.RemoveFromModel()
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMember).RemoveFromModel();
		}

		/// <summary>
		/// This method returns a nice string good for error messages etc.. for reporting tag.
		/// </summary>
		/// <returns></returns>
		string IIsmObject.ErrorReportingTag(bool longTag)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMember).ErrorReportingTag(longTag);
		}

		/// <summary>
		/// This method copies the shadow property.
		/// </summary>
		/// <param name="propertyName">The property name.</param>
		/// <returns></returns>
		bool IIsmObject.CopyShadowProperty(string propertyName)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMember).CopyShadowProperty(propertyName);
		}

		/// <summary>
		/// This method copies all shadow properties.
		/// </summary>
		/// <returns></returns>
		bool IIsmObject.CopyAllShadowProperties()
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMember).CopyAllShadowProperties();
		}

		/// <summary>
		/// Determines whether [is command supported].
		/// </summary>
		/// <param name="command">The command.</param>
		/// <returns>
		/// 	<c>true</c> if [is command supported] [the specified command]; otherwise, <c>false</c>.
		/// </returns>
		bool IIsmObject.SupportsCommand(string command)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMember).SupportsCommand(command);
		}

		/// <summary>
		/// Commands the specified command.
		/// </summary>
		/// <param name="command">The command.</param>
		/// <param name="parameters">The parameters.</param>
		/// <returns></returns>
		object IIsmObject.Command(string command, WellaNor.Object_Array parameters)
		{
			// The parameters array must not be null, because it is unwrapped with GetInterface.
			// The command result is returned raw, without any wrapping.
			return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMember).Command(command, parameters.GetInterface());
		}

		/// <summary>
		/// Equivalents to.
		/// </summary>
		/// <param name="otherObject">The other object.</param>
		/// <returns></returns>
		bool IIsmObject.EquivalentTo(IIsmObject otherObject)
		{
			// The other object must not be null, because it is unwrapped before the comparison.
			return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMember).EquivalentTo(otherObject.GetInterface());
		}

		/// <summary>
		/// Differences from.
		/// </summary>
		/// <param name="otherObject">The other object.</param>
		/// <returns></returns>
		string IIsmObject.DifferencesFrom(IIsmObject otherObject)
		{
			// The other object must not be null, because it is unwrapped before the comparison.
			return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMember).DifferencesFrom(otherObject.GetInterface());
		}

		/// <summary>
		/// Standardses the check.
		/// </summary>
		/// <param name="skipChecks">The skip checks.</param>
		/// <returns></returns>
		IList_IIsmStandardsError_ IIsmObject.StandardsCheck(WellaNor.IEnumerable_string_ skipChecks)
		{
			// The skipChecks argument must not be null, because it is unwrapped. The error list is
			// always wrapped, without a null test.
			return new CIList_IIsmStandardsError_(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMember).StandardsCheck(skipChecks.GetInterface()));
		}

		/// <summary>
		/// Assigns to sub structure.
		/// </summary>
		/// <param name="subStructure">The sub structure.</param>
		void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMember).AssignToSubStructure(subStructure.GetInterface());
		}

		/// <summary>
		/// Removes from sub structure.
		/// </summary>
		/// <param name="subStructure">The sub structure.</param>
		void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMember).RemoveFromSubStructure(subStructure.GetInterface());
		}

		#endregion

		#region Property Methods

		/// <summary>
		/// Gets the property.
		/// </summary>
		/// <param name="propertyName">The property Name.</param>
		/// <returns></returns>
		object IIsmPropertyHolder.GetProperty(string propertyName)
		{
			// The property value is returned as the model gives it, without any wrapping for COM.
			return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmSurfaceMember).GetProperty(propertyName);
		}

		/// <summary>
		/// Gets the property.
		/// </summary>
		/// <param name="propertyName">The property Name.</param>
		/// <param name="defaultValue">The default value.</param>
		/// <returns></returns>
		object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
		{
			// The default value passes to the model unchanged, and that value decides the fallback
			// result.
			return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmSurfaceMember).GetPropertyOrDefault(propertyName, defaultValue);
		}

		/// <summary>
		/// Sets the property.
		/// </summary>
		/// <param name="propertyName">The property name.</param>
		/// <param name="value">The value.</param>
		void IIsmPropertyHolder.SetProperty(string propertyName, object value)
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmSurfaceMember).SetProperty(propertyName, value);
		}

		/// <summary>
		/// Determines whether [is property supported] [the specified standard property].
		/// </summary>
		/// <param name="propertyName">The standard property.</param>
		/// <returns>
		/// 	<c>true</c> if [is property supported] [the specified standard property]; otherwise, <c>false</c>.
		/// </returns>
		bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmSurfaceMember).IsPropertySupported(propertyName);
		}

		/// <summary>
		/// Determines whether [is property defined] [the specified property name].
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		/// <returns>
		/// 	<c>true</c> if [is property defined] [the specified property name]; otherwise, <c>false</c>.
		/// </returns>
		bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmSurfaceMember).IsPropertyDefined(propertyName);
		}

		/// <summary>
		/// Clears the property.
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		void IIsmPropertyHolder.ClearProperty(string propertyName)
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmSurfaceMember).ClearProperty(propertyName);
		}

		/// <summary>
		/// Gets the property info.
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		/// <returns></returns>
		IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
		{
			// Unknown property info returns as null. Otherwise the info is wrapped.
			Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo TempResult = ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmSurfaceMember).GetPropertyInfo(propertyName);
			if (TempResult == null)
			{
				return null;
			}
			return new CIIsmPropertyInfo(TempResult);
		}

		/// <summary>
		/// Gets the user value string.
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		/// <returns></returns>
		string IIsmPropertyHolder.GetUserValueString(string propertyName)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmSurfaceMember).GetUserValueString(propertyName);
		}

		/// <summary>
		/// Sets the user value string.
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		/// <param name="userValue">The user value.</param>
		void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmSurfaceMember).SetUserValueString(propertyName, userValue);
		}

		/// <summary>
		/// Gets the custom property.
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		/// <returns></returns>
		string IIsmPropertyHolder.GetCustomProperty(string propertyName)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmSurfaceMember).GetCustomProperty(propertyName);
		}

		/// <summary>
		/// Sets the custom property.
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		/// <param name="value">The value.</param>
		void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmSurfaceMember).SetCustomProperty(propertyName, value);
		}

		/// <summary>
		/// Clears the property.
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmSurfaceMember).ClearCustomProperty(propertyName);
		}

		/// <summary>
		/// Clears the all custom properties.
		/// </summary>
		void IIsmPropertyHolder.ClearAllCustomProperties()
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmSurfaceMember).ClearAllCustomProperties();
		}

		/// <summary>
		/// Defineds the custom properties.
		/// </summary>
		/// <returns></returns>
		WellaNor.IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
		{
			// No null test here; the custom property name list is always wrapped.
			return new WellaNor.CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmSurfaceMember).DefinedCustomProperties());
		}

		/// <summary>
		/// Clears the custom properties except.
		/// </summary>
		/// <param name="propertiesToKeep">The properties to keep.</param>
		void IIsmPropertyHolder.ClearCustomPropertiesExcept(WellaNor.IList_string_ propertiesToKeep)
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmSurfaceMember).ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
		}

		/// <summary>
		/// Gets the planar boundary.
		/// </summary>
		/// <returns></returns>
		IIsmCurve3D IIsmSurfaceMemberRegion.GetPlanarBoundary()
		{
			// A missing planar boundary is returned as null. Otherwise it is wrapped as a curve.
			Bentley.Structural.Ism.Api_5_0.IIsmCurve3D TempResult = ((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion)mIIsmSurfaceMember).GetPlanarBoundary();
			if (TempResult == null)
			{
				return null;
			}
			return new CIIsmCurve3D(TempResult);
		}
		#endregion

		#region Private variables

		/// <summary>
		/// The member
		/// </summary>
		private Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMember mIIsmSurfaceMember;
		/// <summary>
		/// These wrapper fields are set once in the constructor and never reassigned in this class.
		/// </summary>
		private CIIsmSurfaceMember_Use mUse;
		private CIIsmSurfaceMember_SystemKind mSystemKind;
		private CIIsmSurfaceMember_AutoArea mAutoArea;
		private CIIsmSurfaceMember_AutoVolume mAutoVolume;
		private CIIsmSurfaceMember_AutoWeight mAutoWeight;
		private CIIsmSurfaceMember_LoadResistance mLoadResistance;
		private CIIsmSurfaceMember_PlacementSurface mPlacementSurface;
		private CIIsmSurfaceMember_BendingBehavior mBendingBehavior;
		private CIIsmSurfaceMember_Thickness mThickness;
		private CIIsmSurfaceMember_Offset mOffset;

		#endregion

		#region Get and From array

		/// <summary>
		/// Gets the wrapped IIsmSurfaceMember.
		/// </summary>
		/// <returns></returns>
		[ComVisible(false)]
		public Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMember GetInterface()
		{
			// Returns the wrapped model object itself, letting other wrappers unwrap this one when
			// it is passed as an argument.
			return mIIsmSurfaceMember;
		}
		/// <summary>
		/// Each interface view below returns the same underlying object cast to that interface.
		/// None of them creates a copy.
		/// </summary>
		[ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmSpanningMember IIsmSpanningMember.GetInterface()
		{
			// The cast assumes the model surface member implements IIsmSpanningMember; if it does
			// not, an InvalidCastException is thrown.
			return (Bentley.Structural.Ism.Api_5_0.IIsmSpanningMember)mIIsmSurfaceMember;
		}
		[ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmMember IIsmMember.GetInterface()
		{
			// The cast assumes the model surface member implements IIsmMember.
			return (Bentley.Structural.Ism.Api_5_0.IIsmMember)mIIsmSurfaceMember;
		}
		[ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface()
		{
			// The cast assumes the model surface member implements IIsmObject.
			return (Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMember;
		}
		[ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
		{
			// The cast assumes the model surface member implements IIsmPropertyHolder.
			return (Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmSurfaceMember;
		}
		[ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion IIsmSurfaceMemberRegion.GetInterface()
		{
			// The cast assumes the model surface member implements IIsmSurfaceMemberRegion.
			return (Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion)mIIsmSurfaceMember;
		}
		/// <summary>
		/// Returns the same wrapped reference as GetInterface, typed as object.
		/// </summary>
		[ComVisible(false)]
		public object GetOriginalObject()
		{ return mIIsmSurfaceMember; }
		#endregion
	}
}
