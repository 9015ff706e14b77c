/*
 * A Windows Forms control that pairs a filter text box with a picture box that acts as a
 * syntax-help button. A mouse-up on the picture box runs OnFilterClick, which picks a menu for the
 * filtered value's type and lets subscribers adjust it through SyntaxGuidanceMenuRequested. It
 * then shows the menu at the cursor and raises FilterClick. The menu items are created once in
 * InitializeComponent and reused: each opening clears the strip and re-adds the subset for the
 * type, read from the text box Tag. Most item handlers insert a token into the text box at the
 * caret and then place the caret after it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Bentley.EC.Presentation;

namespace Bentley.EC.Controls
{
    public partial class FilterControl : UserControl
    {
        public FilterControl ()
            {
            // InitializeComponent must run first because it creates m_textBox, the menu and every
            // item the rest of the class uses; setting the color afterwards replaces any back
            // color applied from resources.
            InitializeComponent ();
            this.BackColor = System.Drawing.Color.FromArgb (191, 219, 255);
            }

        /// <summary>
        /// Callers read the filter from this box's Text and use its Tag to tell
        /// AddItemsToContextMenu what type is being filtered.
        /// </summary>
        public TextBox TextBox
            {
            get
                {
                return m_textBox;
                }
            }

        /// <summary>
        /// Raised on every mouse-up on the picture box, after the syntax menu has been shown, or
        /// straight away when ShowSyntaxGuidanceMenu is false.
        /// </summary>
        public event EventHandler FilterClick;

        /// <summary>
        /// Defaults to true; when false, OnFilterClick skips building and showing the menu and only
        /// raises FilterClick.
        /// </summary>
        bool m_showSyntaxGuidanceMenu = true;
        public bool ShowSyntaxGuidanceMenu
            {
            get { return m_showSyntaxGuidanceMenu; }
            set { m_showSyntaxGuidanceMenu = value; }
            }

        /// <summary>
        /// Whatever height is requested, the control's height is always the text box height plus 4;
        /// for example, a 20-pixel text box gives a 24-pixel control. Position, width and the
        /// specified flags pass through unchanged.
        /// </summary>
        protected override void SetBoundsCore (int x, int y, int width, int height, BoundsSpecified specified)
            {
            // fix the height
            base.SetBoundsCore (x, y, width, this.m_textBox.Height + 4, specified);
            }

        private void m_pictureBox_MouseUp (object sender, MouseEventArgs e)
            {
            // Runs for every mouse button, since e.Button is not checked.
            OnFilterClick ();
            }

        /// <summary>
        /// The order matters: items are rebuilt first, so SyntaxGuidanceMenuRequested handlers see
        /// and can change the final list before Show. Because the rebuild clears the strip, changes
        /// made by handlers last only until the next click and must be applied again each time.
        /// </summary>
        protected virtual void OnFilterClick ()
            {
            if (m_showSyntaxGuidanceMenu)
                {
                // The cursor position is taken before the menu work, so the menu opens where the
                // click happened.
                Point pt = Cursor.Position;
                AddItemsToContextMenu ();
                OnSyntaxGuidanceMenuRequested (new SyntaxGuidanceMenuEventArgs (m_contextMenuStrip, this.m_textBox));
                m_contextMenuStrip.Show (pt.X, pt.Y);
                }

            if (FilterClick != null)
                FilterClick (this, System.EventArgs.Empty);
            }

        public event EventHandler<SyntaxGuidanceMenuEventArgs> SyntaxGuidanceMenuRequested;
        /// <summary>
        /// With no subscribers the event is null and nothing is raised.
        /// </summary>
        protected void OnSyntaxGuidanceMenuRequested (SyntaxGuidanceMenuEventArgs e)
            {
            if (null != SyntaxGuidanceMenuRequested)
                {
                SyntaxGuidanceMenuRequested (this, e);
                }
            }

        /// <summary>
        /// Picks the type code in this order: a null Tag keeps String; for a PropertyValueColumn,
        /// the filter-by-string attribute forces String, and then the editor model's observer path
        /// or FieldDisplayInfo.Type is tried. If the Tag is a Type, its code is used. Any other Tag
        /// keeps String.
        /// </summary>
        void AddItemsToContextMenu ()
            {
            // Get the property type code. Use string by default.
            TypeCode t = TypeCode.String;
            if (null != TextBox.Tag)
                {
                // PropertyValueColumn case
                PropertyValueColumn propertyValueColumn = TextBox.Tag as PropertyValueColumn;
                if (null != propertyValueColumn)
                    {
                    // Get the type code from the column definition
                    // Note: if the display is FilterByString, force the text handling.
                    // This is to support filtering numbers with attributes.
                    if (null != propertyValueColumn.FieldDisplayInfo &&
                        propertyValueColumn.FieldDisplayInfo.CustomAttributes.Contains (PresentationConstants.FIELD_FILTERBYSTRING))
                        {
                        // This branch takes priority, so a numeric field carrying the attribute
                        // still gets the text menu.
                        t = TypeCode.String;
                        }
                    else if (null != propertyValueColumn.FieldDefinition && null != propertyValueColumn.FieldDefinition.EditorModel
                        && null != propertyValueColumn.FieldDefinition.EditorModel.Observer)
                        {
                        // The type is taken from the instance at row index 0 only; if none is
                        // returned, or the class has no property with the column's name, t stays
                        // String.
                        var flyWeightInstance = propertyValueColumn.FieldDefinition.EditorModel.Observer.GetFlyweightInstanceFromRowIndex (0);
                        if (flyWeightInstance != null)
                            {
                            // Get the property from the instance to be able to access the TypeCode
                            var propertyDefinition = flyWeightInstance.ClassDefinition[propertyValueColumn.Name];
                            if (null != propertyDefinition)
                                {
                                t = ContentModelObserverGrid.GetTypeCodeForFiltering (propertyDefinition);
                                }
                            }
                        }
                    else if (null != propertyValueColumn.FieldDisplayInfo)
                        {
                        // Get the type code from the type property of the AUIColumn
                        t = Type.GetTypeCode (propertyValueColumn.FieldDisplayInfo.Type);
                        }
                    }
                else if (null != TextBox.Tag as Type)
                    {
                    // Get the type code directly from the tag type property
                    Type type = TextBox.Tag as Type;
                    t = Type.GetTypeCode (type);
                    }
                }
                
            // Object and Boolean share the text menu. Codes with no case here, such as Byte, Char
            // or Empty, leave the strip uncleared, so it shows whatever items the previous opening
            // left, or none on the first opening.
            switch (t)
                {
                case TypeCode.Object:
                case TypeCode.Boolean:
                case TypeCode.String:
                    this.AddMenuItemsForStringType ();
                    break;

                case TypeCode.SByte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    this.AddMenuItemsForNumberType ();
                    break;

                case TypeCode.DateTime:
                    this.AddMenuItemsForDateTimeType ();
                    break;
                }
            }

        /// <summary>
        /// Clearing first keeps earlier items out of the list, so a control that switches between
        /// types never mixes or duplicates menus.
        /// </summary>
        void AddMenuItemsForStringType ()
            {
            this.m_contextMenuStrip.Items.Clear ();
            this.m_contextMenuStrip.Items.AddRange (new ToolStripItem[] {
					this.m_toolStripMenuItemAny,
                    this.m_toolStripMenuItemSingleCharacter,
                    this.m_toolStripMenuItemStartsWith,
                    this.m_toolStripMenuItemEndsWith,
					this.m_toolStripMenuItemMatchEntireText,
					this.m_toolStripMenuItemAND,
                    this.m_toolStripMenuItemOR,
					this.m_toolStripMenuItemButNot,
					this.m_toolStripMenuItemLogicalGrouping,
                    this.m_toolStripMenuItemCharacterRange,
                    this.m_toolStripMenuItemAsterisk,
                    this.m_toolStripMenuItemQuestionMark,
					this.m_toolStripMenuItemAmpersand,
					this.m_toolStripMenuItemHyphen,
					this.m_toolStripMenuItemLeftSquareBracket,
                    this.m_toolStripMenuItemRightSquareBracket,
					this.m_toolStripMenuItemLeftParentheses,
                    this.m_toolStripMenuItemRightParentheses} );
            }

        /// <summary>
        /// A new separator is created on each opening, since Clear removes the previous one. The
        /// numeric starts-with and ends-with items share their handlers with the text ones, so they
        /// produce the same tokens.
        /// </summary>
        void AddMenuItemsForNumberType ()
            {
            this.m_contextMenuStrip.Items.Clear ();
            this.m_contextMenuStrip.Items.AddRange (new ToolStripItem[] {
					this.m_toolStripMenuItemNumberRange,
                    this.m_toolStripMenuItemNumberLessThan,
                    this.m_toolStripMenuItemNumberGreaterThan,
                    this.m_toolStripMenuItemNumberLessThanEqual,
                    this.m_toolStripMenuItemNumberGreaterThanEqual,
                    this.m_toolStripMenuItemNumberNotEqual,
                    new ToolStripSeparator (),
                    this.m_toolStripMenuItemNumericStartsWith,
                    this.m_toolStripMenuItemNumericEndsWith} );
            }

        /// <summary>
        /// These items share handlers with the number comparison items, so a date filter gets the
        /// same operator tokens.
        /// </summary>
        void AddMenuItemsForDateTimeType ()
            {
            this.m_contextMenuStrip.Items.Clear ();
            this.m_contextMenuStrip.Items.AddRange (new ToolStripItem[] {
                    this.m_toolStripMenuItemDateTimeLessThan,
                    this.m_toolStripMenuItemDateTimeLessThanEqual,
                    this.m_toolStripMenuItemDateTimeGreaterThan,
                    this.m_toolStripMenuItemDateTimeGreaterThanEqual,
                    this.m_toolStripMenuItemDateTimeNotEqual,
					this.m_toolStripMenuItemDateTimeRange} );
            }

        void m_toolStripMenuItemAny_Click (object sender, EventArgs e)
            {
            // Assigning Text resets the caret, which is why every handler saves SelectionStart
            // first and restores a computed position afterwards.
            int curPos = this.m_textBox.SelectionStart;
            this.m_textBox.Text = this.m_textBox.Text.Insert (curPos, "*");
            // The caret lands one character past the star: for "abc" with the caret at 1, the text
            // becomes "a*bc" and the caret goes to 3, after the b.
            this.m_textBox.SelectionStart = curPos + "*".Length + 1;
            }

        void m_toolStripMenuItemSingleCharacter_Click (object sender, EventArgs e)
            {
            int curPos = this.m_textBox.SelectionStart;
            this.m_textBox.Text = this.m_textBox.Text.Insert (curPos, "?");
            // Same placement as the Any item: for "abc" with the caret at 1, the text becomes
            // "a?bc" and the caret goes to 3.
            this.m_textBox.SelectionStart = curPos + "?".Length + 1;
            }

        void m_toolStripMenuItemStartsWith_Click (object sender, EventArgs e)
            {
            // Ignores the caret and always appends; for "abc", the text becomes "abc*" and the
            // caret goes to 3, just before the star.
            this.m_textBox.Text += "*";
            this.m_textBox.SelectionStart = this.m_textBox.Text.Length - 1;
            }

        void m_toolStripMenuItemEndsWith_Click (object sender, EventArgs e)
            {
            // Always prepends; for "abc", the text becomes "*abc" and the caret goes to the end,
            // 4.
            this.m_textBox.Text = this.m_textBox.Text.Insert (0, "*");
            this.m_textBox.SelectionStart = this.m_textBox.Text.Length;
            }

        void m_toolStripMenuItemMatchEntireText_Click (object sender, EventArgs e)
            {
            // Wraps the whole text, so "abc" becomes the quoted text of length 5 with the caret at
            // 4, before the closing quote. A second click wraps it again.
            this.m_textBox.Text = this.m_textBox.Text.Insert (0, "\"");
            this.m_textBox.Text += "\"";
            this.m_textBox.SelectionStart = this.m_textBox.Text.Length - 1;
            }

        void m_toolStripMenuItemAND_Click (object sender, EventArgs e)
            {
            int curPos = this.m_textBox.SelectionStart;
            this.m_textBox.Text = this.m_textBox.Text.Insert (curPos, " & ");
            // The three-character operator leaves the caret after its trailing space: for "a" with
            // the caret at 1, the text becomes "a & " and the caret goes to 4.
            this.m_textBox.SelectionStart = curPos + 3;
            }

        void m_toolStripMenuItemOR_Click (object sender, EventArgs e)
            {
            int curPos = this.m_textBox.SelectionStart;
            this.m_textBox.Text = this.m_textBox.Text.Insert (curPos, " | ");
            this.m_textBox.SelectionStart = curPos + 3;
            }

        void m_toolStripMenuItemButNot_Click (object sender, EventArgs e)
            {
            int curPos = this.m_textBox.SelectionStart;
            this.m_textBox.Text = this.m_textBox.Text.Insert (curPos, " - ");
            this.m_textBox.SelectionStart = curPos + 3;
            }

        void m_toolStripMenuItemLogicalGrouping_Click (object sender, EventArgs e)
            {
            int curPos = this.m_textBox.SelectionStart;
            this.m_textBox.Text = this.m_textBox.Text.Insert (curPos, "()");
            // The caret goes between the two parentheses, so the user types the group's contents
            // next.
            this.m_textBox.SelectionStart = curPos + 1;
            }

        void m_toolStripMenuItemCharacterRange_Click (object sender, EventArgs e)
            {
            int curPos = this.m_textBox.SelectionStart;
            this.m_textBox.Text = this.m_textBox.Text.Insert (curPos, "[ - ]");
            // The caret goes just after the opening bracket, ready for the first bound of the
            // range.
            this.m_textBox.SelectionStart = curPos + 1;
            }

        void m_toolStripMenuItemNumberRange_Click (object sender, EventArgs e)
            {
            int curPos = this.m_textBox.SelectionStart;
            this.m_textBox.Text = this.m_textBox.Text.Insert (curPos, "[--*--] ");
            // The inserted text is eight characters including the trailing space, and the caret
            // goes to curPos + 8, just past that space.
            this.m_textBox.SelectionStart = curPos + "[--*--]".Length + 1;
            }

        void m_toolStripMenuItemAsterisk_Click (object sender, EventArgs e)
            {
            int curPos = this.m_textBox.SelectionStart;
            this.m_textBox.Text = this.m_textBox.Text.Insert (curPos, "\\*");
            // The backslash marks the following character as literal; the caret goes after the
            // two-character pair.
            this.m_textBox.SelectionStart = curPos + "\\*".Length;
            }

        void m_toolStripMenuItemQuestionMark_Click (object sender, EventArgs e)
            {
            int curPos = this.m_textBox.SelectionStart;
            this.m_textBox.Text = this.m_textBox.Text.Insert (curPos, "\\?");
            // The length is taken from the asterisk pair, but both pairs are two characters, so
            // the caret still goes to curPos + 2, after the inserted pair.
            this.m_textBox.SelectionStart = curPos + "\\*".Length;
            }

        void m_toolStripMenuItemAmpersand_Click (object sender, EventArgs e)
            {
            int curPos = this.m_textBox.SelectionStart;
            this.m_textBox.Text = this.m_textBox.Text.Insert (curPos, "\\&");
            this.m_textBox.SelectionStart = curPos + "\\&".Length;
            }

        void m_toolStripMenuItemHyphen_Click (object sender, EventArgs e)
            {
            int curPos = this.m_textBox.SelectionStart;
            this.m_textBox.Text = this.m_textBox.Text.Insert (curPos, "\\-");
            this.m_textBox.SelectionStart = curPos + "\\-".Length;
            }

        void m_toolStripMenuItemLeftSquareBracket_Click (object sender, EventArgs e)
            {
            int curPos = this.m_textBox.SelectionStart;
            this.m_textBox.Text = this.m_textBox.Text.Insert (curPos, "\\[");
            this.m_textBox.SelectionStart = curPos + "\\[".Length;
            }

        void m_toolStripMenuItemRightSquareBracket_Click (object sender, EventArgs e)
            {
            int curPos = this.m_textBox.SelectionStart;
            this.m_textBox.Text = this.m_textBox.Text.Insert (curPos, "\\]");
            this.m_textBox.SelectionStart = curPos + "\\]".Length;
            }

        void m_toolStripMenuItemLeftParentheses_Click (object sender, EventArgs e)
            {
            int curPos = this.m_textBox.SelectionStart;
            this.m_textBox.Text = this.m_textBox.Text.Insert (curPos, "\\(");
            this.m_textBox.SelectionStart = curPos + "\\(".Length;
            }

        void m_toolStripMenuItemRightParentheses_Click (object sender, EventArgs e)
            {
            int curPos = this.m_textBox.SelectionStart;
            this.m_textBox.Text = this.m_textBox.Text.Insert (curPos, "\\)");
            this.m_textBox.SelectionStart = curPos + "\\)".Length;
            }

        void m_toolStripMenuItemTrue_Click (object sender, EventArgs e)
            {
            // Replaces the whole text, not just the caret position, and puts the caret at the end.
            this.m_textBox.Text = LocalizedStrings.TypeConverters_True;
            this.m_textBox.SelectionStart = this.m_textBox.Text.Length;
            }

        void m_toolStripMenuItemFalse_Click (object sender, EventArgs e)
            {
            // Same as the true handler: the whole text becomes the localized word and the caret
            // goes to the end.
            this.m_textBox.Text = LocalizedStrings.TypeConverters_False;
            this.m_textBox.SelectionStart = this.m_textBox.Text.Length;
            }

        /// <summary>
        /// This method inserts the token "!= " for not equal operator in the filter.
        /// </summary>
        void m_toolStripMenuItemNotEqual_Click (object sender, EventArgs e)
            {
            // Shared by the number and date-time not-equal items; for "a" with the caret at 1, the
            // text becomes "a!= " and the caret goes to 4.
            int curPos = this.m_textBox.SelectionStart;
            this.m_textBox.Text = this.m_textBox.Text.Insert (curPos, "!= ");
            this.m_textBox.SelectionStart = curPos + "!=".Length + 1;
            }

        /// <summary>
        /// This method inserts the token "&lt; " for less than operator in the filter.
        /// </summary>
        void m_toolStripMenuItemLessThan_Click (object sender, EventArgs e)
            {
            int curPos = this.m_textBox.SelectionStart;
            this.m_textBox.Text = this.m_textBox.Text.Insert (curPos, "< ");
            // The caret goes to curPos + 2, after the operator's trailing space.
            this.m_textBox.SelectionStart = curPos + "<".Length + 1;
            }

        /// <summary>
        /// This method inserts the token "&lt;= " for less than equal operator in the filter.
        /// </summary>
        void m_toolStripMenuItemLessThanEqual_Click (object sender, EventArgs e)
            {
            int curPos = this.m_textBox.SelectionStart;
            this.m_textBox.Text = this.m_textBox.Text.Insert (curPos, "<= ");
            // The caret goes to curPos + 3, after the trailing space.
            this.m_textBox.SelectionStart = curPos + "<=".Length + 1;
            }

        /// <summary>
        /// This method inserts the token "&gt; " for greater than operator in the filter.
        /// </summary>
        void m_toolStripMenuItemGreaterThan_Click (object sender, EventArgs e)
            {
            int curPos = this.m_textBox.SelectionStart;
            this.m_textBox.Text = this.m_textBox.Text.Insert (curPos, "> ");
            // The caret goes to curPos + 2, after the operator's trailing space.
            this.m_textBox.SelectionStart = curPos + ">".Length + 1;
            }

        /// <summary>
        /// This method inserts the token "&gt;= " for greater than equal operator in the filter.
        /// </summary>
        void m_toolStripMenuItemGreaterThanEqual_Click (object sender, EventArgs e)
            {
            int curPos = this.m_textBox.SelectionStart;
            this.m_textBox.Text = this.m_textBox.Text.Insert (curPos, ">= ");
            // The caret goes to curPos + 3, after the trailing space.
            this.m_textBox.SelectionStart = curPos + ">=".Length + 1;
            }

        /// <summary>
        /// This method inserts the token "&lt;&gt; " for date time range operator in the filter.
        /// </summary>
        void m_toolStripMenuItemDateTimeRange_Click (object sender, EventArgs e)
            {
            int curPos = this.m_textBox.SelectionStart;
            this.m_textBox.Text = this.m_textBox.Text.Insert (curPos, "<> ");
            // Inserts the same text as a three-character operator; the caret goes to curPos + 3,
            // after the space.
            this.m_textBox.SelectionStart = curPos + "<>".Length + 1;
            }

        protected override void Dispose (bool disposing)
            {
            // The context menu strip was created with components as its container, so disposing
            // the container also releases the menu. This happens only on an explicit dispose, not
            // during finalization.
            if (disposing && components != null)
                {
                components.Dispose ();
                }
            base.Dispose (disposing);
            }
        }
}
