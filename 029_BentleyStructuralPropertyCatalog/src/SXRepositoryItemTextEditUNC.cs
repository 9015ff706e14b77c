/*
 * Provides grid cell editors for text entry. SXRepositoryItemTextEditUNC parses text in the form
 * number, space, unit ID and checks the unit against the IDs from UnitClass.Units. It keeps focus
 * while the text is invalid, and on valid text writes it into the PropertyList row and calls
 * FireCellValueChanged. SXRepositoryItemTextEdit forwards value changes and Enter presses to its
 * PropertyList. SXRepositoryItemTextEditCoord shows an ID and an X,Y,Z triple, switches to a bare
 * triple for editing, and parses it back on Leave.
 */
using System;
using DevExpress .XtraEditors .Repository ;
using Bentley.Structural .PropertyCatalog .Client ;
using System .Windows .Forms ;
using DevExpress.XtraEditors;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;

namespace Bentley.Structural.PropertyCatalog.UI
{
    public class SXRepositoryItemTextEditUNC : RepositoryItemTextEdit, IDisposable
    {
        public event TextEditUNCEventHandler UNCValueChanged;
        private bool disposed = false;
        private System.ComponentModel.Component component = new System.ComponentModel.Component();
        PropertyList parentContainer;
        /// <summary>
        /// Holds the numeric part of the last text given to ValidateEntry. It is reset to 0 at the
        /// start of each check and stays 0 when the number part fails.
        /// </summary>
        double value;
        ToolTip ttTextBox;
        string curUnit, curUnitGroup;
        /// <summary>
        /// Holds the unit IDs that ValidateEntry accepts and the context menu offers. Each
        /// constructor and every right click point it at unitsArr.
        /// </summary>
        string[] units;
        ContextMenuStrip contextMenuUCon;
        /// <summary>
        /// Holds the row from the four-argument constructor, passed unchanged to
        /// FireCellValueChanged. It is null with the two-argument constructor.
        /// </summary>
        DevExpress .XtraVerticalGrid .Rows .BaseRow baseRow;
        /// <summary>
        /// Holds the unit part of the last entry whose unit matched a known ID.
        /// </summary>
        string unitTextVal;
        /// <summary>
        /// Set by ValidationChecking when the last check failed. Validating reads it to keep focus,
        /// and the tooltip Popup reads it to hide the hint.
        /// </summary>
        bool hasError = false;
        /// <summary>
        /// Returns the unit given to the constructor. ValidateEntry never changes it, even when the
        /// entry names another unit.
        /// </summary>
        public string CurrentUnit
        {
            get
            {
                return curUnit;
            }
        }

        public string CurrentUnitGroup
        {
            get
            {
                return curUnitGroup;
            }
        }

        /// <summary>
        /// Only ValidateEntry updates this, so it reflects the last checked text, not the current
        /// EditValue.
        /// </summary>
        public double Value
        {
            get
            {
                return value;
            }
        }

