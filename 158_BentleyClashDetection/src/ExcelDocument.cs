using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem.Repository;
using Bentley.General.Excel;
using Bentley.EC.Presentation.View;
using Bentley.ECObjects.UI;
using Bentley.EC.Persistence;
using Bentley.UI.Controls;
using Bentley.ECObjects.Standards;
using Bentley.EC.AbstractUI;

namespace Bentley.ClashDetection
{
    public class ExcelDocument : ICreateableDocument
    {
        InterferenceReport m_report;

        object m_ecDgnSchemaContext;

        List<FieldDisplayInfo> m_fieldDisplayInfos;
        string m_resultNameColumnName;
        string m_resultNameColumnLabel;
        string m_parentGroupColumnName;
        string m_parentGroupColumnLabel;
        string m_jobColumnName;
        string m_jobColumnLabel;

        int m_rowCount;

        internal ExcelDocument(InterferenceReport report, ContentGroup contentGroup, RepositoryConnection ecDgnConnection)
        {
            m_report = report;

            m_ecDgnSchemaContext = null;
            if (null != ecDgnConnection)
            {
                m_ecDgnSchemaContext = PersistenceServiceFactory.GetService().GetSchemaContext(ecDgnConnection);
            }

            string resultInfoName = InterferenceSchemaHelper.GetResultNameFieldInfoName();
            m_fieldDisplayInfos = new List<FieldDisplayInfo>();
            foreach (FieldDisplayInfo field in contentGroup.FieldDisplayInfos)
            {
                if (field.Name == resultInfoName)
                {
                    m_resultNameColumnName = field.Name;
                    m_resultNameColumnLabel = field.Label;
                }
                else if (field.Visible && !field.IsImageField)
                {
                    m_fieldDisplayInfos.Add(field);
                }
            }

            m_parentGroupColumnName = "Parent";
            m_parentGroupColumnLabel = Utility.GetLocalizedString("Text_Parent");

            m_jobColumnName = "JobName";
            m_jobColumnLabel = Utility.GetLocalizedString("Text_JobName");
        }

        #region ICreateableDocument Members
        public bool CreateLocalFile(string localPathname, string formatExtension)
        {
            DataSet dataSet = CreateJobDataSet();

            if (null == dataSet || 0 == dataSet.Tables.Count)
            {
                return false;
            }

            bool success = false;
            Bentley.General.Excel.FileFormats format = GetFileFormat(formatExtension);
            if (Bentley.General.Excel.FileFormats.CSV == format)
            {
                success = ExportToCsv(dataSet, localPathname);
            }
            else
            {
                int excelVersion = GetExcelVersion();
                if (-1 != excelVersion)
                {
                    string waitFormTitle = Utility.GetLocalizedString("WaitDialog_TitleExport");
                    string waitFormLabel = Utility.GetLocalizedString("WaitDialog_LabelExport");
                    Bentley.UI.Controls.WinForms.WaitForm.ShowForm(waitFormTitle, waitFormLabel);

                    success = ExportToExcel(dataSet, localPathname, format);

                    Bentley.UI.Controls.WinForms.WaitForm.CloseForm();
                }
            }

            return success;
        }

        public int GetExcelVersion()
        {
            int version = -1;

            BusyCursor busyCursor = new BusyCursor();

            try
            {
                ExcelApplication.Start();
                version = ExcelApplication.GetInternalMajorVersion();
            }
            catch
            {
                // Excel is not available.
                version = -1;
            }
            finally
            {
                ExcelApplication.Stop();
            }

            busyCursor.Dispose();

            return version;
        }
        #endregion ICreateableDocument Members

        private DataSet CreateJobDataSet()
        {
            InterferenceJob job = m_report.Job;

            // Create data set with data table columns from metadata
            DataSet dataSet = new DataSet(job.Name);

            if (!m_report.IsValid)
            {
                return dataSet;
            }

            DataTable jobSummaryTable = CreateJobSummaryTable(dataSet);

            DataTable rootResultTable = CreateResultTable(dataSet, jobSummaryTable, m_report.View.Root);
            rootResultTable.TableName = job.Name + " (" + Utility.GetLocalizedString("Text_ReportNodeLabel") + ")";

            return dataSet;
        }

