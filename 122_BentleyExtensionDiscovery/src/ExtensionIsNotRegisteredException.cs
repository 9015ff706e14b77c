namespace Bentley.ExtensionDiscovery
	{
	using System;
	using System.Runtime.Serialization;
	using Bentley.Exceptions;

	/// <summary>
	/// Exception is thrown during removal of extensions which aren't registered in the machine.
	/// </summary>
	[Serializable]
	public class ExtensionIsNotRegisteredException : EnvironmentalException
		{
		/// <summary>
		/// Construct an ExtensionIsNotRegisteredException.
		/// </summary>
		public ExtensionIsNotRegisteredException ()
			{ }

		/// <summary>
		/// Construct an ExtensionIsNotRegisteredException.
		/// </summary>
		/// <param name="message">Error message.</param>
		public ExtensionIsNotRegisteredException (string message)
			: base (message)
			{ }

		/// <summary>
		/// Construct an ExtensionIsNotRegisteredException.
		/// </summary>
		/// <param name="message">Error message.</param>
		/// <param name="ex">Internal exception.</param>
		public ExtensionIsNotRegisteredException (string message, Exception ex)
			: base (message, ex)
			{ }

		/// <summary>
		/// Construct an ExtensionIsNotRegisteredException.
		/// </summary>
		/// <param name="category">Category name.</param>
		/// <param name="version">Category version.</param>
		/// <param name="extensionName">Name of extension which is not registered.</param>
		public ExtensionIsNotRegisteredException (string category, string version, string extensionName)
			: base ("Extension " + extensionName + " is not registered under category " + category + " and version " + version + ".")
			{ }

		/// <summary>
		/// Construct an ExtensionIsNotRegisteredException.
		/// </summary>
		/// <param name="serializationInfo">Serialization info.</param>
		/// <param name="streamingContext">Streaming context.</param>
		protected ExtensionIsNotRegisteredException (SerializationInfo serializationInfo, StreamingContext streamingContext)
			: base (serializationInfo, streamingContext)
			{ }
		}
	}
