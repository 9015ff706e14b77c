using System.Runtime.Serialization;
using Bentley.ECSystem;
using Bentley.Collections;
using Bentley.ECObjects.Instance;
using Bentley.Serialization;

namespace Bentley.EC.AbstractUI
	{
	/// <summary>
	/// Item to display in a <see cref="IAUIDisplayControl{TItem}"/>.
	/// </summary>
	[DataContract]
	[SerializeExtendedDataAttribute]
	public abstract class AUIDisplayItem : IExtendable
		{
		private string m_label = string.Empty;

		private string m_description = string.Empty;

		protected AUIDisplayItem ()
			{
			}

		private ECTypedKey m_key;

		/// <summary>
		/// Gets or sets the key to be displayed.
		/// </summary>
		[DataMember]
		public ECTypedKey Key
			{
			get { return m_key; }
			set { m_key = value; }
			}

        [DataMember]
        public string Label
            {
            get { return m_label; }
            set { m_label = value; }
            }

		[DataMember]
		public string Description
			{
			get { return m_description; }
			set { m_description = value; }
			}
		
		private bool m_isFileBacked;

		private IECInstance m_instance;

		[DataMember]
		[System.Xml.Serialization.XmlIgnoreAttribute]
		public IECInstance IECInstance
			{
			get { return m_instance; }
			set { m_instance = value; }
			}

		[DataMember]
		public bool IsFileBacked
			{ 
			get { return m_isFileBacked; }
			set { m_isFileBacked = value; }
			}
		
		/// <summary>
		/// Stays null until a value is first set; the setter accessor takes it by ref so it can
		/// create the dictionary on demand.
		/// </summary>
		private OptimizedDictionary<object> m_extendedData = null;
		
		/// <summary>
		/// Gets a setter used to add and set extended data values on this item.
		/// </summary>
		public IAddAndSetNamedValues<object> ExtendedDataValueSetter
			{
			get
				{
                return OptimizedDictionary<object>.GetToAddAndSetNamedValues(ref m_extendedData);
				}
			}

		/// <summary>
		/// Gets the extended data values of this item for reading and removal.
		/// </summary>
		public IReadAndRemoveNamedValues<object> ExtendedData
			{
			get
				{
				// Handed the possibly null dictionary, so reading does not allocate storage for
				// items that have no extended data.
				return OptimizedDictionary<object>.GetToReadAndRemoveNamedValues ( m_extendedData );
				}
			}
		}
	}