        private DataTable CreateJobSummaryTable(DataSet dataSet)
        {
            DataTable table = new DataTable(Utility.GetLocalizedString("Text_JobSummary"));
            dataSet.Tables.Add(table);

            DataColumn column = new DataColumn(m_jobColumnName);
            column.Caption = m_jobColumnLabel;
            column.DataType = typeof(string);
            table.Columns.Add(column);
            DataColumn jobColumn = column;

            column = new DataColumn("ReportStatusProperty");
            column.Caption = Utility.GetLocalizedString("ReportStatusPropertyDisplayLabel");
            column.DataType = typeof(string);
            table.Columns.Add(column);
            DataColumn statusColumn = column;

            column = new DataColumn("NumberOfClashes");
            column.Caption = Utility.GetLocalizedString("Text_NumberOfClashes");
            column.DataType = typeof(int);
            table.Columns.Add(column);
            DataColumn clashCountColumn = column;

            column = new DataColumn("StartedAt");
            column.Caption = Utility.GetLocalizedString("StartedAtPropertyDisplayLabel");
            column.DataType = typeof(DateTime);
            column.DateTimeMode = DataSetDateTime.Local;
            table.Columns.Add(column);
            DataColumn startedAtColumn = column;

            column = new DataColumn("EndedAt");
            column.Caption = Utility.GetLocalizedString("EndedAtPropertyDisplayLabel");
            column.DataType = typeof(DateTime);
            column.DateTimeMode = DataSetDateTime.Local;
            table.Columns.Add(column);
            DataColumn endedAtColumn = column;

            DataRow row = table.NewRow();

            string value = m_report.Job.Name;
            if (null != value)
            {
                row[jobColumn] = value;
            }

            string statusSummary;
            if (m_report.TryGetStatusSummary(out statusSummary))
            {
                row[statusColumn] = statusSummary;
            }

            ReadOnlyInterferenceResultCollection clashes = m_report.Interferences;
            if (null != clashes)
            {
                row[clashCountColumn] = clashes.Count;
            }

            DateTime startValue;
            if (m_report.TryGetStartedAt(out startValue))
            {
                row[startedAtColumn] = startValue;
            }

            DateTime endValue;
            if (m_report.TryGetEndedAt(out endValue))
            {
                row[endedAtColumn] = endValue;
            }

            table.Rows.Add(row);

            return table;
        }

        private DataTable CreateResultTable(DataSet dataSet, DataTable jobSummaryTable, InterferenceResultGroup group)
        {
            // Create table and add results (and sub-groups) into it.
            DataTable resultTable = new DataTable(group.GetName());

            CreateResultTableColumns(resultTable);
            CreateResultTableRows(resultTable, group);

            dataSet.Tables.Add(resultTable);

            // Open ended.  Could be more children groups.
            ReadOnlyInterferenceResultGroupCollection childGroups = group.GetChildGroups();
            foreach (InterferenceResultGroup childGroup in childGroups)
            {
                DataTable childResultTable = CreateResultTable(dataSet, jobSummaryTable, childGroup);
                dataSet.Relations.Add(resultTable.Columns[m_resultNameColumnName], childResultTable.Columns[m_parentGroupColumnName]);
            }

            // relate group to job
            dataSet.Relations.Add(jobSummaryTable.Columns[m_jobColumnName], resultTable.Columns[m_jobColumnName]);
            return resultTable;
        }

        private void CreateResultTableColumns(DataTable table)
        {
            DataColumn column = new DataColumn(m_parentGroupColumnName);
            column.Caption = m_parentGroupColumnLabel;
            column.DataType = typeof(string);
            table.Columns.Add(column);

            column = new DataColumn(m_resultNameColumnName);
            column.Caption = m_resultNameColumnLabel;
            column.DataType = typeof(string);
            table.Columns.Add(column);

            column = new DataColumn(m_jobColumnName);
            column.Caption = m_jobColumnLabel;
            column.DataType = typeof(string);
            table.Columns.Add(column);

            foreach (FieldDisplayInfo fieldInfo in m_fieldDisplayInfos)
            {
                column = new DataColumn(fieldInfo.Name);
                column.Caption = fieldInfo.Label;
                column.DataType = fieldInfo.Type;
                table.Columns.Add(column);
            }
        }

        private void CreateResultTableRows(DataTable table, InterferenceResultGroup group)
        {
            ReadOnlyInterferenceResultGroupCollection groups = group.GetChildGroups();
            ReadOnlyInterferenceResultCollection interferences = group.GetChildResults();

            // Add child row for each group -- inner node for child groups.
            foreach (InterferenceResultGroup childGroup in groups)
            {
                AddResultsDataRow(table, childGroup, group);
            }

            // Add child row for each result -- leaf of result.
            foreach (InterferenceResult result in interferences)
            {
                AddResultsDataRow(table, result, group);
            }
        }

