/*
 * Value sets for the two element sets, clash tree node kinds, tree view modes and criteria
 * validation levels.
 */
namespace Bentley.ClashDetection
{
	public enum SetEnum
	{
		A = 0,
		B = 1
	}

	public enum ClashTreeNodeType
	{
		AllJobs = 0,
		Job = 1,
		Report = 2,
		Group = 3,
	}

	public enum ClashTreeViewMode
	{
		None = 0,
		JobMode = 1,
		ReportMode = 2
	}

	enum CriteriaValidation
	{
		Valid = 0,
		Warning = 1,
		Error = 2
	}
}
