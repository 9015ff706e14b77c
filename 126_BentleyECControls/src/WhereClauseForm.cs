/*
 * Configures a QueryForm for editing only a where clause: it sets the title, header text and
 * image, and hides the menu, toolbar, properties and sort-by panes. It also trims the leading
 * selection entries so the select list starts at instances.
 */
using System.Windows.Forms;

using Bentley.ECSystem.Repository;
using Bentley.ECObjects.Schema;
using Bentley.EC.Persistence.Query;

namespace Bentley.EC.Controls
    {
    public class WhereClauseForm : QueryForm
        {        
        public WhereClauseForm (RepositoryConnection repositoryConnection, ECQuery query, params IECClass[] classes) : base(repositoryConnection, query, classes)
            {            
            this.Text = LocalizedStrings.WhereClauseForm_Title;
            this.HeaderText = LocalizedStrings.WhereClauseForm_Label;
            this.HeaderImage = Resource.QueryFormHeader;
            this.Name = "WhereClauseForm";
            this.ShowMenu = false;
            this.ShowToolbar = false;
            this.ShowHeader = true; 
            this.ShowProperties = false;
            this.ShowSortBy = false;
            // if the initial selection item for 'Select: ' is either Properties or Class, remove it
            // list is ((-Properties-) | (-Class-) | (Related)Instance)
            if  (null != this.SelectionItems.Find (LocalizedStrings.QueryForm_PropertiesFirst))
                this.SelectionItems.RemoveAt (0);

            // Checked after the first removal, so if both entries lead the list, removing
            // Properties shifts Class to index 0 and this line removes it too.
            if (null != this.SelectionItems.Find (LocalizedStrings.QueryForm_ClassFirst))
                this.SelectionItems.RemoveAt (0);
            }
        }
}
