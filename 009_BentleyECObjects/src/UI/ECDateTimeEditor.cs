using System;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing;

namespace Bentley.ECObjects.UI
    {
    /// <summary>
    /// A type editor for EC primitive DateTime properties that provides records a Date and a Time in the value.
    /// </summary>
    public class ECDateTimeEditor : UITypeEditor, IDisposable
        {

        /*
		 * uses calendar control and a datetimepicker
		 * to provide UI that allows setting both
		 * date and time.
		 */
        private IWindowsFormsEditorService editorService;
        /// <summary>
        /// One set of controls is shared by every edit and reused until Dispose.
        /// </summary>
        private DateTimePicker picker = new DateTimePicker();
        private MonthCalendar calendar = new MonthCalendar();
        private TableLayoutPanel table = new TableLayoutPanel();

        /// <summary>
        /// Constructor
        /// </summary>
        public ECDateTimeEditor()
            {
            calendar.MaxSelectionCount = 1;
            picker.Format = DateTimePickerFormat.Time;
            // The picker is made narrower than the calendar by a fixed amount so it fits inside
            // the table.
            picker.Width = calendar.Width - 23;
            picker.Margin = new Padding(2);
            picker.ShowUpDown = true;
            calendar.Margin = new Padding(1); ;
            table.RowCount = 2;
            table.ColumnCount = 1;
            // Both controls are placed in column 0, in rows 0 and 1 of a table that declares two
            // rows.
            table.Controls.Add(calendar, 0, 0);
            table.Controls.Add(picker, 0, 1);
            // Fixed height, since AutoSize is off and the drop-down takes its size from the table.
            table.Size = new Size(calendar.Width - 19, 188);
            table.AutoSize = false;
            }

        /// <summary>
        /// Overrides the UITypeEditor method to return DateTime values.
        /// </summary>
        /// <param name="context">The ITypeDescriptorContext object</param>
        /// <param name="provider">The IServiceProvider object</param>
        /// <param name="value">The EC DateTime currently stored in the IECInstance property</param>
        /// <returns>The DateTime value with date and time specified</returns>
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
            // Returns DateTime.MinValue when no editor service is available, so the original value
            // is lost.
            DateTime resultDate = new DateTime();
            if (provider != null)
                {
                editorService = provider.GetService(typeof(IWindowsFormsEditorService))
                    as IWindowsFormsEditorService;
                }
            if (editorService != null)
                {
                // A null, non-DateTime or out-of-range value starts the controls at the current
                // date and time.
                DateTime initialDate = (value is DateTime && (DateTime)value >= calendar.MinDate && (DateTime)value <= calendar.MaxDate) ? (DateTime)value : DateTime.Now;
                calendar.SetDate(initialDate);
                picker.Value = initialDate;
                // Blocks until the drop-down closes.
                editorService.DropDownControl(table);
                resultDate = calendar.SelectionStart;
                // Takes the date from the calendar and the time from the picker, e.g. calendar
                // 2020-05-01 and picker 13:45:10 give 2020-05-01 13:45:10; milliseconds are
                // dropped.
                resultDate = resultDate.Date + new TimeSpan(picker.Value.Hour, picker.Value.Minute, picker.Value.Second);
                }
            return resultDate;
            }

        /// <summary>
        /// Overidden method that provides the dropdown behavior
        /// </summary>
        /// <param name="context">The ITypeDescriptorContext object</param>
        /// <returns>UITypeEditorEditStyle.DropDown</returns>
        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
            {
            return UITypeEditorEditStyle.DropDown;
            }

        /// <summary>
        /// Cleans up the editor objects when the object is destroyed
        /// </summary>
        public void Dispose()
            {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            }

        /// <summary>
        /// Called to clean up the editor objects when the object is destroyed
        /// </summary>
        /// <param name="disposing">True when called from Dispose</param>
        protected virtual void Dispose(bool disposing)
            {
            if (disposing)
                {
                picker.Dispose();
                calendar.Dispose();
                table.Dispose();
                }
            }
        }
    }
