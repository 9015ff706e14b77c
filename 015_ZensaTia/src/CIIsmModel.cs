using System;
using System.Collections;
using System.Collections.Generic;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
	// <summary>COM wrapper for IIsmModel.</summary>
	[System.Runtime.InteropServices.ComVisible (false)]
	public class CIIsmModel: ITypeCast, IIsmModel
	{
		/// <summary>
		/// The wrapped library model. Every member forwards to it, and this class keeps no state of
		/// its own.
		/// </summary>
		private Bentley.Structural.Ism.Api_5_0.IIsmModel mIIsmModel;

		// <summary>Type-safe and COM-safe constructor that creates a COM wrapper for the INET .NETAPI object which creates a COM wrapper.</summary>
		// <param name="IIsmModel">IIsmModel object to create a COM wrapper for.</param>
		public CIIsmModel(Bentley.Structural.Ism.Api_5_0.IIsmModel IIsmModel)
		{
			// The reference is stored as given, with no null check. Wrapping a null model would
			// fail only later, on the first forwarded call.
			mIIsmModel = IIsmModel;
		}

		/// <summary>The shadow model.</summary>
		IIsmModel IIsmModel.ShadowModel
		{
			get
			{
				// The library value is read twice, once here and again below. A null result stays
				// null, so COM clients see "nothing" instead of a wrapper around null.
				if (mIIsmModel.ShadowModel == null)
				{
					return null;
				}
				// A new wrapper is made on every read, so two reads give two different COM objects
				// for the same shadow model.
				return new CIIsmModel(mIIsmModel.ShadowModel); 
			}
			set
			{
				// The incoming value must be non-null. It is unwrapped with GetInterface before it
				// is handed to the library.
				mIIsmModel.ShadowModel = value.GetInterface();
			}
		}

		/// <summary>Allows you to make ViewObject affect the sub-structure that is currently active. At any given point of time, only one sub-structure can be active in the IsmModel.</summary>
		IIsmSubStructure IIsmModel.ActiveSubStructure
		{
			get
			{
				// A null here means no sub-structure is active. It is passed on as null rather
				// than wrapped.
				if (mIIsmModel.ActiveSubStructure == null)
				{
					return null;
				}
				// Each read makes a fresh wrapper, so callers should not compare wrappers by
				// reference to find out whether the active sub-structure changed.
				return new CIIsmSubStructure(mIIsmModel.ActiveSubStructure); 
			}
			set
			{
				// The value must be non-null because it is unwrapped with GetInterface. To clear
				// the active sub-structure, use some way other than assigning null through this
				// wrapper.
				mIIsmModel.ActiveSubStructure = value.GetInterface();
			}
		}

		/// <summary>Get the COM wrapped .NET object.</summary>
		/// <return>the IIsmModel object.</return>
		[System.Runtime.InteropServices.ComVisible (false)]
		public Bentley.Structural.Ism.Api_5_0.IIsmModel GetInterface ()
		{
			// This is the unwrapping hook that other wrappers use when they pass this model back
			// into the library. Here that happens in EquivalentTo and DifferencesFrom.
			return mIIsmModel;
		}

		/// <summary>Retrieves a list of all parallel-cord steel joists in the model.</summary>
		/// <return>a list of IIsmParallelChordSteelJoist objects.</return>
		IList_IIsmParallelChordSteelJoist_ IIsmModel.GetParallelChordSteelJoists ()
		{
			// The library list is wrapped, not copied, so the wrapper reflects whatever that list
			// holds.
			return new CIList_IIsmParallelChordSteelJoist_(mIIsmModel.GetParallelChordSteelJoists ());
		}

		/// <summary>Adds a new SJI Parallel-Chord Joist-Girder and returns the new object. Use this only for girder types, not joists from tables.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmSjiParallelChordJoistGirder object.</return>
		IIsmSjiParallelChordJoistGirder IIsmModel.AddSjiParallelChordJoistGirder (string id)
		{
			// The Add and Find methods below all follow the same pattern: a null result from the
			// library is returned as null and is never wrapped.
			var IIsmSjiParallelChordJoistGirder = mIIsmModel.AddSjiParallelChordJoistGirder (id);
			if (IIsmSjiParallelChordJoistGirder == null)
			{
				return null;
			}
			return new CIIsmSjiParallelChordJoistGirder(IIsmSjiParallelChordJoistGirder);
		}

		/// <summary>Finds a SJI Parallel-Chord Joist-Girder in the model of its ID.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmSjiParallelChordJoistGirder object.</return>
		IIsmSjiParallelChordJoistGirder IIsmModel.FindSjiParallelChordJoistGirder (string id)
		{
			var IIsmSjiParallelChordJoistGirder = mIIsmModel.FindSjiParallelChordJoistGirder (id);
			if (IIsmSjiParallelChordJoistGirder == null)
			{
				return null;
			}
			return new CIIsmSjiParallelChordJoistGirder(IIsmSjiParallelChordJoistGirder);
		}

		/// <summary>Retrieves a list of all SJI Parallel-Chord Joist-Girders in the model.</summary>
		/// <return>a list of IIsmSjiParallelChordJoistGirder objects.</return>
		IList_IIsmSjiParallelChordJoistGirder_ IIsmModel.GetSjiParallelChordJoistGirders ()
		{
			return new CIList_IIsmSjiParallelChordJoistGirder_(mIIsmModel.GetSjiParallelChordJoistGirders ());
		}

		/// <summary>Retrieves a list of possible organizations for table steel joist available given the IsmModel's version.</summary>
		/// <return>a IList<string>.</return>
		IList_string_ IIsmModel.AvailableTableSteelJoistOrganizations ()
		{
			return new CIList_string_(mIIsmModel.AvailableTableSteelJoistOrganizations ());
		}

		/// <summary>Retrieves a list of possible revisions for an organization.</summary>
		/// <param name="organization">the given standards organization.</param>
		/// <return>a IList<string>.</return>
		IList_string_ IIsmModel.AvailableTableSteelJoistRevisions (string organization)
		{
			return new CIList_string_(mIIsmModel.AvailableTableSteelJoistRevisions (organization));
		}

		/// <summary>Retrieves all possible joist names in a given revision and organization.</summary>
		/// <param name="organization">the given standards organization.</param>
		/// <param name="revision">the given revision.</param>
		/// <return>a IList<string>.</return>
		IList_string_ IIsmModel.AvailableTableSteelJoists (string organization, string revision)
		{
			return new CIList_string_(mIIsmModel.AvailableTableSteelJoists (organization, revision));
		}

		/// <summary>Determines whether the table steel joists key values are supported in the IsmModel, IsmModel to used as a filter.</summary>
		/// <param name="organization">the given standards organization.</param>
		/// <param name="revision">the given revision.</param>
		/// <param name="joistName">the given joist name.</param>
		/// <return>a bool.</return>
		bool IIsmModel.IsTableSteelJoistSupported (ref string organization, ref string revision, ref string joistName)
		{
			// The arguments are passed by reference, so any values the library writes back reach
			// the COM caller unchanged.
			return mIIsmModel.IsTableSteelJoistSupported (ref organization, ref revision, ref joistName);
		}

		/// <summary>Determines whether a table steel joist is supported in the IsmModel's Active Structure, if the IsmModel's Active Structure is null, then the model's version will be taken in consideration.</summary>
		/// <param name="organization">the given standards organization.</param>
		/// <param name="joistName">the given joist name.</param>
		/// <return>a bool.</return>
		bool IIsmModel.IsTableSteelJoistSupported (ref string organization, ref string joistName)
		{
			// This is the overload without a revision. Values written back into organization and
			// joistName flow through to the caller.
			return mIIsmModel.IsTableSteelJoistSupported (ref organization, ref joistName);
		}

		/// <summary>Adds a new table steel joist and returns the new object.</summary>
		/// <param name="organization">the given standards organization.</param>
		/// <param name="revision">the given revision.</param>
		/// <param name="joistName">the given joist name.</param>
		/// <param name="bearing">the bearing.</param>
		/// <return>a IIsmTableSteelJoist object.</return>
		IIsmTableSteelJoist IIsmModel.AddTableSteelJoist (string organization, string revision, string joistName, IsmSteelJoistBearing bearing)
		{
			var IIsmTableSteelJoist = mIIsmModel.AddTableSteelJoist (organization, revision, joistName, bearing);
			if (IIsmTableSteelJoist == null)
			{
				return null;
			}
			return new CIIsmTableSteelJoist(IIsmTableSteelJoist);
		}

		/// <summary>Adds a new table steel joist and returns the new object, considers the IsmModel's Active Structure when defining its organization and revision, if the IsmModel's Active Structure is null, the model's version will be taken in consideration.</summary>
		/// <param name="organization">the given standards organization.</param>
		/// <param name="joistName">the given joist name.</param>
		/// <param name="bearing">the bearing.</param>
		/// <return>a IIsmTableSteelJoist object.</return>
		IIsmTableSteelJoist IIsmModel.AddTableSteelJoist (string organization, string joistName, IsmSteelJoistBearing bearing)
		{
			// This overload leaves out the revision. It is forwarded as is, so the library chooses
			// how the revision is resolved.
			var IIsmTableSteelJoist = mIIsmModel.AddTableSteelJoist (organization, joistName, bearing);
			if (IIsmTableSteelJoist == null)
			{
				return null;
			}
			return new CIIsmTableSteelJoist(IIsmTableSteelJoist);
		}

		/// <summary>Determines if the shadow model supports the specified table steel joist.</summary>
		/// <param name="joistName">the given joist name.</param>
		/// <param name="bearing">the bearing.</param>
		/// <return>a bool.</return>
		bool IIsmModel.IsShadowTableSteelJoistSupported (string joistName, IsmSteelJoistBearing bearing)
		{
			return mIIsmModel.IsShadowTableSteelJoistSupported (joistName, bearing);
		}

		/// <summary>Adds a new table steel joist in the IsmModel's shadow model, do not return an object, used with property SteelDetailingEngineerUI.ShadowModel.</summary>
		/// <param name="joistName">the given joist name.</param>
		/// <param name="bearing">the bearing.</param>
		/// <return>a IIsmTableSteelJoist object.</return>
		IIsmTableSteelJoist IIsmModel.AddShadowTableSteelJoist (string joistName, IsmSteelJoistBearing bearing)
		{
			// The method name points at the shadow model, yet the result is still wrapped and
			// returned whenever the library gives one.
			var IIsmTableSteelJoist = mIIsmModel.AddShadowTableSteelJoist (joistName, bearing);
			if (IIsmTableSteelJoist == null)
			{
				return null;
			}
			return new CIIsmTableSteelJoist(IIsmTableSteelJoist);
		}

		/// <summary>Finds a table steel joist in the model by its ID.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmTableSteelJoist object.</return>
		IIsmTableSteelJoist IIsmModel.FindTableSteelJoist (string id)
		{
			var IIsmTableSteelJoist = mIIsmModel.FindTableSteelJoist (id);
			if (IIsmTableSteelJoist == null)
			{
				return null;
			}
			return new CIIsmTableSteelJoist(IIsmTableSteelJoist);
		}

		/// <summary>Retrieves a list of all table steel joists in the model.</summary>
		/// <return>a list of IIsmTableSteelJoist objects.</return>
		IList_IIsmTableSteelJoist_ IIsmModel.GetTableSteelJoists ()
		{
			return new CIList_IIsmTableSteelJoist_(mIIsmModel.GetTableSteelJoists ());
		}

		/// <summary>Finds an area surface rebar in the model by its ID.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmAreaSurfaceRebar object.</return>
		IIsmAreaSurfaceRebar IIsmModel.FindAreaSurfaceRebar (string id)
		{
			var IIsmAreaSurfaceRebar = mIIsmModel.FindAreaSurfaceRebar (id);
			if (IIsmAreaSurfaceRebar == null)
			{
				return null;
			}
			return new CIIsmAreaSurfaceRebar(IIsmAreaSurfaceRebar);
		}

		/// <summary>Retrieves a list of all area surface rebars in the model.</summary>
		/// <return>a list of IIsmAreaSurfaceRebar objects.</return>
		IList_IIsmAreaSurfaceRebar_ IIsmModel.GetAreaSurfaceRebars ()
		{
			return new CIList_IIsmAreaSurfaceRebar_(mIIsmModel.GetAreaSurfaceRebars ());
		}

		/// <summary>Finds a concentrated surface rebar in the model by its ID.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmConcentratedSurfaceRebar object.</return>
		IIsmConcentratedSurfaceRebar IIsmModel.FindConcentratedSurfaceRebar (string id)
		{
			var IIsmConcentratedSurfaceRebar = mIIsmModel.FindConcentratedSurfaceRebar (id);
			if (IIsmConcentratedSurfaceRebar == null)
			{
				return null;
			}
			return new CIIsmConcentratedSurfaceRebar(IIsmConcentratedSurfaceRebar);
		}

		/// <summary>Retrieves a list of all concentrated surface rebars in the model.</summary>
		/// <return>a list of IIsmConcentratedSurfaceRebar objects.</return>
		IList_IIsmConcentratedSurfaceRebar_ IIsmModel.GetConcentratedSurfaceRebars ()
		{
			return new CIList_IIsmConcentratedSurfaceRebar_(mIIsmModel.GetConcentratedSurfaceRebars ());
		}

		/// <summary>Finds a circle parallel rebar in the model by its ID.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmCircleParallelRebar object.</return>
		IIsmCircleParallelRebar IIsmModel.FindCircleParallelRebar (string id)
		{
			var IIsmCircleParallelRebar = mIIsmModel.FindCircleParallelRebar (id);
			if (IIsmCircleParallelRebar == null)
			{
				return null;
			}
			return new CIIsmCircleParallelRebar(IIsmCircleParallelRebar);
		}

		/// <summary>Retrieves a list of all circle parallel rebars in the model.</summary>
		/// <return>a list of IIsmCircleParallelRebar objects.</return>
		IList_IIsmCircleParallelRebar_ IIsmModel.GetCircleParallelRebars ()
		{
			return new CIList_IIsmCircleParallelRebar_(mIIsmModel.GetCircleParallelRebars ());
		}

		/// <summary>Finds a grid parallel rebar in the model by its ID.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmGridParallelRebar object.</return>
		IIsmGridParallelRebar IIsmModel.FindGridParallelRebar (string id)
		{
			var IIsmGridParallelRebar = mIIsmModel.FindGridParallelRebar (id);
			if (IIsmGridParallelRebar == null)
			{
				return null;
			}
			return new CIIsmGridParallelRebar(IIsmGridParallelRebar);
		}

		/// <summary>Retrieves a list of all grid parallel rebars in the model.</summary>
		/// <return>a list of IIsmGridParallelRebar objects.</return>
		IList_IIsmGridParallelRebar_ IIsmModel.GetGridParallelRebars ()
		{
			return new CIList_IIsmGridParallelRebar_(mIIsmModel.GetGridParallelRebars ());
		}

		/// <summary>Finds a layer parallel rebar in the model by its ID.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmLayerParallelRebar object.</return>
		IIsmLayerParallelRebar IIsmModel.FindLayerParallelRebar (string id)
		{
			var IIsmLayerParallelRebar = mIIsmModel.FindLayerParallelRebar (id);
			if (IIsmLayerParallelRebar == null)
			{
				return null;
			}
			return new CIIsmLayerParallelRebar(IIsmLayerParallelRebar);
		}

		/// <summary>Retrieves a list of all layer parallel rebars in the model.</summary>
		/// <return>a list of IIsmLayerParallelRebar objects.</return>
		IList_IIsmLayerParallelRebar_ IIsmModel.GetLayerParallelRebars ()
		{
			return new CIList_IIsmLayerParallelRebar_(mIIsmModel.GetLayerParallelRebars ());
		}

		/// <summary>Finds a rectangle parallel rebar in the model by its ID.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmRectangleParallelRebar object.</return>
		IIsmRectangleParallelRebar IIsmModel.FindRectangleParallelRebar (string id)
		{
			var IIsmRectangleParallelRebar = mIIsmModel.FindRectangleParallelRebar (id);
			if (IIsmRectangleParallelRebar == null)
			{
				return null;
			}
			return new CIIsmRectangleParallelRebar(IIsmRectangleParallelRebar);
		}

		/// <summary>Retrieves a list of all rectangle parallel rebars in the model.</summary>
		/// <return>a list of IIsmRectangleParallelRebar objects.</return>
		IList_IIsmRectangleParallelRebar_ IIsmModel.GetRectangleParallelRebars ()
		{
			return new CIList_IIsmRectangleParallelRebar_(mIIsmModel.GetRectangleParallelRebars ());
		}

		/// <summary>Finds a custom parallel rebar in the model by its ID.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmCustomParallelRebar object.</return>
		IIsmCustomParallelRebar IIsmModel.FindCustomParallelRebar (string id)
		{
			var IIsmCustomParallelRebar = mIIsmModel.FindCustomParallelRebar (id);
			if (IIsmCustomParallelRebar == null)
			{
				return null;
			}
			return new CIIsmCustomParallelRebar(IIsmCustomParallelRebar);
		}

		/// <summary>Retrieves a list of all custom parallel rebars in the model.</summary>
		/// <return>a list of IIsmCustomParallelRebar objects.</return>
		IList_IIsmCustomParallelRebar_ IIsmModel.GetCustomParallelRebars ()
		{
			return new CIList_IIsmCustomParallelRebar_(mIIsmModel.GetCustomParallelRebars ());
		}

		/// <summary>Finds a single rebar in the model by its ID.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmSingleRebar object.</return>
		IIsmSingleRebar IIsmModel.FindSingleRebar (string id)
		{
			var IIsmSingleRebar = mIIsmModel.FindSingleRebar (id);
			if (IIsmSingleRebar == null)
			{
				return null;
			}
			return new CIIsmSingleRebar(IIsmSingleRebar);
		}

		/// <summary>Retrieves a list of all single rebars in the model.</summary>
		/// <return>a list of IIsmSingleRebar objects.</return>
		IList_IIsmSingleRebar_ IIsmModel.GetSingleRebars ()
		{
			return new CIList_IIsmSingleRebar_(mIIsmModel.GetSingleRebars ());
		}

		/// <summary>Finds a spiral tie rebar in the model by its ID.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmSpiralTieRebar object.</return>
		IIsmSpiralTieRebar IIsmModel.FindSpiralTieRebar (string id)
		{
			var IIsmSpiralTieRebar = mIIsmModel.FindSpiralTieRebar (id);
			if (IIsmSpiralTieRebar == null)
			{
				return null;
			}
			return new CIIsmSpiralTieRebar(IIsmSpiralTieRebar);
		}

		/// <summary>Retrieves a list of all spiral tie rebars in the model.</summary>
		/// <return>a list of IIsmSpiralTieRebar objects.</return>
		IList_IIsmSpiralTieRebar_ IIsmModel.GetSpiralTieRebars ()
		{
			return new CIList_IIsmSpiralTieRebar_(mIIsmModel.GetSpiralTieRebars ());
		}

		/// <summary>Finds a circle tie rebar in the model by its ID.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmCircleTieRebar object.</return>
		IIsmCircleTieRebar IIsmModel.FindCircleTieRebar (string id)
		{
			var IIsmCircleTieRebar = mIIsmModel.FindCircleTieRebar (id);
			if (IIsmCircleTieRebar == null)
			{
				return null;
			}
			return new CIIsmCircleTieRebar(IIsmCircleTieRebar);
		}

		/// <summary>Retrieves a list of all circle tie rebars in the model.</summary>
		/// <return>a list of IIsmCircleTieRebar objects.</return>
		IList_IIsmCircleTieRebar_ IIsmModel.GetCircleTieRebars ()
		{
			return new CIList_IIsmCircleTieRebar_(mIIsmModel.GetCircleTieRebars ());
		}

		/// <summary>Finds a rectangle tie rebar in the model by its ID.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmRectangleTieRebar object.</return>
		IIsmRectangleTieRebar IIsmModel.FindRectangleTieRebar (string id)
		{
			var IIsmRectangleTieRebar = mIIsmModel.FindRectangleTieRebar (id);
			if (IIsmRectangleTieRebar == null)
			{
				return null;
			}
			return new CIIsmRectangleTieRebar(IIsmRectangleTieRebar);
		}

		/// <summary>Retrieves a list of all rectangle tie rebars in the model.</summary>
		/// <return>a list of IIsmRectangleTieRebar objects.</return>
		IList_IIsmRectangleTieRebar_ IIsmModel.GetRectangleTieRebars ()
		{
			return new CIList_IIsmRectangleTieRebar_(mIIsmModel.GetRectangleTieRebars ());
		}

		/// <summary>Finds a lapped rectangle tie rebar in the model by its ID.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmLappedTopRectangleTieRebar object.</return>
		IIsmLappedTopRectangleTieRebar IIsmModel.FindLappedTopRectangleTieRebar (string id)
		{
			var IIsmLappedTopRectangleTieRebar = mIIsmModel.FindLappedTopRectangleTieRebar (id);
			if (IIsmLappedTopRectangleTieRebar == null)
			{
				return null;
			}
			return new CIIsmLappedTopRectangleTieRebar(IIsmLappedTopRectangleTieRebar);
		}

		/// <summary>Retrieves a list of all lapped rectangle tie rebars in the model.</summary>
		/// <return>a list of IIsmLappedTopRectangleTieRebar objects.</return>
		IList_IIsmLappedTopRectangleTieRebar_ IIsmModel.GetLappedTopRectangleTieRebars ()
		{
			return new CIList_IIsmLappedTopRectangleTieRebar_(mIIsmModel.GetLappedTopRectangleTieRebars ());
		}

		/// <summary>Finds a diamond tie rebar in the model by its ID.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmDiamondTieRebar object.</return>
		IIsmDiamondTieRebar IIsmModel.FindDiamondTieRebar (string id)
		{
			var IIsmDiamondTieRebar = mIIsmModel.FindDiamondTieRebar (id);
			if (IIsmDiamondTieRebar == null)
			{
				return null;
			}
			return new CIIsmDiamondTieRebar(IIsmDiamondTieRebar);
		}

		/// <summary>Retrieves a list of all diamond tie rebars in the model.</summary>
		/// <return>a list of IIsmDiamondTieRebar objects.</return>
		IList_IIsmDiamondTieRebar_ IIsmModel.GetDiamondTieRebars ()
		{
			return new CIList_IIsmDiamondTieRebar_(mIIsmModel.GetDiamondTieRebars ());
		}

		/// <summary>Finds a perpendicular straight rebar in the model by its ID.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmStraightPerpendicularRebar object.</return>
		IIsmStraightPerpendicularRebar IIsmModel.FindStraightPerpendicularRebar (string id)
		{
			var IIsmStraightPerpendicularRebar = mIIsmModel.FindStraightPerpendicularRebar (id);
			if (IIsmStraightPerpendicularRebar == null)
			{
				return null;
			}
			return new CIIsmStraightPerpendicularRebar(IIsmStraightPerpendicularRebar);
		}

		/// <summary>Retrieves a list of all perpendicular straight rebars in the model.</summary>
		/// <return>a list of IIsmStraightPerpendicularRebar objects.</return>
		IList_IIsmStraightPerpendicularRebar_ IIsmModel.GetStraightPerpendicularRebars ()
		{
			return new CIList_IIsmStraightPerpendicularRebar_(mIIsmModel.GetStraightPerpendicularRebars ());
		}

		/// <summary>Finds an open U tie rebar in the model by its ID.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmOpenUTieRebar object.</return>
		IIsmOpenUTieRebar IIsmModel.FindOpenUTieRebar (string id)
		{
			var IIsmOpenUTieRebar = mIIsmModel.FindOpenUTieRebar (id);
			if (IIsmOpenUTieRebar == null)
			{
				return null;
			}
			return new CIIsmOpenUTieRebar(IIsmOpenUTieRebar);
		}

		/// <summary>Retrieves a list of all open U tie rebars in the model.</summary>
		/// <return>a list of IIsmOpenUTieRebar objects.</return>
		IList_IIsmOpenUTieRebar_ IIsmModel.GetOpenUTieRebars ()
		{
			return new CIList_IIsmOpenUTieRebar_(mIIsmModel.GetOpenUTieRebars ());
		}

		/// <summary>Finds a custom perpendicular rebar in the model by its ID.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmCustomPerpendicularRebar object.</return>
		IIsmCustomPerpendicularRebar IIsmModel.FindCustomPerpendicularRebar (string id)
		{
			var IIsmCustomPerpendicularRebar = mIIsmModel.FindCustomPerpendicularRebar (id);
			if (IIsmCustomPerpendicularRebar == null)
			{
				return null;
			}
			return new CIIsmCustomPerpendicularRebar(IIsmCustomPerpendicularRebar);
		}

		/// <summary>Retrieves a list of all custom perpendicular rebars in the model.</summary>
		/// <return>a list of IIsmCustomPerpendicularRebar objects.</return>
		IList_IIsmCustomPerpendicularRebar_ IIsmModel.GetCustomPerpendicularRebars ()
		{
			return new CIList_IIsmCustomPerpendicularRebar_(mIIsmModel.GetCustomPerpendicularRebars ());
		}

		/// <summary>Adds a new node and returns it.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmNode object.</return>
		IIsmNode IIsmModel.AddNode (string id)
		{
			// An id the library rejects, for example a duplicate, shows up here only as whatever
			// the library does. This wrapper adds no checks of its own.
			var IIsmNode = mIIsmModel.AddNode (id);
			if (IIsmNode == null)
			{
				return null;
			}
			return new CIIsmNode(IIsmNode);
		}

		/// <summary>Finds a node in the model by its ID.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmNode object.</return>
		IIsmNode IIsmModel.FindNode (string id)
		{
			var IIsmNode = mIIsmModel.FindNode (id);
			if (IIsmNode == null)
			{
				return null;
			}
			return new CIIsmNode(IIsmNode);
		}

		/// <summary>Retrieves a list of all nodes in the model.</summary>
		/// <return>a list of IIsmNode objects.</return>
		IList_IIsmNode_ IIsmModel.GetNodes ()
		{
			return new CIList_IIsmNode_(mIIsmModel.GetNodes ());
		}

		/// <summary>Adds a new point support and returns it.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmPointSupport object.</return>
		IIsmPointSupport IIsmModel.AddPointSupport (string id)
		{
			var IIsmPointSupport = mIIsmModel.AddPointSupport (id);
			if (IIsmPointSupport == null)
			{
				return null;
			}
			return new CIIsmPointSupport(IIsmPointSupport);
		}

		/// <summary>Finds a point support in the model by its ID.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmPointSupport object.</return>
		IIsmPointSupport IIsmModel.FindPointSupport (string id)
		{
			var IIsmPointSupport = mIIsmModel.FindPointSupport (id);
			if (IIsmPointSupport == null)
			{
				return null;
			}
			return new CIIsmPointSupport(IIsmPointSupport);
		}

		/// <summary>Retrieves a list of all point supports in the model.</summary>
		/// <return>a list of IIsmPointSupport objects.</return>
		IList_IIsmPointSupport_ IIsmModel.GetPointSupports ()
		{
			return new CIList_IIsmPointSupport_(mIIsmModel.GetPointSupports ());
		}

		/// <summary>Adds a new curve support and returns it.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmCurveSupport object.</return>
		IIsmCurveSupport IIsmModel.AddCurveSupport (string id)
		{
			var IIsmCurveSupport = mIIsmModel.AddCurveSupport (id);
			if (IIsmCurveSupport == null)
			{
				return null;
			}
			return new CIIsmCurveSupport(IIsmCurveSupport);
		}

		/// <summary>Finds a curve support in the model by its ID.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmCurveSupport object.</return>
		IIsmCurveSupport IIsmModel.FindCurveSupport (string id)
		{
			var IIsmCurveSupport = mIIsmModel.FindCurveSupport (id);
			if (IIsmCurveSupport == null)
			{
				return null;
			}
			return new CIIsmCurveSupport(IIsmCurveSupport);
		}

		/// <summary>Retrieves a list of all curve supports in the model.</summary>
		/// <return>a list of IIsmCurveSupport objects.</return>
		IList_IIsmCurveSupport_ IIsmModel.GetCurveSupports ()
		{
			return new CIList_IIsmCurveSupport_(mIIsmModel.GetCurveSupports ());
		}

		/// <summary>Finds a point reaction in the model by its ID.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmPointReaction object.</return>
		IIsmPointReaction IIsmModel.FindPointReaction (string id)
		{
			var IIsmPointReaction = mIIsmModel.FindPointReaction (id);
			if (IIsmPointReaction == null)
			{
				return null;
			}
			return new CIIsmPointReaction(IIsmPointReaction);
		}

		/// <summary>Retrieves a list of all point reactions in the model.</summary>
		/// <return>a list of IIsmPointReaction objects.</return>
		IList_IIsmPointReaction_ IIsmModel.GetPointReactions ()
		{
			return new CIList_IIsmPointReaction_(mIIsmModel.GetPointReactions ());
		}

		/// <summary>Finds a feature addition in the model by its ID.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmFeatureAddition object.</return>
		IIsmFeatureAddition IIsmModel.FindFeatureAddition (string id)
		{
			var IIsmFeatureAddition = mIIsmModel.FindFeatureAddition (id);
			if (IIsmFeatureAddition == null)
			{
				return null;
			}
			return new CIIsmFeatureAddition(IIsmFeatureAddition);
		}

		/// <summary>Retrieves a list of all feature additions in the model.</summary>
		/// <return>a list of IIsmFeatureAddition objects.</return>
		IList_IIsmFeatureAddition_ IIsmModel.GetFeatureAdditions ()
		{
			return new CIList_IIsmFeatureAddition_(mIIsmModel.GetFeatureAdditions ());
		}

		/// <summary>Finds a feature subtraction in the model by its ID.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmFeatureSubtraction object.</return>
		IIsmFeatureSubtraction IIsmModel.FindFeatureSubtraction (string id)
		{
			var IIsmFeatureSubtraction = mIIsmModel.FindFeatureSubtraction (id);
			if (IIsmFeatureSubtraction == null)
			{
				return null;
			}
			return new CIIsmFeatureSubtraction(IIsmFeatureSubtraction);
		}

		/// <summary>Retrieves a list of all feature subtractions in the model.</summary>
		/// <return>a list of IIsmFeatureSubtraction objects.</return>
		IList_IIsmFeatureSubtraction_ IIsmModel.GetFeatureSubtractions ()
		{
			return new CIList_IIsmFeatureSubtraction_(mIIsmModel.GetFeatureSubtractions ());
		}

		/// <summary>Adds a child sub-structure to this model, with provided ID.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmSubStructure object.</return>
		IIsmSubStructure IIsmModel.AddSubStructure (string id)
		{
			var IIsmSubStructure = mIIsmModel.AddSubStructure (id);
			if (IIsmSubStructure == null)
			{
				return null;
			}
			return new CIIsmSubStructure(IIsmSubStructure);
		}

		/// <summary>Finds a sub-structure (child or some level down) within this model, based upon a provided ID.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmSubStructure object.</return>
		IIsmSubStructure IIsmModel.FindSubStructure (string id)
		{
			var IIsmSubStructure = mIIsmModel.FindSubStructure (id);
			if (IIsmSubStructure == null)
			{
				return null;
			}
			return new CIIsmSubStructure(IIsmSubStructure);
		}

		/// <summary>Retrieves a list of all sub-structures of this model, including those that are owned at any level down.</summary>
		/// <return>a list of IIsmSubStructure objects.</return>
		IList_IIsmSubStructure_ IIsmModel.GetSubStructures ()
		{
			return new CIList_IIsmSubStructure_(mIIsmModel.GetSubStructures ());
		}

		/// <summary>Retrieves a list of all top level sub-structures owned by this model.</summary>
		/// <return>a list of IIsmSubStructure objects.</return>
		IList_IIsmSubStructure_ IIsmModel.GetTopLevelSubStructures ()
		{
			return new CIList_IIsmSubStructure_(mIIsmModel.GetTopLevelSubStructures ());
		}

		/// <summary>Retrieves a list of all built-up sections in the model.</summary>
		/// <return>a list of IIsmBuiltUpSection objects.</return>
		IList_IIsmBuiltUpSection_ IIsmModel.GetBuiltUpSections ()
		{
			return new CIList_IIsmBuiltUpSection_(mIIsmModel.GetBuiltUpSections ());
		}

		/// <summary>Finds a built-up sections component in the model by its ID.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmBuiltUpSectionComponent object.</return>
		IIsmBuiltUpSectionComponent IIsmModel.FindBuiltUpSectionComponent (string id)
		{
			var IIsmBuiltUpSectionComponent = mIIsmModel.FindBuiltUpSectionComponent (id);
			if (IIsmBuiltUpSectionComponent == null)
			{
				return null;
			}
			return new CIIsmBuiltUpSectionComponent(IIsmBuiltUpSectionComponent);
		}

		/// <summary>Retrieves a list of all built-up section components in the model.</summary>
		/// <return>a list of IIsmBuiltUpSectionComponent objects.</return>
		IList_IIsmBuiltUpSectionComponent_ IIsmModel.GetBuiltUpSectionComponents ()
		{
			return new CIList_IIsmBuiltUpSectionComponent_(mIIsmModel.GetBuiltUpSectionComponents ());
		}

		/// <summary>Adds a new varying section to the model.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmVaryingSection object.</return>
		IIsmVaryingSection IIsmModel.AddVaryingSection (string id)
		{
			var IIsmVaryingSection = mIIsmModel.AddVaryingSection (id);
			if (IIsmVaryingSection == null)
			{
				return null;
			}
			return new CIIsmVaryingSection(IIsmVaryingSection);
		}

		/// <summary>Finds a varying section by its ID in the model.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmVaryingSection object.</return>
		IIsmVaryingSection IIsmModel.FindVaryingSection (string id)
		{
			var IIsmVaryingSection = mIIsmModel.FindVaryingSection (id);
			if (IIsmVaryingSection == null)
			{
				return null;
			}
			return new CIIsmVaryingSection(IIsmVaryingSection);
		}

		/// <summary>Retrieves a list of all varying sections in the model.</summary>
		/// <return>a list of IIsmVaryingSection objects.</return>
		IList_IIsmVaryingSection_ IIsmModel.GetVaryingSections ()
		{
			return new CIList_IIsmVaryingSection_(mIIsmModel.GetVaryingSections ());
		}

		/// <summary>Finds a varying section segment by its ID in the model.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmVaryingSectionSegment object.</return>
		IIsmVaryingSectionSegment IIsmModel.FindVaryingSectionSegment (string id)
		{
			var IIsmVaryingSectionSegment = mIIsmModel.FindVaryingSectionSegment (id);
			if (IIsmVaryingSectionSegment == null)
			{
				return null;
			}
			return new CIIsmVaryingSectionSegment(IIsmVaryingSectionSegment);
		}

		/// <summary>Retrieves a list of all varying section segments in the model.</summary>
		/// <return>a list of IIsmVaryingSectionSegment objects.</return>
		IList_IIsmVaryingSectionSegment_ IIsmModel.GetVaryingSectionSegments ()
		{
			return new CIList_IIsmVaryingSectionSegment_(mIIsmModel.GetVaryingSectionSegments ());
		}

		/// <summary>Converts all sections in the model in such a way that they are suitable  for the section algebra applied to the Ism shadow (full) model.  This needs to be done before the sections are used for material  optimization. The thicknessTolerance is used to identify proxies and  distinct steel sections that are otherwise identical but vary in thickness  by some small tolerance; such sections are made identical.</summary>
		/// <param name="distanceTolerance">It is the distance tolerance.</param>
		/// <param name="thicknessTolerance">It is the thickness tolerance.</param>
		/// <param name="angleTolerance">It is the angle tolerance.</param>
		void IIsmModel.MakeSectionsShadowModelCompatible (double distanceTolerance, double thicknessTolerance, double angleTolerance)
		{
			// The three tolerances are forwarded without validation, so their units and ranges are
			// defined by the library.
			mIIsmModel.MakeSectionsShadowModelCompatible (distanceTolerance, thicknessTolerance, angleTolerance);
		}

		/// <summary>Adds a new story and returns it.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmStory object.</return>
		IIsmStory IIsmModel.AddStory (string id)
		{
			var IIsmStory = mIIsmModel.AddStory (id);
			if (IIsmStory == null)
			{
				return null;
			}
			return new CIIsmStory(IIsmStory);
		}

		/// <summary>Finds a story in the model by its ID.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmStory object.</return>
		IIsmStory IIsmModel.FindStory (string id)
		{
			var IIsmStory = mIIsmModel.FindStory (id);
			if (IIsmStory == null)
			{
				return null;
			}
			return new CIIsmStory(IIsmStory);
		}

		/// <summary>Retrieves a list of all stories in the model.</summary>
		/// <return>a list of IIsmStory objects.</return>
		IList_IIsmStory_ IIsmModel.GetStories ()
		{
			return new CIList_IIsmStory_(mIIsmModel.GetStories ());
		}

		/// <summary>Adds a new curve member and returns it.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmCurveMember object.</return>
		IIsmCurveMember IIsmModel.AddCurveMember (string id)
		{
			var IIsmCurveMember = mIIsmModel.AddCurveMember (id);
			if (IIsmCurveMember == null)
			{
				return null;
			}
			return new CIIsmCurveMember(IIsmCurveMember);
		}

		/// <summary>Finds a curve member in the model by its ID.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmCurveMember object.</return>
		IIsmCurveMember IIsmModel.FindCurveMember (string id)
		{
			var IIsmCurveMember = mIIsmModel.FindCurveMember (id);
			if (IIsmCurveMember == null)
			{
				return null;
			}
			return new CIIsmCurveMember(IIsmCurveMember);
		}

		/// <summary>Retrieves a list of all curve members in the model.</summary>
		/// <return>a list of IIsmCurveMember objects.</return>
		IList_IIsmCurveMember_ IIsmModel.GetCurveMembers ()
		{
			return new CIList_IIsmCurveMember_(mIIsmModel.GetCurveMembers ());
		}

		/// <summary>Adds a new surface member and returns it.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmSurfaceMember object.</return>
		IIsmSurfaceMember IIsmModel.AddSurfaceMember (string id)
		{
			var IIsmSurfaceMember = mIIsmModel.AddSurfaceMember (id);
			if (IIsmSurfaceMember == null)
			{
				return null;
			}
			return new CIIsmSurfaceMember(IIsmSurfaceMember);
		}

		/// <summary>Finds a surface member in the model by its ID.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmSurfaceMember object.</return>
		IIsmSurfaceMember IIsmModel.FindSurfaceMember (string id)
		{
			var IIsmSurfaceMember = mIIsmModel.FindSurfaceMember (id);
			if (IIsmSurfaceMember == null)
			{
				return null;
			}
			return new CIIsmSurfaceMember(IIsmSurfaceMember);
		}

		/// <summary>Retrieves a list of all surface members in the model.</summary>
		/// <return>a list of IIsmSurfaceMember objects.</return>
		IList_IIsmSurfaceMember_ IIsmModel.GetSurfaceMembers ()
		{
			return new CIList_IIsmSurfaceMember_(mIIsmModel.GetSurfaceMembers ());
		}

		/// <summary>Finds an opening in the model by its ID. Only openings for surface members are included.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmSurfaceMemberOpening object.</return>
		IIsmSurfaceMemberOpening IIsmModel.FindSurfaceMemberOpening (string id)
		{
			var IIsmSurfaceMemberOpening = mIIsmModel.FindSurfaceMemberOpening (id);
			if (IIsmSurfaceMemberOpening == null)
			{
				return null;
			}
			return new CIIsmSurfaceMemberOpening(IIsmSurfaceMemberOpening);
		}

		/// <summary>Retrieves a list of all surface member openings in the model.</summary>
		/// <return>a list of IIsmSurfaceMemberOpening objects.</return>
		IList_IIsmSurfaceMemberOpening_ IIsmModel.GetSurfaceMemberOpenings ()
		{
			return new CIList_IIsmSurfaceMemberOpening_(mIIsmModel.GetSurfaceMemberOpenings ());
		}

		/// <summary>Finds a modifier in the model by its ID.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmSurfaceMemberModifier object.</return>
		IIsmSurfaceMemberModifier IIsmModel.FindSurfaceMemberModifier (string id)
		{
			var IIsmSurfaceMemberModifier = mIIsmModel.FindSurfaceMemberModifier (id);
			if (IIsmSurfaceMemberModifier == null)
			{
				return null;
			}
			return new CIIsmSurfaceMemberModifier(IIsmSurfaceMemberModifier);
		}

		/// <summary>Retrieves a list of all surface member modifiers in the model.</summary>
		/// <return>a list of IIsmSurfaceMemberModifier objects.</return>
		IList_IIsmSurfaceMemberModifier_ IIsmModel.GetSurfaceMemberModifiers ()
		{
			return new CIList_IIsmSurfaceMemberModifier_(mIIsmModel.GetSurfaceMemberModifiers ());
		}

		/// <summary>Adds a new load case and returns it.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmLoadCase object.</return>
		IIsmLoadCase IIsmModel.AddLoadCase (string id)
		{
			var IIsmLoadCase = mIIsmModel.AddLoadCase (id);
			if (IIsmLoadCase == null)
			{
				return null;
			}
			return new CIIsmLoadCase(IIsmLoadCase);
		}

		/// <summary>Finds a load case in the model by its ID.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmLoadCase object.</return>
		IIsmLoadCase IIsmModel.FindLoadCase (string id)
		{
			var IIsmLoadCase = mIIsmModel.FindLoadCase (id);
			if (IIsmLoadCase == null)
			{
				return null;
			}
			return new CIIsmLoadCase(IIsmLoadCase);
		}

		/// <summary>Retrieves a list of all load cases in the model.</summary>
		/// <return>a list of IIsmLoadCase objects.</return>
		IList_IIsmLoadCase_ IIsmModel.GetLoadCases ()
		{
			return new CIList_IIsmLoadCase_(mIIsmModel.GetLoadCases ());
		}

		/// <summary>Finds a point force member load in the model by its ID.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmPointForceMemberLoad object.</return>
		IIsmPointForceMemberLoad IIsmModel.FindPointForceMemberLoad (string id)
		{
			var IIsmPointForceMemberLoad = mIIsmModel.FindPointForceMemberLoad (id);
			if (IIsmPointForceMemberLoad == null)
			{
				return null;
			}
			return new CIIsmPointForceMemberLoad(IIsmPointForceMemberLoad);
		}

		/// <summary>Retrieves a list of all point force member loads in the model.</summary>
		/// <return>a list of IIsmPointForceMemberLoad objects.</return>
		IList_IIsmPointForceMemberLoad_ IIsmModel.GetPointForceMemberLoads ()
		{
			return new CIList_IIsmPointForceMemberLoad_(mIIsmModel.GetPointForceMemberLoads ());
		}

		/// <summary>Finds a curve force member load in the model by its ID.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmCurveForceMemberLoad object.</return>
		IIsmCurveForceMemberLoad IIsmModel.FindCurveForceMemberLoad (string id)
		{
			var IIsmCurveForceMemberLoad = mIIsmModel.FindCurveForceMemberLoad (id);
			if (IIsmCurveForceMemberLoad == null)
			{
				return null;
			}
			return new CIIsmCurveForceMemberLoad(IIsmCurveForceMemberLoad);
		}

		/// <summary>Retrieves a list of all curve force member loads in the model.</summary>
		/// <return>a list of IIsmCurveForceMemberLoad objects.</return>
		IList_IIsmCurveForceMemberLoad_ IIsmModel.GetCurveForceMemberLoads ()
		{
			return new CIList_IIsmCurveForceMemberLoad_(mIIsmModel.GetCurveForceMemberLoads ());
		}

		/// <summary>Finds a surface force member load in the model by its ID.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmSurfaceForceMemberLoad object.</return>
		IIsmSurfaceForceMemberLoad IIsmModel.FindSurfaceForceMemberLoad (string id)
		{
			var IIsmSurfaceForceMemberLoad = mIIsmModel.FindSurfaceForceMemberLoad (id);
			if (IIsmSurfaceForceMemberLoad == null)
			{
				return null;
			}
			return new CIIsmSurfaceForceMemberLoad(IIsmSurfaceForceMemberLoad);
		}

		/// <summary>Retrieves a list of all surface force member loads in the model.</summary>
		/// <return>a list of IIsmSurfaceForceMemberLoad objects.</return>
		IList_IIsmSurfaceForceMemberLoad_ IIsmModel.GetSurfaceForceMemberLoads ()
		{
			return new CIList_IIsmSurfaceForceMemberLoad_(mIIsmModel.GetSurfaceForceMemberLoads ());
		}

		/// <summary>Adds a new proxy and returns it.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmProxy object.</return>
		IIsmProxy IIsmModel.AddProxy (string id)
		{
			var IIsmProxy = mIIsmModel.AddProxy (id);
			if (IIsmProxy == null)
			{
				return null;
			}
			return new CIIsmProxy(IIsmProxy);
		}

		/// <summary>Finds a proxy in the model by its ID.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmProxy object.</return>
		IIsmProxy IIsmModel.FindProxy (string id)
		{
			var IIsmProxy = mIIsmModel.FindProxy (id);
			if (IIsmProxy == null)
			{
				return null;
			}
			return new CIIsmProxy(IIsmProxy);
		}

		/// <summary>Retrieves a list of all proxies in the model.</summary>
		/// <return>a list of IIsmProxy objects.</return>
		IList_IIsmProxy_ IIsmModel.GetProxies ()
		{
			return new CIList_IIsmProxy_(mIIsmModel.GetProxies ());
		}

		/// <summary>Adds a new rebar material and returns it.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmRebarMaterial object.</return>
		IIsmRebarMaterial IIsmModel.AddRebarMaterial (string id)
		{
			var IIsmRebarMaterial = mIIsmModel.AddRebarMaterial (id);
			if (IIsmRebarMaterial == null)
			{
				return null;
			}
			return new CIIsmRebarMaterial(IIsmRebarMaterial);
		}

		/// <summary>Finds a rebar material in the model by its ID.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmRebarMaterial object.</return>
		IIsmRebarMaterial IIsmModel.FindRebarMaterial (string id)
		{
			var IIsmRebarMaterial = mIIsmModel.FindRebarMaterial (id);
			if (IIsmRebarMaterial == null)
			{
				return null;
			}
			return new CIIsmRebarMaterial(IIsmRebarMaterial);
		}

		/// <summary>Retrieves a list of all rebar materials in the model.</summary>
		/// <return>a list of IIsmRebarMaterial objects.</return>
		IList_IIsmRebarMaterial_ IIsmModel.GetRebarMaterials ()
		{
			return new CIList_IIsmRebarMaterial_(mIIsmModel.GetRebarMaterials ());
		}

		/// <summary>Adds a new rebar cage and returns it.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmRebarCage object.</return>
		IIsmRebarCage IIsmModel.AddRebarCage (string id)
		{
			var IIsmRebarCage = mIIsmModel.AddRebarCage (id);
			if (IIsmRebarCage == null)
			{
				return null;
			}
			return new CIIsmRebarCage(IIsmRebarCage);
		}

		/// <summary>Finds a rebar cage in the model by its ID.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmRebarCage object.</return>
		IIsmRebarCage IIsmModel.FindRebarCage (string id)
		{
			var IIsmRebarCage = mIIsmModel.FindRebarCage (id);
			if (IIsmRebarCage == null)
			{
				return null;
			}
			return new CIIsmRebarCage(IIsmRebarCage);
		}

		/// <summary>Retrieves a list of all rebar cages in the model.</summary>
		/// <return>a list of IIsmRebarCage objects.</return>
		IList_IIsmRebarCage_ IIsmModel.GetRebarCages ()
		{
			return new CIList_IIsmRebarCage_(mIIsmModel.GetRebarCages ());
		}

		/// <summary>Adds a new cartesian grid and returns it.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmCartesianGrid object.</return>
		IIsmCartesianGrid IIsmModel.AddCartesianGrid (string id)
		{
			var IIsmCartesianGrid = mIIsmModel.AddCartesianGrid (id);
			if (IIsmCartesianGrid == null)
			{
				return null;
			}
			return new CIIsmCartesianGrid(IIsmCartesianGrid);
		}

		/// <summary>Finds a cartesian grid in the model by its ID.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmCartesianGrid object.</return>
		IIsmCartesianGrid IIsmModel.FindCartesianGrid (string id)
		{
			var IIsmCartesianGrid = mIIsmModel.FindCartesianGrid (id);
			if (IIsmCartesianGrid == null)
			{
				return null;
			}
			return new CIIsmCartesianGrid(IIsmCartesianGrid);
		}

		/// <summary>Retrieves a list of all cartesian grids in the model.</summary>
		/// <return>a list of IIsmCartesianGrid objects.</return>
		IList_IIsmCartesianGrid_ IIsmModel.GetCartesianGrids ()
		{
			return new CIList_IIsmCartesianGrid_(mIIsmModel.GetCartesianGrids ());
		}

		/// <summary>Finds a cartesian grid line in the model by its ID.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmCartesianGridLine object.</return>
		IIsmCartesianGridLine IIsmModel.FindCartesianGridLine (string id)
		{
			var IIsmCartesianGridLine = mIIsmModel.FindCartesianGridLine (id);
			if (IIsmCartesianGridLine == null)
			{
				return null;
			}
			return new CIIsmCartesianGridLine(IIsmCartesianGridLine);
		}

		/// <summary>Retrieves a list of all cartesian gridlines in the model.</summary>
		/// <return>a list of IIsmCartesianGridLine objects.</return>
		IList_IIsmCartesianGridLine_ IIsmModel.GetCartesianGridLines ()
		{
			return new CIList_IIsmCartesianGridLine_(mIIsmModel.GetCartesianGridLines ());
		}

		/// <summary>Adds a new radial grid and returns it.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmRadialGrid object.</return>
		IIsmRadialGrid IIsmModel.AddRadialGrid (string id)
		{
			var IIsmRadialGrid = mIIsmModel.AddRadialGrid (id);
			if (IIsmRadialGrid == null)
			{
				return null;
			}
			return new CIIsmRadialGrid(IIsmRadialGrid);
		}

		/// <summary>Finds a radial grid in the model by its ID.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmRadialGrid object.</return>
		IIsmRadialGrid IIsmModel.FindRadialGrid (string id)
		{
			var IIsmRadialGrid = mIIsmModel.FindRadialGrid (id);
			if (IIsmRadialGrid == null)
			{
				return null;
			}
			return new CIIsmRadialGrid(IIsmRadialGrid);
		}

		/// <summary>Retrieves a list of all radial grids in the model.</summary>
		/// <return>a list of IIsmRadialGrid objects.</return>
		IList_IIsmRadialGrid_ IIsmModel.GetRadialGrids ()
		{
			return new CIList_IIsmRadialGrid_(mIIsmModel.GetRadialGrids ());
		}

		/// <summary>Finds a radial grid line in the model by its ID.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmRadialGridLine object.</return>
		IIsmRadialGridLine IIsmModel.FindRadialGridLine (string id)
		{
			var IIsmRadialGridLine = mIIsmModel.FindRadialGridLine (id);
			if (IIsmRadialGridLine == null)
			{
				return null;
			}
			return new CIIsmRadialGridLine(IIsmRadialGridLine);
		}

		/// <summary>Retrieves a list of all radial gridlines in the model.</summary>
		/// <return>a list of IIsmRadialGridLine objects.</return>
		IList_IIsmRadialGridLine_ IIsmModel.GetRadialGridLines ()
		{
			return new CIList_IIsmRadialGridLine_(mIIsmModel.GetRadialGridLines ());
		}

		/// <summary>Finds a circular grid line in the model by its ID.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmCircularGridLine object.</return>
		IIsmCircularGridLine IIsmModel.FindCircularGridLine (string id)
		{
			var IIsmCircularGridLine = mIIsmModel.FindCircularGridLine (id);
			if (IIsmCircularGridLine == null)
			{
				return null;
			}
			return new CIIsmCircularGridLine(IIsmCircularGridLine);
		}

		/// <summary>Retrieves a list of all circular gridlines in the model.</summary>
		/// <return>a list of IIsmCircularGridLine objects.</return>
		IList_IIsmCircularGridLine_ IIsmModel.GetCircularGridLines ()
		{
			return new CIList_IIsmCircularGridLine_(mIIsmModel.GetCircularGridLines ());
		}

		/// <summary>Adds a new custom grid and returns it.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmCustomGrid object.</return>
		IIsmCustomGrid IIsmModel.AddCustomGrid (string id)
		{
			var IIsmCustomGrid = mIIsmModel.AddCustomGrid (id);
			if (IIsmCustomGrid == null)
			{
				return null;
			}
			return new CIIsmCustomGrid(IIsmCustomGrid);
		}

		/// <summary>Finds a custom grid in the model by its ID.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmCustomGrid object.</return>
		IIsmCustomGrid IIsmModel.FindCustomGrid (string id)
		{
			var IIsmCustomGrid = mIIsmModel.FindCustomGrid (id);
			if (IIsmCustomGrid == null)
			{
				return null;
			}
			return new CIIsmCustomGrid(IIsmCustomGrid);
		}

		/// <summary>Retrieves a list of all custom grids in the model.</summary>
		/// <return>a list of IIsmCustomGrid objects.</return>
		IList_IIsmCustomGrid_ IIsmModel.GetCustomGrids ()
		{
			return new CIList_IIsmCustomGrid_(mIIsmModel.GetCustomGrids ());
		}

		/// <summary>Finds a custom gridline in the model by its ID.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmCustomGridLine object.</return>
		IIsmCustomGridLine IIsmModel.FindCustomGridLine (string id)
		{
			var IIsmCustomGridLine = mIIsmModel.FindCustomGridLine (id);
			if (IIsmCustomGridLine == null)
			{
				return null;
			}
			return new CIIsmCustomGridLine(IIsmCustomGridLine);
		}

		/// <summary>Retrieves a list of all custom gridlines in the model.</summary>
		/// <return>a list of IIsmCustomGridLine objects.</return>
		IList_IIsmCustomGridLine_ IIsmModel.GetCustomGridLines ()
		{
			return new CIList_IIsmCustomGridLine_(mIIsmModel.GetCustomGridLines ());
		}

		/// <summary>Finds a shear stud zone in the model by its ID.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmShearStudZone object.</return>
		IIsmShearStudZone IIsmModel.FindShearStudZone (string id)
		{
			var IIsmShearStudZone = mIIsmModel.FindShearStudZone (id);
			if (IIsmShearStudZone == null)
			{
				return null;
			}
			return new CIIsmShearStudZone(IIsmShearStudZone);
		}

		/// <summary>Retrieves a list of all shear stud zones in the model.</summary>
		/// <return>a list of IIsmShearStudZone objects.</return>
		IList_IIsmShearStudZone_ IIsmModel.GetShearStudZones ()
		{
			return new CIList_IIsmShearStudZone_(mIIsmModel.GetShearStudZones ());
		}

		/// <summary>Adds a new composite deck and returns it.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmCompositeDeck object.</return>
		IIsmCompositeDeck IIsmModel.AddCompositeDeck (string id)
		{
			var IIsmCompositeDeck = mIIsmModel.AddCompositeDeck (id);
			if (IIsmCompositeDeck == null)
			{
				return null;
			}
			return new CIIsmCompositeDeck(IIsmCompositeDeck);
		}

		/// <summary>Finds a composite deck in the model by its ID.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmCompositeDeck object.</return>
		IIsmCompositeDeck IIsmModel.FindCompositeDeck (string id)
		{
			var IIsmCompositeDeck = mIIsmModel.FindCompositeDeck (id);
			if (IIsmCompositeDeck == null)
			{
				return null;
			}
			return new CIIsmCompositeDeck(IIsmCompositeDeck);
		}

		/// <summary>Retrieves a list of all composite decks in the model.</summary>
		/// <return>a list of IIsmCompositeDeck objects.</return>
		IList_IIsmCompositeDeck_ IIsmModel.GetCompositeDecks ()
		{
			return new CIList_IIsmCompositeDeck_(mIIsmModel.GetCompositeDecks ());
		}

		/// <summary>Adds a new sine wave steel deck and returns it.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmSineWaveSteelDeck object.</return>
		IIsmSineWaveSteelDeck IIsmModel.AddSineWaveSteelDeck (string id)
		{
			var IIsmSineWaveSteelDeck = mIIsmModel.AddSineWaveSteelDeck (id);
			if (IIsmSineWaveSteelDeck == null)
			{
				return null;
			}
			return new CIIsmSineWaveSteelDeck(IIsmSineWaveSteelDeck);
		}

		/// <summary>Finds a sine wave steel deck in the model by its ID.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmSineWaveSteelDeck object.</return>
		IIsmSineWaveSteelDeck IIsmModel.FindSineWaveSteelDeck (string id)
		{
			var IIsmSineWaveSteelDeck = mIIsmModel.FindSineWaveSteelDeck (id);
			if (IIsmSineWaveSteelDeck == null)
			{
				return null;
			}
			return new CIIsmSineWaveSteelDeck(IIsmSineWaveSteelDeck);
		}

		/// <summary>Retrieves a list of all sine wave steel decks in the model.</summary>
		/// <return>a list of IIsmSineWaveSteelDeck objects.</return>
		IList_IIsmSineWaveSteelDeck_ IIsmModel.GetSineWaveSteelDecks ()
		{
			return new CIList_IIsmSineWaveSteelDeck_(mIIsmModel.GetSineWaveSteelDecks ());
		}

		/// <summary>Adds a new standard steel deck and returns it.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmStandardSteelDeck object.</return>
		IIsmStandardSteelDeck IIsmModel.AddStandardSteelDeck (string id)
		{
			var IIsmStandardSteelDeck = mIIsmModel.AddStandardSteelDeck (id);
			if (IIsmStandardSteelDeck == null)
			{
				return null;
			}
			return new CIIsmStandardSteelDeck(IIsmStandardSteelDeck);
		}

		/// <summary>Finds a standard steel deck in the model by its ID.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmStandardSteelDeck object.</return>
		IIsmStandardSteelDeck IIsmModel.FindStandardSteelDeck (string id)
		{
			var IIsmStandardSteelDeck = mIIsmModel.FindStandardSteelDeck (id);
			if (IIsmStandardSteelDeck == null)
			{
				return null;
			}
			return new CIIsmStandardSteelDeck(IIsmStandardSteelDeck);
		}

		/// <summary>Retrieves a list of all standard steel decks in the model.</summary>
		/// <return>a list of IIsmStandardSteelDeck objects.</return>
		IList_IIsmStandardSteelDeck_ IIsmModel.GetStandardSteelDecks ()
		{
			return new CIList_IIsmStandardSteelDeck_(mIIsmModel.GetStandardSteelDecks ());
		}

		/// <summary>Adds a new custom steel deck and returns it.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmCustomSteelDeck object.</return>
		IIsmCustomSteelDeck IIsmModel.AddCustomSteelDeck (string id)
		{
			var IIsmCustomSteelDeck = mIIsmModel.AddCustomSteelDeck (id);
			if (IIsmCustomSteelDeck == null)
			{
				return null;
			}
			return new CIIsmCustomSteelDeck(IIsmCustomSteelDeck);
		}

		/// <summary>Finds a custom steel deck in the model by its ID.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmCustomSteelDeck object.</return>
		IIsmCustomSteelDeck IIsmModel.FindCustomSteelDeck (string id)
		{
			var IIsmCustomSteelDeck = mIIsmModel.FindCustomSteelDeck (id);
			if (IIsmCustomSteelDeck == null)
			{
				return null;
			}
			return new CIIsmCustomSteelDeck(IIsmCustomSteelDeck);
		}

		/// <summary>Retrieves a list of all custom steel decks in the model.</summary>
		/// <return>a list of IIsmCustomSteelDeck objects.</return>
		IList_IIsmCustomSteelDeck_ IIsmModel.GetCustomSteelDecks ()
		{
			return new CIList_IIsmCustomSteelDeck_(mIIsmModel.GetCustomSteelDecks ());
		}

		/// <summary>Retrieves a list of possible organizations for table steel decks available given the IsmModel's version.</summary>
		/// <return>a IList<string>.</return>
		IList_string_ IIsmModel.AvailableTableSteelDeckOrganizations ()
		{
			return new CIList_string_(mIIsmModel.AvailableTableSteelDeckOrganizations ());
		}

		/// <summary>Retrieves a list of possible revisions for an organization.</summary>
		/// <param name="organization">the given standards organization.</param>
		/// <return>a IList<string>.</return>
		IList_string_ IIsmModel.AvailableTableSteelDeckRevisions (string organization)
		{
			return new CIList_string_(mIIsmModel.AvailableTableSteelDeckRevisions (organization));
		}

		/// <summary>Retrieves all possible steel deck profiles names in a given revision and organization.</summary>
		/// <param name="organization">the given standards organization.</param>
		/// <param name="revision">the given revision.</param>
		/// <return>a IList<string>.</return>
		IList_string_ IIsmModel.AvailableTableSteelDeckProfiles (string organization, string revision)
		{
			return new CIList_string_(mIIsmModel.AvailableTableSteelDeckProfiles (organization, revision));
		}

		/// <summary>Retrieves a list of possible thicknesses for a profile for a set of organization and revision.</summary>
		/// <param name="organization">the given standards organization.</param>
		/// <param name="revision">the given revision.</param>
		/// <param name="profile">the given profile name.</param>
		/// <return>a IList.</return>
		IList_double_ IIsmModel.AvailableTableSteelDeckThicknesses (string organization, string revision, string profile)
		{
			return new CIList_double_(mIIsmModel.AvailableTableSteelDeckThicknesses (organization, revision, profile));
		}

		/// <summary>Determines whether the table steel deck key values are supported in the IsmModel, IsmModel to used as a filter.</summary>
		/// <param name="organization">the given standards organization.</param>
		/// <param name="revision">the given revision.</param>
		/// <param name="profile">the specific steel deck profile.</param>
		/// <param name="thickness">the specific steel deck thickness.</param>
		/// <return>a bool.</return>
		bool IIsmModel.IsTableSteelDeckSupported (ref string organization, ref string revision, ref string profile, ref double thickness)
		{
			// The thickness is passed by reference along with the strings, so an adjusted
			// thickness written back by the library reaches the caller.
			return mIIsmModel.IsTableSteelDeckSupported (ref organization, ref revision, ref profile, ref thickness);
		}

		/// <summary>Determines whether a table steel deck is supported in the IsmModel's Active Structure, if the IsmModel's Active Structure is null, then the model's version will be taken in consideration.</summary>
		/// <param name="organization">the given standards organization.</param>
		/// <param name="profile">the specific steel deck profile.</param>
		/// <param name="thickness">the specific steel deck thickness.</param>
		/// <return>a bool.</return>
		bool IIsmModel.IsTableSteelDeckSupported (ref string organization, ref string profile, ref double thickness)
		{
			// As with the four-argument overload, all three values may be written back by the
			// library.
			return mIIsmModel.IsTableSteelDeckSupported (ref organization, ref profile, ref thickness);
		}

		/// <summary>Adds a new table steel deck and returns the new object.</summary>
		/// <param name="organization">the given standards organization.</param>
		/// <param name="revision">the given revision.</param>
		/// <param name="profile">the specific steel deck profile.</param>
		/// <param name="thickness">the specific steel deck thickness.</param>
		/// <return>a IIsmTableSteelDeck object.</return>
		IIsmTableSteelDeck IIsmModel.AddTableSteelDeck (string organization, string revision, string profile, double thickness)
		{
			var IIsmTableSteelDeck = mIIsmModel.AddTableSteelDeck (organization, revision, profile, thickness);
			if (IIsmTableSteelDeck == null)
			{
				return null;
			}
			return new CIIsmTableSteelDeck(IIsmTableSteelDeck);
		}

		/// <summary>Adds a new table steel deck and returns the new object, considers the IsmModel's Active Structure when defining its organization and revision, if the IsmModel's Active Structure is null, the model's version will be taken in consideration.</summary>
		/// <param name="organization">the given standards organization.</param>
		/// <param name="profile">the specific steel deck profile.</param>
		/// <param name="thickness">the specific steel deck thickness.</param>
		/// <return>a IIsmTableSteelDeck object.</return>
		IIsmTableSteelDeck IIsmModel.AddTableSteelDeck (string organization, string profile, double thickness)
		{
			var IIsmTableSteelDeck = mIIsmModel.AddTableSteelDeck (organization, profile, thickness);
			if (IIsmTableSteelDeck == null)
			{
				return null;
			}
			return new CIIsmTableSteelDeck(IIsmTableSteelDeck);
		}

		/// <summary>Determines if the shadow model supports the specified table steel deck.</summary>
		/// <param name="profile">the specific steel deck profile.</param>
		/// <param name="thickness">the specific steel deck thickness.</param>
		/// <return>a bool.</return>
		bool IIsmModel.IsShadowTableSteelDeckSupported (string profile, double thickness)
		{
			return mIIsmModel.IsShadowTableSteelDeckSupported (profile, thickness);
		}

		/// <summary>Adds a new table steel deck in the IsmModel's shadow model, do not return an object, used with property SteelDetailingEngineerUI.ShadowModel.</summary>
		/// <param name="profile">the specific steel deck profile.</param>
		/// <param name="thickness">the specific steel deck thickness.</param>
		/// <return>a IIsmTableSteelDeck object.</return>
		IIsmTableSteelDeck IIsmModel.AddShadowTableSteelDeck (string profile, double thickness)
		{
			var IIsmTableSteelDeck = mIIsmModel.AddShadowTableSteelDeck (profile, thickness);
			if (IIsmTableSteelDeck == null)
			{
				return null;
			}
			return new CIIsmTableSteelDeck(IIsmTableSteelDeck);
		}

		/// <summary>Finds a table steel deck in the model by its ID.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmTableSteelDeck object.</return>
		IIsmTableSteelDeck IIsmModel.FindTableSteelDeck (string id)
		{
			var IIsmTableSteelDeck = mIIsmModel.FindTableSteelDeck (id);
			if (IIsmTableSteelDeck == null)
			{
				return null;
			}
			return new CIIsmTableSteelDeck(IIsmTableSteelDeck);
		}

		/// <summary>Retrieves a list of all table steel decks in the model.</summary>
		/// <return>a list of IIsmTableSteelDeck objects.</return>
		IList_IIsmTableSteelDeck_ IIsmModel.GetTableSteelDecks ()
		{
			return new CIList_IIsmTableSteelDeck_(mIIsmModel.GetTableSteelDecks ());
		}

		/// <summary>Adds a new parallel-chord steel joist and returns the new object.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmParallelChordSteelJoist object.</return>
		IIsmParallelChordSteelJoist IIsmModel.AddParallelChordSteelJoist (string id)
		{
			var IIsmParallelChordSteelJoist = mIIsmModel.AddParallelChordSteelJoist (id);
			if (IIsmParallelChordSteelJoist == null)
			{
				return null;
			}
			return new CIIsmParallelChordSteelJoist(IIsmParallelChordSteelJoist);
		}

		/// <summary>Finds the specified parallel-chord steel joist.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmParallelChordSteelJoist object.</return>
		IIsmParallelChordSteelJoist IIsmModel.FindParallelChordSteelJoist (string id)
		{
			var IIsmParallelChordSteelJoist = mIIsmModel.FindParallelChordSteelJoist (id);
			if (IIsmParallelChordSteelJoist == null)
			{
				return null;
			}
			return new CIIsmParallelChordSteelJoist(IIsmParallelChordSteelJoist);
		}

		/// <summary>Determine whether two models are similar.</summary>
		/// <param name="otherModel">IIsmModel to be compared to the current model.</param>
		/// <return>bool ture if they are equivalent.</return>
		bool IIsmModel.EquivalentTo (IIsmModel otherModel)
		{
			// otherModel must be non-null and must be a wrapper that supports GetInterface. It is
			// compared in its unwrapped library form.
			return mIIsmModel.EquivalentTo (otherModel.GetInterface ());
		}

		/// <summary>Determine the difference between two ISM models.</summary>
		/// <param name="otherModel">The models to be compared to difference between them.</param>
		/// <return>string A string to describe the difference between the models.</return>
		string IIsmModel.DifferencesFrom (IIsmModel otherModel)
		{
			// The other model is unwrapped the same way as in EquivalentTo, so the same non-null
			// rule applies.
			return mIIsmModel.DifferencesFrom (otherModel.GetInterface ());
		}

		/// <summary>Run a set of standards compliance checks on the model. If supplied skipChecks is not empty then only those checks are run.</summary>
		/// <param name="skipChecks">List of checks to skip.</param>
		/// <return>IList<IIsmStandardsError> A list of all standards compliance errors.</return>
		IList_IIsmStandardsError_ IIsmModel.StandardsCheck (IEnumerable_string_ skipChecks)
		{
			// The COM enumerable is unwrapped and cast to IEnumerable<string>. If the underlying
			// object is not a string sequence, the cast throws InvalidCastException. skipChecks
			// must be non-null.
			return new CIList_IIsmStandardsError_(mIIsmModel.StandardsCheck ((IEnumerable<string>)skipChecks.GetInterface ()));
		}

		/// <summary>Manually loads the model shadow.</summary>
		/// <param name="repositoryPath">Repository path.</param>
		/// <param name="filterDllPath">Filter dll path.</param>
		/// <param name="filterClassName">Filter class name.</param>
		/// <param name="filterInitializer">Filter initializer.</param>
		void IIsmModel.LoadShadowModel (string repositoryPath, string filterDllPath, string filterClassName, string filterInitializer)
		{
			// All four strings are forwarded as given. Loading and filter construction happen in
			// the library.
			mIIsmModel.LoadShadowModel (repositoryPath, filterDllPath, filterClassName, filterInitializer);
		}

		/// <summary>Clears the shadow model.</summary>
		void IIsmModel.ClearShadowModel ()
		{
			mIIsmModel.ClearShadowModel ();
		}

		/// <summary>Clears all custom properties (does not apply to custom sections or materials).</summary>
		void IIsmModel.ClearAllCustomProperties ()
		{
			mIIsmModel.ClearAllCustomProperties ();
		}

		/// <summary>Returns a list of all objects of the given type.</summary>
		/// <param name="ismType">the type of the objects.</param>
		/// <return>a list of IIsmObject objects.</return>
		IList_IIsmObject_ IIsmModel.GetObjects (INullableIsmObjectType ismType)
		{
			// The nullable type wrapper is unwrapped through its Value property, so the argument
			// itself must be non-null.
			return new CIList_IIsmObject_(mIIsmModel.GetObjects (ismType.Value));
		}

		/// <summary>Adds an object of the given type to the model - this is for advanced developers and its usage is discouraged.</summary>
		/// <param name="ismType">the type of the object.</param>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>the new IIsmObject object.</return>
		IIsmObject IIsmModel.AddObject (IsmObjectType ismType, string id)
		{
			var IIsmObject = mIIsmModel.AddObject (ismType, id);
			if (IIsmObject == null)
			{
				return null;
			}
			return new CIIsmObject(IIsmObject);
		}

		/// <summary>Removes the given supported object from the model - this is for advanced developers and its usage is discouraged.</summary>
		/// <param name="ismObject">the object to be removed.</param>
		void IIsmModel.RemoveObject (IIsmObject ismObject)
		{
			// The object to remove is unwrapped with GetInterface, so it must be a non-null
			// wrapper produced by this COM layer.
			mIIsmModel.RemoveObject (ismObject.GetInterface ());
		}

		/// <summary>Removes all objects of the given type from the model - this is for advanced developers and its usage is discouraged.</summary>
		/// <param name="ismType">the type of the object to be removed.</param>
		void IIsmModel.RemoveAllObjectsOfType (IsmObjectType ismType)
		{
			mIIsmModel.RemoveAllObjectsOfType (ismType);
		}

		/// <summary>Finds the object of the given identifier - this is for advanced developers and its usage is discouraged.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>the IIsmObject object.</return>
		IIsmObject IIsmModel.FindObject (string id)
		{
			var IIsmObject = mIIsmModel.FindObject (id);
			if (IIsmObject == null)
			{
				return null;
			}
			return new CIIsmObject(IIsmObject);
		}

		/// <summary>Returns a list of all objects present in the model.</summary>
		/// <return>a list of IIsmObject objects.</return>
		IList_IIsmObject_ IIsmModel.GetObjects ()
		{
			// This overload takes no type and returns every object, while the overload above
			// filters by type.
			return new CIList_IIsmObject_(mIIsmModel.GetObjects ());
		}

		/// <summary>Removes all nodes in the model.
		/// This may also remove floor systems etc.
		/// A model with no nodes is completely unconnected and it will be unstable.</summary>
		void IIsmModel.RemoveNodes ()
		{
			mIIsmModel.RemoveNodes ();
		}

		/// <summary>Returns a list of nodes that were changed or moved.  
		/// Fixes newly imported models.  
		/// Attempts to do the things that a model checker and node checker would do.</summary>
		/// <param name="connectivityTolerance">A tolerance for determining coincident nodes.</param>
		/// <param name="nodeMergingTolerance">A tolerance for merging nearby nodes.</param>
		/// <param name="nodeMemberSeparationFactor">A multiplication factor of the node-member connectivity tolerance.</param>
		/// <return>IList<IIsmNode> The nodes that were changed or moved.</return>
		IList_IIsmNode_ IIsmModel.FixNodes (double connectivityTolerance, double nodeMergingTolerance, double nodeMemberSeparationFactor)
		{
			// The returned list holds the nodes the library changed or moved. It is wrapped, not
			// copied.
			return new CIList_IIsmNode_(mIIsmModel.FixNodes (connectivityTolerance, nodeMergingTolerance, nodeMemberSeparationFactor));
		}

		/// <summary>Connects members and creates missing nodes wherever needed.</summary>
		/// <param name="connectivityTolerance">A tolerance for determining coincident nodes.</param>
		/// <param name="nodeMergingTolerance">A tolerance for merging nearby nodes.</param>
		/// <return>IList<IIsmNode> The nodes that were changed or moved.</return>
		IList_IIsmNode_ IIsmModel.AddMissingNodes (double connectivityTolerance, double nodeMergingTolerance)
		{
			return new CIList_IIsmNode_(mIIsmModel.AddMissingNodes (connectivityTolerance, nodeMergingTolerance));
		}

		/// <summary>Removes nodes that intersect members but are not connected to those members.</summary>
		/// <param name="connectivityTolerance">A tolerance for determining coincident nodes.</param>
		/// <param name="nodeMemberSeparationFactor">A multiplication factor of the node-member connectivity tolerance.</param>
		void IIsmModel.RemoveBadNodes (double connectivityTolerance, double nodeMemberSeparationFactor)
		{
			mIIsmModel.RemoveBadNodes (connectivityTolerance, nodeMemberSeparationFactor);
		}

		/// <summary>Moves moveable nodes into simplified plane.
		/// Uses the moveable nodes surface member connections to find a plane that fits them well.
		/// Planes are only generated and used if no other moved node has already moved them.</summary>
		/// <param name="moveableNodes">Nodes to check as moveable nodes and to attempt to move into planes.</param>
		/// <param name="planeTolerance">Tolerance in which nodes can fit into a plane without being moved. These should be small values and used for connecting nodes, not manual moving.</param>
		/// <param name="nodeMergingTolerance">Pick points less than this tolerance away from a plane, and merge the nodes together. If zero, no merging is done.</param>
		void IIsmModel.MoveNodesIntoSimplifiedPlanes (IList_IIsmNode_ moveableNodes, double planeTolerance, double nodeMergingTolerance)
		{
			// The node list is unwrapped before forwarding, so the library sees the same
			// underlying list and not a copy made here.
			mIIsmModel.MoveNodesIntoSimplifiedPlanes (moveableNodes.GetInterface (), planeTolerance, nodeMergingTolerance);
		}

		/// <summary>Alignes nodes with members.</summary>
		/// <param name="moveableNodes">nodes to align.</param>
		/// <param name="considerCurveMembers">whether to consider the model's CurveMembers or not.</param>
		/// <param name="considerSurfaceMembers">whether to consider the model's SurfaceMembers or not.</param>
		void IIsmModel.AlignNodes (IList_IIsmNode_ moveableNodes, bool considerCurveMembers, bool considerSurfaceMembers)
		{
			// The node list must be non-null because it is unwrapped with GetInterface.
			mIIsmModel.AlignNodes (moveableNodes.GetInterface (), considerCurveMembers, considerSurfaceMembers);
		}

		/// <summary>Merge nodes that are very close together.  
		/// Merging is determined by moving all nodes in the mergeableNodes into connected groups.  
		/// Two nodes are connected if the distance between them is within tolerance. 
		/// All nodes within the same group are then merged into a single node.</summary>
		/// <param name="mergeableNodes">Nodes to check for merging.</param>
		/// <param name="tolerance">Distance to compare nodes.</param>
		void IIsmModel.MergeNearbyNodes (IList_IIsmNode_ mergeableNodes, double tolerance)
		{
			// The mergeable nodes are unwrapped and passed straight on. Grouping and merging are
			// done by the library.
			mIIsmModel.MergeNearbyNodes (mergeableNodes.GetInterface (), tolerance);
		}

		/// <summary>Converts the model into using global coordinates.
		/// The local coordinate system defines the desired origin and the desired orientation.</summary>
		/// <param name="localCoordinateSystem">New coordinate system for the model.</param>
		void IIsmModel.ToGlobalCoordinates (IIsmCoordinateSystem3D localCoordinateSystem)
		{
			// The coordinate system must be non-null. It is unwrapped before the conversion is
			// forwarded.
			mIIsmModel.ToGlobalCoordinates (localCoordinateSystem.GetInterface ());
		}

		/// <summary>Converts the model into using local coordinates.
		/// The local coordinate system defines the desired origin and the desired orientation.</summary>
		/// <param name="localCoordinateSystem">New coordinate system for the model.</param>
		void IIsmModel.ToLocalCoordinates (IIsmCoordinateSystem3D localCoordinateSystem)
		{
			// This is the inverse direction of ToGlobalCoordinates and has the same unwrapping
			// requirement.
			mIIsmModel.ToLocalCoordinates (localCoordinateSystem.GetInterface ());
		}

		/// <summary>Removes any ISM objects that are empty.
		/// For example, a model could get progressed to your version which has new materials that are unused,
		/// and will then remain in your updated model. Use this method to cleanup unused objects in the model.</summary>
		/// <return>bool true of the model got upgraded.</return>
		bool IIsmModel.UpdateModel ()
		{
			// The boolean result comes straight from the library.
			return mIIsmModel.UpdateModel ();
		}

		/// <summary>Removes unused IsmAluminums from the model.</summary>
		void IIsmModel.RemoveUnusedAluminums ()
		{
			mIIsmModel.RemoveUnusedAluminums ();
		}

		/// <summary>Removes unused IsmConcretes from the model.</summary>
		void IIsmModel.RemoveUnusedConcretes ()
		{
			mIIsmModel.RemoveUnusedConcretes ();
		}

		/// <summary>Removes unused IsmMasonries from the model.</summary>
		void IIsmModel.RemoveUnusedMasonries ()
		{
			mIIsmModel.RemoveUnusedMasonries ();
		}

		/// <summary>Removes unused IsmOtherMaterials from the model.</summary>
		void IIsmModel.RemoveUnusedOtherMaterials ()
		{
			mIIsmModel.RemoveUnusedOtherMaterials ();
		}

		/// <summary>Removes unused IsmSteels from the model.</summary>
		void IIsmModel.RemoveUnusedSteels ()
		{
			mIIsmModel.RemoveUnusedSteels ();
		}

		/// <summary>Removes unused IsmTimbers from the model.</summary>
		void IIsmModel.RemoveUnusedTimbers ()
		{
			mIIsmModel.RemoveUnusedTimbers ();
		}

		/// <summary>Removes all unused materials from the model.</summary>
		void IIsmModel.RemoveUnusedMaterials ()
		{
			mIIsmModel.RemoveUnusedMaterials ();
		}

		/// <summary>Removes all unused nodes from the model.</summary>
		void IIsmModel.RemoveUnusedNodes ()
		{
			mIIsmModel.RemoveUnusedNodes ();
		}

		/// <summary>Removes all unused stories from the model.</summary>
		void IIsmModel.RemoveUnusedStories ()
		{
			mIIsmModel.RemoveUnusedStories ();
		}

		/// <summary>Removes all unused load cases from the model.</summary>
		void IIsmModel.RemoveUnusedLoadCases ()
		{
			mIIsmModel.RemoveUnusedLoadCases ();
		}

		/// <summary>Removes all unused table sections from the model.</summary>
		void IIsmModel.RemoveUnusedTableSections ()
		{
			mIIsmModel.RemoveUnusedTableSections ();
		}

		/// <summary>Removes all unused parametric sections from the model.</summary>
		void IIsmModel.RemoveUnusedParametricSections ()
		{
			mIIsmModel.RemoveUnusedParametricSections ();
		}

		/// <summary>Removes all unused custom sections from the model.</summary>
		void IIsmModel.RemoveUnusedCustomSections ()
		{
			mIIsmModel.RemoveUnusedCustomSections ();
		}

		/// <summary>Removes all unused varying sections from the model.</summary>
		void IIsmModel.RemoveUnusedVaryingSections ()
		{
			mIIsmModel.RemoveUnusedVaryingSections ();
		}

		/// <summary>Removes all unused built up sections from the model.</summary>
		void IIsmModel.RemoveUnusedBuiltUpSections ()
		{
			mIIsmModel.RemoveUnusedBuiltUpSections ();
		}

		/// <summary>Removes all unused sections from the model.</summary>
		void IIsmModel.RemoveUnusedSections ()
		{
			mIIsmModel.RemoveUnusedSections ();
		}

		/// <summary>Removes all unused rebar materials from the model.</summary>
		void IIsmModel.RemoveUnusedRebarMaterials ()
		{
			mIIsmModel.RemoveUnusedRebarMaterials ();
		}

		/// <summary>Removes all unused table steel decks from the model.</summary>
		void IIsmModel.RemoveUnusedTableSteelDecks ()
		{
			mIIsmModel.RemoveUnusedTableSteelDecks ();
		}

		/// <summary>Removes all unused custom steel decks from the model.</summary>
		void IIsmModel.RemoveUnusedCustomSteelDecks ()
		{
			mIIsmModel.RemoveUnusedCustomSteelDecks ();
		}

		/// <summary>Removes all unused steel decks from the model.</summary>
		void IIsmModel.RemoveUnusedSteelDecks ()
		{
			mIIsmModel.RemoveUnusedSteelDecks ();
		}

		/// <summary>Removes all unused composite decks from the model.</summary>
		void IIsmModel.RemoveUnusedCompositeDecks ()
		{
			mIIsmModel.RemoveUnusedCompositeDecks ();
		}

		/// <summary>Removes all unused table steel joists from the model.</summary>
		void IIsmModel.RemoveUnusedTableSteelJoists ()
		{
			mIIsmModel.RemoveUnusedTableSteelJoists ();
		}

		/// <summary>Removes all unused steel joists from the model.</summary>
		void IIsmModel.RemoveUnusedSteelJoists ()
		{
			mIIsmModel.RemoveUnusedSteelJoists ();
		}

		/// <summary>Creates a new Aluminum for this Model and returns it.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>IIsmAluminum.</return>
		IIsmAluminum IIsmModel.AddAluminum (string id)
		{
			var IIsmAluminum = mIIsmModel.AddAluminum (id);
			if (IIsmAluminum == null)
			{
				return null;
			}
			return new CIIsmAluminum(IIsmAluminum);
		}

		/// <summary>Looks for an IsmAluminum with given Id in the model and returns it.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>IIsmAluminum.</return>
		IIsmAluminum IIsmModel.FindAluminum (string id)
		{
			var IIsmAluminum = mIIsmModel.FindAluminum (id);
			if (IIsmAluminum == null)
			{
				return null;
			}
			return new CIIsmAluminum(IIsmAluminum);
		}

		/// <summary>Retrieves a list of all IsmAluminums in the model.</summary>
		/// <return>a list of IIsmAluminum objects.</return>
		IList_IIsmAluminum_ IIsmModel.GetAluminums ()
		{
			return new CIList_IIsmAluminum_(mIIsmModel.GetAluminums ());
		}

		/// <summary>Creates a new Concrete for this Model and returns it.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>IIsmConcrete.</return>
		IIsmConcrete IIsmModel.AddConcrete (string id)
		{
			var IIsmConcrete = mIIsmModel.AddConcrete (id);
			if (IIsmConcrete == null)
			{
				return null;
			}
			return new CIIsmConcrete(IIsmConcrete);
		}

		/// <summary>Looks for an IsmConcrete with given Id in the model and returns it.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>IIsmConcrete.</return>
		IIsmConcrete IIsmModel.FindConcrete (string id)
		{
			var IIsmConcrete = mIIsmModel.FindConcrete (id);
			if (IIsmConcrete == null)
			{
				return null;
			}
			return new CIIsmConcrete(IIsmConcrete);
		}

		/// <summary>Retrieves a list of all IsmConcretes in the model.</summary>
		/// <return>a list of IIsmConcrete objects.</return>
		IList_IIsmConcrete_ IIsmModel.GetConcretes ()
		{
			return new CIList_IIsmConcrete_(mIIsmModel.GetConcretes ());
		}

		/// <summary>Creates a new Masonry for this Model and returns it.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>IIsmMasonry.</return>
		IIsmMasonry IIsmModel.AddMasonry (string id)
		{
			var IIsmMasonry = mIIsmModel.AddMasonry (id);
			if (IIsmMasonry == null)
			{
				return null;
			}
			return new CIIsmMasonry(IIsmMasonry);
		}

		/// <summary>Looks for an IsmMasonry with given Id in the model and returns it.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>IIsmMasonry.</return>
		IIsmMasonry IIsmModel.FindMasonry (string id)
		{
			var IIsmMasonry = mIIsmModel.FindMasonry (id);
			if (IIsmMasonry == null)
			{
				return null;
			}
			return new CIIsmMasonry(IIsmMasonry);
		}

		/// <summary>Retrieves a list of all IsmMasonries in the model.</summary>
		/// <return>a list of IIsmMasonry objects.</return>
		IList_IIsmMasonry_ IIsmModel.GetMasonries ()
		{
			return new CIList_IIsmMasonry_(mIIsmModel.GetMasonries ());
		}

		/// <summary>Creates a new Steel for this Model and returns it.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>IIsmSteel.</return>
		IIsmSteel IIsmModel.AddSteel (string id)
		{
			var IIsmSteel = mIIsmModel.AddSteel (id);
			if (IIsmSteel == null)
			{
				return null;
			}
			return new CIIsmSteel(IIsmSteel);
		}

		/// <summary>Looks for an IsmSteel with given Id in the model and returns it.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>IIsmSteel.</return>
		IIsmSteel IIsmModel.FindSteel (string id)
		{
			var IIsmSteel = mIIsmModel.FindSteel (id);
			if (IIsmSteel == null)
			{
				return null;
			}
			return new CIIsmSteel(IIsmSteel);
		}

		/// <summary>Retrieves a list of all IsmSteels in the model.</summary>
		/// <return>a list of IIsmSteel objects.</return>
		IList_IIsmSteel_ IIsmModel.GetSteels ()
		{
			return new CIList_IIsmSteel_(mIIsmModel.GetSteels ());
		}

		/// <summary>Creates a new IsmTimber for this Model and returns it.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>IIsmTimber.</return>
		IIsmTimber IIsmModel.AddTimber (string id)
		{
			var IIsmTimber = mIIsmModel.AddTimber (id);
			if (IIsmTimber == null)
			{
				return null;
			}
			return new CIIsmTimber(IIsmTimber);
		}

		/// <summary>Looks for an IsmTimber with given Id in the model and returns it.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>IIsmTimber.</return>
		IIsmTimber IIsmModel.FindTimber (string id)
		{
			var IIsmTimber = mIIsmModel.FindTimber (id);
			if (IIsmTimber == null)
			{
				return null;
			}
			return new CIIsmTimber(IIsmTimber);
		}

		/// <summary>Retrieves a list of all IsmTimbers in the model.</summary>
		/// <return>a list of IIsmTimber objects.</return>
		IList_IIsmTimber_ IIsmModel.GetTimbers ()
		{
			return new CIList_IIsmTimber_(mIIsmModel.GetTimbers ());
		}

		/// <summary>Creates a new OtherMaterial for this Model and returns it.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>IIsmOtherMaterial.</return>
		IIsmOtherMaterial IIsmModel.AddOtherMaterial (string id)
		{
			var IIsmOtherMaterial = mIIsmModel.AddOtherMaterial (id);
			if (IIsmOtherMaterial == null)
			{
				return null;
			}
			return new CIIsmOtherMaterial(IIsmOtherMaterial);
		}

		/// <summary>Looks for an IsmOtherMaterial with given Id in the model and returns it.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>IIsmOtherMaterial.</return>
		IIsmOtherMaterial IIsmModel.FindOtherMaterial (string id)
		{
			var IIsmOtherMaterial = mIIsmModel.FindOtherMaterial (id);
			if (IIsmOtherMaterial == null)
			{
				return null;
			}
			return new CIIsmOtherMaterial(IIsmOtherMaterial);
		}

		/// <summary>Retrieves a list of all IsmOtherMaterial in the model.</summary>
		/// <return>a list of IIsmOtherMaterial objects.</return>
		IList_IIsmOtherMaterial_ IIsmModel.GetOtherMaterials ()
		{
			return new CIList_IIsmOtherMaterial_(mIIsmModel.GetOtherMaterials ());
		}

		/// <summary>Creates a new parametric shape for this Model and returns it.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <param name="shapeKind">the shape kind.</param>
		/// <return>a IIsmParametricSection object.</return>
		IIsmParametricSection IIsmModel.AddParametricSection (string id, IsmParametricShapeKind shapeKind)
		{
			// The shape kind is an enum and is passed through without conversion.
			var IIsmParametricSection = mIIsmModel.AddParametricSection (id, shapeKind);
			if (IIsmParametricSection == null)
			{
				return null;
			}
			return new CIIsmParametricSection(IIsmParametricSection);
		}

		/// <summary>Looks for a parametric shape with given ID in the model and returns it.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmParametricSection object.</return>
		IIsmParametricSection IIsmModel.FindParametricSection (string id)
		{
			var IIsmParametricSection = mIIsmModel.FindParametricSection (id);
			if (IIsmParametricSection == null)
			{
				return null;
			}
			return new CIIsmParametricSection(IIsmParametricSection);
		}

		/// <summary>Retrieves a list of all parametric shapes in the model.</summary>
		/// <return>a list of IIsmParametricSection objects.</return>
		IList_IIsmParametricSection_ IIsmModel.GetParametricSections ()
		{
			return new CIList_IIsmParametricSection_(mIIsmModel.GetParametricSections ());
		}

		/// <summary>Retrieves a list of possible organizations for table sections available given the IsmModel's version.</summary>
		/// <return>a IList<string>.</return>
		IList_string_ IIsmModel.AvailableTableSectionStandardsOrganizations ()
		{
			return new CIList_string_(mIIsmModel.AvailableTableSectionStandardsOrganizations ());
		}

		/// <summary>Retrieves a list of possible sections for a set of organization, revision and manufacturer.</summary>
		/// <param name="standardsOrganization">the given standards organization.</param>
		/// <param name="revision">the given revision.</param>
		/// <param name="manufacturer">the given manufacturer.</param>
		/// <return>a IList<string>.</return>
		IList_string_ IIsmModel.AvailableTableSections (string standardsOrganization, string revision, string manufacturer)
		{
			return new CIList_string_(mIIsmModel.AvailableTableSections (standardsOrganization, revision, manufacturer));
		}

		/// <summary>Retrieves the standard name of a table section.</summary>
		/// <param name="standardsOrganization">the given standards organization.</param>
		/// <param name="revision">the given revision.</param>
		/// <param name="manufacturer">the given manufacturer.</param>
		/// <param name="sectionName">the given section name.</param>
		/// <return>a string.</return>
		string IIsmModel.GetStandardTableSectionName (string standardsOrganization, string revision, string manufacturer, string sectionName)
		{
			return mIIsmModel.GetStandardTableSectionName (standardsOrganization, revision, manufacturer, sectionName);
		}

		/// <summary>Determines whether the table key values are supported in the IsmModel, IsmModel to used as a filter.</summary>
		/// <param name="standardsOrganization">the given standards organization.</param>
		/// <param name="revision">the given revision.</param>
		/// <param name="manufacturer">the given manufacturer.</param>
		/// <param name="sectionName">the given section name.</param>
		/// <return>a bool.</return>
		bool IIsmModel.IsTableSectionSupported (string standardsOrganization, string revision, string manufacturer, string sectionName)
		{
			return mIIsmModel.IsTableSectionSupported (standardsOrganization, revision, manufacturer, sectionName);
		}

		/// <summary>Determines whether a table section is supported in the IsmModel's Active Structure, if the IsmModel's Active Structure is null, then the model's version will be taken in consideration.</summary>
		/// <param name="standardsOrganization">the given standards organization.</param>
		/// <param name="sectionName">the given section name.</param>
		/// <return>a bool.</return>
		bool IIsmModel.IsTableSectionSupported (string standardsOrganization, string sectionName)
		{
			return mIIsmModel.IsTableSectionSupported (standardsOrganization, sectionName);
		}

		/// <summary>Adds a new table section and returns the new object.</summary>
		/// <param name="standardsOrganization">the given standards organization.</param>
		/// <param name="revision">the given revision.</param>
		/// <param name="manufacturer">the given manufacturer.</param>
		/// <param name="sectionName">the given section name.</param>
		/// <return>a IIsmTableSection object.</return>
		IIsmTableSection IIsmModel.AddTableSection (string standardsOrganization, string revision, string manufacturer, string sectionName)
		{
			var IIsmTableSection = mIIsmModel.AddTableSection (standardsOrganization, revision, manufacturer, sectionName);
			if (IIsmTableSection == null)
			{
				return null;
			}
			return new CIIsmTableSection(IIsmTableSection);
		}

		/// <summary>Adds a new table section and returns the new object, considers the IsmModel's Active Structure when defining its organization and revision, if the IsmModel's Active Structure is null, the model's version will be taken in consideration.</summary>
		/// <param name="standardsOrganization">the given standards organization.</param>
		/// <param name="sectionName">the given section name.</param>
		/// <return>a IIsmTableSection object.</return>
		IIsmTableSection IIsmModel.AddTableSection (string standardsOrganization, string sectionName)
		{
			var IIsmTableSection = mIIsmModel.AddTableSection (standardsOrganization, sectionName);
			if (IIsmTableSection == null)
			{
				return null;
			}
			return new CIIsmTableSection(IIsmTableSection);
		}

		/// <summary>Determines if the shadow model supports the specified table section.</summary>
		/// <param name="sectionName">the given section name.</param>
		/// <return>a bool.</return>
		bool IIsmModel.IsShadowTableSectionSupported (string sectionName)
		{
			return mIIsmModel.IsShadowTableSectionSupported (sectionName);
		}

		/// <summary>Adds a new table section in the IsmModel's shadow model, do not return an object, used with property SteelDetailingEngineerUI.ShadowModel.</summary>
		/// <param name="sectionName">the given section name.</param>
		/// <return>a IIsmTableSection object.</return>
		IIsmTableSection IIsmModel.AddShadowTableSection (string sectionName)
		{
			var IIsmTableSection = mIIsmModel.AddShadowTableSection (sectionName);
			if (IIsmTableSection == null)
			{
				return null;
			}
			return new CIIsmTableSection(IIsmTableSection);
		}

		/// <summary>Looks for a table section with given Id in the model and returns it.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmTableSection object.</return>
		IIsmTableSection IIsmModel.FindTableSection (string id)
		{
			var IIsmTableSection = mIIsmModel.FindTableSection (id);
			if (IIsmTableSection == null)
			{
				return null;
			}
			return new CIIsmTableSection(IIsmTableSection);
		}

		/// <summary>Looks for a table section with given keys in the model and returns it.</summary>
		/// <param name="standardsOrganization">the given standards organization.</param>
		/// <param name="revision">the given revision.</param>
		/// <param name="manufacturer">the given manufacturer.</param>
		/// <param name="sectionName">the given section name.</param>
		/// <return>a IIsmTableSection object.</return>
		IIsmTableSection IIsmModel.FindTableSection (string standardsOrganization, string revision, string manufacturer, string sectionName)
		{
			// This lookup uses the four table keys instead of an id, and returns null when there
			// is no match.
			var IIsmTableSection = mIIsmModel.FindTableSection (standardsOrganization, revision, manufacturer, sectionName);
			if (IIsmTableSection == null)
			{
				return null;
			}
			return new CIIsmTableSection(IIsmTableSection);
		}

		/// <summary>Retrieves a list of all table sections in the model.</summary>
		/// <return>a list of IIsmTableSection objects.</return>
		IList_IIsmTableSection_ IIsmModel.GetTableSections ()
		{
			return new CIList_IIsmTableSection_(mIIsmModel.GetTableSections ());
		}

		/// <summary>Creates a new custom shape for this Model and returns it.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmCustomSection object.</return>
		IIsmCustomSection IIsmModel.AddCustomSection (string id)
		{
			var IIsmCustomSection = mIIsmModel.AddCustomSection (id);
			if (IIsmCustomSection == null)
			{
				return null;
			}
			return new CIIsmCustomSection(IIsmCustomSection);
		}

		/// <summary>Looks for a custom shape with given ID in the model and returns it.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmCustomSection object.</return>
		IIsmCustomSection IIsmModel.FindCustomSection (string id)
		{
			var IIsmCustomSection = mIIsmModel.FindCustomSection (id);
			if (IIsmCustomSection == null)
			{
				return null;
			}
			return new CIIsmCustomSection(IIsmCustomSection);
		}

		/// <summary>Retrieves a list of all custom sections in the model.</summary>
		/// <return>a list of IIsmCustomSection objects.</return>
		IList_IIsmCustomSection_ IIsmModel.GetCustomSections ()
		{
			return new CIList_IIsmCustomSection_(mIIsmModel.GetCustomSections ());
		}

		/// <summary>Creates a new built up section for this Model and returns it.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmBuiltUpSection object.</return>
		IIsmBuiltUpSection IIsmModel.AddBuiltUpSection (string id)
		{
			var IIsmBuiltUpSection = mIIsmModel.AddBuiltUpSection (id);
			if (IIsmBuiltUpSection == null)
			{
				return null;
			}
			return new CIIsmBuiltUpSection(IIsmBuiltUpSection);
		}

		/// <summary>Looks for a built up sections with given ID in the model and returns it.</summary>
		/// <param name="id">unique identifier for the item.</param>
		/// <return>a IIsmBuiltUpSection object.</return>
		IIsmBuiltUpSection IIsmModel.FindBuiltUpSection (string id)
		{
			var IIsmBuiltUpSection = mIIsmModel.FindBuiltUpSection (id);
			if (IIsmBuiltUpSection == null)
			{
				return null;
			}
			return new CIIsmBuiltUpSection(IIsmBuiltUpSection);
		}

		/// <summary>Returns a COM untyped pointer wrapper. Allows the wrapper to be typecast.</summary>
		/// <return>a untyped COM wrapper.</return>
		[System.Runtime.InteropServices.ComVisible (false)]
		public object GetOriginalObject ()
		{
			// This returns the same library object as GetInterface, typed as object, so that a COM
			// client can cast the untyped result.
			return mIIsmModel;
		}
	}
}
