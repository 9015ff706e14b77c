using System;

namespace Bentley.General.Excel
    {
    // What the clash results viewer's Excel export (158) calls besides: Excel's version and alerts, and a workbook
    // saved where and when its caller says.
    public static partial class ExcelApplication
        {
        /// <summary>Whether the started Excel asks before it overwrites a file.</summary>
        public static bool DisplayAlerts
            {
            get { return Convert.ToBoolean (Invoke ("DisplayAlerts", System.Reflection.BindingFlags.GetProperty)); }
            set { Invoke ("DisplayAlerts", System.Reflection.BindingFlags.SetProperty, value); }
            }

        /// <summary>The major version of the started Excel (its Version, such as "16.0", gives 16).</summary>
        public static int GetInternalMajorVersion ()
            {
            string version = Convert.ToString (Invoke ("Version", System.Reflection.BindingFlags.GetProperty), System.Globalization.CultureInfo.InvariantCulture);
            return (int)double.Parse (version, System.Globalization.CultureInfo.InvariantCulture);
            }

        static object Invoke (string name, System.Reflection.BindingFlags flags, params object[] args)
            {
            if (s_application == null)
                throw new InvalidOperationException ("Excel is not started.");
            return s_application.GetType ().InvokeMember (name, flags, null, s_application, args);
            }
        }

    public partial class ExcelWorkbook
        {
        /// <summary>Adds a new workbook to the started Excel, saved by SaveAs.</summary>
        public static ExcelWorkbook Create ()
            {
            return Create (null, FileFormats.xlWorkbookDefault);
            }

        public void SaveAs (string fileName, FileFormats format)
            {
            InvokeMethod ("SaveAs", fileName, (int)format);
            }
        }
    }
