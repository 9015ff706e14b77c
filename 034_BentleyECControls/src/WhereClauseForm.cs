/*
 * Narrows the general query dialog to where-clause editing. It changes the title and header, hides
 * the menu, toolbar, property list and sort-by section, and keeps only the header shown.
 */
using System.Windows.Forms;

using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem.Repository;
using Bentley.UI;
using Bentley.UI.Attributes;
using Bentley.UI.Controls.WinForms;
using Bentley.UI.Controls;


using Bentley.EC.Persistence.Query;

namespace Bentley.EC.Controls
{
	/// <summary>
	/// Query form reduced to editing the where clause.
	/// </summary>
    public class WhereClauseForm : QueryForm 
	{
	    /// <summary>
        /// constructor
        /// </summary>
		public WhereClauseForm(RepositoryConnection repositoryConnection, ECQuery query, params IECClass[] classes)
            : base(repositoryConnection, query, classes)
		{
			// The base constructor has already run with the repository connection, query and
			// classes, so these settings adjust a form that is already built.
			Text = LocalizedStrings.WhereClauseForm_Title;
			HeaderText = LocalizedStrings.WhereClauseForm_Label;
            HeaderImage = Resource.QueryFormHeader;

			Name = "WhereClauseForm";
            // With these sections hidden, only the header and the where-clause editing parts stay
            // visible.
            ShowMenu = false;
            ShowToolbar = false;
            ShowHeader = true;
            ShowProperties = false;
            ShowSortBy = false;

            //Remove the Properties first item
            if(SelectionItems.Find(LocalizedStrings.QueryForm_PropertiesFirst) != null)
                SelectionItems.RemoveAt(0);

            //Remove the Class first item
            if (SelectionItems.Find(LocalizedStrings.QueryForm_ClassFirst) != null)
                SelectionItems.RemoveAt(0);
		}
	}
}
