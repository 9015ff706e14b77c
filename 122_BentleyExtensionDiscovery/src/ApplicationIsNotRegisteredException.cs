namespace Bentley.ExtensionDiscovery
{
	using System;
	using System.Runtime.Serialization;

	using Bentley.Exceptions;

	/// <summary>
	/// Thrown during registration or deregistration of an application.
	/// </summary>
	[Serializable]
	public class ApplicationIsNotRegisteredException : EnvironmentalException
		{
		/// <summary>
		/// Create a new ApplicationIsNotRegisteredException.
		/// </summary>
		public ApplicationIsNotRegisteredException ()
			{ }

		/// <summary>
		/// Construct a new ApplicationIsNotRegisteredException.
		/// </summary>
		/// <param name="message">Message text.</param>
		public ApplicationIsNotRegisteredException (string message)
			: base (message)
			{ }

		/// <summary>
		/// Construct a new ApplicationIsNotRegisteredException.
		/// </summary>
		/// <param name="message">Message text.</param>
		/// <param name="ex">Internal exception.</param>
		public ApplicationIsNotRegisteredException (string message, Exception ex)
			: base (message, ex)
			{ }

		/// <summary>
		/// Construct a new ApplicationIsNotRegisteredException.
		/// </summary>
		/// <param name="category">Category name.</param>
		/// <param name="version">Category version.</param>
		/// <param name="appName">Application name which is not registered.</param>
		public ApplicationIsNotRegisteredException (string category, string version, string appName)
			: base ("Application " + appName + " is not registered under extension category " + category + " and version " + version + ".")
			{ }

		/// <summary>
		/// Construct a new ApplicationIsNotRegisteredException.
		/// </summary>
		/// <param name="serializationInfo">Serialization info.</param>
		/// <param name="streamingContext">Streaming context.</param>
		protected ApplicationIsNotRegisteredException (SerializationInfo serializationInfo, StreamingContext streamingContext)
			: base (serializationInfo, streamingContext)
			{ }
		}
	}
