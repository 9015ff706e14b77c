using System;

namespace Bentley.General.Excel
    {
    /// <summary>
    /// The one Excel instance the wrappers work in, started through its automation ProgID and
    /// reached late-bound. Where Excel is not installed, Start throws.
    /// </summary>
    public static partial class ExcelApplication
        {
        internal static object s_application;

        /// <summary>Whether Excel's automation server is registered on this machine.</summary>
        public static bool IsExcelInstalled ()
            {
            return Type.GetTypeFromProgID ("Excel.Application") != null;
            }

        public static void Start ()
            {
            if (s_application != null)
                return;
            Type type = Type.GetTypeFromProgID ("Excel.Application");
            if (type == null)
                throw new InvalidOperationException ("Excel is not installed on this machine.");
            s_application = Activator.CreateInstance (type);
            }

        public static void Stop ()
            {
            if (s_application == null)
                return;
            s_application.GetType ().InvokeMember ("Quit", System.Reflection.BindingFlags.InvokeMethod, null, s_application, null);
            s_application = null;
            }
        }

    /// <summary>A workbook of the started Excel, saved under its file name in the given format.</summary>
    public partial class ExcelWorkbook : ExcelBase
        {
        private readonly string m_fileName;
        private readonly FileFormats m_format;

        private ExcelWorkbook (object workbook, string fileName, FileFormats format)
            {
            m_excelObject = workbook;
            m_fileName = fileName;
            m_format = format;
            }

        /// <summary>Adds a new workbook to the started Excel; it is written to the file when closed.</summary>
        public static ExcelWorkbook Create (string fileName, FileFormats format)
            {
            if (ExcelApplication.s_application == null)
                throw new InvalidOperationException ("Excel is not started.");
            object workbooks = ExcelApplication.s_application.GetType ().InvokeMember ("Workbooks", System.Reflection.BindingFlags.GetProperty, null, ExcelApplication.s_application, null);
            object workbook = workbooks.GetType ().InvokeMember ("Add", System.Reflection.BindingFlags.InvokeMethod, null, workbooks, null);
            return new ExcelWorkbook (workbook, fileName, format);
            }

        private object Sheets
            {
            get { return GetProperty ("Worksheets", null); }
            }

        public int SheetCount
            {
            get { return Convert.ToInt32 (Sheets.GetType ().InvokeMember ("Count", System.Reflection.BindingFlags.GetProperty, null, Sheets, null)); }
            }

        /// <summary>Adds a sheet after the last one.</summary>
        public ExcelWorksheet AddSheet ()
            {
            object sheets = Sheets;
            object last = sheets.GetType ().InvokeMember ("Item", System.Reflection.BindingFlags.GetProperty, null, sheets, new object[] { SheetCount });
            object sheet = sheets.GetType ().InvokeMember ("Add", System.Reflection.BindingFlags.InvokeMethod, null, sheets, new object[] { Type.Missing, last });
            return new ExcelWorksheet (sheet);
            }

        /// <summary>The sheet at a 1-based index.</summary>
        public ExcelWorksheet GetSheet (int index)
            {
            object sheets = Sheets;
            return new ExcelWorksheet (sheets.GetType ().InvokeMember ("Item", System.Reflection.BindingFlags.GetProperty, null, sheets, new object[] { index }));
            }

        /// <summary>Saves the workbook to its file in its format (when it was created with one) and closes it.</summary>
        public void Close ()
            {
            if (null != m_fileName)
                InvokeMethod ("SaveAs", m_fileName, (int)m_format);
            InvokeMethod ("Close", false);
            }
        }

    /// <summary>A worksheet: its name, cells, rows, ranges and columns.</summary>
    public class ExcelWorksheet : ExcelBase
        {
        internal ExcelWorksheet (object sheet)
            {
            m_excelObject = sheet;
            }

        public string Name
            {
            get { return GetStringProperty ("Name", null); }
            set { SetProperty ("Name", value); }
            }

        public ExcelColumn Columns
            {
            get { return new ExcelColumn (GetProperty ("Columns", null)); }
            }

        /// <summary>The cell at a 1-based row and column.</summary>
        public ExcelCell GetCell (int row, int column)
            {
            return new ExcelCell (GetProperty ("Cells", row, column));
            }

        /// <summary>The range between two cell addresses, such as "$A$1" and "$D$4".</summary>
        public ExcelRange GetRange (string fromAddress, string toAddress)
            {
            return new ExcelRange (GetProperty ("Range", fromAddress, toAddress));
            }

        /// <summary>The whole row at a 1-based index.</summary>
        public ExcelRow GetRow (int row)
            {
            return new ExcelRow (GetProperty ("Rows", row));
            }
        }
    }
