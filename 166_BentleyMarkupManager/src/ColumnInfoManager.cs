/*
 * Builds and caches the column definitions for two list views, one for markups and one for
 * comments, and hands them out by position. GetInstance lazily creates one instance per list type
 * and keeps it in a static field. The private constructor fills m_columnInfoList from the matching
 * Get...ColumnList method, then copies it into m_allColumnsList, sorted by numeric ColumnId with
 * repeated ids dropped. Each column takes a localized label, a width from the form's resources
 * and, for the four user columns, an optional name from the add-in configuration. Close drops both
 * cached instances, so the next GetInstance builds them again.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

using Bentley.Markup;
using System.ComponentModel;

namespace Bentley.MarkupManager
{
    internal sealed class ColumnInfoManager
    {
        /// <summary>
        /// Created on the first GetColumnWidth call and reused for every later lookup.
        /// </summary>
        private static ComponentResourceManager s_resourceManager = null;

		/// <summary>
		/// Cached instance for ColumnListType.Markup, set by GetInstance and cleared by Close;
		/// s_thisComment does the same for Comment.
		/// </summary>
		static ColumnInfoManager s_thisMarkup = null;
		static ColumnInfoManager s_thisComment = null;

		/// <summary>
		/// Same ColumnInfo objects as m_columnInfoList, ordered ascending by (int)Id with one entry
		/// per id; GetColumnInfo and GetTotalColumns read only this list.
		/// </summary>
		private List<ColumnInfo> m_allColumnsList;
        /// <summary>
        /// Keeps the order in which the Get...ColumnList method added the columns; m_allColumnsList
        /// is built once in the constructor, so adding or removing entries here later does not
        /// reach it.
        /// </summary>
        public List<ColumnInfo> m_columnInfoList;

        /*******************************************************************/
        /*                        Private Methods                          */
        /*******************************************************************/
		private ColumnInfoManager(ColumnListType colListType)
		{
			// Must exist before CreateAllColumnsList inserts into it.
			m_allColumnsList = new List<ColumnInfo>();

			// Any value other than Markup, Comment included, gets the comment columns.
			if (colListType == ColumnListType.Markup)
				m_columnInfoList = GetMarkupColumnList();
			else
				m_columnInfoList = GetCommentColumnList();

			// Runs last because it reads m_columnInfoList, which is filled just above.
			CreateAllColumnsList();
		}

        /*******************************************************************/
        /*                        Public Methods                           */
        /*******************************************************************/
		public static ColumnInfoManager GetInstance(ColumnListType colListType)
		{
			// Repeated calls with the same type return the same object until Close clears the
			// cache.
			if (colListType == ColumnListType.Markup)
			{
				if (s_thisMarkup == null)
					s_thisMarkup = new ColumnInfoManager(colListType);

				return s_thisMarkup;
			}
			else if (colListType == ColumnListType.Comment)
			{
				if (s_thisComment == null)
					s_thisComment = new ColumnInfoManager(colListType);

				return s_thisComment;
			}

			// Reached only for a ColumnListType value that is neither Markup nor Comment.
			return null;
		}

		/// <summary>
		/// Clears both caches, not only the one this instance came from; references already held
		/// stay usable, but the next GetInstance builds a new instance and reads the resources and
		/// configuration again.
		/// </summary>
		public void Close()
		{
			s_thisMarkup = null;
			s_thisComment = null;
		}

        /*******************************************************************************************************/
        /*                        Routines to initialize the Markup list dialog box's list view                */
        /*******************************************************************************************************/

        internal static int GetColumnWidth(string key)
        {
            // Kept when the resource text cannot be converted, e.g. "abc" throws and leaves 120.
            int width = 120;

            if (s_resourceManager == null)
                s_resourceManager = new System.ComponentModel.ComponentResourceManager(typeof(MarkupManagerForm));

            if (s_resourceManager != null)
            {
                String stringWidth = s_resourceManager.GetString(key);

                try
                {
                    // A value of "150" gives 150; for a missing key GetString returns null, which
                    // Convert.ToInt32 turns into 0 rather than the fallback.
                    width = Convert.ToInt32(s_resourceManager.GetString(key));
                }
                catch { }
            }

            return width;
        }

        /// <summary>
        /// Replaces the header of User1 to User4 with the DisplayLabel stored in MarkupAddin.Config
        /// under the matching key.
        /// </summary>
        private void OverrideColumnName(ColumnInfo column)
        {
            String userName = null;

            switch (column.Id)
            {
                case ColumnId.User1:
                    userName = "User1";
                    break;

                case ColumnId.User2:
                    userName = "User2";
                    break;

                case ColumnId.User3:
                    userName = "User3";
                    break;

                case ColumnId.User4:
                    userName = "User4";
                    break;
            }

            // Other column ids keep their localized name and skip the configuration lookup.
            if (userName == null)
                return;

            string userPropertyLabel = MarkupAddin.Config[userName].DisplayLabel;
            // A null or empty label leaves the localized name from the resources.
            if (!String.IsNullOrEmpty(userPropertyLabel))
            {
                column.Name = userPropertyLabel;
            }
        }

        // adds column to list, overriding various properties from the basic resource
		private void AddColumnToList (List<ColumnInfo> columnList, ColumnId id, string labelKey, string widthKey, HorizontalAlignment alignment)
		{
			// The label comes from the localized string for labelKey and the width from
			// GetColumnWidth(widthKey).
			ColumnInfo newColumn = new ColumnInfo(
								                    id,
								                    MarkupManagerAddIn.GetLocalizedString(labelKey),
								                    GetColumnWidth(widthKey),
                                                    alignment
								                 );

            // now override any user-level property or feature changes, regardless of the owner of the column
            OverrideColumnName(newColumn);

            // Appended, so positions follow the order of calls in the Get...ColumnList methods.
            columnList.Add(newColumn);
		}

		/// <summary>
		/// Builds a new list on each call, so resources and configuration are read again each time;
		/// all 19 columns are left-aligned except Display, which is centered.
		/// </summary>
		public List<ColumnInfo> GetMarkupColumnList()
		{
			List<ColumnInfo> my_columnInfoList = new List<ColumnInfo>();

            AddColumnToList(my_columnInfoList, ColumnId.Name, "LABEL_ColumnHeaderName", "WIDTH_ColumnHeaderName", HorizontalAlignment.Left);
			AddColumnToList(my_columnInfoList, ColumnId.Description, "LABEL_ColumnHeaderDescription", "WIDTH_ColumnHeaderDescription", HorizontalAlignment.Left);
            AddColumnToList(my_columnInfoList, ColumnId.ReviewModel, "LABEL_ColumnHeaderReviewModel", "WIDTH_ColumnHeaderReviewModel", HorizontalAlignment.Left);
            AddColumnToList(my_columnInfoList, ColumnId.Creator, "LABEL_ColumnHeaderCreator", "WIDTH_ColumnHeaderCreator", HorizontalAlignment.Left);
            AddColumnToList(my_columnInfoList, ColumnId.CreateDate, "LABEL_ColumnHeaderCreateDate", "WIDTH_ColumnHeaderCreateDate", HorizontalAlignment.Left);
            AddColumnToList(my_columnInfoList, ColumnId.Priority, "LABEL_ColumnHeaderPriority", "WIDTH_ColumnHeaderPriority", HorizontalAlignment.Left);
            AddColumnToList(my_columnInfoList, ColumnId.Status, "LABEL_ColumnHeaderStatus", "WIDTH_ColumnHeaderStatus", HorizontalAlignment.Left);
            AddColumnToList(my_columnInfoList, ColumnId.AssignedTo, "LABEL_ColumnHeaderAssignedTo", "WIDTH_ColumnHeaderAssignedTo", HorizontalAlignment.Left);
            AddColumnToList(my_columnInfoList, ColumnId.DueDate, "LABEL_ColumnHeaderDueDate", "WIDTH_ColumnHeaderDueDate", HorizontalAlignment.Left);
            AddColumnToList(my_columnInfoList, ColumnId.ReviewedBy, "LABEL_ColumnHeaderReviewedBy", "WIDTH_ColumnHeaderReviewedBy", HorizontalAlignment.Left);
            AddColumnToList(my_columnInfoList, ColumnId.ApprovedBy, "LABEL_ColumnHeaderApprovedBy", "WIDTH_ColumnHeaderApprovedBy", HorizontalAlignment.Left);
            AddColumnToList(my_columnInfoList, ColumnId.FileName, "LABEL_ColumnHeaderFileName", "WIDTH_ColumnHeaderFileName", HorizontalAlignment.Left);
            AddColumnToList(my_columnInfoList, ColumnId.Template, "LABEL_ColumnHeaderTemplate", "WIDTH_ColumnHeaderTemplate", HorizontalAlignment.Left);
            AddColumnToList(my_columnInfoList, ColumnId.PlacemarkLocation, "LABEL_ColumnHeaderPlacemarkLocation", "WIDTH_ColumnHeaderPlacemarkLocation", HorizontalAlignment.Left);
            AddColumnToList(my_columnInfoList, ColumnId.User1, "LABEL_ColumnHeaderUser1", "WIDTH_ColumnHeaderUser1", HorizontalAlignment.Left);
            AddColumnToList(my_columnInfoList, ColumnId.User2, "LABEL_ColumnHeaderUser2", "WIDTH_ColumnHeaderUser2", HorizontalAlignment.Left);
            AddColumnToList(my_columnInfoList, ColumnId.User3, "LABEL_ColumnHeaderUser3", "WIDTH_ColumnHeaderUser3", HorizontalAlignment.Left);
            AddColumnToList(my_columnInfoList, ColumnId.User4, "LABEL_ColumnHeaderUser4", "WIDTH_ColumnHeaderUser4", HorizontalAlignment.Left);
            AddColumnToList(my_columnInfoList, ColumnId.Display, "LABEL_ColumnHeaderDisplay", "WIDTH_ColumnHeaderDisplay", HorizontalAlignment.Center);

			return my_columnInfoList;
		}

        /// <summary>
        /// Builds a new list of three left-aligned columns on each call.
        /// </summary>
        public List<ColumnInfo> GetCommentColumnList()
		{
			List<ColumnInfo> my_columnInfoList = new List<ColumnInfo>();

            AddColumnToList(my_columnInfoList, ColumnId.Comment, "LABEL_ColumnHeaderComment", "WIDTH_ColumnHeaderComment", HorizontalAlignment.Left);
            AddColumnToList(my_columnInfoList, ColumnId.Reviewer, "LABEL_ColumnHeaderReviewer", "WIDTH_ColumnHeaderReviewer", HorizontalAlignment.Left);
            AddColumnToList(my_columnInfoList, ColumnId.CommentDate, "LABEL_ColumnHeaderDate", "WIDTH_ColumnHeaderDate", HorizontalAlignment.Left);

			return my_columnInfoList;
        }

        /*******************************************************************************************************/

        private void InsertColumnInList(List<ColumnInfo> columnList, ColumnInfo column)
        {
            // Keeps columnList sorted ascending by (int)Id, provided it was sorted before the
            // call.
            if (columnList == null || column == null)
                return;

            int count = columnList.Count;

            if (count == 0)
            {
                columnList.Add(column);
                return;
            }
            else
            {
                bool bFound = false;

                for (int i = 0; (!bFound && (i < count)); i++)
                {
                    // Inserts before the first entry with a larger id, so an equal id goes after
                    // the existing one; e.g. ids 1, 3, 5 and a new 4 give index 2 and the list 1,
                    // 3, 4, 5.
                    if ((int)column.Id < (int)columnList[i].Id)
                    {
                        columnList.Insert(i, column);
                        bFound = true;
                    }
                }

                // No existing id is larger, so the column goes at the end.
                if (!bFound)
                    columnList.Add(column);
            }
        }

        /// <summary>
        /// Matches by Id only, so a different ColumnInfo object with the same id counts as present.
        /// </summary>
        private bool IsColumnInList(List<ColumnInfo> columnList, ColumnInfo column)
        {
            bool bFound = false;

            if (columnList == null || column == null)
                return false;

            foreach (ColumnInfo col in columnList)
            {
                if (col.Id == column.Id)
                {
                    bFound = true;
                    break;
                }
            }

            return bFound;
        }

        /// <summary>
        /// The list check runs before each insert, so the first column seen with a given id wins
        /// and later ones with that id are skipped.
        /// </summary>
        private void CreateAllColumnsList()
        {
            int i, count = m_columnInfoList.Count;

            for (i = 0; i < count; i++)
            {
                ColumnInfo col = m_columnInfoList[i];

                if (!IsColumnInList(m_allColumnsList, col))
                    InsertColumnInList(m_allColumnsList, col);
            }
        }

        /// <summary>
        /// The index is a position in the id-sorted list, not in m_columnInfoList; a negative or
        /// too-large index returns null instead of throwing.
        /// </summary>
        public ColumnInfo GetColumnInfo(int index)
        {
            if ((index >= 0) && (index < m_allColumnsList.Count))
                return m_allColumnsList[index];

            return null;
        }

        /// <summary>
        /// Counts distinct column ids, which can be fewer than m_columnInfoList.Count when ids
        /// repeat.
        /// </summary>
        public int GetTotalColumns()
        {
            return m_allColumnsList.Count;
        }
    }
}
