namespace Bentley.EC.Controls
{
	using System.Collections.Generic;	// required for IDictionary
	using System.ComponentModel;		// required for PropertyDescriptor
	using System.Globalization;			// required for CultureInfo
	using Bentley.ECObjects;				// required for ECObjects.Schema_LocateSchema
	using Bentley.ECObjects.Instance;	// required for IECInstance
	using Bentley.ECObjects.Schema;		// required for IECClass

	/// <summary>
	/// A factory class that helps you to create various descriptors and converters.
	/// </summary>
	public sealed class ECPropertyDescriptorFactory
	{
		/// <summary>
		/// The private constructor stops instances from being created. The class has no members.
		/// </summary>
		private ECPropertyDescriptorFactory ()
		{
		}
	}
}
