/*
 * Holds one view as a data contract: an id, label, description, applies-to text and a list of
 * content groups. The strings start empty, and the list starts null until it is assigned.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Bentley.EC.Presentation.View
{
	[DataContractAttribute]
	public class ECView
	{
		public ECView()
		{
		}

		/// <summary>
		/// Serialization reads and writes these private fields directly and does not go through the
		/// property accessors.
		/// </summary>
		[DataMemberAttribute]
		private string m_id = @"";

		public string Id 
		{
			get
			{
				return m_id;
			}

			set
			{
				m_id = value;
			}
		}

		[DataMemberAttribute]
		private string m_label = @"";

		public string Label 
		{
			get
			{
				return m_label;
			}

			set
			{
				m_label = value;
			}
		}

		[DataMemberAttribute]
		private string m_description = @"";

		public string Description 
		{
			get
			{
				return m_description;
			}

			set
			{
				m_description = value;
			}
		}

		[DataMemberAttribute]
		private string m_appliesTo = @"";

		public string AppliesTo 
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return m_appliesTo;
			}

			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				m_appliesTo = value;
			}
		}

		/// <summary>
		/// This list is null by default, so assign one before adding content groups.
		/// </summary>
		[DataMemberAttribute]
		private List<ContentGroup> m_contentGroups;

		public List<ContentGroup> ContentGroups 
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return m_contentGroups;
			}

			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				m_contentGroups = value;
			}
		}
	}
}
