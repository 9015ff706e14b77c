/*
 * Turns an EC instance into one row of a DataTable inside a DataSet, but only for the content
 * group with one specific name. The table is named after the group plus "_TABLE". It is created
 * with columns from the group's field display infos on first use and found by name on later calls,
 * so repeated calls append rows to the same table. Each cell holds an image key string, the
 * instance label, or the property's default display string.
 */
using System;
using System.Data;
using System.Drawing;
using Bentley.EC.AbstractUI;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.EC.Presentation.Content;
using Bentley.EC.Presentation.View;
using Bentley.ECSystem.Repository;
using Bentley.ECObjects.UI;
using Bentley.ECObjects.Standards;

namespace Bentley.ConfigurableECPlugin
    {
    public class CElementToDatasetMapper : IElementToDatasetMapper
        {
        /// <summary>
        /// Size passed to the image key helper for every instance; the key helper gets null as its
        /// third argument.
        /// </summary>
        private Size m_defaultImageSize = new Size (32, 32);

        private ImageKeyCreationHelper m_imageKeyCreationHelper = new ImageKeyCreationHelper ();


        public void AddElementToDataset (RepositoryConnection connection, ContentGroup contentGroup, object element, DataSet dataSet)
            {
            // A missing group or data set adds nothing and raises no error.
            if (contentGroup == null || dataSet == null)
                return;

            // Any other group name, or an element that is not an IECInstance, is ignored.
            if (contentGroup.Name.Equals ("StandardDisplayItemTypes.CONTENTGROUP1"))
                {
                IECInstance instance = element as IECInstance;

                if (instance == null)
                    return;
                
                DataTable dataTable = null;
                if (!dataSet.Tables.Contains (contentGroup.Name + "_TABLE"))
                    {
                    dataTable = new DataTable (contentGroup.Name + "_TABLE");
                    // Makes sorting and string comparison in the table independent of the current
                    // thread culture.
                    dataTable.Locale = System.Globalization.CultureInfo.InvariantCulture;
                    ContentServicePageableContainer.AddColumnsByFieldInfo (dataTable, contentGroup.FieldDisplayInfos);
                    dataSet.Tables.Add (dataTable);
                    }
                else
                    {
                    dataTable = dataSet.Tables [contentGroup.Name + "_TABLE"];
                    }

                DataRow newRow = dataTable.NewRow ();            

                foreach (FieldDisplayInfo column in contentGroup.FieldDisplayInfos)
                    {
                    if ("ConfigurableImage" == column.Name)
                        {
                        var imageKey = m_imageKeyCreationHelper.GetImageKeyForInstance (instance, m_defaultImageSize, null);
                        newRow [column.Name] = imageKey.ToString ();
                        }
                    else if ("ConfigurableECPlugin_DisplayLabel" == column.Name)
                        {
                        newRow [column.Name] = InstanceLabel.Get (instance);
                        }
                    else
                        {
                        IECPropertyValue value = instance.GetPropertyValue (column.Name);

                        // Null, struct, array and geometry values are skipped, leaving that cell
                        // at the column's default.
                        if (value == null || value.IsNull || value.IsStruct || value.IsArray || value is IECGeometryValue)
                            {
                            continue;
                            }

                        newRow [column.Name] = ECMultiInstancePropertyAdapter.GetDefaultDisplayString (value);
                        }
                    }

                // The row joins the table only after every column has been handled.
                dataTable.Rows.Add (newRow);
                }
            }
        }
    }
