using Bentley.Collections;
using Bentley.ECObjects.Instance;


namespace Bentley.EC.Persistence.Query
	{
	/// <summary>
	/// An accessor which indicates that the query result should not build the count as part of the result
	/// </summary>
	public class ReturnNoCountQueryResultAccessor : NamedValueAccessor<ReturnNoCountQueryResultAccessor,bool> { }

	/// <summary>
	/// An accessor which indicates that the query result should use the supplied SQL string pointer as a filter to do secondary searches.
	/// </summary>
	public class SearchStringSecondaryFilterAccessor : NamedValueAccessor<SearchStringSecondaryFilterAccessor, System.IntPtr> { }

	/// <summary>
	/// An accessor which indicates that any native backed property in query result IECInstances should return DBNull when queried unless
	/// GetValueFromDB is called
	/// </summary>
	public class PopulateNativeBackedInstanceOnDemandAccessor : NamedValueAccessor<PopulateNativeBackedInstanceOnDemandAccessor,bool> { }
	}
