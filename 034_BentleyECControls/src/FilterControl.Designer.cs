using System;
using System.Windows.Forms;

namespace Bentley.EC.Controls
{
    partial class FilterControl
    {
        private System.ComponentModel.IContainer components;
        private TextBox m_textBox;
        private PictureBox m_pictureBox;
        private ContextMenuStrip m_contextMenuStrip;
        private ToolStripMenuItem m_toolStripMenuItemAny;
        private ToolStripMenuItem m_toolStripMenuItemSingleCharacter;
        private ToolStripMenuItem m_toolStripMenuItemStartsWith;
        private ToolStripMenuItem m_toolStripMenuItemEndsWith;
        private ToolStripMenuItem m_toolStripMenuItemNumericStartsWith;
        private ToolStripMenuItem m_toolStripMenuItemNumericEndsWith;
        private ToolStripMenuItem m_toolStripMenuItemMatchEntireText;
        private ToolStripMenuItem m_toolStripMenuItemAND;
        private ToolStripMenuItem m_toolStripMenuItemOR;
        private ToolStripMenuItem m_toolStripMenuItemButNot;
        private ToolStripMenuItem m_toolStripMenuItemLogicalGrouping;
        private ToolStripMenuItem m_toolStripMenuItemCharacterRange;
        private ToolStripMenuItem m_toolStripMenuItemNumberRange;
        private ToolStripMenuItem m_toolStripMenuItemNumberLessThan;
        private ToolStripMenuItem m_toolStripMenuItemAsterisk;
        private ToolStripMenuItem m_toolStripMenuItemQuestionMark;
        private ToolStripMenuItem m_toolStripMenuItemAmpersand;
        private ToolStripMenuItem m_toolStripMenuItemHyphen;
        private ToolStripMenuItem m_toolStripMenuItemLeftSquareBracket;
        private ToolStripMenuItem m_toolStripMenuItemRightSquareBracket;
        private ToolStripMenuItem m_toolStripMenuItemLeftParentheses;
        private ToolStripMenuItem m_toolStripMenuItemRightParentheses;
        private ToolStripMenuItem m_toolStripMenuItemNumberGreaterThan;
        private ToolStripMenuItem m_toolStripMenuItemNumberLessThanEqual;
        private ToolStripMenuItem m_toolStripMenuItemNumberGreaterThanEqual;
        private ToolStripMenuItem m_toolStripMenuItemNumberNotEqual;
        private ToolStripMenuItem m_toolStripMenuItemDateTimeRange;
        private ToolStripMenuItem m_toolStripMenuItemDateTimeLessThan;
        private ToolStripMenuItem m_toolStripMenuItemDateTimeGreaterThan;
        private ToolStripMenuItem m_toolStripMenuItemDateTimeGreaterThanEqual;
        private ToolStripMenuItem m_toolStripMenuItemDateTimeLessThanEqual;
        private ToolStripMenuItem m_toolStripMenuItemDateTimeNotEqual;

