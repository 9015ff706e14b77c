/*
 * Holds a lookup table from stock names to catalogue names, loaded from a text file with one pair
 * per line. Load passes each line to ProcessLine, which skips blank lines and lines starting with
 * '*', splits the line at the first separator, and adds the pair to the dictionary. GetCatalogName
 * then looks names up, and Write saves the table back to a file. The dictionary is never cleared,
 * so calling Load on several files merges them, with the first occurrence of each name winning.
 */
namespace TALLENEX.StruCam
{
    using TALLENEX.StruCam.Utility;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;

    /// <summary>
    /// Defines the <see cref="StocksizeCatalog" />
    /// </summary>
    public class StocksizeCatalog
    {
        #region Fields

        /// <summary>
        /// Defines the INITIALCAPACITY
        /// </summary>
        private const int INITIALCAPACITY = 800;

        /// <summary>
        /// Defines the mCatalogDictionary
        /// </summary>
        private Dictionary<string, string> mCatalogDictionary;

        /// <summary>
        /// Defines the mlineEndCharacter
        /// </summary>
        private char mlineEndCharacter;

        /// <summary>
        /// Defines the mParameterSeparator
        /// </summary>
        private char mParameterSeparator;

        /// <summary>
        /// Defines the mblnLineEndMarker
        /// </summary>
        private bool mblnLineEndMarker;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="StocksizeCatalog"/> class.
        /// </summary>
        public StocksizeCatalog()
        {
            // The capacity only presizes the dictionary; more entries can still be added.
            mCatalogDictionary = new Dictionary<string, string>(INITIALCAPACITY);
            // The separator is a single space and the end marker is off, so by default each whole
            // line is split at its first space.
            mlineEndCharacter = '\0';
            mParameterSeparator = ' ';
            mblnLineEndMarker = false;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The Load
        /// </summary>
        /// <param name="fileName">The fileName<see cref="string"/></param>
        /// <returns>The <see cref="bool"/></returns>
        public bool Load(string fileName)
        {
            bool returnValue = true;

            StreamReader textFile = null;

            try
            {
                using (textFile = new StreamReader(fileName))
                {
                    int currentLine = 0;
                    string line;

                    while ((line = textFile.ReadLine()) != null)
                    {
                        currentLine++;
                        // ProcessLine's result is ignored here, so a malformed line is skipped
                        // without any message.
                        ProcessLine(line);
                    }
                }
            }
            catch (Exception exc)
            {
                // A missing or unreadable file is reported through Output and makes Load return
                // false. Pairs added before the failure stay in the table.
                returnValue = false;
                string whatToSay = GeneralStrings.UnableToLoadCatalogue;

                Output.OutputMessage(string.Format(CultureInfo.InvariantCulture, whatToSay, fileName, exc.Message), true);
            }
            finally
            {
                if (textFile != null)
                {
                    textFile.Close();
                }
            }

            return returnValue;
        }

        /// <summary>
        /// The ProcessLine
        /// </summary>
        /// <param name="line">The line<see cref="string"/></param>
        /// <returns>The <see cref="bool"/></returns>
        private bool ProcessLine(string line)
        {
            bool returnValue = false;

            // Trimming first means the key can never start with a space, so the first space found
            // is the one right after the key.
            string lineTrimmed = line.Trim();

            if (lineTrimmed.Length > 0)
            {
                if (lineTrimmed[0] != '*')
                {
                    string lineFormated;

                    // remove the trailing comment
                    if (mblnLineEndMarker)
                    {
                        int position = lineTrimmed.IndexOf(mlineEndCharacter);

                        if (position >= 0)
                        {
                            lineFormated = lineTrimmed.Substring(0, position - 1);
                        }
                        else
                        {
                            lineFormated = lineTrimmed;
                        }
                    }
                    else
                    {
                        lineFormated = lineTrimmed;
                    }

                    // Lines with no space are skipped. Example: "A1   B 2" gives the key "A1" and
                    // the value "B 2", because the remainder is trimmed.
                    int index = lineFormated.IndexOf(mParameterSeparator);

                    if (index >= 0)
                    {
                        string keyString = lineFormated.Substring(0, index);
                        string valueString = lineFormated.Substring(index + 1, lineFormated.Length - index - 1).Trim();

                        try
                        {
                            // Add throws when the key is already present, and the catch drops that
                            // line, so the first occurrence of a name wins. Keys are compared
                            // case-sensitively.
                            mCatalogDictionary.Add(keyString, valueString);
                            returnValue = true;
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// The Write
        /// </summary>
        /// <param name="fileName">The fileName<see cref="string"/></param>
        public void Write(string fileName)
        {
            StreamWriter textFile = null;
            try
            {
                using (textFile = new StreamWriter(fileName))
                {
                    foreach (KeyValuePair<string, string> entry in mCatalogDictionary)
                    {
                        // Key and value are separated by four spaces. Load splits at the first
                        // space and trims the remainder, so reloading the file gives back the same
                        // pairs. Lines come out in the dictionary's enumeration order.
                        textFile.WriteLine("{0}    {1}", entry.Key, entry.Value);
                    }
                }
            }
            catch (Exception exc)
            {
                // A failure is reported with the whole exception text appended, not just its
                // message, and the caller is given no result to check.
                Output.OutputMessage(GeneralStrings.FailedCreateCatalog + exc, true);
            }
            finally
            {
                if (textFile != null)
                {
                    textFile.Close();
                }
            }
        }

        /// <summary>
        /// The GetCatalogName
        /// </summary>
        /// <param name="stockName">The stockName<see cref="string"/></param>
        /// <param name="catalogName">The catalogName<see cref="string"/></param>
        /// <returns>The <see cref="bool"/></returns>
        public bool GetCatalogName(string stockName, out string catalogName)
        {
            bool returnValue = false;

            // If the name is absent, TryGetValue leaves catalogName null and the method returns
            // false.
            if (mCatalogDictionary.TryGetValue(stockName, out catalogName))
            {
                returnValue = true;
            }

            return returnValue;
        }

        #endregion
    }
}
