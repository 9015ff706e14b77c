using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Collections;
using System.Drawing;

namespace Bentley.Axe
{
	/// <summary>
	/// An implementation of the ISelection interface derived from ListViewItem.
	/// </summary>
	public class ListViewItemSelection : ISelection
	{
		private ListViewItem m_listViewItem;
		private IList m_selections;
		private XmlNode m_xmlNode;
		
		/// <summary>Constructor, to be used by extensions in the ISelection.Tag member initialization.</summary>
		/// <param name="listViewItem">The ListViewItem representation that this <see cref="Bentley.Axe.ListViewItemSelection"/> is derived from.</param>
		/// <param name="xmlNode">The XmlNode that this <see cref="Bentley.Axe.ListViewItemSelection"/> is associated with.</param>
		public ListViewItemSelection(ListViewItem listViewItem, XmlNode xmlNode)
		{
			m_listViewItem = listViewItem;
			m_xmlNode = xmlNode;
			m_selections  = null;
		}
		
		/// <summary>Foreground color for text representation of this selection.</summary>
		public Color ForeColor
		{
			get {return m_listViewItem.ForeColor;}
			set { m_listViewItem.ForeColor = value;}
		}
		
		/// <summary>Background color for text representation of this selection.</summary>
		public Color BackColor
		{
			get {return m_listViewItem.BackColor;}
			set { m_listViewItem.BackColor = value;}
		}
		
		/// <summary>Text representation of this selection.</summary>
		public string Text
		{
			get {return m_listViewItem.Text;}
			set { m_listViewItem.Text = value;}
		}
		
		/// <summary>Image index for image representation of this selection.</summary>
		public int ImageIndex
		{
			get {return m_listViewItem.ImageIndex;}
			set { m_listViewItem.ImageIndex = value;}
		}
		
		/// <summary>The XmlNode frame of reference for this selection.</summary>
		public XmlNode XmlNode
		{
			get {return m_xmlNode;}
			set { m_xmlNode = value;}
		}
		
		/// <summary>The associated user data for the ListViewItem.</summary>
		public object Tag
		{
			get {return m_listViewItem.Tag;}
			set { m_listViewItem.Tag = value;}
		}
		
		/// <summary>Selections made by a calling viewer (typically another extension that receives the active ISelection).</summary>
		public IList ViewSelection
		{
			get {return m_selections;}
			set { m_selections = value;}
		}
	}

	/// <summary>
	/// An implementation of the ISelection interface derived from ListViewSubItem.
	/// </summary>
	public class ListViewSubItemSelection : ISelection
	{
		/// <summary>
		/// Sub-items carry no image or tag of their own, so ImageIndex always reads 0, Tag always
		/// reads null, and both setters are ignored.
		/// </summary>
		private ListViewItem.ListViewSubItem m_listViewItem;
		private IList m_selections;
		private XmlNode m_xmlNode;
		
		/// <summary>Constructor, to be used by extensions in the ISelection.Tag member initialization.</summary>
		/// <param name="listViewItem">The ListViewItem.ListViewSubItem representation that this <see cref="Bentley.Axe.ListViewSubItemSelection"/> is derived from.</param>
		/// <param name="xmlNode">The XmlNode that this <see cref="Bentley.Axe.ListViewSubItemSelection"/> is associated with.</param>
		public ListViewSubItemSelection(ListViewItem.ListViewSubItem listViewItem, XmlNode xmlNode)
		{
			m_listViewItem = listViewItem;
			m_xmlNode = xmlNode;
			m_selections  = null;
		}
		
		/// <summary>Foreground color for text representation of this selection.</summary>
		public Color ForeColor
		{
			get { return m_listViewItem.ForeColor;}
			set { m_listViewItem.ForeColor = value;}
		}
		
		/// <summary>Background color for text representation of this selection.</summary>
		public Color BackColor
		{
			get {return m_listViewItem.BackColor;}
			set { m_listViewItem.BackColor = value;}
		}
		
		/// <summary>Text representation of this selection.</summary>
		public string Text
		{
			get {return m_listViewItem.Text;}
			set { m_listViewItem.Text = value;}
		}
		
		/// <summary>Image index to be used for image representation of this ISelection.</summary>
		public int ImageIndex
		{
			get {return 0;}
			set {}
		}
		
		/// <summary>The XmlNode associated with this selection.</summary>
		public XmlNode XmlNode
		{
			// Read-only here, unlike the other selection types, so XmlNode cannot be retargeted on
			// a sub-item selection.
			get {return m_xmlNode;}
		}
		
		/// <summary>User data associated with this selection.</summary>
		public object Tag
		{
			get {return null;}
			set{}
		}
		
		/// <summary>Selections made by a calling viewer (typically another extension that receives the active ISelection).</summary>
		public IList ViewSelection
		{
			get {return m_selections;}
			set { m_selections = value;}
		}
	}
	
	/// <summary>
	/// An implementation of the ISelection interface derived from TreeNode.
	/// </summary>
	public class TreeNodeSelection : ISelection
	{

		private TreeNode m_treeNode;
		private XmlNode m_xmlNode;
		private IList m_selections;

		/// <summary>NO-OP default constructor.</summary>
		public TreeNodeSelection() : this((TreeNode)null,(XmlNode)null) {}

