namespace TALLENEX.StruCam
{
    using TALLENEX.StruCam.Utility;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;

    /// <summary>
    /// Defines the <see cref="StandardFlats" />
    /// </summary>
    public class StandardFlats
    {
        #region Fields

        /// <summary>
        /// Defines the EXACTMATCHTOLERANCE
        /// </summary>
        private const double EXACTMATCHTOLERANCE = 0.001;

        /// <summary>
        /// Defines the FLATSFILENAME
        /// </summary>
        private const string FLATSFILENAME = @"flats.dat";

        /// <summary>
        /// Defines the FLATSDIRECTORY
        /// </summary>
        private const string FLATSDIRECTORY = @"data";

        /// <summary>
        /// Defines the INITIALFLATSCAPACITY
        /// </summary>
        private const int INITIALFLATSCAPACITY = 200;

        /// <summary>
        /// Defines the mSourceFile
        /// </summary>
        private string mSourceFile;

        /// <summary>
        /// Defines the mFlats
        /// </summary>
        private List<Flat> mFlats;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="StandardFlats"/> class.
        /// </summary>
        /// <param name="sourceFile">The sourceFile<see cref="string"/></param>
        public StandardFlats(string sourceFile)
        {
            // sourceFile is the folder holding the data subfolder; Read looks for flats.dat inside
            // it.
            mSourceFile = sourceFile;
            // The capacity only pre-sizes the list; more flats can still be loaded.
            mFlats = new List<Flat>(INITIALFLATSCAPACITY);
        }

        #endregion

        #region Enums

        /// <summary>
        /// Defines the FlatMatch
        /// </summary>
        public enum FlatMatch
        {
            /// <summary>
            /// Defines the NoMatch
            /// </summary>
            NoMatch = 0,

            /// <summary>
            /// Defines the StandardFlatNoRotation
            /// </summary>
            StandardFlatNoRotation,

            /// <summary>
            /// Defines the StandardFlatRotationRequired
            /// </summary>
            StandardFlatRotationRequired
        }

        #endregion

        #region Methods

