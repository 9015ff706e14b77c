using System;
using System.IO;

namespace Bentley
{
  /// <summary>
  /// Each getter reopens the file and scans at most its first 100 lines for a header line, then
  /// cuts out quoted text; nothing is cached between calls.
  /// </summary>
  public class IfcFileSniffer
  {
    private String m_pFileName;

    #region Static methods
    /// <summary>
    /// Takes the version string and returns the correct Ifc schema
    /// </summary>
    public static IFCVERSION ParseIfcVersion(String pVersionString)
    {
      // Matching is exact and case-sensitive, so any other string, including null, gives
      // IFCInvalidVersion; getIfcVersionString fixes the casing first.
      IFCVERSION ifcVersion = IFCVERSION.IFCInvalidVersion;

      if ("IFC4" == pVersionString)
        ifcVersion = IFCVERSION.IFC4;
     
      else if ("IFC2x3" == pVersionString)
        ifcVersion = IFCVERSION.IFC2x3;

      else if ("IFC2x2" == pVersionString)
        ifcVersion = IFCVERSION.IFC2x2_final;

      else if ("IFC2x" == pVersionString)
        ifcVersion = IFCVERSION.IFC2x_final;

      else if ("STRUCTURAL_FRAME_SCHEMA" == pVersionString)
        ifcVersion = IFCVERSION.structural_frame_schema;
     
      return ifcVersion;
    }

    #endregion

    /// <summary>
    /// Constructor
    /// </summary>
    public IfcFileSniffer(String pFileName)
    {
      // The name is not checked here; if it is null, every getter returns null without touching
      // the disk.
      m_pFileName = pFileName;
    }

    public String getProductName()
    {
      String pProductName = null;

      if (m_pFileName != null)
        pProductName = GetLineContaining("FILE_NAME");
      // Takes the text between the first pair of single quotes, as getIfcVersionStringRaw does.
      if (pProductName != null && pProductName.IndexOf('\'') >= 0)
      {
        // Example: "FILE_NAME('a.ifc','x')" becomes "a.ifc','x')" here, then "a.ifc" after the
        // next removal.
        pProductName = pProductName.Remove(0, pProductName.IndexOf('\'') + 1);
        // With no closing quote, everything after the opening quote is kept.
        if (pProductName.IndexOf('\'') >= 0)
          pProductName = pProductName.Remove(pProductName.IndexOf('\''));
      }

      return pProductName;
    }

    public String getIfcVersionString()
    {
      String pVersionString = getIfcVersionStringRaw();

      if(null != pVersionString)
      {
        // The exact "ifc2x3" test must come before the "ifc2x" prefix test, which would otherwise
        // catch it; "IFC2X3_TC1" is not exact, so it falls through to the prefix test and becomes
        // "IFC2x". The Length guards keep Substring in range, and unmatched strings are returned
        // unchanged.
        if(pVersionString.ToLower() == "ifc2x3")
          pVersionString = "IFC2x3";
        else if(pVersionString.Length > 5 && pVersionString.Substring(0, 6).ToLower() == "ifc2x2")
          pVersionString = "IFC2x2";
        else if(pVersionString.Length > 4 && pVersionString.Substring(0, 5).ToLower() == "ifc2x")
          pVersionString = "IFC2x";
        else if (pVersionString.ToLower() == "ifc4")
          pVersionString = "IFC4";
      }

      return pVersionString;
    }

    public String getIfcVersionStringRaw()
    {
      String pVersionString = null;

      if (m_pFileName != null)
      {
        // Example: "FILE_SCHEMA(('IFC2X3'));" yields "IFC2X3" after the two removals below.
        pVersionString = GetLineContaining("FILE_SCHEMA");
        if (pVersionString != null)
        {
          int firstPos = pVersionString.IndexOf('\'');
          if (firstPos >= 0)
          {
            pVersionString = pVersionString.Remove(0, firstPos + 1);

            int secondPos = pVersionString.IndexOf('\'');
            if (secondPos >= 0)
              pVersionString = pVersionString.Remove(secondPos);
          }
        }
      }

      return pVersionString;
    }

    public IFCVERSION getIfcVersion()
    {
      // The string passes through two normalising steps: raw quote extraction, then case fixing,
      // then the exact enum match.
      return ParseIfcVersion(getIfcVersionString());
    }

    public String GetLineContaining(string reqString)
    {
      String pLineString = null;

      String pFileName = m_pFileName;
      // FileShare.ReadWrite allows reading while another process has the file open for writing; a
      // missing file makes the FileStream constructor throw.
      if (pFileName != null)
      {
        // Open...
        FileStream fsFile = new FileStream(pFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        if (fsFile != null)
        {
          // Create reader...
          StreamReader reader = new StreamReader(fsFile);
          if (reader != null)
          {
            // Read file and find line containing the requested string...
            int linesRead = 0;
            String pIfcVersion = reader.ReadLine();
            // Only the first 100 lines are searched, and Contains is case-sensitive, so a later or
            // differently cased match yields null.
            while ((pIfcVersion != null) && (linesRead < 100))
            {
              if (pIfcVersion.Contains(reqString))
              {
                pLineString = pIfcVersion;
                break;
              }
              linesRead++;
              pIfcVersion = reader.ReadLine();
            }

            // Close reader...
            reader.Close();
          }

          // Close file...
          fsFile.Close();
        }
      }

      return pLineString;
    }
  };
}
