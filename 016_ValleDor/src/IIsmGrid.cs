using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
namespace ValleDor {
	/// <summary>
	/// Represents an ISM Grid
	/// </summary>
	[ComVisible(true)]
	[Guid("A5B82895-ED79-4498-B1C1-6E79953F3877")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public partial interface IIsmGrid :IIsmObject, IIsmPropertyHolder {

		/// <summary>
		/// The grid lines
		/// </summary>
		[ComVisible(true)]
		IList_IIsmGridLine_ GridLines {
			// Read-only from COM; grid lines are added or removed through the model, not through
			// this list.
			[ComVisible(true)]
			get;
		}

		/// <summary>
		/// If true, this is a plan grid.
		/// Plan grids are grids that were created in the Structural Modeling product
		/// as part of a formal 3D view. Plan grids cannot be saved in a repository.
		/// Plan grids are used to specify the locations where a Plan suite will
		/// create its dimensions, and are not intended to be used as engineering
		/// gridlines. For example, in a multi-story building, the plan grids in one
		/// story might serve as the datum planes for all the stories above it.
		/// Plan grids are also used to represent underlay background information
		/// that is saved in a IIsmModel main file (e.g. for an existing building). 
		/// In addition, each IIsmModel file has a single plan grid which contains
		/// attributes like units, house style, company name, company logo, etc. 
		/// If false, this grid represents an ordinary set of grid lines.
		/// </summary>
		[ComVisible(true)]
		bool IsPlanGrid {
			// Read-only here, so whether a grid is a plan grid is fixed by whoever created it.
			[ComVisible(true)]
			get;
		}

		/// <summary>
		/// (UNIT: M)
		/// The origin of the grid. 
		/// The Origin.Z value of a plan grid modifies the base datum plane elevations of all the 
		/// stories that use (that is, reference) the grid. For example, if the bottom datum plane 
		/// of a story has a base elevation of -10.0 and that story uses a plan grid whose origin's 
		/// Z value is -1.0, the base datum plane of the story is actually at an elevation of -11.0.
		/// </summary>
		[ComVisible(true)]
		IIsmPoint3D Origin {
			// Origin.Z shifts the datum planes of every story in UsedByStories, so changing it
			// moves all of those stories at once.
			[ComVisible(true)]
			get;
			// Setting the origin leaves the axes alone; only the position of the grid changes.
			[ComVisible(true)]
			set;
		}

		/// <summary>
		/// (UNIT: M)
		/// The radial direction. Always a unit vector.
		/// </summary>
		[ComVisible(true)]
		IIsmPoint3D RAxis {
			// No setter: the R and S axes change only together through SetRAxisSAxis, so the T
			// axis can always be derived from a consistent pair.
			[ComVisible(true)]
			get;
		}

		/// <summary>
		/// (UNIT: M)
		/// The standard direction. Always a unit vector.
		/// </summary>
		[ComVisible(true)]
		IIsmPoint3D SAxis {
			[ComVisible(true)]
			get;
		}

		/// <summary>
		/// (UNIT: M)
		/// The Cartesian product of the R axis and the S axis. Always a unit vector.
		/// </summary>
		[ComVisible(true)]
		IIsmPoint3D TAxis {
			// Follows from RAxis and SAxis, so it has no setter and changes whenever SetRAxisSAxis
			// is called.
			[ComVisible(true)]
			get;
		}

		/// <summary>
		/// List of stories that use this grid.
		/// Every story uses exactly one grid. Thus, the length of this list
		/// represents the number of stories that use this grid.
		/// </summary>
		[ComVisible(true)]
		IList_IIsmStory_ UsedByStories {
			// The count of this list equals the number of stories that reference this grid, so an
			// empty list means no story uses it.
			[ComVisible(true)]
			get;
		}

		/// <summary>
		/// Hidden from COM because it hands back the wrapped 7.0 API object, which COM clients
		/// cannot consume.
		/// </summary>
		[ComVisible(false)]
		Bentley.Structural.Ism.Api_7_0.IIsmGrid GetInterface();
		/// <summary>
		/// Returns a bool rather than throwing, so callers must check the result to know whether
		/// the Z value was copied.
		/// </summary>
		[ComVisible(true)]
		bool CopyShadowPlanGridOriginZ();
		/// <summary>
		/// Takes both axes in one call so the pair is never seen half-updated, and the T axis is
		/// derived from the two.
		/// </summary>
		[ComVisible(true)]
		void SetRAxisSAxis(IIsmPoint3D rAxis, IIsmPoint3D sAxis);
		/// <summary>
		/// includeGridLines decides whether the owned grid lines move to the substructure along
		/// with the grid.
		/// </summary>
		[ComVisible(true)]
		void AssignToSubStructure(IIsmSubStructure ismSubStructure, bool includeGridLines);
	}
}
