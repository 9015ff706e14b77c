using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace TALLENEX.Applications.Cam
{
    /// <summary>
    /// This class contains fields and members functions for importing host files created by StruCam
    /// </summary>
    public class StruCamImport
    {
        /// <summary>
        /// Held as a field so GetNextLine and the section parsers read from the same position.
        /// </summary>
        StreamReader mStream;
        int mLineNumber;

        /// <summary>
        /// This function imports a host file into StruCAD
        /// </summary>
        /// <param name="filename">The filename of the host file</param>
        public void ImportCamFile(string filename)
        {
            try
            {
                // mLineNumber begins at 1 so the header line is counted before GetNextLine adds
                // one per line read.
                using (mStream = File.OpenText(filename))
                {
                    mLineNumber = 1;

                    // Line 1 is the header string on which we may get file information
                    string header = mStream.ReadLine();

                    // Takes "name : value" pairs from the header; values may hold word characters,
                    // dots, slashes and colons.
                    Regex headerRegex = new Regex(@"(\w+) : ([\w./:]*)");

                    Dictionary<string, string> headerDetailsDictionary = new Dictionary<string, string>();

                    foreach (Match match in headerRegex.Matches(header))
                    {
                        string matchName = match.Groups[1].Value;
                        string matchValue = match.Groups[2].Value;

                        // A name repeated in the header throws, and so does any of the six names
                        // read below if missing.
                        headerDetailsDictionary.Add(matchName, matchValue);
                    }

                    // Assign the file details
                    string contract = headerDetailsDictionary["Contract"];
                    string mark = headerDetailsDictionary["Mark"];
                    string revision = headerDetailsDictionary["Revision"];
                    string date = headerDetailsDictionary["Date"];
                    string version = headerDetailsDictionary["Version"];
                    string type = headerDetailsDictionary["Type"];

                    // Line2 is the drawing number
                    Int32.Parse(GetNextLine());

                    // Line3 is the number of pieces
                    Int32.Parse(GetNextLine());

                    // Line4 is the Piece Index Number
                    Int32.Parse(GetNextLine());

                    // Line5 is Profile Name
                    GetNextLine();

                    // Line6 is Assembly
                    GetNextLine();

                    // Line7 is Beam Location
                    GetNextLine();

                    // Line8 is the Dist of First from End
                    GetNextLine();

                    // Line9 is Times Repeated
                    GetNextLine();

                    // Line10 is Total Length
                    Double.Parse(GetNextLine());

                    // Line12 is Overall Length
                    GetNextLine();

                    // Line13 is Marking Done
                    GetNextLine();

                    // Line14 is Marking Origin
                    GetNextLine();

                    // Line15 is the number of notches
                    Int32 notchCounter = Int32.Parse(GetNextLine());

                    // Read in the Notch Data
                    for (int i = 0; i < notchCounter; ++i)
                    {
                        // Notch lines are split but not used; only the count matters for skipping
                        // them.
                        GetNextLine().Split(new char[] { ',' });
                    }

                    // Read Punch Line Count
                    Int32 punchLineCount = Int32.Parse(GetNextLine());

                    // Parse the Punch Line Data
                    for (int i = 0; i < punchLineCount; ++i)
                    {
                        GetNextLine();
                    }

                    // Parse the Weld Marking Data
                    Int32 weldMarkingCount = Int32.Parse(GetNextLine());

                    // Parse the Weld Marking Data
                    for (int i = 0; i < weldMarkingCount; ++i)
                    {
                        GetNextLine();
                    }

                    // Now there is head ache - roughly the next piece of structured data between file parts is the number of ... of something. 
                    bool finished = false;

                    do
                    {
                        // After the fixed block the file has counted groups until the first line
                        // starting with a bracket.
                        string groupingLine = GetNextLine(); // count, if not a header,  header otherwise

                        if (!groupingLine.StartsWith("[") && !finished)
                        {
                            // Assume there is a count
                            int numItemsToJumpNextParse = Int32.Parse(groupingLine);
                            // This second count is read but the skip uses only the first count.
                            GetNextLine();  // Count of other data

                            // We jump over a scribes/hole/platedata sections, probably in the future we can add some code in here to add bending to a piece etc.
                            for (int crappyJumper = 0; crappyJumper < numItemsToJumpNextParse; ++crappyJumper)
                            {
                                GetNextLine();// The jumped over section
                            }
                        }
                        else
                        {
                            // After the first section header no more counted groups are read; any
                            // later line must be a known header.
                            finished = true;    // No more counts

                            // Now parse the sections that are required
                            switch (groupingLine)
                            {
                                case "[ShapeProfile]":
                                    ParseShapeProfile();
                                    break;
                                case "[ScribeData]":
                                    ParseScribeData();
                                    break;
                                default:
                                {
                                    // Any section other than the two known ones stops the import.
                                    throw new Exception("Unrecognised section name");
                                }
                            }
                        }
                    }
                    while (!mStream.EndOfStream);
                }
            }
            catch (Exception ex)
            {
                // The inner error is wrapped with the file name and the last line number read, to
                // locate the fault.
                throw new Exception(string.Format("Failed to parse {0} on line {1}", filename, mLineNumber), ex);
            }
        }

        private void ParseShapeProfile()
        {
            // Name 
            GetNextLine();

            // Length
            Double.Parse(GetNextLine());

            // Profile Points
            Int32 numberOfPoints = Int32.Parse(GetNextLine());

            for (int pointLoop = 0; pointLoop < numberOfPoints; ++pointLoop)
            {
                GetNextLine();  // Point
            }

            // Faces ??
            Int32.Parse(GetNextLine());
        }

        private void ParseScribeData()
        {
            // How many scribes again ???
            Int32 numberOfScribes = Int32.Parse(GetNextLine());
        }

        private string GetNextLine()
        {
            // Returns an empty string at end of stream or when only comment lines are left, and an
            // Int32.Parse of it will throw.
            string dataLine = string.Empty;
            
            while (!mStream.EndOfStream)
            {
                ++mLineNumber;
                dataLine = mStream.ReadLine();

                // We don't want to keep comment lines
                if (!dataLine.StartsWith("*"))
                    break;
            }

            return dataLine;
        }
    }
}