        private void AddResultsDataRow(DataTable table, InterferenceResultBase resultOrGroup, InterferenceResultGroup parentGroup)
        {
            DataRow dataRow = table.NewRow();
            table.Rows.Add(dataRow);

            dataRow[m_parentGroupColumnName] = parentGroup.GetName();

            dataRow[m_resultNameColumnName] = resultOrGroup.GetName();
            dataRow[m_jobColumnName] = m_report.Job.Name;

            IECInstance instance = resultOrGroup.GetECInstance();

            foreach (FieldDisplayInfo fieldInfo in m_fieldDisplayInfos)
            {
                if (fieldInfo.IsInstanceLabelField == true)
                {
                    dataRow[fieldInfo.Name] = InstanceLabel.Get(instance);
                }
                else
                {
                    // If fields java script navigates a relationship, must use the accessor.
                    string accessor = fieldInfo.PropertyAccessor;

                    IECPropertyValue ecPropertyValue = ECRelationshipUtility.GetRelatedPropertyValue(instance, accessor, m_ecDgnSchemaContext);

                    if (null != ecPropertyValue && !ecPropertyValue.IsNull)
                    {
                        // Markups and Locations require special treatment
                        if ((accessor == "Markups") || (accessor == "Location"))
                        {
                            string strValue = string.Empty;
                            TypeConverter typeConverter = ECPropertyPane.GetTypeConverterInstance(ecPropertyValue.Property);
                            ECCustomFormatTypeConverter fmtConverter = typeConverter as ECCustomFormatTypeConverter;
                            object currVal = (ecPropertyValue is IECArrayValue) ? null : ecPropertyValue.NativeValue;
                            if (fmtConverter != null)
                            {
                                strValue = fmtConverter.ConvertToString(ecPropertyValue, (ECEnumerablePropertyDescriptor)null, 0, CultureInfo.CurrentCulture, currVal);
                            }
                            else
                            {
                                strValue = typeConverter.ConvertToString(currVal);
                            }
                            dataRow[fieldInfo.Name] = strValue;
                        }
                        else
                        {
                            //Force Type to string then do the conversion
                            if (fieldInfo.Type == typeof(string))
                            {
                                string strType = ECMultiInstancePropertyAdapter.GetDefaultDisplayString(ecPropertyValue);
                                dataRow[fieldInfo.Name] = strType;
                            }
                            else
                                dataRow[fieldInfo.Name] = ecPropertyValue.NativeValue;
                        }
                    }
                }
            }
        }

        #region Csv export

        private bool ExportToCsv(DataSet dataSet, string localPathname)
        {
            // Write to CSV file
            StreamWriter writer = null;
            bool noErrors = true;

            try
            {
                writer = new StreamWriter(localPathname, false, System.Text.Encoding.UTF8);

                foreach (DataTable dataTable in dataSet.Tables)
                {
                    if (!ExportToCsv(dataTable, writer))
                    {
                        noErrors = false;
                    }
                    writer.WriteLine();
                }
            }
            catch (Exception)
            {
                noErrors = false;
            }
            finally
            {
                if (null != writer)
                {
                    writer.Close();
                }
            }

            return noErrors;
        }

        private bool ExportToCsv(DataTable dt, StreamWriter sw)
        {
            if (0 == dt.Rows.Count)
            {
                return true;
            }

            int numberColumns = dt.Columns.Count;

            // Write header row
            for (int i = 0; i < numberColumns; i++)
            {
                string columnName = string.Empty;
                DataColumn column = dt.Columns[i];

                if (null != column.Caption && column.Caption.Length > 0)
                {
                    columnName = column.Caption;
                }
                else
                {
                    columnName = column.ColumnName;
                }

                if (columnName.Contains(","))
                {
                    sw.Write("\"" + columnName + "\"");
                }
                else
                {
                    sw.Write(columnName);
                }

                if (i < numberColumns - 1)
                {
                    sw.Write(",");
                }
            }
            sw.WriteLine();

            // Write all rows
            foreach (DataRow row in dt.Rows)
            {
                for (int i = 0; i < numberColumns; i++)
                {
                    if (!Convert.IsDBNull(row[i]))
                    {
                        string value = row[i].ToString();
                        if (value.Contains(","))
                        {
                            sw.Write("\"" + row[i] + "\"");
                        }
                        else
                        {
                            sw.Write(value);
                        }
                    }
                    if (i < numberColumns - 1)
                    {
                        sw.Write(",");
                    }
                }

                sw.Write(sw.NewLine);
            }

            return true;
        }
        #endregion Csv export

