using System;


namespace Bentley.ExtensionDiscovery
{
	/// <summary>
	/// Wrapper for an extension registered in the extension index.
	/// </summary>
	public class ExtensionDescriptor
		{
		private Guid m_id;
		private string m_location;

		private string m_category;
		private string m_compatibility;
		private Version m_categoryVersion;
		private Version m_assemblyVersion;

		/// <summary>
		/// Create new ExtensionDescriptor object.
		/// </summary>
		/// <param name="category">Extension category.</param>
		/// <param name="compatibility">Compatibility string.</param>
		/// <param name="assemblyVersion">Extension version.</param>
		/// <param name="id">Extension unique id.</param>
		/// <param name="categoryVersion">Extension category version.</param>
		/// <param name="extension">Extension path/filename.</param>
		public ExtensionDescriptor (string category, Version categoryVersion, string compatibility, Version assemblyVersion, Guid id, string extension)
			{
			// Values are stored as given without validation; RegistryIndex only builds descriptors
			// from complete entries.
			this.m_category = category;
			this.m_compatibility = compatibility;
			this.m_assemblyVersion = assemblyVersion;
			this.m_categoryVersion = categoryVersion;
			this.m_id = id;
			this.m_location = extension;
			}

		/// <summary>
		/// Get extension category.
		/// </summary>
		public string Category { get { return m_category; } }

		/// <summary>
		/// Get the extension's assembly version.
		/// </summary>
		public Version AssemblyVersion { get { return m_assemblyVersion; } }

		/// <summary>
		/// Get the extension's category version.
		/// </summary>
		public Version CategoryVersion { get { return m_categoryVersion; } }

		/// <summary>
		/// Get extension compatibility string.
		/// </summary>
		public string Compatibility { get { return m_compatibility; } }

		/// <summary>
		/// Get extension's unique id.
		/// </summary>
		public Guid ID { get { return m_id; } }

		/// <summary>
		/// Get extension's path/filename.
		/// </summary>
		public string Location { get { return m_location; } }

		}
	}
