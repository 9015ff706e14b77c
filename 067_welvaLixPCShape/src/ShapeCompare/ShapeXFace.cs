/*
 * Declares the result codes and comparison grades used when shapes are matched: match and option
 * outcomes, leg directions, leg, type and ordinal equality, compare modes and traverse direction.
 */
using welvaLix.PC.Shape.Collections;

namespace welvaLix.PC.Shape.ShapeCompare
{
	public enum ShapeMatchResults
	{
		Success = 0,
		ShapeListEmpty = 1,
		UseExistingShape = 2,
		InvalidLegList = 3,
		MatchesFoundButRulesViolated = 4,
		UnknownFailure = 5,
		/// <summary>
		/// NoMatchFound is 9 rather than 6, so these codes are not contiguous and cannot be treated
		/// as a range.
		/// </summary>
		NoMatchFound = 9
	}

	public enum ShapeOptionResults
	{
		ErrorLoadingShape = -1,
		NoChange = 0,
		NewShapeSelected = 1
	}

	/// <summary>
	/// Values run on from 0, giving Terminal 1, StraightUp 2, the eight Up axes and quadrants 3 to
	/// 10, Flat 11 to 18, Down 19 to 26 and StraightDown 27.
	/// </summary>
	public enum AdjacentLegDirection
	{
		Uninitialized = 0,
		Terminal,
		StraightUp,
		UpPosX,
		UpQuad1,
		UpPosY,
		UpQuad2,
		UpNegX,
		UpQuad3,
		UpNegY,
		UpQuad4,
		FlatPosX,
		FlatQuad1,
		FlatPosY,
		FlatQuad2,
		FlatNegX,
		FlatQuad3,
		FlatNegY,
		FlatQuad4,
		DownPosX,
		DownQuad1,
		DownPosY,
		DownQuad2,
		DownNegX,
		DownQuad3,
		DownNegY,
		DownQuad4,
		StraightDown
	}

	public enum LegEquality
	{
		Equal = 0,
		Similar = 1,
		NotEqual = 2
	}

	public enum DirectionCompareType
	{
		ParallelOnly = 0,
		ParallelOrPerpendicular = 1
	}

	public enum ShapeTypeEquality
	{
		Equal = 0,
		NotEqual = 1
	}

	public enum OrdinalEquality
	{
		AllEqual = 0,
		LongestEqual = 1,
		NotEqual = 2
	}

	public enum TraverseDirection
	{
		Undefined = 0,
		Forward = 1,
		Backward = 2
	}
}