        /// <summary>
        /// The FindFlat
        /// </summary>
        /// <param name="width">The width<see cref="double"/></param>
        /// <param name="thickness">The thickness<see cref="double"/></param>
        /// <param name="flatTolerance">The flatTolerance<see cref="double"/></param>
        /// <returns>The <see cref="bool"/></returns>
        public bool FindFlat(double width, double thickness, double flatTolerance)
        {
            // True when any stock flat matches both width and thickness within flatTolerance. The
            // test is strict, so a difference equal to the tolerance is no match, and an empty
            // list gives false.
            bool returnValue = false;

            foreach (Flat standardFlat in mFlats)
            {
                // The loop carries on after a match; only whether one was found is returned.
                if (Math.Abs(standardFlat.Width - width) < flatTolerance && Math.Abs(standardFlat.Thickness - thickness) < flatTolerance)
                {
                    returnValue = true;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// The FindFirstFlatOfPair
        /// </summary>
        /// <param name="width">The width<see cref="double"/></param>
        /// <param name="length">The length<see cref="double"/></param>
        /// <param name="thickness">The thickness<see cref="double"/></param>
        /// <param name="flatTolerance">The flatTolerance<see cref="double"/></param>
        /// <returns>The <see cref="FlatMatch"/></returns>
        public FlatMatch FindFirstFlatOfPair(double width, double length, double thickness, double flatTolerance)
        {
            FlatMatch returnValue = FlatMatch.NoMatch;
            bool foundLengthFlat = false;
            bool foundWidthFlat = false;

            // Both part dimensions are looked up as flat widths at the same thickness, so either
            // side of the part may be the stock width.
            foundWidthFlat = FindFlat(width, thickness, flatTolerance);
            foundLengthFlat = FindFlat(length, thickness, flatTolerance);

            // When both are stock widths, the narrower is used as the flat: a part 100 wide and 50
            // long gives StandardFlatRotationRequired, so the 50 flat is used. Equal sides give no
            // rotation.
            if (foundWidthFlat & foundLengthFlat)
            {
                if (width > length)
                {
                    returnValue = FlatMatch.StandardFlatRotationRequired;
                }
                else
                {
                    returnValue = FlatMatch.StandardFlatNoRotation;
                }
            }
            else if (foundWidthFlat)
            {
                // Only the width is a stock size, so the part is used as it lies.
                returnValue = FlatMatch.StandardFlatNoRotation;
            }
            else if (foundLengthFlat)
            {
                // Only the length is a stock size, so the part must be turned to use it.
                returnValue = FlatMatch.StandardFlatRotationRequired;
            }
            else
            {
                returnValue = FlatMatch.NoMatch;
            }

            return returnValue;
        }

        /// <summary>
        /// The FindBestFlatMinimumWaste
        /// </summary>
        /// <param name="width">The width<see cref="double"/></param>
        /// <param name="length">The length<see cref="double"/></param>
        /// <param name="thickness">The thickness<see cref="double"/></param>
        /// <param name="flatTolerance">The flatTolerance<see cref="double"/></param>
        /// <param name="rotate">The rotate<see cref="bool"/></param>
        /// <param name="minimumWasteIndex">The minimumWasteIndex<see cref="int"/></param>
        /// <returns>The <see cref="bool"/></returns>
        public bool FindBestFlatMinimumWaste(double width, double length, double thickness, double flatTolerance, out bool rotate, out int minimumWasteIndex)
        {
            // rotate and minimumWasteIndex are out parameters, so they are set before any path can
            // return.
            rotate = false;
            bool returnValue = true;

            // see's if there's a two-way match on the current flats by comparing width and length
            FlatMatch bestMatch = FindFirstFlatOfPair(width, length, thickness, EXACTMATCHTOLERANCE);
            double residualWaste = double.MaxValue;
            minimumWasteIndex = -1;

            // An exact match uses EXACTMATCHTOLERANCE, not flatTolerance, and returns true with
            // minimumWasteIndex still -1. The index is only set by the search below, so on a true
            // result -1 means an exact match, not a failure.
            if (bestMatch == FlatMatch.NoMatch)
            {
                // get the current width and length from the existing standard flat with the smallest width or length bigger than the legnth or width of the structure
                for (int count = 0; count < mFlats.Count; count++)
                {
                    // Only flats of the same thickness, within 0.001, are candidates.
                    if (Math.Abs(mFlats[count].Thickness - thickness) < EXACTMATCHTOLERANCE)
                    {
                        // test if the flat width is bigger than
                        if (Checks.TolGT(mFlats[count].Width, width, flatTolerance))
                        {
                            // The flat must be wider than the part by more than flatTolerance.
                            // Waste is the strip left beside the part: a part 90 wide and 300 long
                            // on a 100 flat wastes (100 - 90) × 300 = 3000.
                            double remainsOfStandardFlat = (mFlats[count].Width - width) * length;

                            if (remainsOfStandardFlat < residualWaste)
                            {
                                residualWaste = remainsOfStandardFlat;
                                minimumWasteIndex = count;
                                rotate = false;
                            }
                        }

                        // Same test with the part turned, so its length lies across the flat and
                        // the waste is (flat width - length) × width.
                        if (Checks.TolGT(mFlats[count].Width, length, flatTolerance))
                        {
                            double remainsOfStandardFlat = (mFlats[count].Width - length) * width;

                            // The comparison is strict, so on equal waste the earlier flat in the
                            // sorted list, and the unturned fit of the same flat, are kept.
                            if (remainsOfStandardFlat < residualWaste)
                            {
                                residualWaste = remainsOfStandardFlat;
                                minimumWasteIndex = count;
                                rotate = true;
                            }
                        }
                    }
                }

                // means we haven't go a flat that will fit
                if (minimumWasteIndex == -1)
                {
                    // False means no flat of this thickness is wide enough either way;
                    // minimumWasteIndex is then -1.
                    returnValue = false;
                }
            }
            else if (bestMatch == FlatMatch.StandardFlatRotationRequired)
            {
                // An exact match that needs the part turned; minimumWasteIndex stays -1.
                rotate = true;
            }

            return returnValue;
        }

        /// <summary>
        /// The FindBestFlatMinimumWidth
        /// </summary>
        /// <param name="width">The width<see cref="double"/></param>
        /// <param name="length">The length<see cref="double"/></param>
        /// <param name="thickness">The thickness<see cref="double"/></param>
        /// <param name="flatTolerance">The flatTolerance<see cref="double"/></param>
        /// <param name="rotate">The rotate<see cref="bool"/></param>
        /// <param name="minimumWasteIndex">The minimumWasteIndex<see cref="int"/></param>
        /// <returns>The <see cref="bool"/></returns>
        public bool FindBestFlatMinimumWidth(double width, double length, double thickness, double flatTolerance, out bool rotate, out int minimumWasteIndex)
        {
            rotate = false;
            bool returnValue = true;

            // Same exact-match step and out-parameter rules as FindBestFlatMinimumWaste; only the
            // search below differs.
            FlatMatch bestMatch = FindFirstFlatOfPair(width, length, thickness, EXACTMATCHTOLERANCE);
            double width1 = double.MaxValue;
            minimumWasteIndex = -1;

            if (bestMatch == FlatMatch.NoMatch)
            {
                for (int count = 0; count < mFlats.Count; count++)
                {
                    if (Math.Abs(mFlats[count].Thickness - thickness) < EXACTMATCHTOLERANCE)
                    {
                        double smallestWidth;
                        // Picks the narrowest flat of this thickness that is wider than either
                        // side by more than flatTolerance, whatever the waste.
                        if (Checks.TolGT(mFlats[count].Width, width, flatTolerance))
                        {
                            smallestWidth = mFlats[count].Width;
                            if (smallestWidth < width1)
                            {
                                width1 = smallestWidth;
                                minimumWasteIndex = count;
                                rotate = false;
                            }
                        }

                        // For a flat that fits both ways, the unturned fit is recorded first and
                        // the strict test keeps it, so rotate becomes true only when the narrowest
                        // fitting flat fits the length alone. Example: a part 300 wide and 90 long
                        // with a 100 flat gives rotate = true.
                        if (Checks.TolGT(mFlats[count].Width, length, flatTolerance))
                        {
                            smallestWidth = mFlats[count].Width;
                            if (smallestWidth < width1)
                            {
                                width1 = smallestWidth;
                                minimumWasteIndex = count;
                                rotate = true;
                            }
                        }
                    }
                }

                if (minimumWasteIndex == -1)
                {
                    returnValue = false;
                }
            }
            else if (bestMatch == FlatMatch.StandardFlatRotationRequired)
            {
                rotate = true;
            }

            return returnValue;
        }

        /// <summary>
        /// The Read
        /// </summary>
        /// <returns>The <see cref="bool"/></returns>
        public bool Read()
        {
            bool returnValue = true;

            // The file is sourceFile, then data, then flats.dat, joined with the platform's
            // separator.
            string fileAndPath = mSourceFile + Path.DirectorySeparatorChar + FLATSDIRECTORY + Path.DirectorySeparatorChar + FLATSFILENAME;
            int currentLine = 0;

            StreamReader textFile = null;

            try
            {
                using (textFile = new StreamReader(fileAndPath))
                {
                    string line;

                    // Flats are added to whatever the list already holds; nothing is cleared, so a
                    // second Read adds every entry again.
                    while ((line = textFile.ReadLine()) != null)
                    {
                        currentLine++;
                        // currentLine counts every line, blanks and comments included, so warning
                        // numbers match the file.
                        ProcessLine(currentLine, line);
                    }
                }

                // Indexes from the Find methods refer to this sorted order, which is Flat's own
                // ordering. Before Read the list is empty and every lookup fails.
                mFlats.Sort();
            }
            catch (Exception exc)
            {
                // Any failure, such as a missing file, is logged and gives false; flats read
                // before it stay in the list, unsorted.
                Output.OutputMessage(string.Format("Error Obtaining Standard Flats {0}", exc.Message), true);
                returnValue = false;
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
        /// <param name="lineNumber">The lineNumber<see cref="int"/></param>
        /// <param name="line">The line<see cref="string"/></param>
        private void ProcessLine(int lineNumber, string line)
        {
            string lineTrimmed = line.Trim();

            if (lineTrimmed.Length > 0)
            {
                // Blank lines and lines starting with '*' are comments and are skipped.
                if (lineTrimmed[0] != '*')
                {
                    // Fields are split on spaces only, so a tab does not separate them. Each line
                    // must hold exactly width then thickness, for example "100 10".
                    string[] parameter = lineTrimmed.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                    if (parameter.Length == 2)
                    {
                        double width;
                        double thickness;

                        // Invariant culture makes '.' the decimal point whatever the user's
                        // locale. NumberStyles.Any also allows a thousands separator, so "1,000"
                        // reads as 1000.
                        bool widthParsed = double.TryParse(parameter[0], NumberStyles.Any, CultureInfo.InvariantCulture, out width);
                        bool thicknessParsed = double.TryParse(parameter[1], NumberStyles.Any, CultureInfo.InvariantCulture, out thickness);

                        if (widthParsed & thicknessParsed)
                        {
                            // Zero or negative sizes are reported by line number and skipped, like
                            // values that do not parse.
                            if (width > 0.0 && thickness > 0.0)
                            {
                                Flat flatInfo = new Flat(width, thickness);

                                mFlats.Add(flatInfo);
                            }
                            else
                            {
                                Utility.Output.OutputMessage(String.Format(GeneralStrings.WARN_FLATSINVALIDVALUESONLINE, lineNumber), true);
                            }
                        }
                        else
                        {
                            Utility.Output.OutputMessage(String.Format(GeneralStrings.WARN_FLATSINVALIDVALUESONLINE, lineNumber), true);
                        }
                    }
                    else
                    {
                        Utility.Output.OutputMessage(String.Format(GeneralStrings.WARN_FLATSINSUFFICENTVALUESONLINE, lineNumber), true);
                    }
                }
            }
        }

        /// <summary>
        /// The GetFlatAtIndex
        /// </summary>
        /// <param name="index">The index<see cref="int"/></param>
        /// <param name="currentFlat">The currentFlat<see cref="Flat"/></param>
        /// <returns>The <see cref="bool"/></returns>
        public bool GetFlatAtIndex(int index, out Flat currentFlat)
        {
            currentFlat = null;

            // Rejects -1, as left by the Find methods when they set no index, with currentFlat
            // left null.
            if (index < 0 || index > (mFlats.Count - 1))
            {
                return false;
            }

            currentFlat = mFlats[index];

            return true;
        }

        #endregion
    }
}
