/*
 * Carries a property-list change as plain settable values: a key, an old and a new value, and
 * current and previous row strings. Neither constructor reads its argument, so each property stays
 * null until a caller assigns it.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraVerticalGrid.Events;
using Bentley.Structural.PropertyCatalog.Client;

namespace Bentley.Structural.PropertyCatalog.UI
{
    public class PropertyListEventArgs :EventArgs
    {
        private string strCurrentRow;
        private string strPreviousRow;
        private string key;

        public string Key
        {
            get { return key; }
            set { key = value; }
        }
        private object oldValue;

        public object OldValue
        {
            get { return oldValue; }
            set { oldValue = value; }
        }
        private  object  value;

        public object Value
        {
            get { return value; }
            // The field has the same name as the setter's implicit parameter, so this.value is
            // needed to write the field instead of reassigning the parameter.
            set { this.value = value; }
        }

        public string CurrentRow
        {
            get { return strCurrentRow; }
            set { strCurrentRow = value; }
        }

        public string PreviousRow
        {
            get { return strPreviousRow; }
            set { strPreviousRow = value; }
        }
        


        public PropertyListEventArgs(EventArgs e)
        {
           
        }
        public PropertyListEventArgs(FocusedRowChangedEventArgs e)
        {

        }

        
    }

}
