/*
 * Stores string-to-string settings dictionaries as small XML documents under the current user's
 * local application data folder, either as plain text or protected with the Windows Data
 * Protection API for the current user. Each public read or write goes through a file layer
 * (BuildFilePath, ReadFile/WriteFile or their encrypted forms) and the XML layer
 * (SerializeDictionary/DeserializeDictionary). Append is a read-merge-write over the same file.
 * Failures are logged through IsmLogger rather than thrown, so readers get an empty dictionary and
 * writers just return. RunVerificationTests round-trips a sample dictionary through every path and
 * throws on the first mismatch.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace Bentley.Structural.Ism.ApiImp
{
public static class IsmUserSettings
  {
    /// <summary>
    /// User Settings Folder Location - Local Application Data (user-specific)
    /// </summary>
    private static Environment.SpecialFolder SettingsFolderLocation
      {
      get { return Environment.SpecialFolder.LocalApplicationData; }
      }

    /// <summary>
    /// Folder name below SettingsFolderLocation in which to store these files
    /// </summary>
    private static string SettingsFolderName
      {
      get { return "ISM"; }
      }

    /// <summary>
    /// Default end-part of user settings file path
    /// </summary>
    private static string SettingsFileName
      {
      get { return "UserSettings.xml"; }
      }

    /// <summary>
    /// "Entropy" value used to encrypt and decrypt user properties files
    /// </summary>
    private static byte [] Entropy
      {
      get { return new byte [] { 0x00, 0x00, 0x00, 0x00 }; }
      }

    /// <summary>
    /// The folder under which all user settings files are stored
    /// </summary>
    public static string SettingsFolderPath
      {
      get
        {
        string baseFolder = Environment.GetFolderPath (SettingsFolderLocation);
        // The result always ends in a separator, so appending SettingsFileName or combining a
        // relative name gives a path inside the ISM folder.
        return baseFolder + @"\" + SettingsFolderName + @"\";
        }
      }

    /// <summary>
    /// The the default user settings file path
    /// </summary>
    public static string SettingsFilePath
      {
      get
        {
        return SettingsFolderPath + SettingsFileName;
        }
      }

    public static Dictionary<string, string> ReadSettings ()
      {
      return ReadSettings (SettingsFilePath);
      }
    public static void WriteSettings (Dictionary<string, string> settings)
      {
      WriteSettings (SettingsFilePath, settings);
      }
    public static void AppendSettings (Dictionary<string, string> settings)
      {
      AppendSettings (SettingsFilePath, settings);
      }
    public static void ClearSettings ()
      {
      ClearSettings (SettingsFilePath);
      }
    /// <summary>
    /// A missing, unreadable or malformed file yields an empty dictionary. ReadFile returns "" in
    /// that case, LoadXml then throws, and DeserializeDictionary catches it, so an error is logged
    /// even when the file simply doesn't exist yet.
    /// </summary>
    public static Dictionary<string, string> ReadSettings (string filePath)
      {
      string dataString = ReadFile (filePath);
      Dictionary<string, string> settings = DeserializeDictionary (dataString);
      return settings;
      }
    public static void WriteSettings (string filePath, Dictionary<string, string> settings)
      {
      string dataString = SerializeDictionary (settings);
      WriteFile (filePath, dataString);
      }
    /// <summary>
    /// Entries in settings replace existing entries with the same key. If the current file can't be
    /// read or parsed, the read gives an empty dictionary and the file is rewritten with only the
    /// new entries. The read and the write are separate steps with no lock between them.
    /// </summary>
    public static void AppendSettings (string filePath, Dictionary<string, string> settings)
      {
      Dictionary<string, string> currentSettings = ReadSettings (filePath);
      AppendDictionary (currentSettings, settings);
      WriteSettings (filePath, currentSettings);
      }
    public static void ClearSettings (string filePath)
      {
      ClearFile (filePath);
      }

    /// <summary>
    /// Only the same Windows user who wrote the file can read it back, because Encrypt and Decrypt
    /// use DataProtectionScope.CurrentUser.
    /// </summary>
    public static Dictionary<string, string> ReadSecureSettings (string filePath)
      {
      string dataString = ReadEncryptedFile (filePath);
      Dictionary<string, string> settings = DeserializeDictionary (dataString);
      return settings;
      }
    public static void WriteSecureSettings (string filePath, Dictionary<string, string> settings)
      {
      string dataString = SerializeDictionary (settings);
      WriteEncryptedFile (filePath, dataString);
      }
    public static void AppendSecureSettings (string filePath, Dictionary<string, string> settings)
      {
      Dictionary<string, string> currentSettings = ReadSecureSettings (filePath);
      AppendDictionary (currentSettings, settings);
      WriteSecureSettings (filePath, currentSettings);
      }
    /// <summary>
    /// Deleting the file is enough here; no decryption is needed to clear it.
    /// </summary>
    public static void ClearSecureSettings (string filePath)
      {
      ClearFile (filePath);
      }



    private static string ReadFile (string filePath)
      {
      string fullFilePath = BuildFilePath (filePath);
      if (!File.Exists (fullFilePath))
        {
        return "";
        }
      try
        {
        using (StreamReader sr = new StreamReader (fullFilePath))
          {
          string fileText = sr.ReadToEnd ();
          return fileText;
          }
        }
      catch (Exception e)
        {
        IsmLogger.error (e, "Failed while trying to read " + filePath);
        return "";
        }
      }
    /// <summary>
    /// The existing file is deleted before writing, so a failure after the delete leaves no file at
    /// all. Errors are logged and swallowed.
    /// </summary>
    private static void WriteFile (string filePath, string data)
      {
      string fullFilePath = BuildFilePath (filePath);
      EnsureFilesDirectoryExists (fullFilePath);
      try
        {
        if (File.Exists (fullFilePath))
          {
          File.Delete (fullFilePath);
          }
        StreamWriter sw = new StreamWriter (fullFilePath);
        sw.Write (data);
        sw.Flush ();
        sw.Close ();
        }
      catch (Exception e)
        {
        IsmLogger.error (e, "Failed while trying to write " + filePath);
        return;
        }
      }

    private static string ReadEncryptedFile (string filePath)
      {
      string fullFilePath = BuildFilePath (filePath);
      if (!File.Exists (fullFilePath))
        {
        return "";
        }
      // Reading and decrypting have separate try blocks so the log says which step failed. Either
      // failure returns "", which DeserializeDictionary turns into an empty dictionary.
      byte [] encryptedData = null;
      try
        {
        encryptedData = File.ReadAllBytes (fullFilePath);
        }
      catch (Exception e)
        {
        IsmLogger.error (e, "Failed while trying to read " + filePath);
        return "";
        }
      try
        {
        string data = Decrypt (encryptedData);
        return data;
        }
      catch (Exception e)
        {
        IsmLogger.error (e, "Failed while trying to decrypt " + filePath);
        return "";
        }
      }
    private static void WriteEncryptedFile (string filePath, string data)
      {
      string fullFilePath = BuildFilePath (filePath);
      EnsureFilesDirectoryExists (fullFilePath);
      byte [] encryptedData = null;
      try
        {
        // Encryption happens before the old file is deleted, so an encryption failure leaves the
        // previous file untouched.
        encryptedData = Encrypt (data);
        }
      catch (Exception e)
        {
        IsmLogger.error (e, "Failed while trying to encrypt data for " + filePath);
        return;
        }
      try
        {
        if (File.Exists (fullFilePath))
          {
          File.Delete (fullFilePath);
          }
        File.WriteAllBytes (fullFilePath, encryptedData);
        }
      catch (Exception e)
        {
        IsmLogger.error (e, "Failed while trying to write " + filePath);
        return;
        }
      }

    private static void ClearFile (string filePath)
      {
      string fullFilePath = BuildFilePath (filePath);
      try
        {
        if (File.Exists (fullFilePath))
          {
          File.Delete (fullFilePath);
          }
        }
      catch (Exception e)
        {
        IsmLogger.error (e, "Failed while trying to delete " + filePath);
        return;
        }
      }


    private static void EnsureFilesDirectoryExists (string fullFilePath)
      {
      try
        {
        FileInfo fileInfo = new FileInfo (fullFilePath);
        string directoryPath = fileInfo.DirectoryName;
        // CreateDirectory creates any missing parent folders and does nothing if the folder
        // already exists.
        System.IO.Directory.CreateDirectory (directoryPath);
        }
      catch (Exception e)
        {
        IsmLogger.error (e, "Could not create directory for" + fullFilePath);
        }
      }
    private static string BuildFilePath (string filePath)
      {
      // Path.Combine returns filePath unchanged when it is rooted, so absolute paths bypass the
      // settings folder. RunVerificationTests relies on this when it combines with
      // testDirectoryPath.
      return Path.Combine (SettingsFolderPath, filePath);
      }

    private static string SerializeDictionary (Dictionary<string, string> settings)
      {
      XmlDocument document = new XmlDocument ();
      XmlElement dictionaryElement = document.CreateElement ("Dictionary");
      document.AppendChild (dictionaryElement);

      // DeserializeDictionary rejects any document whose Version attribute isn't exactly "1", so
      // the two must be changed together.
      dictionaryElement.SetAttribute ("Version", "1");

      foreach (string key in settings.Keys)
        {
        // Blank keys are skipped with a log entry, since DeserializeDictionary would discard them
        // anyway.
        if (key == null || key == "")
          {
          IsmLogger.error ("Trying to store null or blank key in user settings dictionary");
          continue;
          }
        string value = settings [key];

        XmlElement entryElement = document.CreateElement ("Entry");
        dictionaryElement.AppendChild (entryElement);

        entryElement.SetAttribute ("Key", key ?? "");
        // A null value is stored as "", so it reads back as "" rather than null.
        entryElement.SetAttribute ("Value", value ?? "");
        }

      StringWriter textWriter = new StringWriter ();
      document.Save (textWriter);
      return textWriter.ToString ();
      }

    private static Dictionary<string, string> DeserializeDictionary (string settings)
      {
      Dictionary<string, string> dictionary = new Dictionary<string, string> ();

      try
        {
        XmlDocument document = new XmlDocument ();
        // With no resolver, loading never fetches external resources such as DTDs or entities.
        document.XmlResolver = null;
        document.LoadXml (settings);
        XmlElement dictionaryElement = document.DocumentElement;
        ConfirmElement (dictionaryElement, "Dictionary");
        string version = dictionaryElement.GetAttribute ("Version");
        if (version != "1")
          {
          IsmLogger.error ("Cannot read Dictionary XML - wrong version \"" + version + "\"");
          return dictionary;
          }

        // Any child that isn't an Entry element, such as an XML comment, makes ConfirmElement
        // throw. The catch below then returns only the entries read so far.
        foreach (XmlNode node1 in dictionaryElement.ChildNodes)
          {
          ConfirmElement (node1, "Entry");
          XmlElement entryElement = (XmlElement)node1;

          string key = entryElement.GetAttribute ("Key");
          // GetAttribute returns "" for a missing attribute, so an Entry without a Value reads
          // back as "".
          string value = entryElement.GetAttribute ("Value");
          if (key == "")
            {
            IsmLogger.error ("Trying to read blank key in user settings dictionary");
            continue;
            }

          // The indexer is used instead of Add so that a duplicate key in the file keeps its last
          // value rather than throwing.
          dictionary [key] = value;
          }
        }
      catch (Exception e)
        {
        IsmLogger.error (e, "Exception while trying to de-serialize dictionary");
        return dictionary;
        }
      return dictionary;
      }

    private static void ConfirmElement (XmlNode node, string elementName)
      {
      if (node.NodeType != XmlNodeType.Element)
        {
        throw new Exception ("Expected Element, actual type is " + node.NodeType.ToString ());
        }
      if (node.Name != elementName)
        {
        throw new Exception ("Expected Element with name " + elementName + ", actual name is " + node.Name);
        }
      }

    private static void AppendDictionary (Dictionary<String, String> mainDictionary, Dictionary<String, String> appendDictionary)
      {
      foreach (string key in appendDictionary.Keys)
        {
        mainDictionary [key] = appendDictionary [key];
        }
      }

    private static byte [] Encrypt (string data)
      {
      byte [] dataAsBytes = Encoding.Unicode.GetBytes (data);
      // Protect and Unprotect must be given the same Entropy bytes, so changing Entropy makes
      // existing encrypted files unreadable. Encoding.Unicode (UTF-16) must also match in Decrypt.
      byte [] encryptedData = ProtectedData.Protect (dataAsBytes, Entropy, DataProtectionScope.CurrentUser);
      return encryptedData;
      }

    private static string Decrypt (byte [] encryptedData)
      {
      byte [] dataAsBytes = ProtectedData.Unprotect (encryptedData, Entropy, DataProtectionScope.CurrentUser);
      string data = Encoding.Unicode.GetString (dataAsBytes);
      return data;
      }


    /// <summary>
    /// Replaces the default settings file and writes four more files, two under the settings folder
    /// and two under testDirectoryPath. The key " ;&lt;&gt; " checks that XML special characters in
    /// attributes survive the round trip.
    /// </summary>
    public static void RunVerificationTests(string testDirectoryPath)
      {
      Dictionary<string, string> settings = new Dictionary<string, string> ();
      settings ["Key1"] = "Value1";
      settings ["Key2"] = "Value2";
      settings ["Key3"] = "Value3";
      settings [" ;<> "] = " ;<v> ";

      WriteSettings (settings);
      Dictionary<string, string> read1 = ReadSettings ();
      Verification_ConfirmDictionary (settings, read1);


      string filePath1 = @"Test1.dictionary.txt";

      WriteSettings (filePath1, settings);
      Dictionary<string, string> read2 = ReadSettings (filePath1);
      Verification_ConfirmDictionary (settings, read2);

      string filePath2 = Path.Combine (testDirectoryPath, @"test_user_settings");

      WriteSettings (filePath2, settings);
      Dictionary<string, string> read3 = ReadSettings (filePath2);
      Verification_ConfirmDictionary (settings, read3);



      string fileEp = @"Encrypted.dictionary.txt";

      WriteSecureSettings (fileEp, settings);
      Dictionary<string, string> read1e = ReadSecureSettings(fileEp);
      Verification_ConfirmDictionary (settings, read1e);


      string fileEpLocal = Path.Combine (testDirectoryPath, @"test_encrypted_user_settings");

      WriteSecureSettings (fileEpLocal, settings);
      Dictionary<string, string> read2e = ReadSecureSettings (fileEpLocal);
      Verification_ConfirmDictionary (settings, read2e);

      }


    private static void Verification_ConfirmDictionary (Dictionary<string, string> expected, Dictionary<string, string> actual)
      {
      // Only expected keys are checked; extra keys in actual are not reported.
      foreach (string expectedKey in expected.Keys)
        {
        if (!actual.ContainsKey (expectedKey))
          {
          throw new Exception ("Key \"" + expectedKey + "\" missing from dictionary");
          }

        string expectedValue = expected [expectedKey];
        string actualValue = actual [expectedKey];

        if (actualValue != expectedValue)
          {
          throw new Exception ("Mis-matched values for Key \"" + expectedKey + "\". "
            + "Expected = \"" + (expectedValue ?? "<null>") + "\""
            + "  "
            + "Actual = \"" + (actualValue ?? "<null>"));
          }
        }
      }
    }
}
