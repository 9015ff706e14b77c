using System;

namespace Bentley.ECObjects.Units
	{
	/// <summary>
	/// NullUnitException is thrown when a method expects a Unit object to be passed in
	/// (or be pulled from a Schema), but the Unit object is null.
	/// </summary>
	[System.Serializable]
	public class NullUnitException : Bentley.Exceptions.ProgrammerException
		{
		/// <summary>
		/// Creates a new <see cref="NullUnitException" /> instance.
		/// </summary>
		public NullUnitException ()
			: base ()
			{
			}

		/// <summary>
		/// Creates a new <see cref="NullUnitException" /> instance.
		/// </summary>
		/// <param name="propertyName">
		/// The name of the ECProperty that has a unit override but the unit override value is null.
		/// </param>
		public NullUnitException (string propertyName)
			: base (propertyName)
			{
			}

		/// <summary>
		/// Creates a new <see cref="NullUnitException" /> instance.
		/// </summary>
		/// <param name="propertyName">
		/// The name of the ECProperty that has a unit override but the unit override value is null.
		/// </param>
		/// <param name="innerException">The exception that will be the inner exception of this exception.</param>
		public NullUnitException (String propertyName, Exception innerException)
			: base (propertyName, innerException)
			{
			}

		/// <summary>
		/// Serialization constructor
		/// </summary>
		protected NullUnitException (System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext streamingContext)
			: base(serializationInfo, streamingContext)
			{
			} 
		}
	}
