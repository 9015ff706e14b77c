/*
 * Builds and drives a find-and-replace tool window that holds no search logic of its own. Find
 * Next, Replace and Replace All clicks, and Enter in the search box, are passed on only as the
 * FindNextClicked, ReplaceClicked and ReplaceAllClicked events. The host reads the pattern, the
 * replacement text and the option check boxes through the public properties. Two toolbar buttons
 * switch between find mode and replace mode, and the FindMode setter is the one path that re-syncs
 * the controls for the mode. A pop-up menu beside the search box inserts wildcard, operator and
 * escape tokens at the caret. The form fits its height to its content and pins that height through
 * its minimum and maximum size, so the user can resize only the width.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Bentley.UI.Attributes;
using System.Collections.Generic;

namespace Bentley.EC.Controls
    {
    /// <summary>
    /// interface to Find/Replace feture.
    /// </summary>
    [DialogInformation(OpenKeyin = "NEEDSWORK_OPENKEYIN",
                            CloseKeyin = "",
                            EnglishTitle = "EC Find Replace",
                            FeatureTrackingId = "b88e7cb8-3aa8-11e4-8315-6894231a2840",
                            SourceFile = "$Source: ecservices/controls/content/FindReplaceForm.cs $")]
    internal class FindReplaceForm : Form
        {
        /// <summary>
        /// Renderer for the form's toolbar: it keeps the professional renderer's drawing but turns
        /// off rounded corners, so the strip draws with square edges.
        /// </summary>
        public class GradientToolStripProfessionalRenderer : ToolStripProfessionalRenderer
            {
            public GradientToolStripProfessionalRenderer()
                { 
                this.RoundedEdges = false;
                }
            }
        
        /// <summary>
        /// Standard constructor.
        /// </summary>
        public FindReplaceForm ()
            {
            InitializeComponent ();

            // We are doing this because we want to keep the standard look of the top of the dialog but we 
            // are changing the renderer to GradientToolstripProfessionalRenderer to do a custom theme color pallete.
            m_toolStrip.Renderer = new GradientToolStripProfessionalRenderer ();
            
            // Needed even though m_findMode starts as true: the field initializer does not run
            // LayoutControls, so only this assignment sets the Find/Replace button check states
            // and hides the replacement row and buttons for the first display.
            FindMode = true;

            // The menu's click handler is attached here, not in InitializeComponent, so item
            // clicks reach contextMenuStrip1_ItemClicked, which dispatches on the clicked item's
            // Name.
            contextMenuStrip1.ItemClicked += new ToolStripItemClickedEventHandler (
                    contextMenuStrip1_ItemClicked);
            // Called last, once every control exists and the form is already in find mode.
            DialogInformation.FeatureTrackOpen (this);
            }
            
        /// <summary>
        /// Raised with this form as sender and EventArgs.Empty, both by the Find Next button and by
        /// Enter in the search box; with no subscribers nothing happens.
        /// </summary>
        public event EventHandler    FindNextClicked;

        /// <summary>
        /// Raised only by the Replace button, which is visible only in replace mode.
        /// </summary>
        public event EventHandler    ReplaceClicked;

        /// <summary>
        /// Raised only by the Replace All button, which, like Replace, is hidden in find mode.
        /// </summary>
        public event EventHandler    ReplaceAllClicked;

        /// <summary>
        /// Shows or hides the Replace toolbar button and picks the matching localized window title.
        /// It does not switch modes by itself, except to leave replace mode when the button it
        /// would hide is the active one.
        /// </summary>
        public bool ReplaceVisible 
            {
            set 
                {
                // Hiding the Replace button while it is checked would strand the user in replace
                // mode with no visible way back, so the form first drops to find mode. That
                // re-runs LayoutControls and hides the replacement row and buttons.
                if (!value && m_toolStripButtonReplace.Visible && m_toolStripButtonReplace.Checked)
                    FindMode = true;

                // Visibility is set after the mode change above, so the getter below stays a
                // direct read of this button's state.
                m_toolStripButtonReplace.Visible = value;
                // With replace available the title comes from FindReplaceForm_Title, and otherwise
                // from FindReplaceForm_Title2.
                if (value)
                    this.Text = LocalizedStrings.FindReplaceForm_Title;
                else
                    this.Text = LocalizedStrings.FindReplaceForm_Title2;
                }
            get
                { 
                return m_toolStripButtonReplace.Visible;
                }
            }

        /// <summary>
        /// Raw text of the search box, including any wildcard, operator or escape tokens that the
        /// pop-up menu inserted; no parsing happens in this form.
        /// </summary>
        public string FindWhat
            {
            get
                {
                return m_textBoxFindWhat.Text;
                }
            set
                {
                m_textBoxFindWhat.Text = value;
                }
            }

        /// <summary>
        /// Raw text of the replacement box. It stays readable while hidden in find mode, so it can
        /// still hold an earlier value.
        /// </summary>
        public string ReplaceWith
            {
            set
                {
                m_textBoxReplaceWith.Text = value;
                }
            get
                {
                return m_textBoxReplaceWith.Text;
                }
            }

        /// <summary>
        /// Backing field for FindMode: true means find mode and false means replace mode. Change it
        /// only through the property, or the controls stop matching the mode.
        /// </summary>
        private bool m_findMode = true;

        /// <summary>
        /// Every assignment re-lays out the controls, even if the value is unchanged, so assigning
        /// the current value is a way to force a resync.
        /// </summary>
        public bool FindMode
            {
            set
                {
                m_findMode = value;
                LayoutControls ();
                }
            get
                {
                return m_findMode;
                }
            }

        /// <summary>
        /// Mirrors the selected-cells check box. Form_Load clears this box, so a value set before
        /// the form is first shown is lost.
        /// </summary>
        public bool SearchSelectedCells
            {
            set
                {
                m_checkBoxSelectedCells.Checked = value;
                }
            get
                {
                return m_checkBoxSelectedCells.Checked;
                }
            }

        /// <summary>
        /// Backed by the check box named for whole-word matching; the property reads and writes
        /// that same Checked state.
        /// </summary>
        public bool SearchEntireCellContents
            {
            set
                {
                m_checkBoxMatchWholeWord.Checked = value;
                }
            get
                {
                return m_checkBoxMatchWholeWord.Checked;
                }
            }

        public bool MatchCase
            {
            set
                {
                m_checkBoxMatchCase.Checked = value;
                }
            get
                {
                return m_checkBoxMatchCase.Checked;
                }
            }

        /// <summary>
        /// Inverts the collapsible group box's collapsed flag, so true means the option check boxes
        /// are shown.
        /// </summary>
        public bool FindOptionsExpanded
            {
            set { m_groupBox.IsCollapsed = !value; }
            get { return !m_groupBox.IsCollapsed; }
            }

        /// <summary>
        /// Runs on the form's Load event, which is wired in InitializeComponent.
        /// </summary>
        private void Form_Load (object sender, EventArgs e)
            {
            // Fix for GetSelectedCellsInfo on Load return incorrect cells.  
            // Reset the value of the CheckBox before the user can click Find or Replace.

            m_checkBoxSelectedCells.Checked = false;
            }

        /// <summary>
        /// Rebuilds the expression menu on each click instead of keeping a fixed list, so the item
        /// set always matches the current mode. The same ToolStripMenuItem instances are reused
        /// each time.
        /// </summary>
        private void ExpressionBuilderButton_Click (object sender, System.EventArgs e)
            {
            // Add all the choices for searching options to the menu.
            contextMenuStrip1.Items.Clear ();
            // Adds all twenty items in a fixed display order; the replace-mode branch below only
            // takes items away from this list.
            contextMenuStrip1.Items.AddRange (new ToolStripItem[]
                {
                m_toolStripMenuItemAny,
                m_toolStripMenuItemSingleCharacter,
                m_toolStripMenuItemStartsWith,
                m_toolStripMenuItemEndsWith,
                m_toolStripMenuItemMatchEntireText,
                m_toolStripMenuItemAND,
                m_toolStripMenuItemOR,
                m_toolStripMenuItemButNot,
                m_toolStripMenuItemLogicalGrouping,
                m_toolStripMenuItemCharacterRange,
                m_toolStripMenuItemNumberRange,
                m_toolStripMenuItemNumberLessThan,
                m_toolStripMenuItemAsterisk,
                m_toolStripMenuItemQuestionMark,
                m_toolStripMenuItemAmpersand,
                m_toolStripMenuItemHyphen,
                m_toolStripMenuItemLeftSquareBracket,
                m_toolStripMenuItemRightSquareBracket,
                m_toolStripMenuItemLeftParentheses,
                m_toolStripMenuItemRightParentheses
                }
                );

            // remove some choices if replace mode is choosen
            if (!FindMode)
                {
                // In replace mode the AND, OR, but-not and grouping items are removed, so only
                // wildcard, range and escape tokens can be inserted. Switching back to find mode
                // restores them on the next click, because the menu is rebuilt.
                contextMenuStrip1.Items.Remove (m_toolStripMenuItemAND);
                contextMenuStrip1.Items.Remove (m_toolStripMenuItemOR);
                contextMenuStrip1.Items.Remove (m_toolStripMenuItemButNot);
                contextMenuStrip1.Items.Remove (m_toolStripMenuItemLogicalGrouping);
                }
            
            // display popup list
            Point ptOffset = m_panel.PointToScreen (m_buttonExpressionBuilder.Location);
            // The button's Location is relative to m_panel, so it is converted to screen
            // coordinates through the panel. Adding the button's width opens the menu at the
            // button's right edge, level with its top.
            contextMenuStrip1.Show (ptOffset.X + m_buttonExpressionBuilder.Width, ptOffset.Y);
            }

        /// <summary>
        /// Inserted by the "any" and starts/ends-with menu items.
        /// </summary>
        private const string s_anyCharacter = "*";                    // match any character.
        /// <summary>
        /// Inserted by the single-character menu item.
        /// </summary>
        private const string s_oneCharacter = "?";                    // match one character.
        /// <summary>
        /// Two characters long (backslash plus asterisk), so inserting it moves the caret by 2.
        /// </summary>
        private const string s_specialAny = @"\"+s_anyCharacter;      // use \* to find an actually asterisk(*)
        private const string s_specialOne = @"\"+s_oneCharacter;      // use \? to find an actually question mark (?)

        /// <summary>
        /// Inserted with a space on each side by the AND item.
        /// </summary>
        private const string s_AND = "&";                             // use for numeric operator logic
        /// <summary>
        /// Inserted with a space on each side by the OR item.
        /// </summary>
        private const string s_OR = "|";
        /// <summary>
        /// Inserted with a space on each side by the but-not item.
        /// </summary>
        private const string s_NO = "-";
        private const string s_specialAND = @"\"+s_AND;               // use \& to find an actually ampersand (&)
        private const string s_specialNO = @"\"+s_NO;                 // use \- to find an actually hyphen (-)
        
        /// <summary>
        /// Already escaped, so the bracket items insert two characters.
        /// </summary>
        private const string s_leftSquareBracket = @"\[";             // use \[ to find an actually left square bracket ([)
        private const string s_rightSquareBracket = @"\]";            // use \] to find an actually right square bracket (])
        private const string s_leftParentheses = @"\(";               // use \( to find an actually left parenthese (()
        private const string s_rightParentheses = @"\)";              // use \) to find an actually right parenthese ())

        /// <summary>
        /// Wrapped around the whole search text by the match-entire-text item.
        /// </summary>
        private const string s_doubleQuote = "\"";                    // coding details for the parser

        /// <summary>
        /// Edits the search box text for the clicked menu item. It reads the caret position first,
        /// because assigning Text resets the selection; each case then puts the caret back where
        /// further typing makes sense. String.Insert adds text at the start of any selection and
        /// does not replace the selected text.
        /// </summary>
        private void contextMenuStrip1_ItemClicked (object sender, ToolStripItemClickedEventArgs e)
            {
            // Captured before any edit, because the assignments below replace the whole text and
            // would move the caret.
            int selStart = m_textBoxFindWhat.SelectionStart;
            switch (e.ClickedItem.Name)
                {
                // Example: text "ab" with caret at 1 becomes "a*b", and the caret moves to 2, just
                // after the asterisk.
                case "m_toolStripMenuItemAny":
                    m_textBoxFindWhat.Text = m_textBoxFindWhat.Text.Insert (selStart, s_anyCharacter);
                    m_textBoxFindWhat.SelectionStart = selStart + (s_anyCharacter.Length);
                    break;
                case "m_toolStripMenuItemSingleCharacter":
                    m_textBoxFindWhat.Text = m_textBoxFindWhat.Text.Insert (selStart, s_oneCharacter);
                    m_textBoxFindWhat.SelectionStart = selStart + (s_oneCharacter.Length);
                    break;
                // Ignores the caret and appends the asterisk. For "abc" this gives "abc*", with
                // the caret at 3, just before the asterisk, ready to extend the prefix.
                case "m_toolStripMenuItemStartsWith":
                    m_textBoxFindWhat.Text += s_anyCharacter;
                    m_textBoxFindWhat.SelectionStart = m_textBoxFindWhat.Text.Length - 1;
                    break;
                // Ignores the caret and prepends the asterisk. For "abc" this gives "*abc", with
                // the caret at 4, the end of the text.
                case "m_toolStripMenuItemEndsWith":
                    m_textBoxFindWhat.Text = m_textBoxFindWhat.Text.Insert(0, s_anyCharacter);
                    m_textBoxFindWhat.SelectionStart = m_textBoxFindWhat.Text.Length;
                    break;
                // Wraps the whole text in double quotes, whatever the caret. For "abc" this gives
                // "\"abc\"" (5 chars), with the caret at 4, just inside the closing quote.
                case "m_toolStripMenuItemMatchEntireText":
                    m_textBoxFindWhat.Text = m_textBoxFindWhat.Text.Insert(0, s_doubleQuote);
                    m_textBoxFindWhat.Text += s_doubleQuote;
                    m_textBoxFindWhat.SelectionStart = m_textBoxFindWhat.Text.Length - 1;
                    break;
                // Inserts three characters (space, operator, space) and moves the caret past all
                // three. Example: "ab" with caret at 1 becomes "a & b", and the caret lands at 4,
                // before "b".
                case "m_toolStripMenuItemAND":
                    m_textBoxFindWhat.Text = m_textBoxFindWhat.Text.Insert(selStart, " " + s_AND + " ");
                    m_textBoxFindWhat.SelectionStart = (selStart + 2) + 1;
                    break;
                case "m_toolStripMenuItemOR":
                    m_textBoxFindWhat.Text = m_textBoxFindWhat.Text.Insert(selStart, " " + s_OR + " ");
                    m_textBoxFindWhat.SelectionStart = (selStart + 2) + 1;
                    break;
                case "m_toolStripMenuItemButNot":
                    m_textBoxFindWhat.Text = m_textBoxFindWhat.Text.Insert(selStart, " " + s_NO + " ");
                    m_textBoxFindWhat.SelectionStart = (selStart + 2) + 1;
                    break;
                // Inserts an empty pair of parentheses and places the caret between them, at
                // selStart + 1.
                case "m_toolStripMenuItemLogicalGrouping":
                    m_textBoxFindWhat.Text = m_textBoxFindWhat.Text.Insert(selStart, "()");
                    m_textBoxFindWhat.SelectionStart = selStart + 1;;
                    break;
                // Inserts a five-character range template and places the caret right after the
                // opening bracket, so the first bound is typed before the space.
                case "m_toolStripMenuItemCharacterRange":
                    m_textBoxFindWhat.Text = m_textBoxFindWhat.Text.Insert(selStart, "[ - ]");
                    m_textBoxFindWhat.SelectionStart = selStart + 1;
                    break;
                // Same template and caret placement as the character range; only the menu label
                // differs.
                case "m_toolStripMenuItemNumberRange":
                    m_textBoxFindWhat.Text = m_textBoxFindWhat.Text.Insert(selStart, "[ - ]");
                    m_textBoxFindWhat.SelectionStart = selStart + 1;
                    break;
                // Caret goes to selStart + 5 - 1, just before the closing bracket. With caret 0,
                // "[ < ]" leaves the caret at 4, after the space that follows "<".
                case "m_toolStripMenuItemNumberLessThan":
                    string numberLessThan = "[ < ]";
                    m_textBoxFindWhat.Text = m_textBoxFindWhat.Text.Insert(selStart, numberLessThan);
                    m_textBoxFindWhat.SelectionStart = selStart + numberLessThan.Length - 1;
                    break;
                // The escape cases insert a two-character token and move the caret past it. For
                // example, caret 3 plus "\\*" gives caret 5.
                case "m_toolStripMenuItemAsterisk":
                    m_textBoxFindWhat.Text = m_textBoxFindWhat.Text.Insert(selStart, s_specialAny);
                    m_textBoxFindWhat.SelectionStart = selStart + (s_specialAny.Length);
                    break;
                case "m_toolStripMenuItemQuestionMark":
                    m_textBoxFindWhat.Text = m_textBoxFindWhat.Text.Insert(selStart, s_specialOne);
                    // The offset uses the asterisk escape's length, which is also 2, so the caret
                    // still lands right after the inserted "\\?".
                    m_textBoxFindWhat.SelectionStart = selStart + (s_specialAny.Length);
                    break;
                case "m_toolStripMenuItemAmpersand":
                    m_textBoxFindWhat.Text = m_textBoxFindWhat.Text.Insert(selStart, s_specialAND);
                    m_textBoxFindWhat.SelectionStart = selStart + (s_specialAND.Length);
                    break;
                case "m_toolStripMenuItemHyphen":
                    m_textBoxFindWhat.Text = m_textBoxFindWhat.Text.Insert(selStart, s_specialNO);
                    m_textBoxFindWhat.SelectionStart = selStart + (s_specialNO.Length);
                    break;
                case "m_toolStripMenuItemLeftSquareBracket":
                    m_textBoxFindWhat.Text = m_textBoxFindWhat.Text.Insert(selStart, s_leftSquareBracket);
                    m_textBoxFindWhat.SelectionStart = selStart + (s_leftSquareBracket.Length);
                    break;
                case "m_toolStripMenuItemRightSquareBracket":
                    m_textBoxFindWhat.Text = m_textBoxFindWhat.Text.Insert(selStart, s_rightSquareBracket);
                    m_textBoxFindWhat.SelectionStart = selStart + (s_rightSquareBracket.Length);
                    break;
                case "m_toolStripMenuItemLeftParentheses":
                    m_textBoxFindWhat.Text = m_textBoxFindWhat.Text.Insert(selStart, s_leftParentheses);
                    m_textBoxFindWhat.SelectionStart = selStart + (s_leftParentheses.Length);
                    break;
                case "m_toolStripMenuItemRightParentheses":
                    m_textBoxFindWhat.Text = m_textBoxFindWhat.Text.Insert(selStart, s_rightParentheses);
                    m_textBoxFindWhat.SelectionStart = selStart + (s_rightParentheses.Length);
                    break;
                }

            // Clicking a menu item takes focus away from the text box, so focus is returned for
            // the user to keep typing at the restored caret.
            m_textBoxFindWhat.Focus();
            }

        /// <summary>
        /// hook up to get change in tool strip height.
        /// </summary>
        private void TableLayoutPanel_SizeChanged (object sender, EventArgs e)
            {
            // Target client height is the content table plus the toolbar above it. The client area
            // is only resized when it differs, which keeps this handler from acting again on its
            // own resize.
            int tablelayoutPanelHeight = m_tableLayoutPanel.Height + m_toolStrip.Height;
            if (tablelayoutPanelHeight != this.ClientSize.Height)
                {
                // Keeps the current client width and changes only the height.
                this.ClientSize = new System.Drawing.Size (this.ClientRectangle.Width, tablelayoutPanelHeight);
                // Both the maximum and the minimum size use the restored window height, which
                // locks the outer height, while the width stays free between 345 and 800 pixels.
                this.MaximumSize = new System.Drawing.Size (800, RestoreBounds.Height);
                this.MinimumSize = new System.Drawing.Size (345, RestoreBounds.Height);
                }
            }
        /// <summary>
        /// Switch to Find mode.
        /// </summary>
        private void m_toolStripButtonFind_Click (object sender, System.EventArgs e)
            {
            // Goes through the property, so LayoutControls hides the replacement row and buttons
            // and updates both toolbar check states.
            this.FindMode = true;
            }
            
        /// <summary>
        /// Switch to Replace mode.
        /// </summary>
        private void m_toolStripButtonReplace_Click (object sender, System.EventArgs e)
            {
            // Goes through the property, so LayoutControls shows the replacement row and buttons
            // and updates both toolbar check states.
            this.FindMode = false;
            }
        /// <summary>
        /// Hook up to expand and collapse group button click event.
        /// </summary>
        private void m_groupBox_CollapseBoxClickedEvent (object sender, EventArgs e)
            {
            // Read after the click, so IsCollapsed already holds the new state. The form shrinks
            // or grows by the gap between the full and collapsed group heights; for example, full
            // 90 and collapsed 20 gives a change of 70 pixels.
            int heightAdjustment = this.m_groupBox.FullHeight - this.m_groupBox.CollapsedHeight;
            this.Height += m_groupBox.IsCollapsed ? -heightAdjustment : heightAdjustment;
            }

        private void Find_KeyPress (object sender, KeyPressEventArgs e)
            {
            // Convert.ToChar turns the Keys.Return value into the carriage-return character that
            // KeyPress reports for Enter. Other keys fall through untouched.
            if (e.KeyChar == Convert.ToChar (Keys.Return, System.Globalization.CultureInfo.InvariantCulture))
                {
                if (FindNextClicked != null)
                    FindNextClicked (this, EventArgs.Empty);
                // Marking Enter as handled stops the text box from processing it further, so Enter
                // only means Find Next here.
                e.Handled = true;
                }
            }

        private void FindNextButtonClick (object sender, System.EventArgs e)
            {
            if (FindNextClicked != null)
                {
                FindNextClicked (this, EventArgs.Empty);
                }
            }
            
        private void ReplaceButtonClick (object sender, System.EventArgs e)
            {
            if (ReplaceClicked != null)
                {
                ReplaceClicked (this, EventArgs.Empty);
                }
            }
            
        private void ReplaceAllButtonClick (object sender, System.EventArgs e)
            {
            if (ReplaceAllClicked != null)
                {
                ReplaceAllClicked (this, EventArgs.Empty);
                }
            }
            
        /// <summary>
        /// Applies the current mode to the controls; it is called only from the FindMode setter.
        /// The two toolbar buttons act as a radio pair, and the replacement label, text box and
        /// both replace buttons share one visibility.
        /// </summary>
        private void LayoutControls ()
            {
            m_toolStripButtonReplace.Checked = !FindMode;
            m_toolStripButtonFind.Checked = FindMode;
            m_labelReplaceWith.Visible = !FindMode;
            m_textBoxReplaceWith.Visible = !FindMode;
            m_buttonReplace.Visible = !FindMode;
            m_buttonReplaceAll.Visible = !FindMode;
            }
            
            
        /// <summary>
        /// Dispose method for this form.
        /// </summary>
        protected override void Dispose (bool disposing)
            {
            // The components container owns contextMenuStrip1, because it was created with that
            // container, so disposing the container also disposes the menu. Controls placed on the
            // form are disposed by the base Form.
            if (disposing && (components != null))
                {
                components.Dispose ();
                }
            base.Dispose (disposing);
            }

        /// <summary>
        /// This method is required by the Visual Designer to initialize components
        /// Do not modify the contents of this method with the Code Editor
        /// </summary>
        private void InitializeComponent ()
            {
            // Created first, because the context menu constructor below registers the menu with
            // this container.
            this.components = new System.ComponentModel.Container();
            // Reads localized sizes, positions, texts and images for each control from the form's
            // resources, keyed by control name.
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FindReplaceForm));
            this.m_toolStrip = new System.Windows.Forms.ToolStrip();
            this.m_toolStripButtonFind = new System.Windows.Forms.ToolStripButton();
            this.m_toolStripButtonReplace = new System.Windows.Forms.ToolStripButton();
            this.m_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.m_buttonReplace = new System.Windows.Forms.Button();
            this.m_buttonReplaceAll = new System.Windows.Forms.Button();
            this.m_buttonFindNext = new System.Windows.Forms.Button();
            this.m_labelFindWhat = new System.Windows.Forms.Label();
            this.m_labelReplaceWith = new System.Windows.Forms.Label();
            this.m_textBoxReplaceWith = new System.Windows.Forms.TextBox();
            this.m_groupBox = new Bentley.UI.Controls.WinForms.CollapsibleGroupBox();
            this.m_checkBoxMatchWholeWord = new System.Windows.Forms.CheckBox();
            this.m_checkBoxMatchCase = new System.Windows.Forms.CheckBox();
            this.m_checkBoxSelectedCells = new System.Windows.Forms.CheckBox();
            this.m_panel = new System.Windows.Forms.Panel();
            this.m_buttonExpressionBuilder = new System.Windows.Forms.Button();
            this.m_textBoxFindWhat = new System.Windows.Forms.TextBox();
            // Passing the container ties the menu's lifetime to the form's Dispose.
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.m_toolStripMenuItemAny = new System.Windows.Forms.ToolStripMenuItem();
            this.m_toolStripMenuItemSingleCharacter = new System.Windows.Forms.ToolStripMenuItem();
            this.m_toolStripMenuItemStartsWith = new System.Windows.Forms.ToolStripMenuItem();
            this.m_toolStripMenuItemEndsWith = new System.Windows.Forms.ToolStripMenuItem();
            this.m_toolStripMenuItemMatchEntireText = new System.Windows.Forms.ToolStripMenuItem();
            this.m_toolStripMenuItemAND = new System.Windows.Forms.ToolStripMenuItem();
            this.m_toolStripMenuItemOR = new System.Windows.Forms.ToolStripMenuItem();
            this.m_toolStripMenuItemButNot = new System.Windows.Forms.ToolStripMenuItem();
            this.m_toolStripMenuItemLogicalGrouping = new System.Windows.Forms.ToolStripMenuItem();
            this.m_toolStripMenuItemCharacterRange = new System.Windows.Forms.ToolStripMenuItem();
            this.m_toolStripMenuItemNumberRange = new System.Windows.Forms.ToolStripMenuItem();
            this.m_toolStripMenuItemNumberLessThan = new System.Windows.Forms.ToolStripMenuItem();
            this.m_toolStripMenuItemAsterisk = new System.Windows.Forms.ToolStripMenuItem();
            this.m_toolStripMenuItemQuestionMark = new System.Windows.Forms.ToolStripMenuItem();
            this.m_toolStripMenuItemAmpersand = new System.Windows.Forms.ToolStripMenuItem();
            this.m_toolStripMenuItemHyphen = new System.Windows.Forms.ToolStripMenuItem();
            this.m_toolStripMenuItemLeftSquareBracket = new System.Windows.Forms.ToolStripMenuItem();
            this.m_toolStripMenuItemRightSquareBracket = new System.Windows.Forms.ToolStripMenuItem();
            this.m_toolStripMenuItemLeftParentheses = new System.Windows.Forms.ToolStripMenuItem();
            this.m_toolStripMenuItemRightParentheses = new System.Windows.Forms.ToolStripMenuItem();
            // Layout is suspended on every container while properties are set, and it is resumed
            // and performed in order at the end of this method.
            this.m_toolStrip.SuspendLayout();
            this.m_tableLayoutPanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.m_groupBox.SuspendLayout();
            this.m_panel.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_toolStrip
            // 
            this.m_toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.m_toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_toolStripButtonFind,
            this.m_toolStripButtonReplace});
            resources.ApplyResources(this.m_toolStrip, "m_toolStrip");
            this.m_toolStrip.Name = "m_toolStrip";
            this.m_toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            // 
            // m_toolStripButtonFind
            // 
            resources.ApplyResources(this.m_toolStripButtonFind, "m_toolStripButtonFind");
            this.m_toolStripButtonFind.Name = "m_toolStripButtonFind";
            this.m_toolStripButtonFind.Click += new System.EventHandler(this.m_toolStripButtonFind_Click);
            // 
            // m_toolStripButtonReplace
            // 
            resources.ApplyResources(this.m_toolStripButtonReplace, "m_toolStripButtonReplace");
            this.m_toolStripButtonReplace.Name = "m_toolStripButtonReplace";
            this.m_toolStripButtonReplace.Click += new System.EventHandler(this.m_toolStripButtonReplace_Click);
            // 
            // m_tableLayoutPanel
            // 
            resources.ApplyResources(this.m_tableLayoutPanel, "m_tableLayoutPanel");
            this.m_tableLayoutPanel.BackColor = System.Drawing.SystemColors.Window;
            // The outer table places, by row, the search label (0), the search panel (1), the
            // replacement label (2), the replacement text box (3), the option group (6) and the
            // button grid (7), all in column 0.
            this.m_tableLayoutPanel.Controls.Add(this.tableLayoutPanel1, 0, 7);
            this.m_tableLayoutPanel.Controls.Add(this.m_labelFindWhat, 0, 0);
            this.m_tableLayoutPanel.Controls.Add(this.m_labelReplaceWith, 0, 2);
            this.m_tableLayoutPanel.Controls.Add(this.m_textBoxReplaceWith, 0, 3);
            this.m_tableLayoutPanel.Controls.Add(this.m_groupBox, 0, 6);
            this.m_tableLayoutPanel.Controls.Add(this.m_panel, 0, 1);
            this.m_tableLayoutPanel.Name = "m_tableLayoutPanel";
            // Every height change of the content table, such as hiding replace controls or
            // collapsing the group, refits the form.
            this.m_tableLayoutPanel.SizeChanged += new System.EventHandler(this.TableLayoutPanel_SizeChanged);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            // Inner grid: Find Next sits at column 0, row 0, with Replace and Replace All stacked
            // in column 1.
            this.tableLayoutPanel1.Controls.Add(this.m_buttonReplace, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.m_buttonReplaceAll, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.m_buttonFindNext, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // m_buttonReplace
            // 
            resources.ApplyResources(this.m_buttonReplace, "m_buttonReplace");
            this.m_buttonReplace.Name = "m_buttonReplace";
            this.m_buttonReplace.UseVisualStyleBackColor = true;
            this.m_buttonReplace.Click += new System.EventHandler(this.ReplaceButtonClick);
            // 
            // m_buttonReplaceAll
            // 
            resources.ApplyResources(this.m_buttonReplaceAll, "m_buttonReplaceAll");
            this.m_buttonReplaceAll.Name = "m_buttonReplaceAll";
            this.m_buttonReplaceAll.UseVisualStyleBackColor = true;
            this.m_buttonReplaceAll.Click += new System.EventHandler(this.ReplaceAllButtonClick);
            // 
            // m_buttonFindNext
            // 
            resources.ApplyResources(this.m_buttonFindNext, "m_buttonFindNext");
            this.m_buttonFindNext.Name = "m_buttonFindNext";
            this.m_buttonFindNext.UseVisualStyleBackColor = true;
            this.m_buttonFindNext.Click += new System.EventHandler(this.FindNextButtonClick);
            // 
            // m_labelFindWhat
            // 
            resources.ApplyResources(this.m_labelFindWhat, "m_labelFindWhat");
            this.m_labelFindWhat.Name = "m_labelFindWhat";
            // 
            // m_labelReplaceWith
            // 
            resources.ApplyResources(this.m_labelReplaceWith, "m_labelReplaceWith");
            this.m_labelReplaceWith.Name = "m_labelReplaceWith";
            // 
            // m_textBoxReplaceWith
            // 
            resources.ApplyResources(this.m_textBoxReplaceWith, "m_textBoxReplaceWith");
            this.m_textBoxReplaceWith.Name = "m_textBoxReplaceWith";
            // 
            // m_groupBox
            // 
            resources.ApplyResources(this.m_groupBox, "m_groupBox");
            this.m_groupBox.Controls.Add(this.m_checkBoxMatchWholeWord);
            this.m_groupBox.Controls.Add(this.m_checkBoxMatchCase);
            this.m_groupBox.Controls.Add(this.m_checkBoxSelectedCells);
            // The collapsible group box takes its expand and collapse images from resources.
            this.m_groupBox.MinusImage = ((System.Drawing.Image)(resources.GetObject("m_groupBox.MinusImage")));
            this.m_groupBox.Name = "m_groupBox";
            this.m_groupBox.PlusImage = ((System.Drawing.Image)(resources.GetObject("m_groupBox.PlusImage")));
            this.m_groupBox.TabStop = false;
            // Connects the collapse toggle to the handler that adjusts the form's height.
            this.m_groupBox.CollapseBoxClickedEvent += new System.EventHandler<System.EventArgs>(this.m_groupBox_CollapseBoxClickedEvent);
            // 
            // m_checkBoxMatchWholeWord
            // 
            resources.ApplyResources(this.m_checkBoxMatchWholeWord, "m_checkBoxMatchWholeWord");
            this.m_checkBoxMatchWholeWord.Name = "m_checkBoxMatchWholeWord";
            this.m_checkBoxMatchWholeWord.UseVisualStyleBackColor = true;
            // 
            // m_checkBoxMatchCase
            // 
            resources.ApplyResources(this.m_checkBoxMatchCase, "m_checkBoxMatchCase");
            this.m_checkBoxMatchCase.Name = "m_checkBoxMatchCase";
            this.m_checkBoxMatchCase.UseVisualStyleBackColor = true;
            // 
            // m_checkBoxSelectedCells
            // 
            resources.ApplyResources(this.m_checkBoxSelectedCells, "m_checkBoxSelectedCells");
            this.m_checkBoxSelectedCells.Name = "m_checkBoxSelectedCells";
            this.m_checkBoxSelectedCells.UseVisualStyleBackColor = true;
            // 
            // m_panel
            // 
            resources.ApplyResources(this.m_panel, "m_panel");
            this.m_panel.BackColor = System.Drawing.SystemColors.Window;
            // The expression button and the search text box share m_panel. The menu position is
            // computed from the button's location inside this panel.
            this.m_panel.Controls.Add(this.m_buttonExpressionBuilder);
            this.m_panel.Controls.Add(this.m_textBoxFindWhat);
            this.m_panel.Name = "m_panel";
            // 
            // m_buttonExpressionBuilder
            // 
            resources.ApplyResources(this.m_buttonExpressionBuilder, "m_buttonExpressionBuilder");
            this.m_buttonExpressionBuilder.Name = "m_buttonExpressionBuilder";
            this.m_buttonExpressionBuilder.Click += new System.EventHandler(this.ExpressionBuilderButton_Click);
            // 
            // m_textBoxFindWhat
            // 
            resources.ApplyResources(this.m_textBoxFindWhat, "m_textBoxFindWhat");
            this.m_textBoxFindWhat.Name = "m_textBoxFindWhat";
            // Enter in the search box is routed to Find Next through this handler.
            this.m_textBoxFindWhat.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Find_KeyPress);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            // 
            // m_toolStripMenuItemAny
            // 
            this.m_toolStripMenuItemAny.Name = "m_toolStripMenuItemAny";
            resources.ApplyResources(this.m_toolStripMenuItemAny, "m_toolStripMenuItemAny");
            // 
            // m_toolStripMenuItemSingleCharacter
            // 
            this.m_toolStripMenuItemSingleCharacter.Name = "m_toolStripMenuItemSingleCharacter";
            resources.ApplyResources(this.m_toolStripMenuItemSingleCharacter, "m_toolStripMenuItemSingleCharacter");
            // 
            // m_toolStripMenuItemStartsWith
            // 
            this.m_toolStripMenuItemStartsWith.Name = "m_toolStripMenuItemStartsWith";
            resources.ApplyResources(this.m_toolStripMenuItemStartsWith, "m_toolStripMenuItemStartsWith");
            // 
            // m_toolStripMenuItemEndsWith
            // 
            this.m_toolStripMenuItemEndsWith.Name = "m_toolStripMenuItemEndsWith";
            resources.ApplyResources(this.m_toolStripMenuItemEndsWith, "m_toolStripMenuItemEndsWith");
            // 
            // m_toolStripMenuItemMatchEntireText
            // 
            this.m_toolStripMenuItemMatchEntireText.Name = "m_toolStripMenuItemMatchEntireText";
            resources.ApplyResources(this.m_toolStripMenuItemMatchEntireText, "m_toolStripMenuItemMatchEntireText");
            // 
            // m_toolStripMenuItemAND
            // 
            this.m_toolStripMenuItemAND.Name = "m_toolStripMenuItemAND";
            resources.ApplyResources(this.m_toolStripMenuItemAND, "m_toolStripMenuItemAND");
            // 
            // m_toolStripMenuItemOR
            // 
            this.m_toolStripMenuItemOR.Name = "m_toolStripMenuItemOR";
            resources.ApplyResources(this.m_toolStripMenuItemOR, "m_toolStripMenuItemOR");
            // 
            // m_toolStripMenuItemButNot
            // 
            this.m_toolStripMenuItemButNot.Name = "m_toolStripMenuItemButNot";
            resources.ApplyResources(this.m_toolStripMenuItemButNot, "m_toolStripMenuItemButNot");
            // 
            // m_toolStripMenuItemLogicalGrouping
            // 
            this.m_toolStripMenuItemLogicalGrouping.Name = "m_toolStripMenuItemLogicalGrouping";
            resources.ApplyResources(this.m_toolStripMenuItemLogicalGrouping, "m_toolStripMenuItemLogicalGrouping");
            // 
            // m_toolStripMenuItemCharacterRange
            // 
            this.m_toolStripMenuItemCharacterRange.Name = "m_toolStripMenuItemCharacterRange";
            resources.ApplyResources(this.m_toolStripMenuItemCharacterRange, "m_toolStripMenuItemCharacterRange");
            // 
            // m_toolStripMenuItemNumberRange
            // 
            this.m_toolStripMenuItemNumberRange.Name = "m_toolStripMenuItemNumberRange";
            resources.ApplyResources(this.m_toolStripMenuItemNumberRange, "m_toolStripMenuItemNumberRange");
            // 
            // m_toolStripMenuItemNumberLessThan
            // 
            this.m_toolStripMenuItemNumberLessThan.Name = "m_toolStripMenuItemNumberLessThan";
            resources.ApplyResources(this.m_toolStripMenuItemNumberLessThan, "m_toolStripMenuItemNumberLessThan");
            // 
            // m_toolStripMenuItemAsterisk
            // 
            this.m_toolStripMenuItemAsterisk.Name = "m_toolStripMenuItemAsterisk";
            resources.ApplyResources(this.m_toolStripMenuItemAsterisk, "m_toolStripMenuItemAsterisk");
            // 
            // m_toolStripMenuItemQuestionMark
            // 
            this.m_toolStripMenuItemQuestionMark.Name = "m_toolStripMenuItemQuestionMark";
            resources.ApplyResources(this.m_toolStripMenuItemQuestionMark, "m_toolStripMenuItemQuestionMark");
            // 
            // m_toolStripMenuItemAmpersand
            // 
            this.m_toolStripMenuItemAmpersand.Name = "m_toolStripMenuItemAmpersand";
            resources.ApplyResources(this.m_toolStripMenuItemAmpersand, "m_toolStripMenuItemAmpersand");
            // 
            // m_toolStripMenuItemHyphen
            // 
            this.m_toolStripMenuItemHyphen.Name = "m_toolStripMenuItemHyphen";
            resources.ApplyResources(this.m_toolStripMenuItemHyphen, "m_toolStripMenuItemHyphen");
            // 
            // m_toolStripMenuItemLeftSquareBracket
            // 
            this.m_toolStripMenuItemLeftSquareBracket.Name = "m_toolStripMenuItemLeftSquareBracket";
            resources.ApplyResources(this.m_toolStripMenuItemLeftSquareBracket, "m_toolStripMenuItemLeftSquareBracket");
            // 
            // m_toolStripMenuItemRightSquareBracket
            // 
            this.m_toolStripMenuItemRightSquareBracket.Name = "m_toolStripMenuItemRightSquareBracket";
            resources.ApplyResources(this.m_toolStripMenuItemRightSquareBracket, "m_toolStripMenuItemRightSquareBracket");
            // 
            // m_toolStripMenuItemLeftParentheses
            // 
            this.m_toolStripMenuItemLeftParentheses.Name = "m_toolStripMenuItemLeftParentheses";
            resources.ApplyResources(this.m_toolStripMenuItemLeftParentheses, "m_toolStripMenuItemLeftParentheses");
            // 
            // m_toolStripMenuItemRightParentheses
            // 
            this.m_toolStripMenuItemRightParentheses.Name = "m_toolStripMenuItemRightParentheses";
            resources.ApplyResources(this.m_toolStripMenuItemRightParentheses, "m_toolStripMenuItemRightParentheses");
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_tableLayoutPanel);
            this.Controls.Add(this.m_toolStrip);
            // A sizable tool window with no minimize or maximize boxes, not shown in the taskbar.
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FindReplaceForm";
            this.ShowInTaskbar = false;
            // Load clears the selected-cells option before the user can act.
            this.Load += new System.EventHandler(this.Form_Load);
            // Resumes layout on each container that was suspended at the start. Each call passes
            // false and then runs PerformLayout explicitly where needed.
            this.m_toolStrip.ResumeLayout(false);
            this.m_toolStrip.PerformLayout();
            this.m_tableLayoutPanel.ResumeLayout(false);
            this.m_tableLayoutPanel.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.m_groupBox.ResumeLayout(false);
            this.m_groupBox.PerformLayout();
            this.m_panel.ResumeLayout(false);
            this.m_panel.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

            }

        /// <summary>
        /// Holds the non-control components created by InitializeComponent; Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ToolStrip m_toolStrip;
        private System.Windows.Forms.ToolStripButton m_toolStripButtonFind;
        private System.Windows.Forms.ToolStripButton m_toolStripButtonReplace;
        private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanel;
        private System.Windows.Forms.Label m_labelFindWhat;
        private System.Windows.Forms.Label m_labelReplaceWith;
        private System.Windows.Forms.TextBox m_textBoxReplaceWith;
        private Bentley.UI.Controls.WinForms.CollapsibleGroupBox m_groupBox;
        private System.Windows.Forms.CheckBox m_checkBoxMatchWholeWord;
        private System.Windows.Forms.CheckBox m_checkBoxMatchCase;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Button m_buttonReplace;
        private System.Windows.Forms.Button m_buttonReplaceAll;
        private System.Windows.Forms.Button m_buttonFindNext;
        private System.Windows.Forms.Button m_buttonExpressionBuilder;
        private System.Windows.Forms.TextBox m_textBoxFindWhat;
        private System.Windows.Forms.Panel m_panel;
        /// <summary>
        /// The pop-up menu that ExpressionBuilderButton_Click refills and shows, and whose clicks
        /// are dispatched by item name.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem m_toolStripMenuItemAny;
        private System.Windows.Forms.ToolStripMenuItem m_toolStripMenuItemSingleCharacter;
        private System.Windows.Forms.CheckBox m_checkBoxSelectedCells;
        private System.Windows.Forms.ToolStripMenuItem m_toolStripMenuItemStartsWith;
        private System.Windows.Forms.ToolStripMenuItem m_toolStripMenuItemEndsWith;
        private System.Windows.Forms.ToolStripMenuItem m_toolStripMenuItemMatchEntireText;
        private System.Windows.Forms.ToolStripMenuItem m_toolStripMenuItemAND;
        private System.Windows.Forms.ToolStripMenuItem m_toolStripMenuItemOR;
        private System.Windows.Forms.ToolStripMenuItem m_toolStripMenuItemButNot;
        private System.Windows.Forms.ToolStripMenuItem m_toolStripMenuItemLogicalGrouping;
        private System.Windows.Forms.ToolStripMenuItem m_toolStripMenuItemCharacterRange;
        private System.Windows.Forms.ToolStripMenuItem m_toolStripMenuItemNumberRange;
        private System.Windows.Forms.ToolStripMenuItem m_toolStripMenuItemNumberLessThan;
        private System.Windows.Forms.ToolStripMenuItem m_toolStripMenuItemAsterisk;
        private System.Windows.Forms.ToolStripMenuItem m_toolStripMenuItemQuestionMark;
        private System.Windows.Forms.ToolStripMenuItem m_toolStripMenuItemAmpersand;
        private System.Windows.Forms.ToolStripMenuItem m_toolStripMenuItemHyphen;
        private System.Windows.Forms.ToolStripMenuItem m_toolStripMenuItemLeftSquareBracket;
        private System.Windows.Forms.ToolStripMenuItem m_toolStripMenuItemRightSquareBracket;
        private System.Windows.Forms.ToolStripMenuItem m_toolStripMenuItemLeftParentheses;
        private System.Windows.Forms.ToolStripMenuItem m_toolStripMenuItemRightParentheses;
        }
    }