        /// <summary>
        /// This overload sets no parentContainer, so an Enter press or value change reports
        /// nothing to a grid.
        /// </summary>
        public SXRepositoryItemTextEditUNC(string curUnit, string curUnitGroup)
        {
            // UpdateUnits must run before units is assigned below, because units takes the array
            // that UpdateUnits just filled.
            UpdateUnits();
            this.KeyDown += new KeyEventHandler(SXRepositoryItemTextEditUNC_KeyDown);
            this.EditValueChanged += new EventHandler(SXRepositoryItemTextEditUNC_EditValueChanged);
            this.curUnit = curUnit;
            this.curUnitGroup = curUnitGroup;
            units = unitsArr;
            InitCtrl();
        }
        /// <summary>
        /// This initializer runs before either constructor body, and UpdateUnits then replaces the
        /// array, so the filled copy is the one used.
        /// </summary>
        private string[] unitsArr = new string[UnitClass.Units.Count];
        /// <summary>
        /// Copies each SpcUnit.ID from UnitClass.Units, in enumeration order, into a new array of
        /// matching length. Only the constructors call this, so the list is a snapshot taken when
        /// the item is built.
        /// </summary>
        private void UpdateUnits()
        {
            unitsArr = new string[UnitClass.Units.Count];

            int i = 0;

            foreach (SpcUnit spcUnit in UnitClass.Units)
            {
                unitsArr[i] = spcUnit.ID;
                i += 1;
            }

        }
        /// <summary>
        /// Does the same setup as the two-argument constructor, plus the owning PropertyList and
        /// the row later given to FireCellValueChanged. With these set, Enter reports focus and
        /// valid text is written back to the grid.
        /// </summary>
        public SXRepositoryItemTextEditUNC(string curUnit, string curUnitGroup, PropertyList pContainer,
            DevExpress.XtraVerticalGrid.Rows.BaseRow baseRow)
        {
            UpdateUnits();
            this.KeyDown += new KeyEventHandler(SXRepositoryItemTextEditUNC_KeyDown);
            this.EditValueChanged += new EventHandler(SXRepositoryItemTextEditUNC_EditValueChanged);
            this.curUnit = curUnit;
            this.curUnitGroup = curUnitGroup;
            units = unitsArr;
            parentContainer = pContainer;
            this.baseRow = baseRow;
            InitCtrl();
        }