		/// <summary>Constructor, to be used by extensions in the ISelection.Tag member initialization.</summary>
		public TreeNodeSelection(TreeNode treeNode, XmlNode xmlNode)
		{
			m_treeNode = treeNode;
			m_xmlNode = xmlNode;
		}
		
		/// <summary>The frame of reference for this selection.</summary>
		public TreeNode TreeNode
		{
			get {return m_treeNode;}
			set { m_treeNode = value;}
		}

		/// <summary>Foreground color for text representation of this selection.</summary>
		[Description("Foreground color for text.")]
		[Category("Appearance")]
		public Color ForeColor
		{
			get {return m_treeNode.ForeColor;}
			set { m_treeNode.ForeColor = value;}
		}

		/// <summary>Background color for text representation of this selection.</summary>
		[Category("Appearance")]
		[Description("Background color for text.")]
		public Color BackColor
		{
			get {return m_treeNode.BackColor;}
			set { m_treeNode.BackColor = value;}
		}

		/// <summary>Text representation of this selection.</summary>
		[Category("Appearance")]
		[Description("Value of text.")]
        public string Text
		{
			get {return m_treeNode.Text;}
			set { m_treeNode.Text = value;}
		}
		
		/// <summary>Image index for image representation of this selection.</summary>
		[Category("Appearance")]
		[Description("Value of text.")]
        public int ImageIndex
		{
			get {return m_treeNode.ImageIndex;}
			// The selected image index is set too, so the icon stays the same when the node
			// becomes selected.
			set { m_treeNode.ImageIndex = value; m_treeNode.SelectedImageIndex = value;}
		}
		
		/// <summary>The XmlNode frame of reference for this selection.</summary>
		[Category("Data")]
		[Description("Associated XmlNode.")]
		public XmlNode XmlNode
		{
			get {return m_xmlNode;}
			set { m_xmlNode = value;}
		}
		
		/// <summary>Selections made by a calling viewer (typically another extension that receives the active ISelection).</summary>
		[Description("Selections made by active viewer.")]
		[Category("Data")]
		public IList ViewSelection
		{
			get {return m_selections;}
			set { m_selections = value;}
		}

		/// <summary>The associated user data for the TreeNode.</summary>
		[Description("User data.")]
		[Category("Data")]
		public object Tag
		{
			get {return m_treeNode.Tag;}
			set { m_treeNode.Tag = value;}
		}
	}
	
	/// <summary>User interface independent implementation of the ISelection interface.</summary>
	public class XmlNodeSelection : ISelection
	{
		/// <summary>Constructor, to be used by extensions in the ISelection.Tag member initialization.</summary>
		public XmlNodeSelection(XmlNode xmlNode) : this(null,xmlNode){}

		/// <summary>Constructor, to be used by extensions in the ISelection.Tag member initialization.</summary>
		public XmlNodeSelection(ISelection baseSel, XmlNode xmlNode)
		{
			// With a base selection, everything except XmlNode is forwarded to it, so this wrapper
			// can point at a different XML node while still updating the same tree or list item.
			m_sel = baseSel;
			m_xmlNode = xmlNode;
		}
		
		/// <summary>Selections made by a calling viewer (typically another extension that receives the active ISelection).</summary>
		public IList ViewSelection
		{
			get {return (m_sel != null)?m_sel.ViewSelection:m_selections;}
			set {if (m_sel != null){m_sel.ViewSelection = value;} else {m_selections = value;}}
		}
		
		/// <summary>Image index to be used for image representation of this selection.</summary>
		public int ImageIndex
		{
			// Without a base selection, reads fall back to fixed defaults (image 0, White
			// background, Black foreground) and writes to these properties are discarded.
			get {return (m_sel != null)?m_sel.ImageIndex:(int)0;}
			set {if (m_sel != null) m_sel.ImageIndex = value;}
		}
		
		/// <summary>Background color for representing a UI element for this selection.</summary>
		public Color BackColor
		{
			get {return (m_sel != null)?m_sel.BackColor:Color.White;}
			set {if (m_sel != null){m_sel.BackColor = value;}}
		}
		
		/// <summary>Foreground color for representing a UI element for this selection.</summary>
		public Color ForeColor
		{
			get {return (m_sel != null)?m_sel.ForeColor:Color.Black;}
			set {if (m_sel != null){m_sel.ForeColor = value;}}
		}
		
		/// <summary>The frame of reference for this selection.</summary>
		public XmlNode XmlNode
		{
			get {return m_xmlNode;}
			set { m_xmlNode = value;}
		}
		
		/// <summary>User data for this selection</summary>
		public object Tag
		{
			get {return (m_sel != null)?m_sel.Tag:m_tag;}
			set {if (m_sel != null){m_sel.Tag = value;} else {m_tag = value;}}
		}
		
		/// <summary>Text representation of this selection.</summary>
		public string Text
		{
			get {return (m_sel != null)?m_sel.Text:m_text;}
			set {if (m_sel != null){m_sel.Text = value;} else {m_text = value;}}
		}
		
		/// <summary>
		/// Starts as empty rather than null so a standalone selection always reports a text value.
		/// </summary>
		private string m_text = String.Empty;
		private XmlNode m_xmlNode;
		private IList m_selections;
		private object m_tag;
		private ISelection m_sel;
	}
}
