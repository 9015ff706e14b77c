namespace TALLENEX.StruCam
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;

    /// <summary>
    /// The par data class reads text files that have this format:
    /// 
    /// parameter[seperator]value[seperator]character
    /// 
    /// parameter is {123456789 0abcdef...} anything other than the seperator
    /// 
    /// seperator is some non whitepace character
    /// 
    /// value is {alphaNumeric.name}+ anything other than the seperator
    /// 
    /// character is an end of line character ( usually * )
    /// </summary>
    public class ParData
    {
        #region // Member Variables

        /// <summary>
        /// True indicates an end of line marker is specified
        /// </summary>
        private bool mblnLineEndMarker;

        /// <summary>
        /// The parameter name and value seperator
        /// </summary>
        private char mParameterSeparator;

        /// <summary>
        /// The parameter name and value end of line character
        /// </summary>
        private char mLineEndCharacter;

        /// <summary>
        /// The parameters that are configured
        /// </summary>
        private List<string> mParameterNames;

        /// <summary>
        /// The configured values of the parameters
        /// </summary>
        private List<string> mParameterValues;

        /// <summary>
        /// The text file where the parameters and values are stored
        /// </summary>
        private string mDataSource;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ParData" /> class.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        public ParData(string fileName)
        {
            // Names and values are kept in two parallel lists at matching indexes. Duplicate names
            // are all kept, in file order.
            mParameterNames = new List<string>();
            mParameterValues = new List<string>();

            mDataSource = fileName;

            // Defaults are a blank separator and no line end marker.
            mLineEndCharacter = '\0';
            mParameterSeparator = ' ';
            mblnLineEndMarker = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParData" /> class.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="endOfLineCharacter">The end of line character.</param>
        /// <param name="parameterSeperator">The parameter seperator.</param>
        public ParData(string fileName, char endOfLineCharacter, char parameterSeperator)
        {
            mParameterNames = new List<string>();
            mParameterValues = new List<string>();

            mDataSource = fileName;

            mLineEndCharacter = endOfLineCharacter;
            mParameterSeparator = parameterSeperator;
            // This overload also leaves the marker off. LineEnd takes effect only once
            // LineEndMarker is set true.
            mblnLineEndMarker = false;
        }

        /// <summary>
        /// Gets or sets a value indicating whether a line end marker is provided as the last
        /// character in the string.
        /// </summary>
        /// <value><c>true</c> if [line end marker]; otherwise, <c>false</c>.</value>        
        public bool LineEndMarker
        {
            get { return mblnLineEndMarker; }
            set { mblnLineEndMarker = value; }
        }

        /// <summary>
        /// Gets or sets the parameter separator.Typically ' '  ( a blank space )
        /// </summary>
        /// <value>The parameter separator.</value>
        public char ParameterSeparator
        {
            get { return mParameterSeparator; }
            set { mParameterSeparator = value; }
        }

        /// <summary>
        /// Gets or sets the line end.
        /// </summary>
        /// <value>The line end.</value>
        public char LineEnd
        {
            get { return mLineEndCharacter; }
            set { mLineEndCharacter = value; }
        }

        /// <summary>
        /// Processes a line in the par file
        /// </summary>
        /// <param name="line">The line that needs to be processed</param>
        public void ProcessLine(string line)
        {
            // Blank lines are skipped, and a line whose first non-blank character is '*' is a
            // comment.
            var trimmedLine = line.Trim();

            if (trimmedLine.Length <= 0)
            {
                return;
            }

            if (trimmedLine[0] != '*')
            {
                string content;

                if (mblnLineEndMarker)
                {
                    int lineEndPos = trimmedLine.IndexOf(mLineEndCharacter);

                    if (lineEndPos >= 0)
                    {
                        content = trimmedLine.Substring(0, lineEndPos - 1);
                    }
                    else
                    {
                        // A line without the end marker is kept whole.
                        content = trimmedLine;
                    }
                }
                else
                {
                    content = trimmedLine;
                }

                var parameterPos = content.IndexOf(mParameterSeparator);

                // A line with no separator is dropped silently.
                if (parameterPos >= 0)
                {
                    // Names are trimmed and upper-cased with the invariant culture, so lookups
                    // ignore case. Values are trimmed but keep their case.
                    var parameter = TrimAndMakeUpper(content.Substring(0, parameterPos));
                    var parameterValue = string.Empty;

                    // A separator at or past the end of the kept text gives an empty value instead
                    // of calling Substring out of range.
                    parameterValue = parameterPos >= content.Length ? string.Empty : content.Substring(parameterPos + 1, content.Length - parameterPos - 1);

                    var parameterString = parameterValue.Trim();

                    mParameterNames.Add(parameter);
                    mParameterValues.Add(parameterString);
                }
            }
        }

        /// <summary>
        /// trims and makes the selected string upper.
        /// </summary>
        /// <param name="strOriginal">The original string.</param>
        /// <returns>The string trimming and up case.</returns>
        private static string TrimAndMakeUpper(string strOriginal)
        {
            return strOriginal.Trim().ToUpper(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets the parameter value.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns>The selected parameter value.</returns>
        public string GetParameterValue(string parameter)
        {
            var count = mParameterNames.Count;
            // The request is upper-cased the same way as stored names. The first match wins, so an
            // earlier duplicate line hides later ones. A missing name returns an empty string, not
            // null, so it cannot be told apart from an empty value.
            var strParameter = parameter.ToUpper(CultureInfo.InvariantCulture);

            for (var i = 0; i < count; i++)
            {
                if (mParameterNames[i] == strParameter)
                {
                    return mParameterValues[i];
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the parameter value array.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <param name="listOfValues">The list of values.</param>
        /// <returns>
        ///   <c>true</c> if all values have been extracted; otherwise, <c>false</c>.
        /// </returns>
        public bool GetParameterValueArray(string parameter, ref List<string> listOfValues)
        {
            var parameterFound = false;
            var parameterCount = mParameterNames.Count;
            var strParameter = parameter.ToUpper(CultureInfo.InvariantCulture);

            for (var i = 0; i < parameterCount; i++)
            {
                // Collects every value for a repeated name in file order. Values are appended to
                // the caller's list, which is not cleared first.
                if (mParameterNames[i] == strParameter)
                {
                    listOfValues.Add(mParameterValues[i]);
                    parameterFound = true;
                }
            }

            return parameterFound;
        }

        /// <summary>
        /// Loads this instance.
        /// </summary>
        /// <returns><c>true</c> if the data par file is loaded Loads ok; otherwise, <c>false</c>.</returns>
        public bool Load()
        {
            var retVal = true;

            try
            {
                // An empty path or a missing file returns false without throwing. Read errors are
                // also turned into false, and lines parsed before the error stay loaded. Loading
                // twice appends every line again, and the first copy wins lookups.
                if (!string.IsNullOrEmpty(mDataSource) && File.Exists(mDataSource))
                {
                    using (var reader = new StreamReader(mDataSource))
                    {
                        string line;

                        while ((line = reader.ReadLine()) != null)
                        {
                            ProcessLine(line);
                        }
                    }
                }
                else
                {
                    retVal = false;
                }
            }
            catch (Exception)
            {
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// Processes the parameter with a boolean value ON or OFF, if not the the default value is used
        /// </summary>
        /// <param name="parameterValue">The parameter value that needs to be assigned or have its value identified.</param>
        /// <param name="bDefault">True if the given parameter should have a default value (=on)</param>
        /// <returns><c>true</c> if [is on]; otherwise, <c>false</c>.</returns>
        public bool ProcessOnOff(string parameterValue, bool bDefault)
        {
            bool retVal;

            var parameter = GetParameterValue(parameterValue);

            if (!string.IsNullOrEmpty(parameter))
            {
                // Only ON, in any case, is true, so a value such as YES is false. Only a missing
                // or empty value uses the default.
                if (string.Compare(parameter, "ON", true, CultureInfo.InvariantCulture) == 0)
                {
                    retVal = true;
                }
                else
                {
                    retVal = false;
                }
            }
            else
            {
                retVal = bDefault;
            }

            return retVal;
        }

        /// <summary>
        /// Identifies if the designated parameter is a double value
        /// </summary>
        /// <param name="parameterName">The parameter name that needs to be identified.</param>
        /// <param name="value">The value of the parameter</param>
        /// <returns> true if the parameter is a double value otherwise false.</returns>
        public bool IsValueDoubleParameter(string parameterName, out double value)
        {
            value = 0;
            bool isDouble;

            var parameterVal = GetParameterValue(parameterName);

            if (!string.IsNullOrEmpty(parameterVal))
            {
                // The invariant culture makes "1.5" parse the same on every machine.
                // NumberStyles.Any also accepts thousands separators, so "1,000" gives 1000.
                isDouble = double.TryParse(parameterVal, NumberStyles.Any, CultureInfo.InvariantCulture, out value);
            }
            else
            {
                isDouble = false;
            }

            return isDouble;
        }

        /// <summary>
        /// Identifies if the designated parameter is an integer value
        /// </summary>
        /// <param name="parameterName">The parameter name that needs to be identified.</param>
        /// <param name="value">The value of the parameter</param>
        /// <returns> true if the parameter is a integer value otherwise false.</returns>
        public bool IsValueIntegerParameter(string parameterName, out int value)
        {
            value = 0;
            bool isInteger;

            var parameterVal = GetParameterValue(parameterName);

            if (!string.IsNullOrEmpty(parameterVal))
            {
                // NumberStyles.Any allows a decimal point, so "2.0" parses as 2 while "2.5" fails.
                isInteger = int.TryParse(parameterVal, NumberStyles.Any, CultureInfo.InvariantCulture, out value);
            }
            else
            {
                isInteger = false;
            }

            return isInteger;
        }

        /// <summary>
        /// Processes the parameter that is expected to have a character value, e.g. 'A'
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>The value found in the par file if exists or default value otherwise.</returns>
        public char ProcessChar(string parameterName, char defaultValue)
        {
            // A value longer than one character fails char.TryParse and returns the default.
            var reply = defaultValue;
            var parameter = GetParameterValue(parameterName);

            if (!string.IsNullOrEmpty(parameterName))
            {
                if (char.TryParse(parameter, out char parsedDouble))
                {
                    reply = parsedDouble;
                }
            }

            return reply;
        }

        /// <summary>
        /// Processes the parameter that is expected to have a double value
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>The value found in the par file if exists or default value otherwise.</returns>
        public double ProcessDouble(string parameterName, double defaultValue)
        {
            // A missing or unparsable value returns the default.
            var reply = defaultValue;
            var parameter = GetParameterValue(parameterName);

            if (!string.IsNullOrEmpty(parameterName))
            {
                if (double.TryParse(parameter, NumberStyles.Any, CultureInfo.InvariantCulture, out double parsedDouble))
                {
                    reply = parsedDouble;
                }
            }

            return reply;
        }

        /// <summary>
        /// Processes the parameter that is expected to have an integer value
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>The value found in the par file if exists or default value otherwise.</returns>
        public int ProcessInt(string parameterName, int defaultValue)
        {
            // A missing or unparsable value returns the default. "2.0" still parses as 2.
            var reply = defaultValue;

            var parameter = GetParameterValue(parameterName);

            if (!string.IsNullOrEmpty(parameterName) && int.TryParse(parameter, NumberStyles.Any, CultureInfo.InvariantCulture, out int parsedInt))
            {
                reply = parsedInt;
            }

            return reply;
        }
    }
}
