namespace Bentley.ExtensionDiscovery
	{
	using System;
	using System.Runtime.Serialization;

	using Bentley.Exceptions;

	/// <summary>
	/// Exception is thrown if application is registered under the same category
	/// that has the same version.
	/// </summary>
	[Serializable]
	public class ApplicationIsAlreadyRegisteredException : EnvironmentalException
		{
		/// <summary>
		/// Construct a new ApplicationIsAlreadyRegisteredException.
		/// </summary>
		public ApplicationIsAlreadyRegisteredException ()
			{ }

		/// <summary>
		/// Construct a new ApplicationIsAlreadyRegisteredException.
		/// </summary>
		/// <param name="message">Message text.</param>
		public ApplicationIsAlreadyRegisteredException (string message)
			: base (message)
			{ }

		/// <summary>
		/// Construct a new ApplicationIsAlreadyRegisteredException.
		/// </summary>
		/// <param name="message">Message text.</param>
		/// <param name="ex">Internal exception.</param>
		public ApplicationIsAlreadyRegisteredException (string message, Exception ex)
			: base (message, ex)
			{ }

		/// <summary>
		/// Construct a new ApplicationIsAlreadyRegisteredException.
		/// </summary>
		/// <param name="category">Category name.</param>
		/// <param name="version">Category version.</param>
		/// <param name="appName">Application name which is already registered.</param>
		public ApplicationIsAlreadyRegisteredException (string category, string version, string appName)
			: base ("Application " + appName + " is already registered under category " + category + " and version " + version + ".")
			{ }

		/// <summary>
		/// Construct a new ApplicationIsAlreadyRegisteredException.
		/// </summary>
		/// <param name="serializationInfo">Serialization info.</param>
		/// <param name="streamingContext">Streaming context.</param>
		protected ApplicationIsAlreadyRegisteredException (SerializationInfo serializationInfo, StreamingContext streamingContext)
			: base (serializationInfo, streamingContext)
			{ }
		}
	}
