/*
 * Serializable record of one default tool bar: which provider supplies it, where it docks, and
 * whether it is visible, stretched or shows a search bar. The constructors set provider, dock and
 * visibility; stretch and search bar are set only through their properties.
 */
using System.Runtime.Serialization;
using Bentley.Collections;

namespace Bentley.EC.AbstractUI
	{
	/// <summary>
	/// This is used to defined default tool bars configured in an application's VSCONFIG file.
	/// </summary>
	[SerializeExtendedDataAttribute]
	[DataContract]
	public class ECToolBarInfo
		{
		[DataMember]
		DockLocation	m_dock;
		[DataMember]
		bool			m_stretch;
		[DataMember]
		bool			m_searchBar;
		[DataMember]
		string			m_providerName = string.Empty;
		/// <summary>
		/// Defaults to true, so only the three-argument constructor creates a hidden bar without a
		/// later property set.
		/// </summary>
		[DataMember]
		bool m_visible = true;

		/// <summary>
		/// Dock is left at DockLocation's default value.
		/// </summary>
		public ECToolBarInfo ( string providerName )
			{
			m_providerName = providerName;
			}

		public ECToolBarInfo ( string providerName, DockLocation dock )
			{
			m_providerName = providerName;
			m_dock = dock;
			}

		public ECToolBarInfo ( string providerName, DockLocation dock, bool visible )
			{
			m_providerName = providerName;
			m_dock = dock;
			m_visible = visible;
			}

		[DataMember]
		public string ProviderName
			{
			get	{	return m_providerName;	}
			set	{	m_providerName = value;	}
			}

		[DataMember]
		public DockLocation Dock
			{
			get	{	return m_dock;	}
			set	{	m_dock = value;	}
			}

		[DataMember]
		public bool Visible 
			{
			get { return m_visible; }
			set { m_visible = value; }
			}

		[DataMember]
		public bool Stretch
			{
			get	{	return m_stretch;	}
			set	{	m_stretch = value;	}
			}

		[DataMember]
		public bool SearchBar
			{
			get	{	return m_searchBar;	}
			set	{	m_searchBar = value;	}
			}

		}
	}
