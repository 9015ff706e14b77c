/*
 * Reads header details from an IFC (STEP text) file without parsing the whole file.
 * GetLineContaining scans at most the first 100 lines for a keyword, and the getters cut the first
 * quoted value out of the FILE_NAME or FILE_SCHEMA line. getIfcVersionString maps the raw schema
 * text, ignoring case, to a fixed spelling. getIfcVersion then passes that spelling to
 * ParseIfcVersion, whose exact, case-sensitive match gives the IFCVERSION tag. Each getter call
 * opens and reads the file again.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace Bentley
{
    /// <summary>
    /// The managed wrapper class for Sniffing IFC files
    /// </summary>
    public class IfcFileSniffer
    {
        /// <summary>
        /// The comparison is exact and case-sensitive against the spellings that
        /// getIfcVersionString produces. Null or any other text, such as "ifc4", gives
        /// IFCInvalidVersion. IFC1x5 is never returned.
        /// </summary>
        public static IFCVERSION ParseIfcVersion(string pVersionString)
        {
            IFCVERSION retVal = IFCVERSION.IFCInvalidVersion;
            if ("IFC4" == pVersionString)
            {
                retVal = IFCVERSION.IFC4;
            }
            else if ("IFC2x3" == pVersionString)
            {
                retVal = IFCVERSION.IFC2x3;
            }
            else if ("IFC2x2" == pVersionString)
            {
                retVal = IFCVERSION.IFC2x2_final;
            }
            else if ("IFC2x" == pVersionString)
            {
                retVal = IFCVERSION.IFC2x_final;
            }
            else if ("STRUCTURAL_FRAME_SCHEMA" == pVersionString)
            {
                retVal = IFCVERSION.structural_frame_schema;
            }
            return retVal;
        }

        /// <summary>
        /// This is the path passed to the constructor. When it is null, the string getters return
        /// null without touching the disk, and getIfcVersion gives IFCInvalidVersion.
        /// </summary>
        private string m_pFileName;

        public IfcFileSniffer(string pFileName)
        {
            m_pFileName = pFileName;
        }

        /// <summary>
        /// Returns the text between the first two quotes of the FILE_NAME header line. With only one
        /// quote, everything after it is returned.
        /// </summary>
        public string getProductName()
        {
            string line = null;

            if (null != m_pFileName)
            {
                line = GetLineContaining("FILE_NAME");
                if (null != line)
                {
                    // Example: FILE_NAME('model.ifc','x') gives model.ifc. A null result means no
                    // FILE_NAME line was found within the first 100 lines.
                    int i = line.IndexOf('\'');
                    if (0 <= i)
                    {
                        line = line.Remove(0, i + 1);

                        i = line.IndexOf('\'');
                        if (0 <= i)
                        {
                            line = line.Remove(i);
                        }
                    }
                }
            }
            return line;

        }

        public string getIfcVersionString()
        {
            string s = getIfcVersionStringRaw();

            if (null != s)
            {
                // The order of tests matters. The exact ifc2x3 test runs before the prefix tests.
                // The six-character ifc2x2 prefix is tested before the five-character ifc2x
                // prefix, which every IFC2X2 name also starts with. Example: the first six
                // characters of IFC2X_FINAL are "ifc2x_", so it falls through to the ifc2x test
                // and becomes IFC2x. Text that matches none of the tests, such as
                // STRUCTURAL_FRAME_SCHEMA, is returned unchanged.
                if (s.ToLower() == "ifc4")
                {
                    s = "IFC4";
                }
                else if (s.ToLower() == "ifc2x3")
                {
                    s = "IFC2x3";
                }
                else if (s.Length > 5 && s.Substring(0, 6).ToLower() == "ifc2x2")
                {
                    s = "IFC2x2";
                }
                else if (s.Length > 4 && s.Substring(0, 5).ToLower() == "ifc2x")
                {
                    s = "IFC2x";
                }
            }

            return s;
        }

        public string getIfcVersionStringRaw()
        {
            string s = null;

            if (null != m_pFileName)
            {
                s = GetLineContaining("FILE_SCHEMA");

                if (null != s)
                {
                    // This uses the same quote extraction as getProductName. For
                    // FILE_SCHEMA(('IFC2X_FINAL')); the first quote follows the double
                    // parenthesis, and the result is IFC2X_FINAL.
                    int i = s.IndexOf('\'');
                    if (0 <= i)
                    {
                        s = s.Remove(0, i + 1);

                        i = s.IndexOf('\'');
                        if (0 <= i)
                        {
                            s = s.Remove(i);
                        }
                    }
                }
            }

            return s;
        }

        /// <summary>
        /// IFC version can be determined from FILE_SCHEMA keyword in the header
        /// E.g: FILE_SCHEMA(('IFC2X_FINAL'));
        /// Only IFC2x2, IFC2x3, IFC2x and IFC4 are supported now. Returns IFCInvalidVersion incase of exception or unsupported versions
        /// </summary>
        /// <returns>tag of the supported IFC version available in the file specified in the full qualified name. Else returns IFCInvalidVersion</returns>

        public IFCVERSION getIfcVersion()
        {
            string s = getIfcVersionString();
            return ParseIfcVersion(s);
        }

        public string GetLineContaining(string reqString)
        {
            string textLine = null;
            string str = m_pFileName;

            if (null != str)
            {
                // FileShare.ReadWrite lets the file be read while another process has it open for
                // writing. If the file is missing, the FileStream constructor throws and the
                // exception leaves this method.
                FileStream fileStream = new FileStream(str, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

                if (null != fileStream)
                {
                    StreamReader streamReader = new StreamReader(fileStream);

                    if (null != streamReader)
                    {
                        int count = 0;

                        string line = streamReader.ReadLine();
                        if (null != line)
                        {
                            // Lines are checked while count runs from 0 to 99, so at most the
                            // first 100 lines are searched. The Contains match is case-sensitive,
                            // and the first matching line wins. An empty file, or reaching the end
                            // of the file before a match, gives null.
                            while (count < 100)
                            {
                                if (line.Contains(reqString))
                                {
                                    textLine = line;
                                    break;
                                }

                                count++;
                                line = streamReader.ReadLine();

                                if (null == line)
                                {
                                    break;
                                }
                            }
                        }
                    }

                    streamReader.Close();
                }

                fileStream.Close();
            }
            return textLine;
        }

    }
}
