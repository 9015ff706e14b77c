/*
 * Writes DataTables out as spreadsheet files, either as an Excel workbook built through an Excel
 * automation wrapper with one sheet per table, or as a UTF-8 CSV file for a single table. Both
 * paths put a header row of column captions above the data rows. They report the outcome as a
 * bool: null or empty input returns false, and exceptions pass through HandlingPolicy and are
 * shown in a message box instead of propagating. CSV fields are quoted by ToCsvField.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;

using Bentley.EC.Presentation.View;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem;
using Bentley.ECSystem.Session;
using Bentley.Exceptions;
using Bentley.General;
using Bentley.General.Excel;
using Bentley.UI.Attributes;
using Bentley.UI.Controls.WinForms;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// Export Utility for grids and data tables
    /// </summary>
    public class ExportUtility
    {

        /// <summary>
        /// Exports to excel.
        /// </summary>
        /// <param name="dt">The dt.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <returns>true if success</returns>
        public static bool ExportToExcel(DataTable dt, string fileName)
        {
            // Wraps the single table in the params overload, so a null or row-less table also
            // yields false.
            return ExportToExcel(fileName, dt);
        }

        /// <summary>
        /// Exports to excel.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="dataTables">Data tables that should be exported.</param>
        /// <returns>true if success</returns>
        public static bool ExportToExcel(string fileName, params DataTable[] dataTables)
        {
            // Returns before touching the file system, so an existing file survives a call with no
            // tables.
            if ((null == dataTables) || (0 == dataTables.Length))
                return false;

            ExcelWorkbook workbook = null;
            bool retVal = false;
            try
            {
                // An existing file is deleted before the workbook is created, so it is gone even
                // if a later table turns out empty.
                if (File.Exists(fileName))
                    File.Delete(fileName);

                string strFileExtension = Path.GetExtension(fileName);
                FileFormats fileFormat = FileFormats.ExcelWorkbook;
                // The comparison is case-sensitive: ".XLS", a missing extension or any unknown one
                // falls to the default and produces an ExcelWorkbook.
                switch (strFileExtension)
                {
                    case ".xls":
                        fileFormat = FileFormats.Excel2003Workbook;
                        break;

                    case ".xlsx":
                    default:
                        fileFormat = FileFormats.ExcelWorkbook;
                        break;

                    case ".xlsb":
                        fileFormat = FileFormats.ExcelBinaryWorkbook;
                        break;

                    case ".xlsm":
                        fileFormat = FileFormats.ExcelMacroEnabledWorkbook;
                        break;
                }

                ExcelApplication.Start();
                workbook = ExcelWorkbook.Create(fileName, fileFormat);
                int iSheet = 1;
                foreach (DataTable dt in dataTables)
                {
                    // Aborts the whole export with false, leaving the finally block to close the
                    // workbook and stop Excel.
                    if ((null == dt) || (dt.Rows.Count == 0))
                        return false;

                    // Sheet indexes are 1-based; a new workbook may already hold sheets, so one is
                    // added only when the index passes the current count.
                    if (iSheet > workbook.SheetCount)
                        workbook.AddSheet();
                    ExcelWorksheet sheet = workbook.GetSheet(iSheet);

                    try
                    {
                        sheet.Name = dt.TableName;
                    }
                    catch (Exception)
                    { // Ignore silently sheetname maybe too long max 31 for excel 
                    }

                    int rows = dt.Rows.Count + 1; // need space for column headers!
                    int cols = dt.Columns.Count;
                    // One extra row holds the headers, e.g. 3 data rows and 2 columns give a 4x2
                    // array with captions in row 0.
                    object[,] values = new object[rows, cols];

                    for (int i = 0; i < dt.Columns.Count; i++)
                    {
                        values[0, i] = dt.Columns[i].Caption;
                    }

                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        for (int j = 0; j < dt.Columns.Count; j++)
                        {
                            // Every cell is stored as text from ToString, so a DBNull cell becomes
                            // an empty string.
                            values[i + 1, j] = dt.Rows[i][j].ToString();
                        }
                    }

                    ExcelCell start = sheet.GetCell(1, 1);
                    // The target range runs from A1 to (rows, cols), e.g. (4, 2) above, so the
                    // whole array goes to the sheet in one SetValue call.
                    ExcelCell end = sheet.GetCell(1 + rows - 1, cols);
                    ExcelRange range = sheet.GetRange(start.Address, end.Address);
                    range.SetValue(values);

                    ((ExcelCell)sheet.GetRow(1)).Font.Bold = true;
                    sheet.Columns.AutoFit();

                    iSheet ++;
                }
                retVal = true;
            }
            catch( Exception ex )
            {
                // retVal is still false here, so the caller sees failure after the message box.
                HandlingPolicy.Apply(ex);
                RightToLeftAwareMessageBox.Show(ex.Message, LocalizedStrings.ExportReport,
                   MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Close and Stop run only when a workbook was created.
                if (null != workbook)
                {
                    workbook.Close();
                    ExcelApplication.Stop();
                }
            }
            return retVal;
        }

        /// <summary>
        /// Exports to CSV.
        /// </summary>
        /// <param name="dt">The dt.</param>
        /// <param name="fileName">The filename to write to.</param>
        /// <returns>true if success</returns>
        public static bool ExportToCSV(DataTable dt, string fileName)
        {
            if (null == dt)
                return false;

            if (dt.Rows.Count == 0)
                return false;

            bool retVal = false;
            StreamWriter sw = null;

            try
            {
                // Overwrites any existing file; the UTF-8 encoder emits a byte-order mark.
                sw = new StreamWriter(fileName, false, new UTF8Encoding(true));

                // Write headers
                int cols = dt.Columns.Count;
                for (int i=0 ; i<cols ; i++)
                {
                    // The caption serves as both the checked value and the written text, so
                    // headers are quoted only when they contain special characters.
                    sw.Write(ToCsvField(dt.Columns[i].Caption, dt.Columns[i].Caption));
                    if (i < cols - 1)
                        sw.Write(@",");
                }
                sw.WriteLine();

                foreach (DataRow dr in dt.Rows)
                {
                    for (int i = 0; i < cols; i++)
                    {
                        // A DBNull cell writes nothing, leaving an empty field between commas. A
                        // value beginning with "0" is written as a formula, e.g. 0123 becomes
                        // ="0123", but quoting is still decided on the raw value.
                        if (!Convert.IsDBNull(dr[i]))
                        {
                            // Prevent auto exponential conversion on numbers when CSV opens in Excel
                            if (dr[i].ToString().StartsWith(@"0", StringComparison.OrdinalIgnoreCase))
                                sw.Write(ToCsvField(dr[i].ToString(), @"=""" + dr[i] + @""""));
                            else
                                sw.Write(ToCsvField(dr[i].ToString(), dr[i].ToString()));
                        }
                        // No separator follows the last column, so each row has exactly cols - 1
                        // commas.
                        if (i < cols - 1)
                            sw.Write(@",");
                    }
                    sw.Write(sw.NewLine);
                }
                retVal = true;
            }
            catch (Exception ex)
            {
                HandlingPolicy.Apply(ex);
                RightToLeftAwareMessageBox.Show(ex.Message, LocalizedStrings.Export,
                  MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (null != sw)
                {
                    // Runs on success and after a caught exception.
                    sw.Close();
                }
            }
            return retVal;

        }

        /// <summary>
        /// Returns the field text, wrapped in quotes with inner quotes doubled when the value
        /// contains a comma, a double quote or a line break.
        /// </summary>
        private static string ToCsvField(string value, string field)
        {
            // The check uses the raw value, not the written field, so ="0123" stays unquoted while
            // a value like 0,5 becomes "=""0,5""".
            if (value.IndexOfAny(new char[] { ',', '"', '\r', '\n' }) < 0)
                return field;
            return "\"" + field.Replace("\"", "\"\"") + "\"";
        }

    }
}
