using System;
using System.Collections.Generic;
using System.Globalization;

namespace TALLENEX.StruCam.IO
{
    /// <summary>
    /// The lines of a cam file, each split into words at spaces and tabs. Lines and words are
    /// addressed by zero-based index.
    /// </summary>
    public class CamFile
    {
        private readonly List<CamFileRecord> mCamLines = new List<CamFileRecord>();

        public List<CamFileRecord> CamLines
        {
            get { return mCamLines; }
        }

        public void AddLine(string line)
        {
            mCamLines.Add(new CamFileRecord(line));
        }

        public int NumberOfTokensOnLine(int lineIndex)
        {
            return mCamLines[lineIndex].Count;
        }

        /// <summary>
        /// A word past the end of the line is an empty string; a line index out of range throws.
        /// </summary>
        public string WordGetString(int lineIndex, int wordIndex)
        {
            return mCamLines[lineIndex].GetItem(wordIndex);
        }

        /// <summary>
        /// The word read as a number with '.' as the decimal point; a missing word or one that is
        /// not a number throws FormatException.
        /// </summary>
        public double WordGetDouble(int lineIndex, int wordIndex)
        {
            return double.Parse(WordGetString(lineIndex, wordIndex), NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// As WordGetDouble, for a whole number ("2" or "2.0").
        /// </summary>
        public int WordGetInteger(int lineIndex, int wordIndex)
        {
            return int.Parse(WordGetString(lineIndex, wordIndex), NumberStyles.Integer | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// The words of one cam file line.
    /// </summary>
    public class CamFileRecord
    {
        private static readonly char[] Separators = { ' ', '\t' };
        private readonly string[] mItems;

        public CamFileRecord(string line)
        {
            mItems = line.Split(Separators, StringSplitOptions.RemoveEmptyEntries);
        }

        public int Count
        {
            get { return mItems.Length; }
        }

        /// <summary>
        /// Empty for an index past the last word, so a blank line reads as no keyword.
        /// </summary>
        public string GetItem(int index)
        {
            return index >= 0 && index < mItems.Length ? mItems[index] : string.Empty;
        }
    }
}
