using System;
using System.Globalization;
using System.Runtime.Serialization;

using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.Exceptions;

namespace Bentley.ECExchange.Synchronization
{
	/// <summary>
	/// Synchronization Id is missed exception
	/// </summary>
	[Serializable]
	public class SyncIDMissedException : BaseException
	{
		/// <summary>
		/// This constructor is used to instantiate SyncIDMissedException
		/// for a different purposes
		/// </summary>
		public SyncIDMissedException() : base("SyncIDMissedException") { }

		/// <summary>
		/// This constructor is used to instantiate SyncIDMissedException
		/// for a different purposes
		/// </summary>
		public SyncIDMissedException(String message) : base(message) { }

		/// <summary>
		/// This constructor is used to instantiate SyncIDMissedException
		/// for a different purposes
		/// </summary>
		public SyncIDMissedException(String message, Exception innerException) : base(message, innerException) { }

		/// <summary>
		/// SyncIDMissedException instantiation with an instance, which has
		/// not a SyncID, which is necessary for import/export operations
		/// </summary>
		/// <param name="instance">The instance, which is exported/imported by
		/// ECExchange and has not SyncID value</param>
		public SyncIDMissedException(IECInstance instance)
			: base(
				String.Format(
					CultureInfo.InvariantCulture,
					LocalizedStrings.SyncIDIsMissedForInstance0,
					new ECKey(instance))
			)
		{
		}

		/// <summary>
		/// This constructor is used to instantiate the exception in response
		/// to deserializing a serialized instance. SyncIDMissedException is marked [Serializable]
		/// </summary>
		protected SyncIDMissedException(SerializationInfo serializationInfo, StreamingContext streamingContext)
			: base(serializationInfo, streamingContext)
		{
		}
	}

	/// <summary>
	/// Sync ID Property not defined exception
	/// </summary>
	[Serializable]
	public class SyncIDPropertyNotDefined : BaseException
	{
		/// <summary>
		/// This constructor is used to instantiate SyncIDPropertyNotDefined
		/// for a different purposes
		/// </summary>
		public SyncIDPropertyNotDefined() : base("SyncIDPropertyNotDefined") { }

		/// <summary>
		/// This constructor is used to instantiate SyncIDPropertyNotDefined
		/// for a different purposes
		/// </summary>
		public SyncIDPropertyNotDefined(String message) : base(message) { }

		/// <summary>
		/// This constructor is used to instantiate SyncIDPropertyNotDefined
		/// for a different purposes
		/// </summary>
		public SyncIDPropertyNotDefined(String message, Exception innerException) : base(message, innerException) { }

		/// <summary>
		/// SyncIDPropertyNotDefined instantiation with an ECClass, which
		/// contains a property with the name used for storing synchronization Id
		/// </summary>
		/// <param name="ecClass">The ECClass, which should describe instances of
		/// SyncID objects and which should contain a property with the name assigned
		/// to store the synchronization Id</param>
		public SyncIDPropertyNotDefined(IECClass ecClass)
			: base(
				String.Format(
					CultureInfo.InvariantCulture,
					LocalizedStrings.Class01HasNoSyncIDProperty,
					ecClass.Schema != null ? ecClass.Schema.Name : "", ecClass.Name)
			)
		{
		}

		/// <summary>
		/// This constructor is used to instantiate the exception in response
		/// to deserializing a serialized instance. SyncIDPropertyNotDefined is marked [Serializable]
		/// </summary>
		protected SyncIDPropertyNotDefined(SerializationInfo serializationInfo, StreamingContext streamingContext)
			: base(serializationInfo, streamingContext)
		{
		}
	}
}