        #region Excel export
        static private Bentley.General.Excel.FileFormats GetFileFormat(string formatExtension)
        {
            Bentley.General.Excel.FileFormats format = Bentley.General.Excel.FileFormats.xlWorkbookDefault;
            switch (formatExtension)
            {
                case ".xls":
                    format = Bentley.General.Excel.FileFormats.xlExcel8;
                    break;
                case ".xlsx":
                    format = Bentley.General.Excel.FileFormats.xlWorkbookDefault;
                    break;
                case ".xlsb":
                    format = Bentley.General.Excel.FileFormats.xlExcel12;
                    break;
                case ".xlsm":
                    format = Bentley.General.Excel.FileFormats.xlWorkbookMacroEnabled;
                    break;
                case ".csv":
                case ".txt":
                    format = Bentley.General.Excel.FileFormats.CSV;
                    break;
            }
            return format;
        }

        private bool ExportToExcel(DataSet dataSet, string localPathname, Bentley.General.Excel.FileFormats format)
        {
            ExcelWorkbook workbook = null;
            ExcelWorksheet sheet = null;

            m_rowCount = 0;
            bool noErrors = true;

            try
            {
                // Create and add new workbook
                ExcelApplication.Start();

                workbook = ExcelWorkbook.Create();
                sheet = workbook.GetSheet(1);

                foreach (DataTable table in dataSet.Tables)
                {
                    if (!ExportToExcel(table, sheet))
                    {
                        noErrors = false;
                    }

                    m_rowCount++;
                }
            }
            catch (Exception)
            {
                if (null != workbook)
                {
                    workbook.Close();
                    Bentley.General.Excel.ExcelApplication.Stop();
                }
                return false;
            }

            try
            {
                Bentley.General.Excel.ExcelApplication.DisplayAlerts = false;
                workbook.SaveAs(localPathname, format);
                Bentley.General.Excel.ExcelApplication.DisplayAlerts = true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                workbook.Close();
                Bentley.General.Excel.ExcelApplication.Stop();
            }

            return noErrors;
        }

        private bool ExportToExcel(DataTable dt, ExcelWorksheet sheet)
        {
            if (0 == dt.Rows.Count)
            {
                return true;
            }

            // Construct an array of values
            int numberRows = dt.Rows.Count + 1;
            int numberColumns = dt.Columns.Count;
            object[,] values = new object[numberRows, numberColumns];

            for (int i = 0; i < dt.Columns.Count; i++)
            {
                string columnName = string.Empty;
                DataColumn column = dt.Columns[i];

                if (null != column.Caption && column.Caption.Length > 0)
                {
                    columnName = column.Caption;
                }
                else
                {
                    columnName = column.ColumnName;
                }

                values[0, i] = columnName;
            }

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                for (int j = 0; j < dt.Columns.Count; j++)
                {
                    values[i + 1, j] = dt.Rows[i][j].ToString();
                }
            }

            // Set array of values into range in worksheet. Note use of 1-based arrays.            
            int beginRow = m_rowCount + 1;
            int beginCol = 1;
            int endRow = beginRow + numberRows - 1;
            int endCol = numberColumns;

            m_rowCount += numberRows;

            ExcelCell beginCell = sheet.GetCell(beginRow, beginCol);
            ExcelCell endCell = sheet.GetCell(endRow, endCol);
            ExcelRange range = sheet.GetRange(beginCell.Address, endCell.Address);
            range.SetValue(values);

            for (int j = 0; j < dt.Columns.Count; j++)
            {
                beginCell = sheet.GetCell(beginRow, j + 1);
                endCell = sheet.GetCell(endRow, j + 1);
                ExcelRange columnRange = sheet.GetRange(beginCell.Address, endCell.Address);

                DataColumn column = dt.Columns[j];
                if (column.DataType == typeof(int))
                {
                    columnRange.NumberFormat = "###,###";
                }
            }

            // Make header row bold.
            sheet.GetRow(beginRow).Font.Bold = true;

            // Autofit all columns
            sheet.Columns.AutoFit();

            return true;
        }
        #endregion Excel export
    }
}
