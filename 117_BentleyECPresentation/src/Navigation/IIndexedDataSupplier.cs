namespace Bentley.EC.Presentation.Navigation
{
	/// <summary>
	/// Retrieves index for an item.
	/// </summary>
	/// <typeparam name="T">Item type.</typeparam>
	public interface IIndexedDataSupplier<T>
	{
		/// <summary>
		/// Retrieves item's index.
		/// </summary>
		/// <param name="item">Item stored in the data supplier.</param>
		/// <param name="index">Item's index in the collection.</param>
		/// <returns>True there is an index for the given item, false otherwise.</returns>
		bool TryGetIndex (T item, out int index);
	}
}