        private void InitializeComponent ()
            {
            this.components = new System.ComponentModel.Container ();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager (typeof (FilterControl));
            this.m_textBox = new TextBox ();
            this.m_pictureBox = new PictureBox ();
            this.m_contextMenuStrip = new ContextMenuStrip (this.components);
            this.m_toolStripMenuItemDateTimeNotEqual = new ToolStripMenuItem ();
            this.m_toolStripMenuItemAny = new ToolStripMenuItem ();
            this.m_toolStripMenuItemSingleCharacter = new ToolStripMenuItem ();
            this.m_toolStripMenuItemStartsWith = new ToolStripMenuItem ();
            this.m_toolStripMenuItemEndsWith = new ToolStripMenuItem ();
            this.m_toolStripMenuItemNumericStartsWith = new ToolStripMenuItem ();
            this.m_toolStripMenuItemNumericEndsWith = new ToolStripMenuItem ();
            this.m_toolStripMenuItemMatchEntireText = new ToolStripMenuItem ();
            this.m_toolStripMenuItemAND = new ToolStripMenuItem ();
            this.m_toolStripMenuItemOR = new ToolStripMenuItem ();
            this.m_toolStripMenuItemButNot = new ToolStripMenuItem ();
            this.m_toolStripMenuItemLogicalGrouping = new ToolStripMenuItem ();
            this.m_toolStripMenuItemCharacterRange = new ToolStripMenuItem ();
            this.m_toolStripMenuItemNumberRange = new ToolStripMenuItem ();
            this.m_toolStripMenuItemNumberLessThan = new ToolStripMenuItem ();
            this.m_toolStripMenuItemAsterisk = new ToolStripMenuItem ();
            this.m_toolStripMenuItemQuestionMark = new ToolStripMenuItem ();
            this.m_toolStripMenuItemAmpersand = new ToolStripMenuItem ();
            this.m_toolStripMenuItemHyphen = new ToolStripMenuItem ();
            this.m_toolStripMenuItemLeftSquareBracket = new ToolStripMenuItem ();
            this.m_toolStripMenuItemRightSquareBracket = new ToolStripMenuItem ();
            this.m_toolStripMenuItemLeftParentheses = new ToolStripMenuItem ();
            this.m_toolStripMenuItemRightParentheses = new ToolStripMenuItem ();
            this.m_toolStripMenuItemNumberGreaterThan = new ToolStripMenuItem ();
            this.m_toolStripMenuItemNumberLessThanEqual = new ToolStripMenuItem ();
            this.m_toolStripMenuItemNumberGreaterThanEqual = new ToolStripMenuItem ();
            this.m_toolStripMenuItemNumberNotEqual = new ToolStripMenuItem ();
            this.m_toolStripMenuItemDateTimeRange = new ToolStripMenuItem ();
            this.m_toolStripMenuItemDateTimeLessThan = new ToolStripMenuItem ();
            this.m_toolStripMenuItemDateTimeGreaterThan = new ToolStripMenuItem ();
            this.m_toolStripMenuItemDateTimeGreaterThanEqual = new ToolStripMenuItem ();
            this.m_toolStripMenuItemDateTimeLessThanEqual = new ToolStripMenuItem ();
            ((System.ComponentModel.ISupportInitialize) (this.m_pictureBox)).BeginInit ();
            this.SuspendLayout ();
            // 
            // m_textBox
            // 
            resources.ApplyResources (this.m_textBox, "m_textBox");
            this.m_textBox.Name = "m_textBox";
            // 
            // m_pictureBox
            // 
            resources.ApplyResources (this.m_pictureBox, "m_pictureBox");
            this.m_pictureBox.ContextMenuStrip = this.m_contextMenuStrip;
            this.m_pictureBox.Name = "m_pictureBox";
            this.m_pictureBox.TabStop = false;
            this.m_pictureBox.MouseUp += new MouseEventHandler (this.m_pictureBox_MouseUp);
            // 
            // m_contextMenuStrip
            // 
            this.m_contextMenuStrip.Name = "contextMenuStrip1";
            resources.ApplyResources (this.m_contextMenuStrip, "m_contextMenuStrip");
            // 
            // m_toolStripMenuItemDateTimeNotEqual
            // 
            this.m_toolStripMenuItemDateTimeNotEqual.Name = "m_toolStripMenuItemDateTimeNotEqual";
            resources.ApplyResources (this.m_toolStripMenuItemDateTimeNotEqual, "m_toolStripMenuItemDateTimeNotEqual");
            this.m_toolStripMenuItemDateTimeNotEqual.Click += new EventHandler (this.m_toolStripMenuItemNotEqual_Click);
            // 
            // m_toolStripMenuItemAny
            // 
            this.m_toolStripMenuItemAny.Name = "m_toolStripMenuItemAny";
            resources.ApplyResources (this.m_toolStripMenuItemAny, "m_toolStripMenuItemAny");
            this.m_toolStripMenuItemAny.Click += new EventHandler (this.m_toolStripMenuItemAny_Click);
            // 
            // m_toolStripMenuItemSingleCharacter
            // 
            this.m_toolStripMenuItemSingleCharacter.Name = "m_toolStripMenuItemSingleCharacter";
            resources.ApplyResources (this.m_toolStripMenuItemSingleCharacter, "m_toolStripMenuItemSingleCharacter");
            this.m_toolStripMenuItemSingleCharacter.Click += new EventHandler (this.m_toolStripMenuItemSingleCharacter_Click);
            // 
            // m_toolStripMenuItemStartsWith
            // 
            this.m_toolStripMenuItemStartsWith.Name = "m_toolStripMenuItemStartsWith";
            resources.ApplyResources (this.m_toolStripMenuItemStartsWith, "m_toolStripMenuItemStartsWith");
            this.m_toolStripMenuItemStartsWith.Click += new EventHandler (this.m_toolStripMenuItemStartsWith_Click);
            // 
            // m_toolStripMenuItemEndsWith
            // 
            this.m_toolStripMenuItemEndsWith.Name = "m_toolStripMenuItemEndsWith";
            resources.ApplyResources (this.m_toolStripMenuItemEndsWith, "m_toolStripMenuItemEndsWith");
            this.m_toolStripMenuItemEndsWith.Click += new EventHandler (this.m_toolStripMenuItemEndsWith_Click);
            // 
            // m_toolStripMenuItemNumericStartsWith
            // 
            this.m_toolStripMenuItemNumericStartsWith.Name = "m_toolStripMenuItemNumericStartsWith";
            resources.ApplyResources (this.m_toolStripMenuItemNumericStartsWith, "m_toolStripMenuItemNumericStartsWith");
            this.m_toolStripMenuItemNumericStartsWith.Click += new EventHandler (this.m_toolStripMenuItemStartsWith_Click);
            // 
            // m_toolStripMenuItemNumericEndsWith
            // 
            this.m_toolStripMenuItemNumericEndsWith.Name = "m_toolStripMenuItemNumericEndsWith";
            resources.ApplyResources (this.m_toolStripMenuItemNumericEndsWith, "m_toolStripMenuItemNumericEndsWith");
            this.m_toolStripMenuItemNumericEndsWith.Click += new EventHandler (this.m_toolStripMenuItemEndsWith_Click);
            // 
            // m_toolStripMenuItemMatchEntireText
            // 
            this.m_toolStripMenuItemMatchEntireText.Name = "m_toolStripMenuItemMatchEntireText";
            resources.ApplyResources (this.m_toolStripMenuItemMatchEntireText, "m_toolStripMenuItemMatchEntireText");
            this.m_toolStripMenuItemMatchEntireText.Click += new EventHandler (this.m_toolStripMenuItemMatchEntireText_Click);
            // 
            // m_toolStripMenuItemAND
            // 
            this.m_toolStripMenuItemAND.Name = "m_toolStripMenuItemAND";
            resources.ApplyResources (this.m_toolStripMenuItemAND, "m_toolStripMenuItemAND");
            this.m_toolStripMenuItemAND.Click += new EventHandler (this.m_toolStripMenuItemAND_Click);
            // 
            // m_toolStripMenuItemOR
            // 
            this.m_toolStripMenuItemOR.Name = "m_toolStripMenuItemOR";
            resources.ApplyResources (this.m_toolStripMenuItemOR, "m_toolStripMenuItemOR");
            this.m_toolStripMenuItemOR.Click += new EventHandler (this.m_toolStripMenuItemOR_Click);
            // 
            // m_toolStripMenuItemButNot
            // 
            this.m_toolStripMenuItemButNot.Name = "m_toolStripMenuItemButNot";
            resources.ApplyResources (this.m_toolStripMenuItemButNot, "m_toolStripMenuItemButNot");
            this.m_toolStripMenuItemButNot.Click += new EventHandler (this.m_toolStripMenuItemButNot_Click);
            // 
            // m_toolStripMenuItemLogicalGrouping
            // 
            this.m_toolStripMenuItemLogicalGrouping.Name = "m_toolStripMenuItemLogicalGrouping";
            resources.ApplyResources (this.m_toolStripMenuItemLogicalGrouping, "m_toolStripMenuItemLogicalGrouping");
            this.m_toolStripMenuItemLogicalGrouping.Click += new EventHandler (this.m_toolStripMenuItemLogicalGrouping_Click);
            // 
            // m_toolStripMenuItemCharacterRange
            // 
            this.m_toolStripMenuItemCharacterRange.Name = "m_toolStripMenuItemCharacterRange";
            resources.ApplyResources (this.m_toolStripMenuItemCharacterRange, "m_toolStripMenuItemCharacterRange");
            this.m_toolStripMenuItemCharacterRange.Click += new EventHandler (this.m_toolStripMenuItemCharacterRange_Click);
            // 
            // m_toolStripMenuItemNumberRange
            // 
            this.m_toolStripMenuItemNumberRange.Name = "m_toolStripMenuItemNumberRange";
            resources.ApplyResources (this.m_toolStripMenuItemNumberRange, "m_toolStripMenuItemNumberRange");
            this.m_toolStripMenuItemNumberRange.Click += new EventHandler (this.m_toolStripMenuItemNumberRange_Click);
            // 
            // m_toolStripMenuItemNumberLessThan
            // 
            this.m_toolStripMenuItemNumberLessThan.Name = "m_toolStripMenuItemNumberLessThan";
            resources.ApplyResources (this.m_toolStripMenuItemNumberLessThan, "m_toolStripMenuItemNumberLessThan");
            this.m_toolStripMenuItemNumberLessThan.Click += new EventHandler (this.m_toolStripMenuItemLessThan_Click);
            // 
            // m_toolStripMenuItemAsterisk
            // 
            this.m_toolStripMenuItemAsterisk.Name = "m_toolStripMenuItemAsterisk";
            resources.ApplyResources (this.m_toolStripMenuItemAsterisk, "m_toolStripMenuItemAsterisk");
            this.m_toolStripMenuItemAsterisk.Click += new EventHandler (this.m_toolStripMenuItemAsterisk_Click);
            // 
            // m_toolStripMenuItemQuestionMark
            // 
            this.m_toolStripMenuItemQuestionMark.Name = "m_toolStripMenuItemQuestionMark";
            resources.ApplyResources (this.m_toolStripMenuItemQuestionMark, "m_toolStripMenuItemQuestionMark");
            this.m_toolStripMenuItemQuestionMark.Click += new EventHandler (this.m_toolStripMenuItemQuestionMark_Click);
            // 
            // m_toolStripMenuItemAmpersand
            // 
            this.m_toolStripMenuItemAmpersand.Name = "m_toolStripMenuItemAmpersand";
            resources.ApplyResources (this.m_toolStripMenuItemAmpersand, "m_toolStripMenuItemAmpersand");
            this.m_toolStripMenuItemAmpersand.Click += new EventHandler (this.m_toolStripMenuItemAmpersand_Click);
            // 
            // m_toolStripMenuItemHyphen
            // 
            this.m_toolStripMenuItemHyphen.Name = "m_toolStripMenuItemHyphen";
            resources.ApplyResources (this.m_toolStripMenuItemHyphen, "m_toolStripMenuItemHyphen");
            this.m_toolStripMenuItemHyphen.Click += new EventHandler (this.m_toolStripMenuItemHyphen_Click);
            // 
            // m_toolStripMenuItemLeftSquareBracket
            // 
            this.m_toolStripMenuItemLeftSquareBracket.Name = "m_toolStripMenuItemLeftSquareBracket";
            resources.ApplyResources (this.m_toolStripMenuItemLeftSquareBracket, "m_toolStripMenuItemLeftSquareBracket");
            this.m_toolStripMenuItemLeftSquareBracket.Click += new EventHandler (this.m_toolStripMenuItemLeftSquareBracket_Click);
            // 
            // m_toolStripMenuItemRightSquareBracket
            // 
            this.m_toolStripMenuItemRightSquareBracket.Name = "m_toolStripMenuItemRightSquareBracket";
            resources.ApplyResources (this.m_toolStripMenuItemRightSquareBracket, "m_toolStripMenuItemRightSquareBracket");
            this.m_toolStripMenuItemRightSquareBracket.Click += new EventHandler (this.m_toolStripMenuItemRightSquareBracket_Click);
            // 
            // m_toolStripMenuItemLeftParentheses
            // 
            this.m_toolStripMenuItemLeftParentheses.Name = "m_toolStripMenuItemLeftParentheses";
            resources.ApplyResources (this.m_toolStripMenuItemLeftParentheses, "m_toolStripMenuItemLeftParentheses");
            this.m_toolStripMenuItemLeftParentheses.Click += new EventHandler (this.m_toolStripMenuItemLeftParentheses_Click);
            // 
            // m_toolStripMenuItemRightParentheses
            // 
            this.m_toolStripMenuItemRightParentheses.Name = "m_toolStripMenuItemRightParentheses";
            resources.ApplyResources (this.m_toolStripMenuItemRightParentheses, "m_toolStripMenuItemRightParentheses");
            this.m_toolStripMenuItemRightParentheses.Click += new EventHandler (this.m_toolStripMenuItemRightParentheses_Click);
            // 
            // m_toolStripMenuItemNumberGreaterThan
            // 
            this.m_toolStripMenuItemNumberGreaterThan.Name = "m_toolStripMenuItemNumberGreaterThan";
            resources.ApplyResources (this.m_toolStripMenuItemNumberGreaterThan, "m_toolStripMenuItemNumberGreaterThan");
            this.m_toolStripMenuItemNumberGreaterThan.Click += new EventHandler (this.m_toolStripMenuItemGreaterThan_Click);
            // 
            // m_toolStripMenuItemNumberLessThanEqual
            // 
            this.m_toolStripMenuItemNumberLessThanEqual.Name = "m_toolStripMenuItemNumberLessThanEqual";
            resources.ApplyResources (this.m_toolStripMenuItemNumberLessThanEqual, "m_toolStripMenuItemNumberLessThanEqual");
            this.m_toolStripMenuItemNumberLessThanEqual.Click += new EventHandler (this.m_toolStripMenuItemLessThanEqual_Click);
            // 
            // m_toolStripMenuItemNumberGreaterThanEqual
            // 
            this.m_toolStripMenuItemNumberGreaterThanEqual.Name = "m_toolStripMenuItemNumberGreaterThanEqual";
            resources.ApplyResources (this.m_toolStripMenuItemNumberGreaterThanEqual, "m_toolStripMenuItemNumberGreaterThanEqual");
            this.m_toolStripMenuItemNumberGreaterThanEqual.Click += new EventHandler (this.m_toolStripMenuItemGreaterThanEqual_Click);
            // 
            // m_toolStripMenuItemNumberNotEqual
            // 
            this.m_toolStripMenuItemNumberNotEqual.Name = "m_toolStripMenuItemNumberNotEqual";
            resources.ApplyResources (this.m_toolStripMenuItemNumberNotEqual, "m_toolStripMenuItemNumberNotEqual");
            this.m_toolStripMenuItemNumberNotEqual.Click += new EventHandler (this.m_toolStripMenuItemNotEqual_Click);
            // 
            // m_toolStripMenuItemDateTimeRange
            // 
            this.m_toolStripMenuItemDateTimeRange.Name = "m_toolStripMenuItemDateTimeRange";
            resources.ApplyResources (this.m_toolStripMenuItemDateTimeRange, "m_toolStripMenuItemDateTimeRange");
            this.m_toolStripMenuItemDateTimeRange.Click += new EventHandler (this.m_toolStripMenuItemDateTimeRange_Click);
            // 
            // m_toolStripMenuItemDateTimeLessThan
            // 
            this.m_toolStripMenuItemDateTimeLessThan.Name = "m_toolStripMenuItemDateTimeLessThan";
            resources.ApplyResources (this.m_toolStripMenuItemDateTimeLessThan, "m_toolStripMenuItemDateTimeLessThan");
            this.m_toolStripMenuItemDateTimeLessThan.Click += new EventHandler (this.m_toolStripMenuItemLessThan_Click);
            // 
            // m_toolStripMenuItemDateTimeGreaterThan
            // 
            this.m_toolStripMenuItemDateTimeGreaterThan.Name = "m_toolStripMenuItemDateTimeGreaterThan";
            resources.ApplyResources (this.m_toolStripMenuItemDateTimeGreaterThan, "m_toolStripMenuItemDateTimeGreaterThan");
            this.m_toolStripMenuItemDateTimeGreaterThan.Click += new EventHandler (this.m_toolStripMenuItemGreaterThan_Click);
            // 
            // m_toolStripMenuItemDateTimeGreaterThanEqual
            // 
            this.m_toolStripMenuItemDateTimeGreaterThanEqual.Name = "m_toolStripMenuItemDateTimeGreaterThanEqual";
            resources.ApplyResources (this.m_toolStripMenuItemDateTimeGreaterThanEqual, "m_toolStripMenuItemDateTimeGreaterThanEqual");
            this.m_toolStripMenuItemDateTimeGreaterThanEqual.Click += new EventHandler (this.m_toolStripMenuItemGreaterThanEqual_Click);
            // 
            // m_toolStripMenuItemDateTimeLessThanEqual
            // 
            this.m_toolStripMenuItemDateTimeLessThanEqual.Name = "m_toolStripMenuItemDateTimeLessThanEqual";
            resources.ApplyResources (this.m_toolStripMenuItemDateTimeLessThanEqual, "m_toolStripMenuItemDateTimeLessThanEqual");
            this.m_toolStripMenuItemDateTimeLessThanEqual.Click += new EventHandler (this.m_toolStripMenuItemLessThanEqual_Click);
            // 
            // FilterControl
            // 
            resources.ApplyResources (this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add (this.m_pictureBox);
            this.Controls.Add (this.m_textBox);
            this.Name = "FilterControl";
            ((System.ComponentModel.ISupportInitialize) (this.m_pictureBox)).EndInit ();
            this.ResumeLayout (false);
            this.PerformLayout ();
            }
        }
}
