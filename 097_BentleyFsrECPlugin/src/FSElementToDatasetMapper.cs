#region Using
using System;
using System.Data;

using Bentley.ECSystem;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Repository;

using Bentley.EC.Presentation;
using Bentley.EC.Presentation.Content;
using Bentley.EC.Presentation.Navigation;
using Bentley.EC.Presentation.View;

#endregion Using

namespace Bentley.FsrECPlugin
    {
/// <summary>
/// Implements the IElementToDataset interface to add FSContentElements to the Winforms Explorer controls
/// </summary>
public class FSElementToDatasetMapper : IElementToDatasetMapper
{
    #region IElementToDataset members
    /// <summary>
    /// Add an FSContentElement to the DataSet
    /// </summary>
    /// <param name="connection">The RepositoryConnection</param>
    /// <param name="contentGroup">The ContentGroup</param>
    /// <param name="element">The FSContentElement</param>
    /// <param name="dataSet">The DataSet</param>
    public void AddElementToDataset (Bentley.ECSystem.Repository.RepositoryConnection connection, Bentley.EC.Presentation.View.ContentGroup contentGroup, object element,
        System.Data.DataSet dataSet)
        {
        // A missing group or data set is ignored silently instead of throwing.
        if (contentGroup == null)
            return;
        if (dataSet == null)
            return;

        // Only the versions group is mapped here. Elements from other groups are left out of the
        // data set.
        if (contentGroup.Name.Equals ("Bentley.FsrECPlugin://Versions"))
            {
            AddContentElementToDataset (connection.Session, contentGroup, element, dataSet);
            }
        }

        /// <summary>
        /// Add an FSContentElement to the DataSet
        /// </summary>
        /// <param name="ecSession">The ECSession</param>
        /// <param name="contentGroup">The ContentGroup</param>
        /// <param name="element">The FSContentElement</param>
        /// <param name="dataSet">The DataSet</param>
        private void AddContentElementToDataset (ECSession ecSession, ContentGroup contentGroup, object element, DataSet dataSet)
        {
        // Elements of any other type are skipped, so only rows built by GetVersionList are added.
        FSContentElement displayElement = element as FSContentElement;
        if (displayElement == null)
        return;

        DataTable table = null;
        // The table is created once per data set, using the group name with a "_TABLE" suffix.
        // Later elements append to it, so every row shares the same columns.
        if (!dataSet.Tables.Contains (contentGroup.Name + "_TABLE"))
            {
            table = new DataTable (contentGroup.Name + "_TABLE");
            ContentServicePageableContainer.AddColumnsByFieldInfo (table, contentGroup.FieldDisplayInfos);
            dataSet.Tables.Add (table);
            }
        else
            table = dataSet.Tables[contentGroup.Name + "_TABLE"];

        DataRow row = table.NewRow ();
        // Each column is filled by its field's accessor, so a field whose accessor
        // FSContentElement does not know gets a null value.
        foreach (FieldDisplayInfo fieldDisplayInfo in contentGroup.FieldDisplayInfos)
            row[fieldDisplayInfo.Name] = displayElement.GetPropertyValue (fieldDisplayInfo.PropertyAccessor);

        table.Rows.Add (row);
        }
    #endregion IElementToDataset members

    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="FSElementToDatasetMapper" /> class.
    /// </summary>
    public FSElementToDatasetMapper ()
        {
        }
    #endregion Constructors
    }
}