        /// <summary>
        /// Both constructors call this last. It resets value and wires the tooltip, the context
        /// menu and the Leave, Validating, MouseDown and KeyPress handlers. KeyDown and
        /// EditValueChanged are hooked by the constructors instead.
        /// </summary>
        private void InitCtrl()
        {
            value = 0;
            ttTextBox = new ToolTip();
            ttTextBox.Popup += new PopupEventHandler(ttTextBox_Popup);
            ttTextBox.InitialDelay = 20;
            ttTextBox.ToolTipTitle = "Press Ctrl+Q or Right Click to see all units";
            contextMenuUCon = new ContextMenuStrip();
            // The menu starts empty. A right click fills it from units before it is shown.
            this.ContextMenuStrip = contextMenuUCon;
            contextMenuUCon.Name = "contextMenuUCon";
            contextMenuUCon.ShowImageMargin = false;
            contextMenuUCon.Size = new System.Drawing.Size(36, 4);
            contextMenuUCon.ItemClicked += new ToolStripItemClickedEventHandler(contextMenuUCon_ItemClicked);
            this.Leave += new EventHandler(SXRepositoryItemTextEditUNC_Leave);
            this.Validating += new System.ComponentModel.CancelEventHandler(SXRepositoryItemTextEditUNC_Validating);
            this.MouseDown += new MouseEventHandler(SXRepositoryItemTextEditUNC_MouseDown);
            this.KeyPress += new KeyPressEventHandler(SXRepositoryItemTextEditUNC_KeyPress);
        }
        /// <summary>
        /// Swallows typed commas, so a comma can only arrive by paste or by setting the text in
        /// code.
        /// </summary>
        private void SXRepositoryItemTextEditUNC_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar.Equals(','))
                e.Handled = true;
        }
        /// <summary>
        /// Rebuilds the menu on every right click. When ReadOnly is set the menu is not rebuilt.
        /// </summary>
        private void SXRepositoryItemTextEditUNC_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                units = unitsArr;
                if (!ReadOnly)
                    CreateContextMenuItems(units);
            }
        }
        /// <summary>
        /// Keeps focus in the cell while the last check found an error. Empty text clears the
        /// error flag.
        /// </summary>
        private void SXRepositoryItemTextEditUNC_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (hasError)
                e.Cancel = true;
        }
        /// <summary>
        /// Runs the check when focus leaves, so hasError is current when Validating reads it.
        /// </summary>
        private void SXRepositoryItemTextEditUNC_Leave(object sender, EventArgs e)
        {
            ValidationChecking(sender);
        }

        /// <summary>
        /// Appends a space and the clicked unit ID to the text of the control that opened the menu.
        /// For example, "12.5" and a click on "mm" give "12.5 mm", which ValidateEntry splits at
        /// the first space.
        /// </summary>
        private void contextMenuUCon_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            string text = " " + e.ClickedItem.Text;
            contextMenuUCon.SourceControl.Text += text;
        }

        /// <summary>
        /// Hides the unit hint while the last check has failed.
        /// </summary>
        private void ttTextBox_Popup(object sender, PopupEventArgs e)
        {
            e.Cancel = hasError;
        }

        /// <summary>
        /// Keys are matched by KeyValue, where 9 is Tab and 13 is Enter. Both keys run the check.
        /// Enter then reports focus to the owner, using the editor's Properties.Name as both
        /// arguments, whether or not the check passed.
        /// </summary>
        private void SXRepositoryItemTextEditUNC_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyValue)
            {
                case 9://Tab
                    ValidationChecking(sender);
                    break;
                case 13://Enter
                    ValidationChecking(sender);
                    if (parentContainer != null)
                        parentContainer.FireRowItemFocusChanged(((TextEdit)sender).Properties.Name, ((TextEdit)sender).Properties.Name);
                    break;
            }
        }
        public delegate void TextEditUNCEventHandler(object sender, PropertyListEventArgs e);

        /// <summary>
        /// Notifies UNCValueChanged subscribers first, then the owning PropertyList, and skips
        /// whichever is absent, so the two-argument constructor works without a grid. The values
        /// sent are the editor's raw EditValue and OldEditValue, not the parsed number.
        /// </summary>
        private void SXRepositoryItemTextEditUNC_EditValueChanged(object sender, EventArgs e)
        {
            PropertyListEventArgs vgEventArgs = new PropertyListEventArgs(e);
            vgEventArgs.Key = this.Name;
            vgEventArgs.OldValue = ((TextEdit)sender).OldEditValue;
            vgEventArgs.Value = ((TextEdit)sender).EditValue;

            if (UNCValueChanged != null)
                UNCValueChanged(sender, vgEventArgs);
            if (parentContainer != null)
                parentContainer.RowItemValueChanged(sender, vgEventArgs);
        }

        /// <summary>
        /// Clears hasError, then stops on empty text. Other text goes to ValidateEntry. A non-empty
        /// message sets hasError and puts a fixed error text on the editor. An empty message writes
        /// the raw text into this item's row and raises FireCellValueChanged.
        /// </summary>
        private void ValidationChecking(object sender)
        {
            hasError = false;
            if (((Control)sender).Text.Length == 0)
                return;
            string validateResult = ValidateEntry(((Control)sender).Text);
            if (!validateResult.Equals(""))
            {
                hasError = true;
                ((TextEdit)sender).ErrorText = "Invalid Entry";
            }
            else
            {//If text is valid, update row where ctrl is on
                if (parentContainer == null)
                    return;
                // Looks the row up by this item's Name. In a row with several editors, it scans
                // for the RowProperties whose FieldName matches. A single-editor row takes the
                // text on its Properties directly.
                DevExpress.XtraVerticalGrid.Rows.BaseRow currRow = parentContainer.GetRowByFieldName(this.Name);
                if (currRow.RowPropertiesCount > 0)
                {
                    DevExpress.XtraVerticalGrid.Rows.RowProperties rowProps = null;
                    for (int i = 0; i < currRow.RowPropertiesCount; i++)
                    {
                        rowProps = currRow.GetRowProperties(i);
                        if (rowProps.FieldName == this.Name)
                        {
                            rowProps.Value = ((Control)sender).Text;
                            break;
                        }
                    }
                }
                else
                    currRow.Properties.Value = ((Control)sender).Text;
                // Passes the entered text, not the parsed Value, and baseRow rather than the
                // looked-up currRow.
                parentContainer.FireCellValueChanged(parentContainer, ((Control)sender).Text, baseRow);
            }
        }
        /// <summary>
        /// Accepts optional leading whitespace, an optional minus sign, digits and an optional
        /// fraction with at least one digit. So "-3.25" and " 7" pass, while "3.", ".5", "+1" and
        /// "1e3" fail. Trailing whitespace also fails, because \z requires the end right after the
        /// digits.
        /// </summary>
        internal bool ValidateNumber(string numText)
        {
            Regex regex = new Regex(@"\A\s*-?[0-9]+(\.[0-9]+)?\z");
            return regex.IsMatch(numText);
        }
        /// <summary>
        /// Returns an empty string on success and an error message otherwise, and sets value as a
        /// side effect. The trimmed text is split at its first space into a number part and a unit
        /// part. The unit part is trimmed again, so extra spaces between them are allowed. Example:
        /// "  12.5   mm " trims to "12.5   mm" and splits into "12.5" and "mm". Value becomes 12.5,
        /// and the call succeeds only if "mm" is in units.
        /// </summary>
        internal string ValidateEntry(string displText)
        {
            string errMsg = "";

            StringBuilder strB = new StringBuilder();
            value = 0;
            string trimmedText = displText.Trim();
            int indx = trimmedText.IndexOf(' ');
            string strVal, strUnit;
            int[] start_end = new int[2];
            // After Trim a space cannot sit at index 0, so this branch means there is no space at
            // all: the whole text is the number and the unit is empty.
            if (indx < 1)
            {
                //No space in the given text
                strVal = trimmedText;
                strUnit = "";
                start_end[0] = start_end[1] = 0;
            }
            else
            {
                strVal = trimmedText.Substring(0, indx);
                strUnit = trimmedText.Substring(indx + 1, trimmedText.Length - (indx + 1)).Trim();
                start_end[0] = indx + 1;
                start_end[1] = displText.Length;
            }
            //Validate text value, whether value is a correct numeric value or not
            int commaIdx = strVal.IndexOf(',');
            if (indx != -1)
            {
                string[] sepnumbers = strVal.Split(',');
                strVal = "";
                for (int i = 0; i < sepnumbers.Length; i++)
                {
                    strVal += sepnumbers[i];
                }
            }
            if (!ValidateNumber(strVal))
            {
                errMsg = "Numeric value is expected here";
                return errMsg;
            }
            else
            {
                if (strVal.Length > 0)
                {
                    // Parses with the invariant culture, so the dot is the decimal separator,
                    // matching the regex above.
                    value = Convert.ToDouble(strVal, CultureInfo.InvariantCulture);

                }
            }

            //No unit found only numeric value
            if (strUnit.Equals(""))
            {
                // A bare number is valid and leaves unitTextVal unchanged.
                return errMsg;
            }

            //validate whether the given unit is correct or not
            int ctr;
            // The unit must equal an ID exactly. String == is ordinal and case-sensitive, so "MM"
            // does not match "mm".
            for (ctr = 0; ctr < units.Length; ctr++)
            {
                if (strUnit == (string)units.GetValue(ctr))
                {
                    errMsg = "";
                    unitTextVal = strUnit;
                    return errMsg;
                }
            }

            //If unit is invalid then
            strB.AppendFormat("< {0} > is not a valid unit.", strUnit);
            // The message embeds the rejected unit, as in "< xyz > is not a valid unit.".
            // ValidationChecking only tests that the result is non-empty and shows its own fixed
            // text instead.
            errMsg = strB.ToString();

            return errMsg;
        }
        /// <summary>
        /// Clears the menu and refills it with one item per unit ID, in array order. Each item's
        /// Text is the ID that contextMenuUCon_ItemClicked appends. An empty array leaves the menu
        /// empty.
        /// </summary>
        private void CreateContextMenuItems(string[] strItems)
        {
            contextMenuUCon.Items.Clear();
            if (strItems.Length > 0)
            {
                for (int i = 0; i < strItems.Length; i++)
                {
                    string itemText = strItems[i];
                    ToolStripMenuItem menuitem = new ToolStripMenuItem();
                    menuitem.Name = "menuItem" + itemText;
                    menuitem.Text = itemText;
                    contextMenuUCon.Items.Add(menuitem);
                }
            }

        }
        protected override void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    component.Dispose();
                }
            }
            disposed = true;
            base.Dispose(disposing);
        }
    }
    /// <summary>
    /// A plain text editor that, when built with a PropertyList, forwards every value change and
    /// Enter press to it. The parameterless constructor hooks nothing, so it never reaches the null
    /// owner.
    /// </summary>
    public class SXRepositoryItemTextEdit : RepositoryItemTextEdit, IDisposable
    {
        private bool disposed = false;
        private System.ComponentModel.Component component = new System.ComponentModel.Component();
        PropertyList parentContainer;
        public SXRepositoryItemTextEdit()
        {
        }
        public SXRepositoryItemTextEdit(PropertyList pContainer)
        {
            parentContainer = pContainer;
            this.EditValueChanged += new EventHandler(SXRepositoryItemTextEdit_EditValueChanged);
            this.KeyDown += new KeyEventHandler(SXRepositoryItemTextEdit_KeyDown);
        }
        private void SXRepositoryItemTextEdit_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
                parentContainer.FireRowItemFocusChanged(((TextEdit)sender).Properties.Name, ((TextEdit)sender).Properties.Name);
        }
        /// <summary>
        /// Key is this item's Name, and the values are the raw EditValue and OldEditValue of the
        /// editor in the cell.
        /// </summary>
        private void SXRepositoryItemTextEdit_EditValueChanged(object sender, EventArgs e)
        {
            PropertyListEventArgs vgEventArgs = new PropertyListEventArgs(e);
            vgEventArgs.Key = this.Name;
            vgEventArgs.OldValue = ((TextEdit)sender).OldEditValue;
            vgEventArgs.Value = ((TextEdit)sender).EditValue;
            parentContainer.RowItemValueChanged(sender, vgEventArgs);
        }
        protected override void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    component.Dispose();
                }
            }
            disposed = true;
            base.Dispose(disposing);
        }
    }
    /// <summary>
    /// Shows a point as "ID [x,y,z]" while idle and as a bare "x,y,z" while it is being edited.
    /// isEntered marks which of the two forms is showing.
    /// </summary>
    public class SXRepositoryItemTextEditCoord : RepositoryItemTextEdit, IDisposable
    {
        PropertyList parentContainer;
        private System.ComponentModel.Component component = new System.ComponentModel.Component();
        /// <summary>
        /// Becomes true on the first Enter, key press or mouse press, and stays true until Leave
        /// accepts valid text. Validating can only block leaving while it is set.
        /// </summary>
        bool isEntered = false;
        int ID;
        double X;
        double Y;
        double Z;

        int decimalFormat = 2;
        object tag;

        public SXRepositoryItemTextEditCoord(PropertyList parent)
        {
            parentContainer = parent;
            this.MouseDown += new MouseEventHandler(SXRepositoryItemTextEditCoord_MouseDown);
            this.Leave += new EventHandler(SXRepositoryItemTextEditCoord_Leave);
            this.KeyPress += new KeyPressEventHandler(SXRepositoryItemTextEditCoord_KeyPress);
            this.Validating += new System.ComponentModel.CancelEventHandler(SXRepositoryItemTextEditCoord_Validating);
            this.Enter += new EventHandler(SXRepositoryItemTextEditCoord_Enter);
        }
        #region Public Methods
        /// <summary>
        /// Sets the point shown by FormatCoord and FormatCoordWOID. An id of -1 drops the ID
        /// prefix. The editor text is not updated here; it changes on the next Enter, key press,
        /// mouse press or Leave.
        /// </summary>
        public void SetCoordDetails(int id, double X, double Y, double Z, int decimalFormat_)
        {
            this.ID = id;
            this.X = X;
            this.Y = Y;
            this.Z = Z;
            this.decimalFormat = decimalFormat_;
        }
        #endregion

        #region Public Properties
        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }
        public double XCoord
        {
            get { return X; }
        }
        public double YCoord
        {
            get { return Y; }
        }
        public double ZCoord
        {
            get { return Z; }
        }
        #endregion
        /// <summary>
        /// Formats with the current culture, so the decimal separator follows the user's settings.
        /// Example: ID 7 with (1, 2.5, -3) under the invariant culture gives "7 [1.00,2.50,-3.00]".
        /// </summary>
        public string FormatCoord()
        {
            string strCoord = string.Empty;
            if (ID != -1)
                strCoord += string.Format("{0} ", ID);
            strCoord += string.Format("[{0:0.00},{1:0.00},{2:0.00}]", X, Y, Z);
            return strCoord;
        }
        /// <summary>
        /// Uses the invariant culture because this text is parsed back by ValidateData. Example:
        /// (1, 2.5, -3) gives "1.00,2.50,-3.00".
        /// </summary>
        private string FormatCoordWOID()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0:0.00},{1:0.00},{2:0.00}", X, Y, Z);
        }
        private void SXRepositoryItemTextEditCoord_Enter(object sender, EventArgs e)
        {
            isEntered = true;
            ((TextEdit)sender).Text = FormatCoordWOID();
        }
        /// <summary>
        /// When Leave accepts the text it has already cleared isEntered, so only a rejected edit
        /// reaches ValidateData here and cancels the focus change.
        /// </summary>
        private void SXRepositoryItemTextEditCoord_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = isEntered && !ValidateData(((TextEdit)sender).Text);
        }

        /// <summary>
        /// Requires exactly three comma-separated parts, each trimmed and parsed with the invariant
        /// culture. X, Y and Z are replaced only after all three parse, so a bad part leaves the
        /// stored point unchanged. Any exception, such as FormatException or OverflowException,
        /// yields false. For example, "1, 2.5 ,-3" succeeds, while "1,2" and "1;2;3" fail.
        /// </summary>
        private bool ValidateData(string text)
        {
            try
            {
                string[] strs = text.Split(',');
                if (strs.Length != 3)
                    return false;

                double newX = Convert.ToDouble(strs[0].Trim(), CultureInfo.InvariantCulture);
                double newY = Convert.ToDouble(strs[1].Trim(), CultureInfo.InvariantCulture);
                double newZ = Convert.ToDouble(strs[2].Trim(), CultureInfo.InvariantCulture);
                X = newX;
                Y = newY;
                Z = newZ;
            }
            catch
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// The first key press while idle replaces the display text with the editable triple before
        /// the key's character is handled, so typing starts from "x,y,z" rather than "ID [x,y,z]".
        /// </summary>
        private void SXRepositoryItemTextEditCoord_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!isEntered)
            {
                ((TextEdit)sender).Text = FormatCoordWOID();
                isEntered = true;
            }
        }
        /// <summary>
        /// Leave comes before Validating: a valid edit is stored first, then the display form is
        /// restored from X, Y and Z. An invalid edit stays for Validating to cancel.
        /// </summary>
        private void SXRepositoryItemTextEditCoord_Leave(object sender, EventArgs e)
        {
            if (isEntered && !ValidateData(((TextEdit)sender).Text))
                return;
            isEntered = false;
            ((TextEdit)sender).Text = FormatCoord();
        }
        /// <summary>
        /// Makes the same switch as KeyPress, for a press of any mouse button.
        /// </summary>
        private void SXRepositoryItemTextEditCoord_MouseDown(object sender, MouseEventArgs e)
        {
            if (!isEntered)
                ((TextEdit)sender).Text = FormatCoordWOID();
            isEntered = true;
        }
    }
}
