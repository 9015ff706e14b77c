namespace Bentley.ECObjects.UI
	{
	/// <summary>
	/// Interface for object entries in a standard values table
	/// </summary>
	public interface IECStandardValuesEntry
		{
		/// <summary>
		/// Get the localizable string that should be displayed for this value.
		/// </summary>
		string DisplayString { get; }
		}
	}
