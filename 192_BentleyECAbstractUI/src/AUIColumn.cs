/*
 * Describes one column of a table or grid as a data-contract object. It holds the column's name,
 * label, visibility, editability, width, filter and sorting settings, plus the column's value
 * type. Every setting lives in a serialized field except the resolved Type object. The type
 * travels as a string and is turned back into a Type on first read.
 */
using System;
using System.Runtime.Serialization;
using Bentley.Collections;
using Bentley.Serialization;

namespace Bentley.EC.AbstractUI
	{
	/// <summary>
	/// Defines a column that can be displayed in a table/grid.
	/// </summary>
	[DataContract]
	[SerializeExtendedDataAttribute]
	public abstract class AUIColumn  
		{
		protected AUIColumn ()
			{
			SortMode = SortMode.None;
			}
		
		/// <summary>
		/// Runs the parameterless constructor first. Type is assigned through its property, so the
		/// serialized type string is filled in as well.
		/// </summary>
		protected AUIColumn ( string name, string label, bool visible, bool readOnly, bool allowShowHide, Type type )
			:this ()
			{
			Name = name;
			Label = label;
			Visible = visible;
			ReadOnly = readOnly;
			AllowShowHide = allowShowHide;
			Type = type;
			}

		[DataMember]
		private string m_name = string.Empty;
		[DataMember]
		private string m_label = string.Empty;
		[DataMember]
		private string m_description = string.Empty;
		[DataMember]
		private string m_icon;

		[DataMember]
		private bool m_isVisible;
		[DataMember]
		private bool m_isReadOnly;
		[DataMember]
		private bool m_allowShowHide = true;
		[DataMember]
		private bool m_frozen;
		[DataMember]
		private int m_size = 100;
		[DataMember]
		private string m_filter;
		[DataMember]
		private SortMode m_sortMode;
		/// <summary>
		/// Not serialized; only m_typeString travels, and the Type getter rebuilds this from it.
		/// </summary>
		private Type m_type;
		[DataMember]
		private string m_typeString;
		[DataMember]
		private bool m_sortByDisplayString;
		[DataMember]
		private int m_sortPriority;
		
		[DataMember]
		public string Name
			{
			[System.Diagnostics.DebuggerStepThrough]get { return m_name; }
			[System.Diagnostics.DebuggerStepThrough]set { m_name = value; }
			}
		
		[DataMember]
		public string Label
			{
			[System.Diagnostics.DebuggerStepThrough]get { return m_label; }
			[System.Diagnostics.DebuggerStepThrough]set { m_label = value; }
			}

		[DataMember]
		public string Description
			{
			get { return m_description; }
			set { m_description = value; }
			}

		public string Icon
			{
			[System.Diagnostics.DebuggerStepThrough]get { return m_icon; }
			[System.Diagnostics.DebuggerStepThrough]set { m_icon = value; }
			}
		
		public bool Visible
			{
			[System.Diagnostics.DebuggerStepThrough]get { return m_isVisible; }
			[System.Diagnostics.DebuggerStepThrough]set { m_isVisible = value; }
			}
		
		public bool ReadOnly
			{
			[System.Diagnostics.DebuggerStepThrough]get { return m_isReadOnly; }
			[System.Diagnostics.DebuggerStepThrough]set { m_isReadOnly = value; }
			}
		
		public bool AllowShowHide
			{
			[System.Diagnostics.DebuggerStepThrough]get { return m_allowShowHide; }
			[System.Diagnostics.DebuggerStepThrough]set { m_allowShowHide = value; }
			}
		
		public bool Frozen
			{
			[System.Diagnostics.DebuggerStepThrough]get { return m_frozen; }
			[System.Diagnostics.DebuggerStepThrough]set { m_frozen = value; }
			}
		
		public Type Type
			{
			get 
				{
				// With no stored name the column reports string, without writing that back.
				// Type.GetType returns null for a name it cannot resolve, so m_type stays null and
				// the lookup repeats on every read.
				if ( m_type == null )
					{
					if ( m_typeString != null )
						m_type = Type.GetType ( m_typeString.Replace ( "Presentation3", "Presentation.2.0" ) );
					else
						m_type = typeof ( string );
					}

				return m_type; 
				}
			set 
				{ 
				m_type = value; 
				
				// Clearing the type clears the string too, so the next read falls back to string.
				if ( m_type == null)
					{
					m_typeString = null;
					return;
					}
				
				// Keeps the serialized string in step with the Type, as a partially qualified type
				// name.
				m_typeString = DynamicXmlSerializer.GetPartiallyQualifiedTypeName ( m_type ); 
				}
			}
		
		public int Width
			{
			[System.Diagnostics.DebuggerStepThrough]get { return m_size; }
			[System.Diagnostics.DebuggerStepThrough]set { m_size = value; }
			}
		
		public string Filter
			{
			get { return m_filter; }
			set { m_filter = value; }
			}
		
		public SortMode SortMode
			{
			get { return m_sortMode; }
			set { m_sortMode = value; }
			}
		
		public bool SortByDisplayString
			{
			get { return m_sortByDisplayString; }
			set { m_sortByDisplayString = value; }
			}
		
		public int SortPriority
			{
			get { return m_sortPriority; }
			set { m_sortPriority = value; }
			}

		/// <summary>
		/// Anything that displays a column through ToString shows its Label.
		/// </summary>
		public override string ToString()
			{
			return Label;
			}
		}
	}
