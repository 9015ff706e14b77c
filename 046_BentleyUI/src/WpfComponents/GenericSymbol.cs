/*
 * Holds a word together with the start and end text positions that bound it in a WPF document. The
 * setters ignore null, so a position cannot be cleared once set, and Word never returns null.
 */
using System.Windows.Documents;

namespace Bentley.UI.WpfComponents
{
    public class GenericSymbol
    {
        private TextPointer m_startPosition;
        private TextPointer m_endPosition;
        private string m_word;

        public GenericSymbol() { }

        public TextPointer StartPosition
        {
            get { return this.m_startPosition; }
            set { if (value != null)
                  this.m_startPosition = value; }
        }

        public TextPointer EndPosition
        {
            get { return this.m_endPosition; }
            set { if (value != null)
                this.m_endPosition = value; }
        }

        public string Word
        {
            get {
                // A word that was never set is replaced with an empty string on first read.
                if (this.m_word == null)
                    this.m_word = "";
                return this.m_word; }
            set { if (value != null)
                this.m_word = value; }
        }
    }
}
