using System;
using System.Collections;
using System.ComponentModel.Design;        
using System.Windows.Forms;
using System.Drawing;
using Bentley.EC.AbstractUI ;

using Bentley.ECObjects ; 
using Bentley.ECObjects.Schema ; 
using Bentley.ECSystem ;
using Bentley.EC.Persistence ;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// SelectionItem holds an EC class for searching
    /// </summary>
    public class SelectionItem
    {
        private string m_text;
        private string m_textWithSchemaDisplayLabel;
        /// <summary>
        /// Only the class-based constructor sets the images, class and schema-qualified text; items
        /// built from a label keep them null.
        /// </summary>
        private Image m_imageSmall;
        private Image m_imageLarge;
        private IECClass m_class;
        private SearchType m_searchType;
        private bool m_showTextWithSchemaDisplayLabel = false;

        /// <summary>
        /// Creates a new SelectionItem object
        /// </summary>
        /// <param name="ecClass">The IECClass object.</param>
        /// <param name="imageSmall">The high resource ICON image.</param>
        /// <param name="imageLarge">The low resource ICON image.</param>
        public SelectionItem( IECClass ecClass , Image imageSmall , Image imageLarge )
        {
            m_text = ecClass.DisplayLabel;
            m_textWithSchemaDisplayLabel = QueryForm.GetClassDisplayTextWithSchemaDisplayLabel(ecClass);
			m_imageSmall = imageSmall ;
			m_imageLarge = imageLarge ;
			m_class = ecClass ;
			// Every item made from a class is a Build search, whatever the caller intends.
			m_searchType = SearchType.Class;
        }

        /// <summary>
        /// Creates an item for a labelled search mode with no class, no images and no schema text,
        /// so ToString returns the label even when the schema flag is set.
        /// </summary>
        public SelectionItem(string label, SearchType searchType)
        {
            m_text = label;
            m_searchType = searchType;
        }

        /// <summary>
        /// Gets the search type of this selection item.
        /// </summary>
        public SearchType SearchType
        {
            get { return m_searchType; }
        }
        /// <summary>
        /// Gets the text of item.  Used for display purposes.
        /// </summary>
        public string Text
        {
            get{ return m_text ;}
        }

        /// <summary>
        /// Gets the the high resource icon image.
        /// </summary>
		public Image SmallImage
        {
            get{ return m_imageSmall ;}
            set{ m_imageSmall = value ;}
        }

        /// <summary>
        /// Gets the the low resource icon image.
        /// </summary>
		public Image LargeImage
        {
            get{ return m_imageLarge ;}
            set{ m_imageLarge = value ;}
        }

        /// <summary>
        /// Gets the EC Class that the selection item represents.
        /// </summary>
        public IECClass Class
        {
            get{ return m_class ;}            
        }

        /// <summary>
        /// Gets and sets if text with schema display label should be shown in the drop down list of 'SelectionControl'
        /// </summary>
        public bool ShowTextWithSchemaDisplayLabel
        {
            get { return m_showTextWithSchemaDisplayLabel; }
            set { m_showTextWithSchemaDisplayLabel = value; }
        }

        /// <summary>
        /// Controls both the sort order and the text put into the drop-down, so changing the flag
        /// after items are added leaves existing drop-down entries with the old text until Sort
        /// rebuilds them.
        /// </summary>
        public override string ToString() 
        {
            if (m_showTextWithSchemaDisplayLabel && m_textWithSchemaDisplayLabel != null)
            {
                return m_textWithSchemaDisplayLabel;
            }
            return m_text;
        }

    }

    /// <summary>
    /// Used to contain SelectionItems
    /// </summary>
    public class SelectionItemCollection : CollectionBase
    {
        private SelectionControl m_owner ;

        /// <summary>
        /// Creates a new SelectionItemCollection object
        /// </summary>
        public SelectionItemCollection()
        {            
        }

        /// <summary>
        /// Creates a new SelectionItemCollection object
        /// </summary>
        /// <param name="owner">The SelectionControl object that owns this list.</param>
        public SelectionItemCollection(SelectionControl owner)
        {
            m_owner = owner ;
        }

        /// <summary>
        /// Gets the SelectionItem at the specified index.
        /// </summary>
        public SelectionItem this[int index]
        {
            get { return (SelectionItem) List[index]; }
        }
        /// <summary>
        /// Determinds if the collection currently contains the specified ECClass.
        /// </summary>
        /// <param name="ecClass">The ECClass to check for existance.</param>
        /// <returns>Trure if the ECClass already exists.</returns>
        public bool Contains( IECClass ecClass )
        {
            foreach( SelectionItem item in List )
            {
                if( item.Class == ecClass )
                    return true ;
            }

            return false ;
        }

        /// <summary>
        /// Adds an item to the collection.
        /// </summary>
        /// <param name="item">The item to add.</param>
        public void Add(SelectionItem item) 
        {
            this.List.Add(item);
        }

        /// <summary>
        /// Adds items to the collection.
        /// </summary>
        /// <param name="items">The items to add.</param>
        public void AddRange(SelectionItemCollection items)
        {
            foreach( SelectionItem item in items )
                Add( item ) ;            
        }

        /// <summary>
        /// Inserts an item inside of the collection.
        /// </summary>
        /// <param name="index">The index at which to insert the item.</param>
        /// <param name="item">The item to insert.</param>
        public void Insert(int index, SelectionItem item)
        {
            this.List.Insert(index, item);
        }

        /// <summary>
        /// Sorts the collection by the items display name.
        /// </summary>
        public void Sort()
        {
            // Sorts the inner list directly, which skips the insert and remove hooks, so the
            // drop-down has to be rebuilt by hand below to keep the same order.
            InnerList.Sort( new CompareHelper() );

            if( m_owner != null )
            {
                m_owner.ComboBox.Items.Clear() ;
                
                foreach( SelectionItem item in InnerList )
                {
                    m_owner.ComboBox.Items.Add( CreateClassItemFromSelectionItem(item) );
                }
            }                        
        }

        /// <summary>
        /// Finds the SelectionItem with the specified text value.
        /// </summary>
        /// <param name="text">The text to search for.</param>
        public SelectionItem Find( string text )
        {
            foreach( SelectionItem item in List )
            {
                if( item.Text == text )
                    return item ;
            }

            return null ;
        }

        #region overridden methods
        /// <summary>
        /// Inserts at the same index in the drop-down, which keeps index i in both lists pointing
        /// at the same item; Add arrives here too with the last index.
        /// </summary>
        protected override void OnInsertComplete( int index, Object value )
        {
            base.OnInsertComplete( index, value );
            
            SelectionItem item = value as SelectionItem ;
            
            if( m_owner != null )
            {
                m_owner.ComboBox.Items.Insert( index, CreateClassItemFromSelectionItem(item) );
            }
        }

        /// <summary>
        /// Removal by index relies on the drop-down having stayed in step; an entry added to the
        /// combo box directly would shift every later index.
        /// </summary>
        protected override void OnRemoveComplete(int index, Object value)
        {
            base.OnRemoveComplete(index, value);
            
            if( m_owner != null )
            {
                m_owner.ComboBox.Items.RemoveAt(index) ;
            }
        }
        /// <summary>
        /// Clears the drop-down before the list is emptied; an owner-less collection only empties
        /// itself.
        /// </summary>
        protected override void OnClear()
        {
            base.OnClear();
            
            if( m_owner != null )
            {
                m_owner.ComboBox.Items.Clear() ;
            }
        }
        #endregion

        private class CompareHelper : IComparer
        {
            /// <summary>
            /// Orders by ToString with culture-sensitive string comparison; a null ToString result
            /// throws.
            /// </summary>
            public int Compare( object item1, Object item2 )
            {
                return item1.ToString().CompareTo( item2.ToString() );
            }
        }

		/// <summary>
		/// Passes zero for the ClassItem's second argument, and always the small image.
		/// </summary>
		private ClassItem CreateClassItemFromSelectionItem(SelectionItem item)
		{
            //passing the item's search type on to the ClassItem
            return new ClassItem(item.ToString(), 0, item.SmallImage, item.Class, item.SearchType);
		}

    }
}
