/*
 * Maps navigation nodes into a DataSet for content groups with one fixed name and ignores
 * everything else; GetAsDataSet can reach it as an IElementToDatasetMapper. Each accepted call
 * appends one row to a table named after the content group plus "_TABLE". That table is created on
 * first use, with typed columns taken from the group's field display infos. Row values come from a
 * fixed switch over field names.
 */
using System;

using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.EC.MetaData;
using Bentley.EC.AbstractUI;
using Bentley.EC.Persistence;
using Bentley.EC.Presentation.Content;
using Bentley.EC.Presentation.View;
using Bentley.EC.Presentation.Service;
using Bentley.EC.Presentation.Navigation;
using System.Data;
using Bentley.ECSystem.Repository;

namespace Bentley.EC.Presentation.Content
    {
    public class NavNodeViewMapper : IElementToDatasetMapper
        {
        private const string NAVNODE_CONTENT_GROUP_NAME = "Bentley.EC.Presentation:NavNodeContentGroup";
        private const string TABLE_SUFFIX = "_TABLE";

        /// <summary>
        /// Returns without change when the group or the DataSet is null, when the group name
        /// differs from the constant, or when element is not a NavNode.
        /// </summary>
        public void AddElementToDataset (Bentley.ECSystem.Repository.RepositoryConnection connection, ContentGroup contentGroup, object element, DataSet dataSet)
            {
            if (null == contentGroup)
                return;

            if (null == dataSet)
                return;

            NavNode node = element as NavNode;
            if (NAVNODE_CONTENT_GROUP_NAME == contentGroup.Name)
                {
                if (null != node)
                    AddNavNodeToDataset(contentGroup, node, dataSet);
                }
            }

        private static void AddNavNodeToDataset (ContentGroup contentGroup, NavNode node, DataSet dataSet)
            {
            DataTable resultDataTable = null;
            // one table per content group
            if (false == dataSet.Tables.Contains(contentGroup.Name + TABLE_SUFFIX))
                {
                resultDataTable = new DataTable(contentGroup.Name + TABLE_SUFFIX);
                //add columns
                ContentServicePageableContainer.AddColumnsByFieldInfo(resultDataTable, contentGroup.FieldDisplayInfos);

                dataSet.Tables.Add(resultDataTable);
                }
            else
                resultDataTable = dataSet.Tables[contentGroup.Name + TABLE_SUFFIX];

            DataRow dataRow = resultDataTable.NewRow();
            foreach (FieldDisplayInfo fieldDisplayInfo in contentGroup.FieldDisplayInfos)
                dataRow[fieldDisplayInfo.Name] = GetFieldValue(fieldDisplayInfo.Name, node);

            resultDataTable.Rows.Add(dataRow);
            }

        /// <summary>
        /// Only three field names map to node data: Name gives the label, NavNode gives the node
        /// object itself, and ImageField gives the collapsed image id. Any other field name yields
        /// null.
        /// </summary>
        private static object GetFieldValue (string fieldName, NavNode node)
            {
            switch (fieldName)
                {
                case "Name":
                    return node.Label;
                case "NavNode":
                    return node;
                case "ImageField":
                    return node.CollapsedImageID;
                default:
                    break;
                }

            return null;
            }
        }
    }
