namespace Bentley.ExtensionDiscovery
	{
	using System;
	using System.Runtime.Serialization;

	using Bentley.Exceptions;

	/// <summary>
	/// Exception is thrown if extension is registered with the same category with the same version.
	/// </summary>
	[Serializable]
	public class ExtensionIsAlreadyRegisteredException : EnvironmentalException
		{
		/// <summary>
		/// Construct an ExtensionIsAlreadyRegisteredException.
		/// </summary>
		public ExtensionIsAlreadyRegisteredException ()
			{ }

		/// <summary>
		/// Construct an ExtensionIsAlreadyRegisteredException.
		/// </summary>
		/// <param name="message">Error message.</param>
		public ExtensionIsAlreadyRegisteredException (string message)
			: base (message)
			{ }

		/// <summary>
		/// Construct an ExtensionIsAlreadyRegisteredException.
		/// </summary>
		/// <param name="message">Error message.</param>
		/// <param name="ex">Internal exception.</param>
		public ExtensionIsAlreadyRegisteredException (string message, Exception ex)
			: base (message, ex)
			{ }

		/// <summary>
		/// Construct an ExtensionIsAlreadyRegisteredException.
		/// </summary>
		/// <param name="category">Category name.</param>
		/// <param name="version">Category version.</param>
		/// <param name="extensionName">Name of extension which is already registered.</param>
		public ExtensionIsAlreadyRegisteredException (string category, string version, string extensionName)
			: base ("Extension " + extensionName + " is already registered under category " + category + " and version " + version + ".")
			{ }

		/// <summary>
		/// Construct an ExtensionIsAlreadyRegisteredException.
		/// </summary>
		/// <param name="serializationInfo">Serialization info.</param>
		/// <param name="streamingContext">Streaming context.</param>
		protected ExtensionIsAlreadyRegisteredException (SerializationInfo serializationInfo, StreamingContext streamingContext)
			: base (serializationInfo, streamingContext)
			{ }
		}
	}
