using System;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Bentley.UI.Controls.WinForms
{
    [AttributeUsage(AttributeTargets.Field)]
    internal sealed class TagAttribute : Attribute
    {
        private string mTag;

        public TagAttribute(string tag)
        {
            this.mTag = tag;
        }

        public string Tag
        {
            get { return this.mTag; }
        }
    }

    /// <summary>
    /// Custom RichTextBox that Allows you to insert HTML links.
    /// </summary>
    public class HtmlLinkRichTextBox : RichTextBox
    {
        #region Private (cut and paste from MSDN)

        private const uint CFE_LINK = 32;

        private const uint CFM_LINK = 32;

        private const Int32 EM_SETCHARFORMAT = (WM_USER + 68);

        private const Int32 SCF_SELECTION = 0x1;

        private const int WM_USER = 0x400;

        #endregion Private (cut and paste from MSDN)

        #region Private Structures (cut and paste from MSDN)

        [StructLayout(LayoutKind.Sequential)]
        private struct CHARFORMAT2_STRUCT
        {
            /// <summary>
            /// Field order and sizes must match the native CHARFORMAT2 layout, since Marshal.SizeOf
            /// and the control's reading of the buffer depend on it.
            /// </summary>
            public UInt32 cbSize;
#pragma warning disable CS0649 // his is a struct that is just dolling out memory for calculations and never assigned.
            public UInt32 dwMask;
            public UInt32 dwEffects;
            public Int32 yHeight;
            public Int32 yOffset;
            public Int32 crTextColor;
            public Byte bCharSet;
            public Byte bPitchAndFamily;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public char[] szFaceName;
            public UInt16 wWeight;
            public UInt16 sSpacing;
            public Int32 crBackColor;
            public Int32 lcid;
            public Int32 dwReserved;
            public Int16 sStyle;
            public Int16 wKerning;
            public Byte bUnderlineType;
            public Byte bAnimation;
            public Byte bRevAuthor;
            public Byte bReserved1;
#pragma warning restore CS0649 
        }

        #endregion Private Structures (cut and paste from MSDN)

        #region  Variables

        /// <summary>
        /// Regular Expression - HTML matching.
        /// </summary>
        private Regex m_htmlMatcher;

        /// <summary>
        /// Regular Expression - <a href=""></a> matching.
        /// </summary>
        private Regex m_hrefMatcher;

        #endregion Variables

        #region API fun

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        #endregion API fun

        #region Constructors

        /// <summary>
        /// Default Constructor.
        /// </summary>
        public HtmlLinkRichTextBox()
        {
            // Off so that only tagged anchors get the link style, not plain text that looks like
            // an address.
            this.DetectUrls = false;

            // Create Regular Expressions.
            // Regular expression - Escaped HTML.
            m_htmlMatcher = new Regex(@"</?\w+((\s+\w+(\s*=\s*(?:"".*?""|'.*?'|[^'"">\s]+))?)+\s*|\s*)/?>", RegexOptions.Singleline);

            // Regular Expression - HREF
            m_hrefMatcher = new Regex(@"href=""(?<hrefLink>.*?)""");

            this.InitializeComponent();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Hides base property.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public new bool DetectUrls
        {
            get
            {
                return base.DetectUrls;
            }
            set
            {
                base.DetectUrls = value;
            }
        }

        /// <summary>
        /// Overrides base property.
        /// </summary>
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                // Copy the text with any <br> formatting
                // intact.
                string strippedValue = value.Replace("<b>", "");
                strippedValue = strippedValue.Replace("</b>", "");
                strippedValue = strippedValue.Replace("<i>", "");
                strippedValue = strippedValue.Replace("</i>", "");
                strippedValue = strippedValue.Replace("</brush>", "");
                // Unlike the fixed-case removals above, opening brush tags are found in any case.
                int brushLocation = strippedValue.IndexOf("<brush", StringComparison.OrdinalIgnoreCase);
                while (0 <= brushLocation)
                {
                    int end = strippedValue.IndexOf(">", brushLocation + 1, StringComparison.OrdinalIgnoreCase);
                    // A "<brush" with no closing '>' ends the stripping and stays in the text.
                    if (end < 0)
                    {
                        break;
                    }

                    // Removes the whole opening tag including '>'; a tag starting at 3 and ending
                    // at 13 removes 11 characters. The next search starts over because the removal
                    // shifts later indexes.
                    strippedValue = strippedValue.Remove(brushLocation, end - brushLocation + 1);
                    brushLocation = strippedValue.IndexOf("<brush", StringComparison.OrdinalIgnoreCase);
                }

                // Array of Matches.
                var hlinkMatches = m_htmlMatcher.Matches(strippedValue); // Match all HTML tags.
                Match hrefMatch = null;

                // Current position in string.
                int hlinkMatchIndex = 0;

                string imgSrc = strippedValue;

                // Clearing first puts the caret at 0, so each SelectedText assignment below lands
                // after the previous one.
                base.Text = "";

                // Loop through Matches
                foreach (Match hlinkMatch in hlinkMatches)
                {
                    // Insert Unformatted Text up to point where it exists.
                    if (hlinkMatch.Value.StartsWith("<a href=", StringComparison.OrdinalIgnoreCase))
                    {
                        // Writes the text between the last closed anchor and this opening tag at
                        // the caret; other tags in that span are kept as they are, because only
                        // anchors move the position.
                        this.SelectedText = (imgSrc.Substring(hlinkMatchIndex, (hlinkMatch.Index - hlinkMatchIndex)));
                        hrefMatch = hlinkMatch;
                    }

                    // Insert link
                    if (hlinkMatch.Value.Equals("</a>", StringComparison.OrdinalIgnoreCase) && hrefMatch != null)
                    {
                        string hrefLink = string.Empty;
                        // Only a double-quoted, lower-case href is read; otherwise the link is
                        // inserted with an empty hidden address.
                        Match matchString = m_hrefMatcher.Match(hrefMatch.Value);
                        if (matchString.Success)
                        {
                            hrefLink = matchString.Groups["hrefLink"].Value;
                        }

                        // This one has to be an anchor tag.
                        int startPosition = hrefMatch.Index + hrefMatch.Length;
                        int endPosition = hlinkMatch.Index - startPosition;
                        string linkText = imgSrc.Substring(startPosition, endPosition);
                        this.InsertLink(linkText, hrefLink);

                        // Only a closing anchor moves the position, so anchor tags themselves
                        // never reach the control.
                        hlinkMatchIndex = hlinkMatch.Index + hlinkMatch.Length;
                    }
                }

                // If Characters Left
                if (hlinkMatchIndex < imgSrc.Length)
                {
                    this.SelectedText = (imgSrc.Substring(hlinkMatchIndex));
                }
            }
        }

        #endregion Properties

        /// <summary>
        /// Insert HyperLink.
        /// </summary>
        /// <param name="text">Hyperlink text.</param>
        /// <param name="hyperlink">Hyperlink URL.</param>
        private void InsertLink(string text, string hyperlink)
        {
            this.InsertLink(text, hyperlink, this.SelectionStart);
        }

        /// <summary>
        /// Insert HyperLink at a specific position.
        /// </summary>
        /// <param name="text">Hyperlink text.</param>
        /// <param name="hyperlink">Hyperlink URL.</param>
        /// <param name="position">Index to insert text.</param>
        private void InsertLink(string text, string hyperlink, int position)
        {
            // Validate position.
            if (position < 0 || position > this.Text.Length)
            {
                // Position may equal Text.Length, which inserts at the end.
                throw new ArgumentOutOfRangeException("position");
            }

            // Set caret to insertion point.
            this.SelectionStart = position;

            // Insert HyperLink marked somewhat funny for later identification,
            // because I intend adding hyperlink graphic.
            this.SelectedRtf = "{\\rtf1\\ansi Monkey\\v #" + hyperlink.Replace("\\", "\\\\").Replace("{", "\\{").Replace("}", "\\}") + "\\v0}";

            // Set the position & length of the placeholder text.
            this.SelectionStart = position;
            // Must equal the length of the "Monkey" placeholder written above, or the replacement
            // keeps or eats characters.
            this.SelectionLength = 6; // Monkey

            // Replace the placeholder text with the visible text.
            this.SelectedText = text;

            // Select the new text.
            this.Select(position, (text.Length + hyperlink.Length) + 1);

            // Set link style on new linked text only.
            this.SetSelectionLink(true);

            // Deselect, set caret to end of new text.
            this.Select(position + text.Length + hyperlink.Length + 1, 0);
        }

        /// <summary>
        /// Set or clear link style of selection.
        /// </summary>
        /// <param name="link">Switch link style on or off.</param>
        private void SetSelectionLink(bool link)
        {
            // Set/clear link style of selected text.
            SetSelectionStyle(CFM_LINK, link ? CFE_LINK : 0);
        }

        /// <summary>
        /// Set the CHARFORMAT2 structure's style member so that it has the values
        /// given in the effect parameter for properties given in the mask
        /// parameter.
        /// </summary>
        /// <param name="mask">Mask value.</param>
        /// <param name="effect">Effect value.</param>
        private void SetSelectionStyle(UInt32 mask, UInt32 effect)
        {
            CHARFORMAT2_STRUCT charFormat;

            charFormat = new CHARFORMAT2_STRUCT();
            // The control reads cbSize to tell which format structure it got, so it must be the
            // marshalled size of the whole struct.
            charFormat.cbSize = (UInt32)Marshal.SizeOf(charFormat);
            charFormat.dwMask = mask;
            charFormat.dwEffects = effect;

            IntPtr newLParam = new IntPtr(SCF_SELECTION);
            IntPtr wParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(charFormat));
            Marshal.StructureToPtr(charFormat, wParam, false);
            // SendMessage is synchronous, so the unmanaged copy can be freed once it returns.
            // SCF_SELECTION limits the change to the current selection, which is why callers
            // select first.
            SendMessage(this.Handle, EM_SETCHARFORMAT, newLParam, wParam);
            Marshal.FreeCoTaskMem(wParam);
        }

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // HtmlLinkRichTextBox
            // 
            this.ResumeLayout(false);
        }
    }
}
